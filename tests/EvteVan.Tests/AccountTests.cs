/*
 * Drives the app's account screens from a fresh install through PhoneTest helpers that tap, type
 * and read the rendered screen, then checks what the server kept by calling the Jalralio API
 * directly. Each test makes its own email, so accounts don't collide between tests. Sign-in tests
 * create an account with NewAccount first and may seed server data through the API before the app
 * logs in. Refusal tests check both the alert text and that no account or access token resulted.
 * The Google test depends on the Xamarin.Auth presenter failing through Error, which leads to the
 * app's own error alert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Azure.Api;
using Jalralio.Azure.Api.BusinessPlanOperations;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using Xamarin.Forms;
using Xunit;

namespace EvteVan.Tests
{
    // Sign up, sign in, forgot password and Google sign-in, from InitPage.
    public class AccountTests : PhoneTest
    {
        public AccountTests(ServerFixture server) : base(server)
        {
        }

        /// <summary>
        /// The "N" format writes the Guid as 32 hex digits with no hyphens, giving an address no
        /// earlier test registered.
        /// </summary>
        static string NewEmail() => $"owner{Guid.NewGuid():N}@example.com";

        // A fresh install, then the first sign-up step filled in and continued.
        string SignUpStepOne(string email, string password, string confirm)
        {
            // Install makes every call start over from a fresh install, so a second call in one
            // test begins again at InitPage.
            Install();
            Tap("Get started");
            Type("\"Email address\"", email);
            Type("\"Password\"", password);
            Type("\"Confirm password\"", confirm);
            // Returns what Tap gives back; the callers here ignore it and read Screen instead.
            return Tap("CONTINUE");
        }

        /// <summary>
        /// Matches an alert whatever its title: the alert's header line ends in "--" and the
        /// message follows on its own line, so "--\nX\n" fits an alert whose message line is
        /// exactly X.
        /// </summary>
        string Alert(string message) => $"--\n{message}\n";

        [Fact]
        public void SignUpCreatesTheAccountWithWhatWasTypedAndEndsSignedIn()
        {
            var email = NewEmail();
            SignUpStepOne(email, "secret123", "secret123");
            // A matching email and confirmation move the app on to the second sign-up page.
            Assert.StartsWith("== (SignUpPage2) ==", Screen);

            Type("\"What is your first name?\"", "Ann");
            Type("\"What is your last name?\"", "Lee");
            // The tapped labels are checked below as stored codes: Woman comes back as female,
            // Veteran as veteran and Asian as asian.
            Tap("Woman");
            Type("\"e.g. 1985\"", "1985");
            Tap("CONTINUE");
            Tap("Veteran");
            Tap("CONTINUE");
            Tap("Asian");
            Tap("CONTINUE");

            // Ending on App.Master, with the video popup and a stored token, shows that sign-up
            // also signed the owner in.
            Assert.Same(App.Master, Application.Current.MainPage);
            Assert.Contains("-- popup: (VideoPopupPage) --", Screen);
            Assert.False(string.IsNullOrEmpty(SecureStorageService.Instance.AccessToken));

            // Logging in through the API with the typed password proves the server kept the
            // account; the tuple checks all four fields in one assertion.
            var student = Api(() => JalralioAuth.LoginAsync(email, "secret123"));
            Assert.Equal(("Ann", "Lee", "female", 1985), (student.FirstName, student.LastName, student.Gender, student.BirthYear));
            Assert.Equal("veteran", Assert.Single(student.SpecialConditions).Code);
            Assert.Equal("asian", Assert.Single(student.Ethnicities).Code);
            // A positive CompanyId shows the sign-up also gave the owner a company.
            Assert.True(student.CompanyId > 0);
        }

        [Fact]
        public void SignUpRefusesMismatchedPasswordsAndARegisteredEmail()
        {
            var email = NewEmail();
            var taken = NewAccount();
            // The confirmation differs in its last digit, so step one must stop on the mismatch
            // alert.
            SignUpStepOne(email, "secret123", "secret124");
            Assert.Contains(Alert(AppResources.ForgotPassPasswordsDontMatch), Screen);
            // A null login means no account was created for this email.
            Assert.Null(Api(() => JalralioAuth.LoginAsync(email, "secret123")));

            // SignUpStepOne reinstalls, so this retry starts clean, this time with an email
            // NewAccount already registered.
            SignUpStepOne(taken, "secret123", "secret123");
            Assert.Contains(Alert(AppResources.SignUpEmailTaken), Screen);
            Assert.StartsWith("== (SignUpPasswordPage) ==", Screen);
        }

        [Fact]
        public void SignUpRefusesAnEmptyFirstNameAndABirthYearWithALetter()
        {
            var email = NewEmail();
            SignUpStepOne(email, "secret123", "secret123");
            // The first name is left empty while everything else is valid, so only the name check
            // can refuse.
            Type("\"What is your last name?\"", "Lee");
            Tap("Woman");
            Type("\"e.g. 1985\"", "1985");
            Tap("CONTINUE");
            Assert.Contains(Alert(AppResources.SignUpNameValidationError), Screen);
            Answer("OK");

            Type("\"What is your first name?\"", "Ann");
            // The birth year is checked as it is typed: the alert shows before CONTINUE, and again
            // when CONTINUE is tapped with the same bad value.
            Type("\"e.g. 1985\"", "19a5");
            Assert.Contains(Alert(AppResources.TextBirthYearError), Screen);
            Answer("OK");
            Tap("CONTINUE");
            Assert.Contains(Alert(AppResources.TextBirthYearError), Screen);
            Assert.StartsWith("== (SignUpPage2) ==", Screen);
            // Neither refusal may leave a half-created account behind.
            Assert.Null(Api(() => JalralioAuth.LoginAsync(email, "secret123")));
        }

        [Fact]
        public void SignInStoresTheTokenAndSettingsAndLoadsThePlanFromTheServer()
        {
            var email = NewAccount();
            var student = Api(() => JalralioAuth.LoginAsync(email, "Secret123"));
            Http.AuthToken = student.AutenticationToken;
            // BuildBusinessPlan over the facade JSON yields the catalog of personal costs, so its
            // first code is one the server accepts.
            var all = BatchLoader.BuildBusinessPlan(student.Id, student.CompanyId, Api(() => Http.GetAsJObject($"business_plan_facade/{student.Id}.json")), true);
            var cost = new Cost { Code = all.PersonalCosts[0].Code, Amount = 120, Frequency = 2 };
            Assert.True(Api(() => JalralioBusinessPlan.UpdateSection(student.Id, new List<Cost> { cost }, BpSection.PersonalCosts)));

            // The cost was seeded through the API before the app signed in, so the app can only
            // show it by loading the plan from the server.
            SignIn(email);

            Assert.Same(App.Master, Application.Current.MainPage);
            // The test and the app share the static Http.AuthToken, so after SignIn the token the
            // client sends must equal the one the app stored.
            Assert.Equal(Http.AuthToken, SecureStorageService.Instance.AccessToken);
            Assert.Equal(App.ViewModel.AppUserSettings.Id, Api(LocalDbHelper.Instance.GetCurrentUserAppSettings).Id);
            var plan = BusinessPlanService.Instance.BusinessPlan;
            Assert.Equal(student.Id, plan.StudentId);
            // Only the seeded cost is selected; Amount is a double, hence 120d in the tuple.
            Assert.Equal((cost.Code, 120d), plan.PersonalCosts.Where(c => c.SelectedAsIncurredCost).Select(c => (c.Code, c.Amount)).Single());
        }

        [Fact]
        public void SignInRefusesAnEmptyUserNameAnEmptyPasswordAndAWrongPassword()
        {
            var email = NewAccount();
            Install();
            Tap("Log in");
            // With both fields empty, LOG IN must raise the user-name alert first.
            Tap("LOG IN");
            Assert.Contains(Alert(AppResources.LogInUsername), Screen);
            // Two dialogs are answered in turn, one with OK and one with Ok.
            Answer("OK");
            Answer("Ok");

            Type("Email", email);
            Tap("LOG IN");
            Assert.Contains(Alert(AppResources.LogInPassword), Screen);
            Answer("OK");
            Answer("Ok");

            // Accounts from NewAccount log in with Secret123, as the sign-in test shows, so this
            // password is refused and the page stays.
            Type("Password", "Wrong1234");
            Tap("LOG IN");
            Assert.Contains(Alert(AppResources.LogInInvalidUsername), Screen);
            Assert.StartsWith("== (SignInPage) ==", Screen);
            Assert.True(string.IsNullOrEmpty(SecureStorageService.Instance.AccessToken));
        }

        [Fact]
        public void ForgotPasswordHasTheServerKeepACodeAndGoesBack()
        {
            var email = NewAccount();
            Install();
            Tap("Log in");
            Type("Email", email);
            Tap("Forgot your password?");
            // The email typed on SignInPage carries over to the forgot-password entry.
            Assert.Contains($"entry \"Email address\": {email}", Screen);

            // The server prints the verification code to the console, so Console.Out is redirected
            // around the tap to capture it.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Tap("Send code");
            }
            finally
            {
                // Restoring in finally means a failing tap cannot leave later tests writing into
                // this StringWriter.
                Console.SetOut(console);
            }
            // In the interpolated verbatim string {{6}} becomes {6}, so the pattern wants six
            // digits after the email.
            Assert.Matches($@"Verification code for {email}: \d{{6}}", output.ToString());
            Assert.Contains(Alert(AppResources.ForgotPassCodeSentMessage), Screen);
            Assert.StartsWith("== (SignInPage) ==", Screen);
        }

        [Fact]
        public void ForgotPasswordRefusesAnEmptyEmailAnEmailWithoutAtAndAnUnknownEmail()
        {
            Install();
            Tap("Log in");
            Tap("Forgot your password?");
            Tap("Send code");
            Assert.Contains(Alert(AppResources.ForgotPassNoEmail), Screen);
            Answer("Ok");

            // An address without @ must draw the invalid-email alert rather than the
            // unable-to-send one.
            Type("\"Email address\"", "owner.example.com");
            Tap("Send code");
            Assert.Contains(Alert(AppResources.ForgotPassInvalidEmail), Screen);
            Answer("Ok");

            // A fresh address is well formed but unregistered, so no code can be sent and the page
            // stays.
            Type("\"Email address\"", NewEmail());
            Tap("Send code");
            Assert.Contains(Alert(AppResources.ForgotPassUnableToSendCode), Screen);
            Assert.StartsWith("== (ForgotPasswordPage) ==", Screen);
        }

        [Fact]
        public void GoogleSignInEndsOnTheAppsAuthenticationError()
        {
            Install();
            // The Xamarin.Auth presenter fails at once through the authenticator's Error, so the
            // app shows its Authentication error alert and returns to InitPage without a token.
            Tap("Sign in with Google");

            Assert.Contains("-- alert: Authentication error: --", Screen);
            Answer("OK");
            Assert.StartsWith("== (InitPage) ==", Screen);
            Assert.True(string.IsNullOrEmpty(SecureStorageService.Instance.AccessToken));
        }
    }
}
