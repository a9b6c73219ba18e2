/*
 * Builds a pricing grid that fills its period selector and next button from localized resources
 * after the XAML loads.
 */
using EvteVan.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductPricingLayout : Grid
    {
        public ProductPricingLayout()
        {
            // Must run first, since it creates periodSegmentControl and nextButton from the XAML.
            InitializeComponent();

            // Options appear in the order they are added: day, week, month, year.
            periodSegmentControl.Children.Add(new SegmentedControlOption(AppResources.TextDay));
            periodSegmentControl.Children.Add(new SegmentedControlOption(AppResources.TextWeek));
            periodSegmentControl.Children.Add(new SegmentedControlOption(AppResources.TextMonth));
            periodSegmentControl.Children.Add(new SegmentedControlOption(AppResources.TextYear));

            // ToUpper uses the current culture's casing rules.
            nextButton.Text = AppResources.ActionNext.ToUpper();
        }
    }
}
