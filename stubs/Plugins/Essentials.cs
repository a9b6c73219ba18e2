// Stands in for Xamarin.Essentials' DeviceInfo (the served package throws off a device): the phone
// the device stand-in plays, from its settings EVTEVAN_DEVICE_IDIOM (Phone or Tablet, default
// Phone) and EVTEVAN_ANDROID_VERSION (default 10.0).
using System;

namespace Xamarin.Essentials
{
    public enum DeviceIdiom
    {
        Phone,
        Tablet
    }

    public static class DeviceInfo
    {
        public static DeviceIdiom Idiom => Enum.Parse<DeviceIdiom>(Setting("EVTEVAN_DEVICE_IDIOM", "Phone"), true);

        /// <summary>
        /// The Android version; a bare major number such as 11 reads as 11.0.
        /// </summary>
        public static Version Version
        {
            get
            {
                var version = Setting("EVTEVAN_ANDROID_VERSION", "10.0");
                return Version.Parse(version.Contains('.') ? version : version + ".0");
            }
        }

        static string Setting(string name, string fallback)
        {
            var value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrWhiteSpace(value) ? fallback : value.Trim();
        }
    }
}
