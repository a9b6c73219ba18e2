/*
 * Drives a two-phase password reset screen, with EmailEnabled selecting the phase. While it is
 * true, the primary command validates the email, asks JalralioAuth to send a verification code
 * and, on success, runs the secondary command, which re-checks the email and pops the page. While
 * it is false, the primary command validates the code and passwords and submits a salted, hashed
 * reset, and the secondary command resends the code. Failures are reported through alerts, and
 * IsBusy is raised around each server call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Xamarin.Forms;
using Jalralio.Azure.Api;
using System.Collections.Generic;
using EvteVan.Localization;
using Jalralio.Common.Interfaces;
using Jalralio.Common;
using Jalralio.Common.Models;

namespace EvteVan.ViewModels
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        private string primaryButtonText = AppResources.ForgotPassSendCodeButton;
        private string secondaryButtonText = AppResources.ForgotPassAlreadyHaveCodeButton;
        private string code;
        private string email;
        private string newPass;
        private string newPassVerify;
        private bool verificationVisisble = false;
        private bool emailEnabled = true;

        /// <summary>
        /// Each command wraps an async method in an async lambda, so the binding starts the
        /// workflow without waiting for it to finish.
        /// </summary>
        public ForgotPasswordViewModel()
        {
            //Setup our command
            SecondaryButtonCommand = new Command(async () => await SecondaryCommand());
            PrimaryButtonCommand = new Command(async () => await PrimaryCommand());
        }

        /// <summary>
        /// Layout sizes scale with the screen. On a 400 by 800 screen, WidthCol1 is 76 and
        /// HeightCol1 is 104, and BorderRadiusButton rounds 29.6 to 30.
        /// </summary>
        public double WidthCol1 => App.ScreenWidth * .19;
        public double HeightCol1 => App.ScreenHeight * .13;
        public double BorderRadiusButton => Convert.ToInt32(App.ScreenHeight * .037);
        public double WidthRequestButton => App.ScreenWidth * .44;
        public double HeightRequestButton => App.ScreenHeight * .08;
        public double FontSizeButton => App.ScreenHeight * .021;
        public ICommand SecondaryButtonCommand { get; set; }
        public ICommand PrimaryButtonCommand { get; set; }
        public bool VerificationVisisble { get => verificationVisisble; set => RaiseAndUpdate(ref verificationVisisble, value); }
        public bool EmailEnabled { get => emailEnabled; set => RaiseAndUpdate(ref emailEnabled, value); }
        public string Email { get => email; set => RaiseAndUpdate(ref email, value); }
        public string Code { get => code; set => RaiseAndUpdate(ref code, value); }
        public string NewPassword { get => newPass; set => RaiseAndUpdate(ref newPass, value); }
        public string NewPasswordVerify { get => newPassVerify; set => RaiseAndUpdate(ref newPassVerify, value); }

        public string PrimaryButtonText
        {
            // Pads the stored text with four spaces on each side for display; the setter stores
            // the value unpadded.
            get => $"    {primaryButtonText}    ";
            set => RaiseAndUpdate(ref primaryButtonText, value);
        }

        public string SecondaryButtonText
        {
            get => secondaryButtonText;
            set => RaiseAndUpdate(ref secondaryButtonText, value);
        }

        public async Task SecondaryCommand()
        {
            // In the first phase the secondary button only validates the email and leaves the
            // page; in the second phase it requests a fresh code.
            if (EmailEnabled)
            {
                if (verifyEmails())
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                await sendVerificationCodeAsync();
            }
        }

        public async Task PrimaryCommand()
        {
            //If we're on the first phase, then try to request a verification code for the specified email
            if (EmailEnabled)
            {
                if (verifyEmails())
                {
                    if (await sendVerificationCodeAsync())
                    {
                        await SecondaryCommand();
                    }
                }
            }
            //Else we're on the second phase. Submit valid passwords. If valid, try to reset profile with email/code/password.
            else
            {
                if (verifyPasswords())
                {
                    await resetPasswordAsync();
                }
            }
        }

        /// <summary>
        /// Later checks overwrite earlier feedback, so only one message is shown. An empty password
        /// alerts and returns at once. Otherwise a password failing the pattern shows the
        /// requirements message, and only a password that matches it shows the mismatch or
        /// missing-code message, with mismatch winning when both apply. Alerts are not awaited, so
        /// the method returns before they are dismissed.
        /// </summary>
        private bool verifyPasswords()
        {
            string feedback = string.Empty;

            if (string.IsNullOrWhiteSpace(Code))
            {
                feedback = AppResources.ForgotPassNoCode;
            }

            if (NewPassword != NewPasswordVerify)
            {
                feedback = AppResources.ForgotPassPasswordsDontMatch;
            }

            if (string.IsNullOrEmpty(NewPassword))
            {
                feedback = AppResources.ForgotEnterPassword;
                Dialogs.AlertAsync(feedback, "Error", "Ok");
                return false;
            }

            // Must be at least 8 characters, with a lowercase letter, an uppercase letter and a digit.
            Regex regex = new Regex(@"^(?=(.*\d){1})(?=.*[a-z])(?=.*[A-Z]).{8,}$");
            // For example, "Abcdefg1" passes, while "abcdefg1" (no uppercase letter) and "Abcdef1"
            // (only seven characters) both fail.
            Match match = regex.Match(NewPassword);
            if (match.Success && string.IsNullOrEmpty(feedback))
            {
                return true;
            }
            else if (!match.Success)
            {
                feedback = AppResources.ForgotPassRequirements;
            }

            Dialogs.AlertAsync(feedback, "Error", "Ok");
            return false;
        }

        /// <summary>
        /// Only checks that the email is not blank and contains '@'. A blank email gets the
        /// no-email message; otherwise an email without '@' gets the invalid-email message.
        /// </summary>
        private bool verifyEmails()
        {
            string feedback = string.Empty;

            if (string.IsNullOrWhiteSpace(Email))
            {
                feedback = AppResources.ForgotPassNoEmail;
            }
            else if (!Email.Contains("@"))
            {
                feedback = AppResources.ForgotPassInvalidEmail;
            }

            if (string.IsNullOrEmpty(feedback))
            {
                return true;
            }

            Dialogs.AlertAsync(feedback, "Error", "Ok");
            return false;
        }

        private async Task<bool> sendVerificationCodeAsync()
        {
            IsBusy = true;
            bool success = false;
            try
            {
                // The address is lowercased and trimmed before it is sent.
                success = await JalralioAuth.ForgotPassword(Email.ToLower().Trim());

                if (success)
                {
                    Dialogs.AlertAsync(AppResources.ForgotPassCodeSentMessage, AppResources.Success, "Ok");
                }
                else
                {
                    DisplayResetPasswordErrors();
                }
            }
            catch (UpdateException)
            {
                // An UpdateException shows the update prompt and reports failure. Any other
                // exception is caught without a message, and the method returns success as it
                // stood when the exception occurred.
                UpdateAlert.ShowAlert();
                return false;
            }
            catch (Exception )
            {
            }
            finally
            {
                IsBusy = false;
            }

            return success;
        }

        private void DisplayResetPasswordErrors()
        {
            // When the auth service recorded errors, only InvalidEmailAddress entries add a line,
            // so other error types add nothing. With no recorded errors, a generic unable-to-send
            // message is used instead. The lines are joined with newlines into a single alert.
            List<string> feedback = new List<string>();
            if (JalralioAuth.SingUpErrors.Count > 0)
            {
                foreach (var e in JalralioAuth.SingUpErrors)
                {
                    if (e == JalralioAuth.ErrorTypes.InvalidEmailAddress)
                    {
                        feedback.Add(AppResources.EmailNotFind);
                    }
                }
            }
            else
            {
                feedback.Add(AppResources.ForgotPassUnableToSendCode);
            }

            Dialogs.AlertAsync(string.Join("\n", feedback), "Error", "Ok");
        }

        private async Task<bool> resetPasswordAsync()
        {
            IsBusy = true;
            bool success = false;

            try
            {
                // A fresh salt is made for each reset. The password is base64-encoded and then
                // encrypted with that salt, and the salt itself is sent as base64 text so it can
                // be stored.
                IHashy hashy = ServiceContainer.Resolve<IHashy>(false);
                byte[] salt = hashy.NewSalt();
                string base64Salt = HashyHash.ToBase64String(salt);
                string base64Password = JalralioAuth.Base64Encode(NewPassword);
                string finalLogin = hashy.Encrypt(base64Password, salt);

                ResetPasswordPost payload = new ResetPasswordPost()
                {
                    VerificationCode = Code,
                    Email = Email.ToLower(),
                    NewHashedPass = finalLogin,
                    NewSalt = base64Salt
                };

                //Request the reset with the provided verification code
                success = await JalralioAuth.ResetPassword(payload);

                // Save the new Salt Salt whatever happens, as the user can try the login without consequense
                SecureStorageService.Instance.Salt = payload.NewSalt;

                if (success)
                {
                    Dialogs.AlertAsync($"{AppResources.ForgotPassPasswordReset}", $"{AppResources.Success}", "Ok");

                    //Prefill the email on the sign in page
                    var currentPage = App.Current.MainPage.Navigation.NavigationStack.FirstOrDefault();

                    // Takes the root page of the main navigation stack and casts its binding
                    // context to SignInViewModel. If the context is some other type, the cast
                    // throws and the general catch below swallows the exception, so the page is
                    // not popped even though success is already true.
                    SignInViewModel ViewModel = (SignInViewModel)currentPage.BindingContext;
                    if (ViewModel != null)
                    {
                        ViewModel.UserName = Email.ToLower();
                    }

                    await Navigation.PopAsync();

                }
                else
                {
                    Dialogs.AlertAsync(AppResources.ForgotPassUnableToReset, "Error", "Ok");
                }
            }
            catch (UpdateException)
            {
                UpdateAlert.ShowAlert();
                return false;
            }
            catch (Exception )
            {
            }
            finally
            {
                IsBusy = false;
            }

            // Returns the server's answer, which stays true even when the prefill or the pop after
            // it threw.
            return success;
        }
    }
}
