/*
 * Sets up the reset-password screen, typed by ResetPasswordViewModel, with a localized title, gray
 * background and ResetPasswordLayout content.
 */
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    public class ResetPasswordPage : BaseContentPage<ResetPasswordViewModel>
    {
        public ResetPasswordPage()
        {
            Title = AppResources.TextResetPassword;
            BackgroundColor = Helpers.JalralioColors.BackgroundGray;
            Content = new ResetPasswordLayout();
        }
    }
}
