/*
 * Shows the small business loan screen through a SmallBusinessLoanLayout, and on each appearance
 * asks the view model to load funders whenever its funder list is null or empty.
 */
using System;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
    public class SmallBusinessLoanPage : BaseContentPage<SmallBusinessLoanViewModel>
    {
        public SmallBusinessLoanPage()
        {
            Content = new SmallBusinessLoanLayout();
            Title = AppResources.TextSmallBusinessLoan;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (ViewModel?.Funders?.Count == 0 || ViewModel?.Funders == null)
            {
                await ViewModel.UpdateFunders();
            }
        }
    }
}
