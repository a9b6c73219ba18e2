/*
 * Builds a funding or resource listing page from a type string. "resource" wires the filter button
 * to the resource filters, "funding" wires it to the funding filters, and any other string leaves
 * the button without a tap handler. Each time the page appears, it loads lenders or resources into
 * the view model, holds IsBusy during the load, and shows the first and third labels only when a
 * loaded list is non-null but empty. Filter pages are created on the first tap and reused
 * afterwards. The enableClick flag ignores taps while a push is still running.
 */
using System;
using Jalralio.Azure;
using EvteVan;
using EvteVan.Helpers;
using EvteVan.UI.Layouts.Resources;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;


namespace EvteVan
{
    public class FundingAndResourcesMainPage : BaseContentPage<FundingAndResourcesViewModel>
    {
        public delegate void SelectedItemHandler(object sender, SelectableItemsEventArgs e);

        public event SelectedItemHandler SelectedItemChanged;

        public SelectableItem SelectedItem { get; internal set; }

        BaseFilterPage fundingFilters = null;

        BaseFilterPage resourceFilters = null;

        private TitleOffline pageTitle;

        private bool enableClick = true;

        public FundingAndResourcesMainPage(String type, String title, Color colorBoxView, String textFirstButton, String textFirstLabel, String textSecondButton, String textSecondLabel, String textThirdLabelFunding)
        {
            pageTitle = new TitleOffline(title);
            NavigationPage.SetTitleView(this, pageTitle);
            
            FundingAndResourcesLayout React = new FundingAndResourcesLayout();

            //Select Filter
            TapGestureRecognizer GTapGestureRecognizer = new TapGestureRecognizer();
            // String.Equals is case-sensitive, so "Funding" would match neither branch.
            if (type.Equals("resource"))
            {
                GTapGestureRecognizer.Tapped += OpenResourceFilters;
            }
            else if (type.Equals("funding"))
            {
                GTapGestureRecognizer.Tapped += OpenFundingFilters;
            }

            React.FilterButton.GestureRecognizers.Add(GTapGestureRecognizer);
            // Sizes scale with the screen. For a screen width of 375, the corner radius is 24, the
            // font size 15 and the image width 15.
            React.FilterButton.Padding = App.ScreenHeight * 0.02;
            React.FilterButton.CornerRadius = Convert.ToInt32(App.ScreenWidth * 0.064);
            React.FilterButtonLabel.FontSize = App.ScreenWidth * 0.04;
            React.FilterButtonImage.WidthRequest = App.ScreenWidth * 0.04;

            Content = React;

            ViewModel.ColorBoxView = colorBoxView;
            ViewModel.TextFirstButton = textFirstButton;
            ViewModel.TextSecondButton = textSecondButton;
                  
            FormattedString StringLabel1 = new FormattedString();
            StringLabel1.Spans.Add(new Span { Text = textFirstLabel });
                              
            ViewModel.TextFirstLabelFormattedString = StringLabel1;


            FormattedString StringLabel2 = new FormattedString();
            StringLabel2.Spans.Add(new Span{Text = textSecondLabel });

            FormattedString StringLabel3 = new FormattedString();
            StringLabel3.Spans.Add(new Span{Text = textThirdLabelFunding });

            ViewModel.TextFirstLabelFormattedString = StringLabel1;
            ViewModel.TextSecondLabelFormattedString = StringLabel2;
            ViewModel.TextThirdLabelFormattedString = StringLabel3;

            ViewModel.Type = type;
            // The first and third labels stay hidden until OnAppearing finds out whether the
            // loaded list is empty.
            ViewModel.Label1IsVisible = false;
            ViewModel.Label3IsVisible = false;
        }

        protected virtual void OnSelectedItemChanged(SelectableItemsEventArgs e)
        {
            // The null-conditional invoke means raising the event with no subscribers does
            // nothing.
            SelectedItemChanged?.Invoke(this, e);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            

            // Type is compared with ==, so any value other than "funding" or "resource" loads
            // nothing and leaves the busy flag untouched.
            if (this.ViewModel.Type == "funding")
            {
                this.ViewModel.IsFunding = true;
                this.ViewModel.IsResource = false;
                this.ViewModel.IsBusy = true;

                await this.ViewModel.UpdateLenders();

                ViewModel.IsBusy = false;
                // A lifted comparison on a null list gives false, so the explicit null check is
                // what keeps the label hidden. Traced: a null list gives false, an empty list
                // gives true, and three lenders give false.
                ViewModel.Label1IsVisible = (!(ViewModel?.Lenders?.Count > 0) && ViewModel.Lenders != null) ? true : false;
                ViewModel.Label3IsVisible = !(ViewModel?.Lenders?.Count > 0) && ViewModel.Lenders != null ? true : false;
            }
            else
            if (this.ViewModel.Type == "resource")
            {
                this.ViewModel.IsResource = true;
                this.ViewModel.IsFunding = false;
                this.ViewModel.IsBusy = true;

                await this.ViewModel.UpdateResources();
                ViewModel.IsBusy = false;
                ViewModel.Label1IsVisible = (!(ViewModel?.Resources?.Count > 0) && ViewModel.Resources != null) ? true : false;
                ViewModel.Label3IsVisible = !(ViewModel?.Resources?.Count > 0) && ViewModel.Resources != null ? true : false;
            }

            // The title receives App.ViewModel on the first appearance where it has none, and
            // keeps it after that.
            if (pageTitle.ViewModel == null)
            {
                pageTitle.ViewModel = App.ViewModel;
            }
        }

        private async void SelectableList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        async void OpenResourceFilters(object sender, EventArgs e)
        {
            // The flag blocks a second push while the first is being awaited, and it is reset only
            // after PushAsync completes.
            if (!enableClick) return;
            enableClick = false;
            if (resourceFilters == null)
            {
               // The same filter page instance is pushed on every later tap.
               resourceFilters = new BaseFilterPage(new ResourcesFiltersFields(), "resource");
            }
            await Navigation.PushAsync(resourceFilters);
            enableClick = true;
        }

        async void OpenFundingFilters(object sender, EventArgs e)
        {
            if (!enableClick) return;
            enableClick = false;
            // This mirrors OpenResourceFilters but uses the funding filter fields, and it shares
            // the same enableClick flag.
            if (fundingFilters == null)
            {
                fundingFilters = new BaseFilterPage(new FundingFiltersFields(), "funding");
            }
            await Navigation.PushAsync(fundingFilters);
            enableClick = true;
        }

    }
}
