// Stands in for Microsoft.AppCenter's Analytics and Crashes (services; not served by any registry
// here): they record what they are handed, for a test or the device stand-in to read, and send
// nothing.
using System;
using System.Collections.Generic;

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
        /// <summary>
        /// Every event tracked, oldest first.
        /// </summary>
        public static List<(string Name, Dictionary<string, string> Properties)> Events { get; } =
            new List<(string, Dictionary<string, string>)>();

        public static void TrackEvent(string name, IDictionary<string, string> properties)
        {
            lock (Events)
                Events.Add((name, new Dictionary<string, string>(properties)));
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        /// <summary>
        /// Every handled error reported, oldest first.
        /// </summary>
        public static List<Exception> Errors { get; } = new List<Exception>();

        public static void TrackError(Exception exception)
        {
            lock (Errors)
                Errors.Add(exception);
        }
    }
}
