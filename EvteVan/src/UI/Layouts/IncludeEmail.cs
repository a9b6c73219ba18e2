/*
 * Two popup pages share the include-email view model. EditFieldIncludeEmail only hands its view to
 * the base page. IncludeEmail links its view model to the given funding view model and connection
 * profile, and relabels the save button as an uppercase send action. It shows a confirmation alert
 * after a successful save.
 */
using System;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.ViewModels.Funding;
using Xamarin.Forms;
using EvteVan.UI.Layouts;
using Jalralio.Common.Models;
using EvteVan.ViewModels;
using EvteVan.UI.Pages;

namespace EvteVan.UI.Layouts
{
    public class EditFieldIncludeEmail : BasePopupPage<IncludeEmailViewModel>
    {
        public EditFieldIncludeEmail(View view) : base(view)
        {
        }
    }

    public class IncludeEmail : BasePopupPage<IncludeEmailViewModel>
    {
        public IncludeEmail(View view, AboutFundingViewModel viewModel, ConnectionProfile connectionProfile) : base(view)
        {
            ViewModel.SetParentViewModel(viewModel, connectionProfile);
            SaveButton.Clicked += SaveButton_Clicked;
            SaveButton.Text = AppResources.ActionSend.ToUpper();

        }

        async private void SaveButton_Clicked(object sender, EventArgs e)
        {
            // The alert is posted to the main thread, and nothing is shown when SaveAsync returns
            // false.
            if (await ViewModel.SaveAsync())
                Device.BeginInvokeOnMainThread(async () => await Application.Current.MainPage.DisplayAlert(AppResources.ConfirmatioMessageTitle, EvteVan.Helpers.JalralioUtils.replaceProvider(AppResources.ConfirmatioMessageDescription, CardViewModel.typeCard.ToLower()), AppResources.ActionOk));

        }
    }
}
