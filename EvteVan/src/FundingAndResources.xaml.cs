/*
 * Hosts the XAML-built funding and resources layout, exposes its filter button controls as
 * properties, and handles selection in two lists. Either selection pushes a card page for the
 * chosen item, then logs an analytics event with its name.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalralio.Azure.Api;

using EvteVan.Pages;
using EvteVan.Helpers;

using Rg.Plugins.Popup.Services;

namespace EvteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FundingAndResourcesLayout : StackLayout
    {
        public FundingAndResourcesLayout()
        {
            // Creates the named XAML elements that back the filter properties below.
            InitializeComponent();
        }

        /// <summary>
        /// The setter swaps only the stored reference and leaves the displayed element in place.
        /// </summary>
        public Frame FilterButton
        {
            get { return filterButton; }
            set { filterButton = value; }
        }

        public Image FilterButtonImage
        {
            get { return filterButtonImage; }
            set { filterButtonImage = value; }
        }

        public Label FilterButtonLabel
        {
            get { return filterButtonLabel; }
            set { filterButtonLabel = value; }
        }

        async void Handle_ItemSelected_Lenders(object sender, SelectedItemChangedEventArgs e)
        {
            Lender lender = (Lender)((ListView)sender).SelectedItem;
            // The analytics event is saved only once this push has finished.
            await Navigation.PushAsync(new FundingAndResourcesCardPage ("funding", lender, JalralioColors.FundingBlue));
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Funding.LenderClicked, new { Lender = lender.Name });
        }

        async void Handle_ItemSelected_Resources(object sender, SelectedItemChangedEventArgs e)
        {
            Resource resource = (Resource)((ListView)sender).SelectedItem;
            // Same flow as lenders, with the "resource" kind and the advice colour.
            await Navigation.PushAsync(new FundingAndResourcesCardPage("resource", resource, JalralioColors.OverviewAdviceColor));
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Resources.ResourceClicked, new { Resource = resource.Name });
        }
    }
}
