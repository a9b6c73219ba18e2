/*
 * Validates the three password fields, hashes the current and the new password, posts both and
 * reports the result. A run starts from ResetButtonCommand, stops at the first failed check with
 * an alert, and otherwise sets IsBusy around the request. On success it stores the new salt in
 * SecureStorageService, which the next change then reads as the current salt, clears the fields
 * and pops the page.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalralio.Azure.Api;
using Jalralio.Common;
using Jalralio.Common.Interfaces;
using Jalralio.Common.Models;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Changes the signed-in user's password. The payload is built as in the reset half of
    /// ForgotPasswordViewModel, with the current password in place of a verification code.
    /// </summary>
    public class ResetPasswordViewModel : BaseViewModel
    {
        private string currentPassword;
        private string newPassword;
        private string newPasswordVerify;

        public ResetPasswordViewModel()
        {
            // Each tap starts a new run; the IsBusy check at the top drops taps made while a
            // request is in flight.
            ResetButtonCommand = new Command(async () => await ResetPasswordAsync());
        }

        public ICommand ResetButtonCommand { get; }

        public string CurrentPassword
        {
            get => currentPassword;
            set => RaiseAndUpdate(ref currentPassword, value);
        }

        public string NewPassword
        {
            get => newPassword;
            set => RaiseAndUpdate(ref newPassword, value);
        }

        public string NewPasswordVerify
        {
            get => newPasswordVerify;
            set => RaiseAndUpdate(ref newPasswordVerify, value);
        }

        private async Task ResetPasswordAsync()
        {
            if (IsBusy)
            {
                return;
            }

            // The checks run in order and only the first failure is reported: an empty current
            // password shows LogInPassword even if the new passwords also differ.
            string feedback = null;
            if (string.IsNullOrEmpty(CurrentPassword))
            {
                feedback = AppResources.LogInPassword;
            }
            else if (string.IsNullOrEmpty(NewPassword))
            {
                feedback = AppResources.ForgotEnterPassword;
            }
            else if (NewPassword != NewPasswordVerify)
            {
                // A null NewPasswordVerify against a non-empty NewPassword counts as a mismatch.
                feedback = AppResources.ForgotPassPasswordsDontMatch;
            }
            // Must be at least 8 characters, with a lowercase letter, an uppercase letter and a digit.
            else if (!Regex.IsMatch(NewPassword, @"^(?=(.*\d){1})(?=.*[a-z])(?=.*[A-Z]).{8,}$"))
            {
                feedback = AppResources.ForgotPassRequirements;
            }

            if (feedback != null)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.TextError, feedback, AppResources.ActionOk);
                return;
            }

            IsBusy = true;
            bool success = false;
            try
            {
                // The current password is hashed with the account's salt: the one saved by the last
                // reset on this phone, or none (an empty salt) for an account never reset.
                IHashy hashy = ServiceContainer.Resolve<IHashy>(false);
                // The new password gets a fresh salt, sent Base64-encoded as NewSalt.
                byte[] salt = hashy.NewSalt();
                string currentSalt = SecureStorageService.Instance.Salt;

                ResetPasswordPost payload = new ResetPasswordPost()
                {
                    Email = App.ViewModel.AuthStudent.Email,
                    CurrentHashedPass = hashy.Encrypt(JalralioAuth.Base64Encode(CurrentPassword), string.IsNullOrEmpty(currentSalt) ? new byte[0] : currentSalt.FromBase64String()),
                    NewHashedPass = hashy.Encrypt(JalralioAuth.Base64Encode(NewPassword), salt),
                    NewSalt = HashyHash.ToBase64String(salt)
                };

                success = await JalralioAuth.ResetPassword(payload);
                if (success)
                {
                    // The salt is stored only when the server accepts, so a failed request leaves
                    // the old salt, which the next attempt needs to hash the current password.
                    SecureStorageService.Instance.Salt = payload.NewSalt;
                }
            }
            catch (UpdateException)
            {
                // Returning here skips the result alerts; the finally block still clears IsBusy.
                UpdateAlert.ShowAlert();
                return;
            }
            finally
            {
                IsBusy = false;
            }

            if (success)
            {
                // Each property is set to empty in turn, so each raises its own change
                // notification and the bound entries clear.
                CurrentPassword = NewPassword = NewPasswordVerify = string.Empty;
                await Application.Current.MainPage.DisplayAlert(AppResources.Success, AppResources.ForgotPassPasswordReset, AppResources.ActionOk);
                // DisplayAlert completes when the user dismisses it, so the page is popped only
                // after the success message is acknowledged.
                await Navigation.PopAsync();
            }
            else
            {
                // Any false result from ResetPassword ends here with the same message.
                await Application.Current.MainPage.DisplayAlert(AppResources.TextError, AppResources.ForgotPassUnableToReset, AppResources.ActionOk);
            }
        }
    }
}
