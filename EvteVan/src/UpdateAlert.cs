/*
 * Asks the user whether to update and, if they confirm, opens the app's store page for the current
 * platform.
 */
using System;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Class for a new update alert
    /// </summary>
    public static class UpdateAlert
    {
        /// <summary>
        /// Display an update alert
        /// </summary>
        public static async void ShowAlert()
        {
            // DisplayAlert resolves true only when the accept button (ActionOk) is chosen. Cancel
            // leaves the store unopened.
            if (await Application.Current.MainPage.DisplayAlert(AppResources.UpdateError, AppResources.TextUpdateError, AppResources.ActionOk, AppResources.ActionCancel))
            {
                OpenStore();
            }
        }

        public static void OpenStore()
        {
            var url = "";

            if (Device.RuntimePlatform == Device.Android)
            {
                url = "https://play.google.com/store/apps/details?id=org.example.app";
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                // The current region code is lowercased to form the store's country path, so
                // region name US becomes us.
                string cRegionName = System.Globalization.RegionInfo.CurrentRegion.Name.ToLower();
                url = $"https://apps.apple.com/{cRegionName}/app/example-app/id000000000";
            }

            // On platforms other than Android and iOS, url stays empty and fails this check, so
            // nothing is opened.
            if (Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                Device.OpenUri(new Uri(string.IsNullOrEmpty(url) ? "" : url));
            }
        }
    }
}
