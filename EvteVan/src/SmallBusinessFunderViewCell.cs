/*
 * Each cell builds its white stack of views once and refills the labels whenever it is handed a
 * Funder; font sizes scale with App.ScreenWidth.
 */
using EvteVan.Localization;
using FFImageLoading.Forms;
using Jalralio.Azure.Api;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Funder row of the small business loan list: logo, name, loan size range and interest rate
    /// range.
    /// </summary>
    public class SmallBusinessFunderViewCell : ViewCell
    {
        readonly CachedImage logo;
        readonly Label name;
        readonly Label loanSize;
        readonly Label interestRate;

        public SmallBusinessFunderViewCell()
        {
            // DownsampleHeight matches HeightRequest, so FFImageLoading decodes the logo at the 50
            // units it is shown at, not at full size.
            logo = new CachedImage { DownsampleHeight = 50, HeightRequest = 50, Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Start };
            // On a 375-wide screen the name is 18 and the two detail lines are 12.75.
            name = new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black, FontSize = App.ScreenWidth * 0.048 };
            loanSize = new Label { TextColor = Color.FromHex("#747474"), FontSize = App.ScreenWidth * 0.034 };
            interestRate = new Label { TextColor = Color.FromHex("#747474"), FontSize = App.ScreenWidth * 0.034 };

            View = new StackLayout
            {
                Padding = new Thickness(30, 10),
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = Color.White,
                Children = { logo, name, loanSize, interestRate }
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is Funder funder)
            {
                logo.Source = funder.LogoUrl;
                name.Text = funder.Name;
                // Rates are percentages: 4.5 shows as "4.5%".
                loanSize.Text = AppResources.LoanAmount + ": " + funder.MinLoanSize.ToString("C0") + " - " + funder.MaxLoanSize.ToString("C0");
                // The rates use default number formatting, while the loan range above uses "C0",
                // the current culture's currency with no decimals: 5000 and 50000 show as $5,000 -
                // $50,000 under en-US.
                interestRate.Text = funder.LowInterestRate + "% - " + funder.HighInterestRate + "%";
            }
        }
    }
}
