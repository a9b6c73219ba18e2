/*
 * View model for the sign-in screen. It holds the user name and password the UI binds to, and it
 * toggles whether the password is masked. LoginAsync checks the input and then signs in. On
 * success, the returned student and its token are stored in app-wide state, secure storage and the
 * HTTP client. It then sets up the business plan, saves the user settings and records a login
 * event. Opacity has no field of its own; it is derived from IsEnabled.
 */
using System;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using Jalralio.Common;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvteVan
{
    [Preserve(AllMembers = true)]
    public class SignInViewModel : BaseViewModel
	{
		private bool isPassword = true;
		private string username;
		private string password;
		private string sourceImagePassword = "eye_hidden.png";

		private Command commandShowPassword;
		public Command CommandShowPassword
		{
			get
			{
				// The command is built on the first read and the same instance is returned
				// afterwards.
				return commandShowPassword ?? (commandShowPassword = new Command(async () => await ExecuteCommandShowPassword()));
			}
		}

		/// <summary>
		/// The value is 1 when enabled and 0.7 (dimmed) when not.
		/// </summary>
		public double Opacity
		{
			get
			{
				if (IsEnabled)
					return 1;
				
				return 0.7;
			}
		}

		private bool isenabled = true;
		public bool IsEnabled
		{
			get { return isenabled; }
			set
			{
				this.RaiseAndUpdate(ref isenabled, value);
				// Opacity has no backing field, so bindings only learn that it changed through
				// this extra notification.
				OnPropertyChanged(nameof(this.Opacity));
			}
		}

		public string UserName
		{
			get { return username; }
			set { this.RaiseAndUpdate(ref username, value); }
		}

		public string Password
		{
			get { return password; }
			set { this.RaiseAndUpdate(ref password, value); }
		}

		public bool IsPassword
        {
			get { return isPassword; }
			set { this.RaiseAndUpdate(ref isPassword, value); }
		}

		public string SourceImagePassword
		{
			get { return sourceImagePassword; }
			set { this.RaiseAndUpdate(ref sourceImagePassword, value); }
		}

		/// <summary>
		/// Returns true only when the login call yields a student. Failed input checks show an
		/// alert and return false.
		/// </summary>
		public async Task<bool> LoginAsync()
		{
			if (string.IsNullOrEmpty(UserName))
			{
				await Application.Current.MainPage.DisplayAlert(AppResources.TextError, AppResources.LogInUsername, AppResources.ActionOk);

				return false;
			}

			if (string.IsNullOrEmpty(Password) && !UserName.Contains("@testing.com"))
			{
				await Application.Current.MainPage.DisplayAlert(AppResources.TextError, AppResources.LogInPassword, AppResources.ActionOk);

				return false;
			}
			try
			{
				Student student = await JalralioAuth.LoginAsync(UserName, Password);

				// A null student falls through to return false, with no alert shown.
				if (student != null)
				{
					App.ViewModel.AuthStudent = student;
					SecureStorageService.Instance.AccessToken = student.AutenticationToken;
					Http.AuthToken = student.AutenticationToken;
					await BusinessPlanService.Instance.InitBusinessPlan(student.Id, student.CompanyId);
					// The password is cleared after a successful login, so it no longer stays in
					// the bound property.
					this.Password = string.Empty;
					App.ViewModel.AppUserSettings = new AppUserSettingsModel { OwnerId = App.ViewModel.UserProfile.CompanyId, LocationCode = student.ZipCode };
					await App.ViewModel.LocalDbHelperInstance.SaveCurrentUserAppSettings(App.ViewModel.AppUserSettings);
					MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Login, null);
					return true;
				}
			}
			catch(UpdateException)
			{
				UpdateAlert.ShowAlert();
				return false;
			}
			catch (Exception)
			{
			}



			return false;
		}

		/// <summary>
		/// The masking flag and the icon are flipped together, so the hidden icon always pairs with
		/// a masked field.
		/// </summary>
		private async Task ExecuteCommandShowPassword()
		{
			try
			{
				if (this.IsPassword)
				{
					this.SourceImagePassword = "eye_visible.png";
					this.IsPassword = false;
				}
				else
				{
					this.SourceImagePassword = "eye_hidden.png";
					this.IsPassword = true;
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
