/*
 * Shows the forgot-password page, binding a new ForgotPasswordViewModel and styling the email
 * label; SetEmail prefills the bound email.
 */
using Xamarin.Forms;
using EvteVan.ViewModels;

namespace EvteVan
{
	public partial class ForgotPasswordPage : ContentPage
	{
		public ForgotPasswordPage ()
		{
			InitializeComponent ();
            this.BindingContext = new ForgotPasswordViewModel ();
            // The font size scales with screen height, e.g. 800 × 0.022 = 17.6.
            var formattedText = new FormattedString ();
            formattedText.Spans.Add (new Span 
                {
                    Text = Localization.AppResources.TextEmailAddress,
                    FontSize = App.ScreenHeight * 0.022,
                    ForegroundColor = Color.Black
                });
            emailAddressLabel.FormattedText = formattedText;

		}

        /// <summary>
        /// The cast assumes the constructor's view model is still the BindingContext, so a
        /// different context would throw.
        /// </summary>
        public void SetEmail (string email)
        {
            ((ForgotPasswordViewModel)BindingContext).Email = email;
        }
	}
}
