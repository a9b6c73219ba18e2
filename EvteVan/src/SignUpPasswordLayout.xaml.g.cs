namespace EvteVan {
    using System;
    using System.Runtime.CompilerServices;
    using System.Diagnostics.CodeAnalysis;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class SignUpPasswordLayout : Xamarin.Forms.Grid {
        
        public SignUpPasswordLayout() {
            this.InitializeComponent();
            Xamarin.Forms.TapGestureRecognizer loginTapRecognizer = new Xamarin.Forms.TapGestureRecognizer();
            Xamarin.Forms.TapGestureRecognizer showPasswordTapRecognizer = new Xamarin.Forms.TapGestureRecognizer();
            Xamarin.Forms.TapGestureRecognizer showPasswordVerifyTapRecognizer = new Xamarin.Forms.TapGestureRecognizer();
            continueButton.Text = global::EvteVan.Localization.AppResources.ActionContinue.ToUpper();
            Xamarin.Forms.FormattedString emailAddressText = new Xamarin.Forms.FormattedString();
            emailAddressText.Spans.Add(new Xamarin.Forms.Span() {
                        Text = global::EvteVan.Localization.AppResources.TextEmailAddress, 
                        FontSize = (global::EvteVan.App.ScreenHeight * 0.022), 
                        ForegroundColor = Xamarin.Forms.Color.Black});
            Xamarin.Forms.FormattedString passwordText = new Xamarin.Forms.FormattedString();
            passwordText.Spans.Add(new Xamarin.Forms.Span() {
                        Text = global::EvteVan.Localization.AppResources.ProfileHintPass, 
                        FontSize = (global::EvteVan.App.ScreenHeight * 0.022), 
                        ForegroundColor = Xamarin.Forms.Color.Black});
            Xamarin.Forms.FormattedString confirmPasswordText = new Xamarin.Forms.FormattedString();
            confirmPasswordText.Spans.Add(new Xamarin.Forms.Span() {
                        Text = global::EvteVan.Localization.AppResources.TextPasswordConfirmation, 
                        FontSize = (global::EvteVan.App.ScreenHeight * 0.022), 
                        ForegroundColor = Xamarin.Forms.Color.Black});
            Xamarin.Forms.Label loginLabel = this.lblButtonLogin;
            Xamarin.Forms.FormattedString loginText = new Xamarin.Forms.FormattedString();
            loginText.Spans.Add(new Xamarin.Forms.Span() {
                        Text = global::EvteVan.Localization.AppResources.SignUpPageLogInFirst});
            loginText.Spans.Add(new Xamarin.Forms.Span() {
                        Text = (" " 
                            + global::EvteVan.Localization.AppResources.SignUpPageLogInSecond), 
                        FontAttributes = Xamarin.Forms.FontAttributes.Bold});
            loginLabel.FormattedText = loginText;
            loginTapRecognizer.Tapped += this.AlreadyHaveAccount;
            lblButtonLogin.GestureRecognizers.Add(loginTapRecognizer);
            showPasswordTapRecognizer.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, "CommandShowPassword");
            imagePassword.GestureRecognizers.Add(showPasswordTapRecognizer);
            showPasswordVerifyTapRecognizer.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty, "CommandShowPasswordVerify");
            imagePasswordVerify.GestureRecognizers.Add(showPasswordVerifyTapRecognizer);
            this.emailAddressLabel.FormattedText = emailAddressText;
            this.passwordLabel.FormattedText = passwordText;
            this.confirmPasswordLabel.FormattedText = confirmPasswordText;
            if ((Device.RuntimePlatform == "Android")) {
                loadingIndicator.HeightRequest = (global::EvteVan.App.ScreenHeight * 0.075);
                loadingIndicator.WidthRequest = (global::EvteVan.App.ScreenWidth * 0.12);
            }
        }
        
        public Xamarin.Forms.Button SignUpButton {
            get {
                return this.continueButton;
            }
        }
        
        private void AlreadyHaveAccount(object sender, System.EventArgs e) {
            Xamarin.Forms.Application.Current.MainPage = new Xamarin.Forms.NavigationPage(new global::EvteVan.Pages.InitPage());
        }
    }
}
