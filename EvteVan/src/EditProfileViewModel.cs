/*
 * Backs the profile edit screen. The constructor copies the signed-in student's names, email,
 * birth year and gender into bindable properties and sets up the birth-year picker. Setters and
 * SelectGender set the inherited dataChanged flag, and SaveUpdatedProfile sends the profile to the
 * server only when that flag is set, storing it locally on success. CheckFirstNameAndLastName
 * validates and writes the names locally without a server call, and the trailing properties scale
 * layout sizes from the screen dimensions.
 */
using Jalralio.Azure.Api;
using EvteVan.Pages;
using System;
using System.Threading.Tasks;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Auth;
using EvteVan.Localization;
using Plugin.Media.Abstractions;
using Microsoft.AppCenter.Crashes;
namespace EvteVan
{
    public class EditProfileViewModel : BaseProfileViewModel
    {
        private string firstName;
        private string lastName;
        private int birthYear;
        private string birthYearConvert;
        private string email;
        /// <summary>
        /// At most one of the three gender flags is true, and SelectGender keeps that rule.
        /// </summary>
        private bool female;
        private bool male;
        private bool nonBinary;

        private ImageSource source;

        private MediaFile newProfilePicture;

        public EditProfileViewModel()
        {
            UpdateProfile();
            // Called with no year, so the picker starts on "Not specified".
            initializeBirthYearsPicker();
        }
        

        #region - Properties 
        /// <summary>
        /// The flags are plain fields, so these image names update in the view only when
        /// SelectGender raises their change events.
        /// </summary>
        public string MaleCircle => male ? "DotCircle.png" : "OpenCircle.png";
        public string FemaleCircle => female ? "DotCircle.png" : "OpenCircle.png";
        public string NonBinaryCircle => nonBinary ? "DotCircle.png" : "OpenCircle.png";


        public string EmailAddress
        {
            get => email;
            set
            {
                RaiseAndUpdate(ref email, value);
                // The value is compared with the stored profile after each set, so any differing
                // value marks the form changed, and setting it back does not clear the flag.
                if (email != App.ViewModel.UserProfile.Email)
                {
                    dataChanged = true;
                }
            }
        }

        public string FirstName
        {
            get => firstName;
            set
            {
                RaiseAndUpdate(ref firstName, value);
                if (firstName != App.ViewModel.UserProfile.FirstName)
                {
                    dataChanged = true;
                }
            }
        }

        public string LastName
        {
            get => lastName;
            set
            {
                RaiseAndUpdate(ref lastName, value);
                if (lastName != App.ViewModel.UserProfile.LastName)
                {
                    dataChanged = true;
                }
            }
        }

        public int BirthYear
        {
            get => birthYear;
            set
            {
                RaiseAndUpdate(ref birthYear, value);
                if (email != App.ViewModel.UserProfile.Email)
                {
                    dataChanged = true;
                }
            }
        }

        public ImageSource ProfilePic
        {
            get => source;
            set => RaiseAndUpdate(ref source, value);
        }
        #endregion

        #region - Methods

        public void SetNewPhoto(MediaFile file)
        {
            newProfilePicture = file;
            // Xamarin.Forms converts the file path string to an ImageSource.
            ProfilePic = newProfilePicture.Path;
        }

        public void SelectGender(string gender)
        {
            if (gender == null)
            {
                return;
            }
            // Choosing the selected gender again clears it, and choosing another clears the rest.
            // An unrecognized value is reported to crash tracking and leaves the flags as they
            // were. In every case the circles are refreshed and dataChanged is set.
            switch (gender.ToLower())
            {
                case "male":
                    male = !male;
                    female = false;
                    nonBinary = false;
                    break;
                case "female":
                    female = !female;
                    male = false;
                    nonBinary = false;
                    break;
                case "nonbinary":
                    nonBinary = !nonBinary;
                    female = false;
                    male = false;
                    break;
                default:
                    Crashes.TrackError(new Exception(gender.ToLower()));
                    break;
            }

            OnPropertyChanged(nameof(MaleCircle));
            OnPropertyChanged(nameof(FemaleCircle));
            OnPropertyChanged(nameof(NonBinaryCircle));
            dataChanged = true;
        }

        public void UpdateProfile()
        {
            var student = App.ViewModel?.AuthStudent;
            if (student == null)
            {
                return;
            }

            FirstName = student.FirstName;
            
            LastName = student.LastName;
            
            BirthYear = student.BirthYear;

            EmailAddress = student.Email;

            // Clearing all three first makes SelectGender's toggle switch the stored gender on
            // instead of flipping it off.
            male = female = nonBinary = false;
            SelectGender(student.Gender);
        }

