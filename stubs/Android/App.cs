// Stands in for the Android host (Mono.Android): activities, contexts, intents, bundles, resources and the
// package manager, which answers from the app's AndroidManifest.xml in the output folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;
using Android.Views;

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public string GetString(string key) => values.TryGetValue(key, out var value) ? value : null;

        internal void PutString(string key, string value) => values[key] = value;
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string[] DataSchemes { get; set; }
        public string DataPath { get; set; }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Activity : Context
    {
        static readonly List<Activity> running = new List<Activity>();
        View content;

        public Intent Intent { get; set; }

        public Window Window { get; } = new Window();

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnStop()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public void SetContentView(View view) => content = view;

        public T FindViewById<T>(int id) where T : View => content?.FindViewById<T>(id);

        /// <summary>
        /// Finish only drops the activity from the running list and calls no OnStop, whereas
        /// Android goes on through the stop and destroy callbacks.
        /// </summary>
        public void Finish() => running.Remove(this);

        // The calls the system makes on an activity: create, start (the app comes to the front) and stop.
        public void PerformCreate(Bundle savedInstanceState)
        {
            Resources.App ??= GetType().Assembly;
            running.Add(this);
            OnCreate(savedInstanceState);
        }

        public void PerformStart() => OnStart();

        public void PerformStop() => OnStop();

        // Intents that another app handles (a browser, the settings), in order.
        public static List<Intent> ToOtherApps { get; } = new List<Intent>();

        internal static void Launch(Intent intent)
        {
            // An intent with no component is only recorded here, where Android resolves it to
            // another app and throws ActivityNotFoundException when no app handles it.
            if (intent.Component == null) {
                ToOtherApps.Add(intent);
                return;
            }
            // ClearTop brings a running activity of that type back to the front by finishing those above it.
            int index = running.FindLastIndex(a => a.GetType() == intent.Component);
            // The found activity is kept and gets no new intent even without SingleTop, whereas
            // Android finishes and recreates it unless SingleTop is set.
            if (index >= 0 && intent.Flags.HasFlag(ActivityFlags.ClearTop)) {
                running.Skip(index + 1).ToList().ForEach(a => a.Finish());
                return;
            }

            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.PerformCreate(null);
            activity.PerformStart();
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        static readonly AssetManager assets = new AssetManager();
        static Java.IO.File filesDir;

        public string PackageName => PackageManager.Manifest.Attribute("package")?.Value;

        public PackageManager PackageManager { get; } = new PackageManager();

        public Context ApplicationContext => Android.App.Application.Context;

        public AssetManager Assets => assets;

        public Resources Resources => Resources.System;

        // The app's data folder: the setting EVTEVAN_DATA_DIR, or appdata/ in the current folder.
        public Java.IO.File FilesDir => filesDir ??= new Java.IO.File(Directory.CreateDirectory(Environment.GetEnvironmentVariable("EVTEVAN_DATA_DIR") ?? "appdata").FullName);

        public virtual void StartActivity(Intent intent) => Android.App.Activity.Launch(intent);
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
        SingleTop = 0x20000000,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Intent(string action, Android.Net.Uri uri = null)
        {
            Action = action;
            Data = uri;
        }

        public Type Component { get; }

        public string Action { get; }

        public Android.Net.Uri Data { get; set; }

        public ActivityFlags Flags { get; private set; }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags) => SetFlags(Flags | flags);

        public override string ToString() => (Action + " " + Data).Trim();
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    public enum LaunchMode
    {
        SingleTop = 1,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 0x80,
    }

    public class PackageInfo
    {
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class ApplicationInfo
    {
        public Bundle MetaData { get; set; }
    }

    public class PackageManager
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static XElement manifest;

        internal static XElement Manifest => manifest ??= XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            Check(packageName);
            return new PackageInfo {
                VersionName = (string)Manifest.Attribute(android + "versionName"),
                VersionCode = (int?)Manifest.Attribute(android + "versionCode") ?? 0,
            };
        }

        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            Check(packageName);
            var info = new ApplicationInfo();
            if (flags.HasFlag(PackageInfoFlags.MetaData)) {
                info.MetaData = new Bundle();
                foreach (var data in Manifest.Element("application")?.Elements("meta-data") ?? Enumerable.Empty<XElement>())
                    info.MetaData.PutString((string)data.Attribute(android + "name"), (string)data.Attribute(android + "value"));
            }
            return info;
        }

        static void Check(string packageName)
        {
            // Only the app's own package is known here, whereas Android answers for any installed
            // package.
            if (packageName != (string)Manifest.Attribute("package"))
                throw new NameNotFoundException(packageName);
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}

namespace Android.Content.Res
{
    public class AssetManager : Java.Lang.Object
    {
    }

    public class ColorStateList : Java.Lang.Object
    {
        public Android.Graphics.Color DefaultColor { get; private set; }

        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList { DefaultColor = color };
    }

    public class Resources
    {
        static Type designer;

        public static Resources System { get; } = new Resources();

        // The app's assembly, whose Resource class (Id, Layout, Drawable constants) names the resources.
        internal static Assembly App { get; set; }

        static Type Designer => designer ??= App?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Id") != null);

        /// <summary>
        /// These metrics are fixed at 1080 by 1920 pixels and density 3, whereas Android reports
        /// the device's real screen.
        /// </summary>
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3 };

        /// <summary>
        /// Only android's Ok string resolves here, and to a fixed "OK"; any other id throws,
        /// whereas Android resolves every string resource of the app.
        /// </summary>
        public string GetString(int id) => id == Android.Resource.String.Ok ? "OK" : throw new NotFoundException(id);

        // defType is "id", "layout" or "drawable"; 0 when there is no such resource.
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            // defPackage is ignored and only the app's Resource class is searched, whereas Android
            // looks the name up in the given package.
            var kind = Designer?.GetNestedType(char.ToUpperInvariant(defType[0]) + defType.Substring(1));
            return (int?)kind?.GetField(name)?.GetValue(null) ?? 0;
        }

        public string GetResourceEntryName(int resid) =>
            Designer?.GetNestedTypes().SelectMany(t => t.GetFields()).FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == resid)?.Name
            ?? throw new NotFoundException(resid);

        // Layout files are copied to Resources/layout/ in the output folder, named after the Resource.Layout constant.
        internal string GetLayoutFile(int id)
        {
            string name = Designer?.GetNestedType("Layout")?.GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id)?.Name;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "layout");
            return (name == null ? null : Directory.EnumerateFiles(folder).FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)))
                ?? throw new NotFoundException(id);
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(int id) : base("Resource ID #0x" + id.ToString("x"))
            {
            }
        }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
    }

    public static class Patterns
    {
        public static Java.Util.Regex.Pattern EmailAddress { get; } = Java.Util.Regex.Pattern.Compile(
            @"[a-zA-Z0-9\+\._%\-\+]{1,256}\@[a-zA-Z0-9][a-zA-Z0-9\-]{0,64}(\.[a-zA-Z0-9][a-zA-Z0-9\-]{0,25})+");
    }

    public class DisplayMetrics
    {
        public float Density { get; set; }
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionSettings = "android.settings.SETTINGS";
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}

namespace Android
{
    public static class Resource
    {
        public static class String
        {
            public const int Ok = 0x0104000a;
        }
    }
}
