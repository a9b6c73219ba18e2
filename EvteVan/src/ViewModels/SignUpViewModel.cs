/*
 * Collects the answers of the four sign-up steps in one view model and turns them into a signed-in
 * account. Each step's page calls its check method (CheckPasswordInformation, then
 * CheckFirstNameAndLastName and CheckGenderAndBirthDay) and moves on only on true, and every
 * failure has already been shown as an alert by then. The list steps toggle SelectableItem rows,
 * and their selection is read back at the end. SignUp then builds the Student from the stored
 * fields, stores its token, saves the profile and loads the business plan, so it relies on the
 * checks having filled the names, gender, birth year and lists first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using Jalralio.Common;
using Jalralio.Common.Models;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan.ViewModels
{
    /// <summary>
    /// Shared by the four sign-up steps (email and password, name/gender/birth year, special
    /// conditions, ethnicity). SignUp creates the account, or for a Google sign-up uses the account
    /// InitPage registered, and then signs in the same way SignInViewModel.LoginAsync does.
    /// </summary>
    public class SignUpViewModel : BaseViewModel
    {
        /// <summary>
        /// Held as typed until CheckPasswordInformation trims it, and sent lower-cased to
        /// ValidateEmailPassword and LoginAsync.
        /// </summary>
        private string email;
        private string password;
        private string passwordVerify;
        /// <summary>
        /// Both start true, so the password entries open masked and show the eye_hidden icon.
        /// </summary>
        private bool isPassword = true;
        private bool isPasswordVerify = true;
        private string firstName;
        private string lastName;
        /// <summary>
        /// Lower-cased value from SelectGender, null until a row is tapped; CheckGenderAndBirthDay
        /// refuses null.
        /// </summary>
        private string gender;

        /// <summary>
        /// The commands only flip the mask flags, and the flags' setters also raise the matching
        /// SourceImage property, so the eye icon follows each tap.
        /// </summary>
        public SignUpViewModel()
        {
            CommandShowPassword = new Command(() => IsPassword = !IsPassword);
            CommandShowPasswordVerify = new Command(() => IsPasswordVerify = !IsPasswordVerify);
        }

        public string Email
        {
            get => email;
            set
            {
                RaiseAndUpdate(ref email, value);
                // EmailAddress only mirrors Email, so its change is raised here or bindings to it
                // would keep the old text.
                OnPropertyChanged(nameof(EmailAddress));
            }
        }

        public string EmailAddress => Email;

        /// <summary>
        /// For a Google sign-up this holds the Google token, set by InitPage.
        /// </summary>
        public string Password
        {
            get => password;
            set => RaiseAndUpdate(ref password, value);
        }

        public string PasswordVerify
        {
            get => passwordVerify;
            set => RaiseAndUpdate(ref passwordVerify, value);
        }

        /// <summary>
        /// When true, SignUp validates the token held in Password instead of creating an account
        /// from the email and password.
        /// </summary>
        public bool IsSocialMedia { get; set; }

        public Command CommandShowPassword { get; }
        public Command CommandShowPasswordVerify { get; }

        public bool IsPassword
        {
            get => isPassword;
            set
            {
                RaiseAndUpdate(ref isPassword, value);
                OnPropertyChanged(nameof(SourceImagePassword));
            }
        }

        public bool IsPasswordVerify
        {
            get => isPasswordVerify;
            set
            {
                RaiseAndUpdate(ref isPasswordVerify, value);
                OnPropertyChanged(nameof(SourceImagePasswordVerify));
            }
        }

        public string SourceImagePassword => IsPassword ? "eye_hidden.png" : "eye_visible.png";
        public string SourceImagePasswordVerify => IsPasswordVerify ? "eye_hidden.png" : "eye_visible.png";

        public string FirstName
        {
            get => firstName;
            set => RaiseAndUpdate(ref firstName, value);
        }

        public string LastName
        {
            get => lastName;
            set => RaiseAndUpdate(ref lastName, value);
        }

        /// <summary>
        /// Set by SignUpPage2 on every keystroke; BirthYearOk is false while the text holds a
        /// non-digit.
        /// </summary>
        public int BirthYear { get; set; }
        public bool BirthYearOk { get; set; }

        /// <summary>
        /// Each compares against the stored lower-case value, so SelectGender turning "NonBinary"
        /// into "nonbinary" is what lets the third one match.
        /// </summary>
        public bool Male => gender == "male";
        public bool Female => gender == "female";
        public bool NonBinary => gender == "nonbinary";

        public string MaleCircle => Male ? "DotCircle.png" : "OpenCircle.png";
        public string FemaleCircle => Female ? "DotCircle.png" : "OpenCircle.png";
        public string NonBinaryCircle => NonBinary ? "DotCircle.png" : "OpenCircle.png";

        /// <summary>
        /// Filled once from the localized value lists; IsSelected on each item carries the choice
        /// until SignUp reads it.
        /// </summary>
        public ResetableObservableCollection<SelectableItem> ItemsInListFollowing { get; } =
            new ResetableObservableCollection<SelectableItem>(LocalizationConstants.FollowingValues());

        public ResetableObservableCollection<SelectableItem> ItemsInListEthnicity { get; } =
            new ResetableObservableCollection<SelectableItem>(LocalizationConstants.EthnicityValues());

        #region -- Device Display - Dynamic Sizes --
        /// <summary>
        /// Sizes scale with the screen, so on a 400 by 800 screen WidthCol4 is 32 and HeightCol1 is
        /// 36.
        /// </summary>
        public double WidthCol4 => App.ScreenWidth * 0.08;
        public double HeightCol1 => App.ScreenHeight * 0.045;
        public double HeightCol3 => App.ScreenHeight * 0.09;
        /// <summary>
        /// Convert.ToInt32 rounds to the nearest whole number, so 800 * 0.037 = 29.6 gives 30.
        /// </summary>
        public int BorderRadiusButton => Convert.ToInt32(App.ScreenHeight * 0.037);
        public double WidthRequestButton => App.ScreenWidth * 0.3;
        public double HeightRequestButton => App.ScreenHeight * 0.08;
        public double FontSizeLabel => App.ScreenHeight * 0.022;
        public double RowSpacingSignUpDetails => App.ScreenHeight * 0.0073;
        public double RowSignUpDetails1 => App.ScreenHeight * 0.058;
        public double RowSignUpDetails2 => App.ScreenHeight * 0.029;
        public double WidthRequestButtonContinue => App.ScreenWidth * 0.30;
        public double HeightRequestButtonContinue => App.ScreenHeight * 0.080;
        public int CornerRadiusContinue => Convert.ToInt32(App.ScreenHeight * 0.037);
        #endregion

        /// <summary>
        /// Step 1: checks the email and both passwords here, then asks the server whether the
        /// email is free and the password accepted, without creating anything.
        /// </summary>
        public async Task<bool> CheckPasswordInformation()
        {
            // Trimmed and written back before any check, so leading or trailing spaces no longer
            // fail the format check and the field shows the cleaned value.
            Email = Email?.Trim();

            string feedback = null;
            // The checks run in order and only the first failure is shown, so an empty email hides
            // any password problem.
            if (string.IsNullOrEmpty(Email))
            {
                feedback = AppResources.ForgotPassNoEmail;
            }
            else if (!Email.IsValidEmail())
            {
                feedback = AppResources.ForgotPassInvalidEmail;
            }
            else if (string.IsNullOrEmpty(Password))
            {
                feedback = AppResources.LogInPassword;
            }
            else if (Password != PasswordVerify)
            {
                feedback = AppResources.ForgotPassPasswordsDontMatch;
            }
            // The rules the page lists: at least 8 characters, no spaces, letters and numbers.
            else if (!Regex.IsMatch(Password, @"^(?=.*\d)(?=.*[A-Za-z])\S{8,}$"))
            {
                // The lookaheads require a digit and a letter anywhere, and \S{8,} makes the whole
                // password eight or more non-space characters: "abc12345" passes, "abcdefgh" fails
                // for lack of a digit, and "abc 12345" fails for its space.
                feedback = PasswordRules;
            }

            if (feedback != null)
            {
                await ShowError(feedback);
                return false;
            }

            // Only the server check marks the view model busy, because the local checks above
            // return before it.
            IsBusy = true;
            try
            {
                // ShowSignUpErrors reads SingUpErrors after the call, so entries from an earlier
                // attempt are cleared first or they could pick the wrong message.
                JalralioAuth.SingUpErrors.Clear();
                if (await JalralioAuth.ValidateEmailPassword(Email.ToLower(), Password))
                {
                    return true;
                }
            }
            catch (UpdateException)
            {
                // An UpdateException gets the update alert instead of a sign-up message, and the
                // user stays on the step.
                UpdateAlert.ShowAlert();
                return false;
            }
            finally
            {
                // This runs before ShowSignUpErrors below, so the busy state is off while the
                // refusal is shown.
                IsBusy = false;
            }

            // Reached when the server answered false without throwing.
            await ShowSignUpErrors();
            return false;
        }

        /// <summary>
        /// Step 2, first half: both names are required.
        /// </summary>
        public async Task<bool> CheckFirstNameAndLastName()
        {
            // Trimming turns names made only of spaces into empty ones, which are then refused.
            FirstName = FirstName?.Trim();
            LastName = LastName?.Trim();

            if (string.IsNullOrEmpty(FirstName) || string.IsNullOrEmpty(LastName))
            {
                await ShowError(AppResources.SignUpNameValidationError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Step 2, second half: a gender must be chosen and the birth year must be digits only,
        /// at most 100 years back and not in the future.
        /// </summary>
        public async Task<bool> CheckGenderAndBirthDay()
        {
            if (gender == null)
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.ProfileEditGender, AppResources.AlertPleaseSelect, AppResources.ActionOk);
                return false;
            }

            // BirthYearOk is tested first, so a year left at 0 or typed with letters fails.
            // Otherwise, in a year Y, birth years from Y - 100 to Y pass, while Y + 1 and Y - 101
            // fail.
            if (!BirthYearOk || BirthYear > DateTime.Now.Year || BirthYear < DateTime.Now.Year - 100)
            {
                await ShowError(AppResources.TextBirthYearError);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Takes the AutomationId of the tapped row: "Male", "Female" or "NonBinary".
        /// </summary>
        public void SelectGender(string selectedGender)
        {
            // Lower-casing maps the AutomationId onto the values Male, Female and NonBinary
            // compare against, and null clears the choice. All three circle images are raised
            // because the previous choice changes too.
            gender = selectedGender?.ToLower();

            OnPropertyChanged(nameof(MaleCircle));
            OnPropertyChanged(nameof(FemaleCircle));
            OnPropertyChanged(nameof(NonBinaryCircle));
        }

        /// <summary>
        /// The tapped item has already been toggled by the list; the reset redraws its check mark.
        /// </summary>
        public void UpdateItemInListFollowing(SelectableItem item)
        {
            ItemsInListFollowing.ResetItems();
        }

        public void UpdateItemInListEthnicity(SelectableItem item)
        {
            ItemsInListEthnicity.ResetItems();
        }

        public List<string> SelectedItemsInListFollowing()
        {
            // Codes of the ticked rows in list order, or an empty list when none is ticked.
            return ItemsInListFollowing.Where(i => i.IsSelected).Select(i => i.Code).ToList();
        }

        public List<string> SelectedItemsInListEthnicity()
        {
            return ItemsInListEthnicity.Where(i => i.IsSelected).Select(i => i.Code).ToList();
        }

        /// <summary>
        /// Step 4: creates the account (an email sign-up) or signs in with the registered Google
        /// account, saves the answers of every step to the profile and leaves the user signed in.
        /// </summary>
        public async Task<bool> SignUp()
        {
            // A second call is refused while one is running, so a double tap cannot start two
            // sign-ups.
            if (IsBusy)
            {
                return false;
            }

            IsBusy = true;
            try
            {
                Student student;
                if (IsSocialMedia)
                {
                    var result = await JalralioAuth.ValidateSocialMediaToken(new SocialMediaToken
                    {
                        Type = Constants.SocialMediaGoogle,
                        Email = Email,
                        Token = Password
                    });
                    // A null result leaves student null and ends in the invalid-user alert below.
                    student = result?.Item1;
                }
                else
                {
                    JalralioAuth.SingUpErrors.Clear();
                    // A refused sign-up stops here with the server's reason, and the return inside
                    // try still lets finally clear IsBusy.
                    if (!await JalralioAuth.SignUpAsync(Email, Password))
                    {
                        await ShowSignUpErrors();
                        return false;
                    }
                    // The new account is signed in straight away with the same credentials to get
                    // its Student.
                    student = await JalralioAuth.LoginAsync(Email.ToLower(), Password);
                }

                if (student == null)
                {
                    await ShowError(AppResources.LogInInvalidUsername);
                    return false;
                }

                // The answers of steps 2 to 4 are copied onto the Student before the profile is
                // saved, so the server gets them in one update.
                student.FirstName = FirstName;
                student.LastName = LastName;
                student.Gender = gender;
                student.BirthYear = BirthYear;
                // Each ticked row becomes a code plus its displayed text, and nothing ticked gives
                // an empty list.
                student.SpecialConditions = ItemsInListFollowing.Where(i => i.IsSelected).Select(i => new SpecialCondition { Code = i.Code, Text = i.DisplayValue }).ToList();
                student.Ethnicities = ItemsInListEthnicity.Where(i => i.IsSelected).Select(i => new Ethnicity { Code = i.Code, Text = i.DisplayValue }).ToList();
                // An existing global id replaces the Student's own; when there is none, the
                // Student keeps its id.
                student.MixpanelUniqueId = App.ViewModel.UuidGlobal ?? student.MixpanelUniqueId;

                // The sign-in itself, as in SignInViewModel.LoginAsync.
                SecureStorageService.Instance.AccessToken = student.AutenticationToken;
                Http.AuthToken = student.AutenticationToken;
                await JalralioAuth.UpdateUserProfile(student, CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
                App.ViewModel.AuthStudent = student;
                await BusinessPlanService.Instance.InitBusinessPlan(student.Id, student.CompanyId);
                // Cleared once signed in, which for a token sign-up also drops the token kept in
                // Password.
                Password = string.Empty;
                PasswordVerify = string.Empty;
                // Settings are saved locally with the owner taken from UserProfile and the
                // location from the Student's zip code.
                App.ViewModel.AppUserSettings = new AppUserSettingsModel { OwnerId = App.ViewModel.UserProfile.CompanyId, LocationCode = student.ZipCode };
                await App.ViewModel.LocalDbHelperInstance.SaveCurrentUserAppSettings(App.ViewModel.AppUserSettings);

                MixpanelService.Instance.SaveUser(student);
                // The finish time is taken in UTC and formatted as month/day/year, hours:minutes
                // and offset.
                MixpanelService.Instance.SaveEvent(MixpanelService.EventName.SignUpFinished, new { Date = DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z") }, student.MixpanelUniqueId);
                return true;
            }
            catch (UpdateException)
            {
                // On an update failure the alert is shown and the method falls through to return
                // false.
                UpdateAlert.ShowAlert();
            }
            finally
            {
                IsBusy = false;
            }

            return false;
        }

        /// <summary>
        /// The server only says which field it refused; an email it refuses is one already taken,
        /// since its format was checked here.
        /// </summary>
        private async Task ShowSignUpErrors()
        {
            // The email error wins when both fields were refused.
            if (JalralioAuth.SingUpErrors.Contains(JalralioAuth.ErrorTypes.EmailError))
            {
                await ShowError(AppResources.SignUpEmailTaken);
            }
            else if (JalralioAuth.SingUpErrors.Contains(JalralioAuth.ErrorTypes.PasswordError))
            {
                await ShowError(PasswordRules);
            }
            else
            {
                await ShowError(AppResources.ErrorSave);
            }
        }

        /// <summary>
        /// Shared by the local rule check and the server's password refusal, so both show the same
        /// text.
        /// </summary>
        private static string PasswordRules => $"{AppResources.MinimumPassword} {AppResources.SpacePassword} {AppResources.AlphanumericPassword}";

        private Task ShowError(string message)
        {
            // The returned task ends when the alert is dismissed, so callers that await it return
            // only after the user has closed it.
            return Application.Current.MainPage.DisplayAlert(AppResources.TextError, message, AppResources.ActionOk);
        }
    }
}
