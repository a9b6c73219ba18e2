/*
 * Loads the reset-password scroll view from XAML and, on Android only, requests a 50 by 50 loading
 * indicator.
 */
using Xamarin.Forms;

namespace EvteVan
{
    public partial class ResetPasswordLayout : ScrollView
    {
        public ResetPasswordLayout()
        {
            // Creates loadingIndicator, so it must run before the resizing below.
            InitializeComponent();

            var osName = Device.RuntimePlatform;

            if (osName == "Android")
            {
                loadingIndicator.HeightRequest = 50;
                loadingIndicator.WidthRequest = 50;
            }
        }
    }
}