        public async Task<bool> SaveUpdatedProfile()
        {
            // The IsBusy guard stops overlapping saves: a second call while one runs returns false
            // at once, and finally resets the flag on every path.
            if (IsBusy)
            {
                return false;
            }

            IsBusy = true;

            try
            {
                // Runs before the check below so that a picker change alone also triggers the
                // update.
                readBirthYearIfChanged();

                if (dataChanged)
                {
                    var userProfile = App.ViewModel.AuthStudent;
                    userProfile.FirstName = FirstName;
                    userProfile.LastName = LastName;
                    userProfile.BirthYear = BirthYear;
                    // These strings are the ones SelectGender accepts, so a saved gender reloads
                    // into the same flag. With no flag set, null is stored.
                    if (male)
                    {
                        userProfile.Gender = "male";
                    }
                    else if (female)
                    {
                        userProfile.Gender = "female";
                    }
                    else if (nonBinary)
                    {
                        userProfile.Gender = "nonbinary";
                    }
                    else
                    {
                        userProfile.Gender = null;
                    }

                    // The UI language's two-letter ISO code, for example "en" or "fr", is sent
                    // with the update.
                    string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                    // The local profile and menu layout are updated only when the server accepts
                    // the update, and true is returned only then.
                    if (await JalralioAuth.UpdateUserProfile(userProfile, language))
                    {
                        App.ViewModel.AuthStudent = userProfile;
                        (App.Master.Master as MasterPage)?.ForceProfileLayout();
                        return true;
                    }

                }
            }
            catch (UpdateException)
            {
                // An UpdateException reaches the caller as a new UpdateException. Any other
                // exception is reported to crash tracking, and the method then returns false.
                throw new UpdateException();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }

            // Also reached when nothing changed or the server declined the update.
            return false;
        }

        public async Task<bool> CheckFirstNameAndLastName()
        {
            if (IsBusy)
            {
                return false;
            }

            IsBusy = true;

            try
            {
                // Only the first name is required, so an empty last name is accepted. The alert is
                // posted to the main thread and not awaited, so false is returned at once.
                if (string.IsNullOrEmpty(FirstName))
                {
                    Device.BeginInvokeOnMainThread(() => {
                        Dialogs.AlertAsync(AppResources.SignUpNameValidationError, "Error", "Ok");
                    });

                    return false;
                }

                // The names are written straight to the signed-in student without contacting the
                // server.
                App.ViewModel.AuthStudent.FirstName = FirstName;
                App.ViewModel.AuthStudent.LastName = LastName;

                return true;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
            finally
            {
                IsBusy = false;
            }

            return false;
        }
        #endregion

        #region -- Device Display - Dynamic Sizes - Set at at design time--

        /// <summary>
        /// These are recomputed on each read from the current screen size; for example, a screen
        /// height of 800 gives a label font size of 17.6.
        /// </summary>
        public double FontSizeLabel => App.ScreenHeight * 0.022;
        public double RowSpacingSignUpDetails => App.ScreenHeight * 0.0073;
        public double RowSignUpDetails1 => App.ScreenHeight * 0.058;
        public Thickness MarginCalendar => new Thickness(0, App.ScreenHeight * 0.029, 0, 0);
        public double RowSignUpDetails2 => App.ScreenHeight * 0.029;

        public double HeightRequestProfilePic => App.ScreenWidth / 2;

        public double WidthRequestCameraIcon => App.ScreenWidth * 0.12;
        public double HeightRequestCameraIcon => App.ScreenHeight * 0.072;
        public Thickness MarginCameraIcon => new Thickness(0, 0, App.ScreenHeight * 0.014, App.ScreenHeight * 0.014);

        public double WidthRequestButtonContinue => App.ScreenWidth * 0.30;
        public double HeightRequestButtonContinue => App.ScreenHeight * 0.080;
        /// <summary>
        /// Convert.ToInt32 rounds to the nearest integer: a height of 800 gives 29.6, so the radius
        /// is 30.
        /// </summary>
        public int CornerRadiusContinue => Convert.ToInt32(App.ScreenHeight * 0.037);

        public double RowSignUpDetails1_2 => App.ScreenHeight * 0.043;
        public double RowSpacingSignUpDetails_2 => App.ScreenHeight * 0.0146;

        public double WidthRequestImageLabel => App.ScreenWidth * 0.05;
        public double HeightRequestImageLabel => App.ScreenHeight * 0.031;
        public double ColumnSpacingImage2 => App.ScreenWidth * 0.05;
        public Thickness MarginStackLayout => new Thickness(0, 0, App.ScreenWidth * 0.016, 0);
        #endregion
    }
}
