/*
 * Launches the device's general Settings screen from the application context, which is not an
 * Activity and so needs the NewTask flag.
 */
using Android.Content;

namespace EvteVan.Droid
{
    /// <summary>
    /// Opens the device's settings screen.
    /// </summary>
    public class DeviceUri_Droid : IDeviceUri
    {
        public void OpenSettings()
        {
            var intent = new Intent(Android.Provider.Settings.ActionSettings);
            intent.AddFlags(ActivityFlags.NewTask);
            Android.App.Application.Context.StartActivity(intent);
        }
    }
}
