/*
 * Sets up the sign-up details view, exposes its continue button, and returns to the navigation
 * root from an event handler.
 */
namespace EvteVan
{
    using System;

    public partial class SignUpDetailsLayout
    {
        public SignUpDetailsLayout()
        {
            this.InitializeComponent();
        }
        public global::Xamarin.Forms.Button ContinueButton { get { return this.continueButton; } }

        private void AlreadyHaveAccount(object sender, EventArgs e)
        {
            // The returned task is not awaited, so the handler returns before the pop completes.
            this.Navigation.PopToRootAsync();
        }
    }
}
