/*
 * A bordered card shows a sample customer's name and details. Setting SampleCustomer, directly or
 * through a binding, fills the labels through the property-changed callback. The constructor flag
 * decides whether the name and its divider are shown.
 */
using EvteVan.Helpers;
using EvteVan.UI.Controls;
using Jalralio.Common;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static EvteVan.Localization.AppResources;

namespace EvteVan
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomerView : BorderedFrameTemplate
	{
		public static readonly BindableProperty SampleCustomerProperty = BindableProperty.Create(
			nameof(SampleCustomer),
			typeof(SampleCustomer),
			typeof(SampleCustomer),
			null,
			BindingMode.OneWay,
			null,
			HandleBindingPropertyChangedDelegate,
			null,
			null,
			null
		);

		public SampleCustomer SampleCustomer
		{
			get { return (SampleCustomer)GetValue(SampleCustomerProperty); }
			set { SetValue(SampleCustomerProperty, value); }
		}

        bool IsListCustomerProfile = true;

		public CustomerView()
		{
            InitializeComponent();
		}

        public CustomerView(bool isListCustomerProfile)
        {
            // The flag is set before InitializeComponent. The property-changed callback reads it
            // every time a customer is assigned.
            IsListCustomerProfile = isListCustomerProfile;
            InitializeComponent();
        }

        static void HandleBindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
        {
            // Assigning null returns early, so the labels keep the previous customer's text.
            if (newValue == null) return;

	        if (bindable is CustomerView control)
	        {
		        var sampleCustomer = newValue as SampleCustomer;

		        // If the customer's Name is null, the label shows "Error" instead.
		        control.nameLabel.Text = sampleCustomer?.Name ?? "Error";
		        control.detailsLabel.Text = sampleCustomer.FormattedDetails;

                control.nameLabel.IsVisible = control.IsListCustomerProfile;
                control.boxViewName.IsVisible = control.IsListCustomerProfile;
	        }
        }
    }
}
