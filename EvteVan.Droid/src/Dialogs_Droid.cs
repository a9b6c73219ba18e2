/*
 * Shows alerts through the Forms main page when one exists, otherwise through a native AlertDialog
 * whose OK button completes the returned task. It also tints the status bar of the Forms activity.
 */
using System.Threading.Tasks;
using Android.App;
using Jalralio.Common;
using Xamarin.Forms.Platform.Android;

namespace EvteVan.Droid
{
    /// <summary>
    /// Alerts go through the current Forms page, or a native dialog before there is one.
    /// </summary>
    public class Dialogs_Droid : IDialogs
    {
        public Task AlertAsync(string message, string title, string okText, string cancelText = null)
        {
            var page = Xamarin.Forms.Application.Current?.MainPage;
            if (page != null)
                return cancelText == null ? page.DisplayAlert(title, message, okText) : page.DisplayAlert(title, message, okText, cancelText);

            // The native dialog has no awaitable result, so a TaskCompletionSource turns the OK
            // click into the task the caller awaits; TrySetResult ignores any click after the
            // first.
            var done = new TaskCompletionSource<bool>();
            new Android.Support.V7.App.AlertDialog.Builder((Activity)Xamarin.Forms.Forms.Context)
                .SetTitle(title)
                .SetMessage(message)
                .SetPositiveButton(okText, (s, e) => done.TrySetResult(true))
                .Show();
            return done.Task;
        }

        public void UpdateStatusBarColor(int red, int green, int blue)
        {
            ((Activity)Xamarin.Forms.Forms.Context).Window.SetStatusBarColor(Android.Graphics.Color.Rgb(red, green, blue));
        }
    }
}
