// Stands in for the phone: starts the app's launcher activity on one main loop, points the API at the setting
// JALRALIO_BASE_URL, and plays touches on the screen: tap N, type N text, pick N i, back, answer text, screen.
// Program reads the touches from standard input; tests drive the same phone.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Application = Xamarin.Forms.Application;

namespace DeviceStandIn
{
    public sealed class Phone
    {
        static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(200);
        static readonly TimeSpan Cap = TimeSpan.FromSeconds(20);
        // One main thread for the app's process: work an earlier start left running, such as a loop of the app's
        // own, goes on on it after a new start, as on a phone that keeps the process.
        static readonly MainLoop loop = new MainLoop();
        readonly Screen screen = new Screen();
        Activity activity;

        // Creates the launcher activity (OnCreate loads the app), applies the base URL and starts the app;
        // returns the first screen.
        public string Start(string baseUrl)
        {
            SynchronizationContext.SetSynchronizationContext(loop);
            // The phone's language, which .NET on the phone follows.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            var launcher = Assembly.Load("EvteVan.Droid").GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            loop.Post(_ => {
                // A new start of the app: nothing of an earlier one's window stays on the glass.
                AlertDialog.Showing.Clear();
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.PopAsync(false);
                activity = (Activity)Activator.CreateInstance(launcher);
                activity.PerformCreate(null);
                if (!string.IsNullOrEmpty(baseUrl))
                    Jalralio.Azure.Api.Http.BaseUrl = baseUrl;
                activity.PerformStart();
            }, null);
            Settle();
            return screen.Print();
        }

        // Sends the app to sleep, as leaving it does.
        public void Quit()
        {
            loop.Post(_ => activity.PerformStop(), null);
            Settle();
        }

        // Plays one command; returns "? reason" when it does not apply, "(the app closed)" when back left the
        // app, and then the screen.
        public string Do(string line)
        {
            string error = null;
            bool closed = false;
            loop.Post(_ => error = Run(line, out closed), null);
            Settle();
            if (closed)
                return "(the app closed)\n";
            return (error != null ? "? " + error + "\n" : "") + screen.Print();
        }

        // Runs the loop until the app has settled: it was idle for a quiet spell and the platform had nothing new
        // to put on screen; or until the cap.
        void Settle()
        {
            var end = DateTime.UtcNow + Cap;
            do
                loop.RunUntilIdle(Quiet, end);
            while (Platform.Refresh() && DateTime.UtcNow < end);
        }

        // One command; returns what was wrong with it, or null.
        string Run(string line, out bool closed)
        {
            closed = false;
            var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            int.TryParse(words.ElementAtOrDefault(1), out int number);
            switch (words[0]) {
                case "screen":
                    return null;
                case "tap":
                    var tap = screen.Tap(number);
                    tap?.Invoke();
                    return tap == null ? $"nothing to tap at {number}" : null;
                case "type":
                    var type = words.Length == 3 ? screen.Type(number) : null;
                    type?.Invoke(words[2]);
                    return type == null ? $"nothing to type into at {number}" : null;
                case "pick":
                    var pick = int.TryParse(words.ElementAtOrDefault(2), out int index) ? screen.Pick(number) : null;
                    pick?.Invoke(index);
                    return pick == null ? $"nothing to pick from at {number}" : null;
                case "answer" when words.Length > 1:
                    string answer = line.Substring(line.IndexOf(' ') + 1).Trim();
                    return AlertDialog.Showing.LastOrDefault()?.Answer(answer) == true ? null : "no open alert takes that answer";
                case "back":
                    closed = !Back();
                    if (closed)
                        activity.PerformStop();
                    return null;
                default:
                    return "unknown command: " + line;
            }
        }

        // The hardware back: closes a dialog, a popup, a modal page or the side menu, else the page handles it;
        // false when nothing did, and the app leaves the screen.
        static bool Back()
        {
            if (AlertDialog.Showing.LastOrDefault() is AlertDialog dialog) {
                dialog.Cancel();
                return true;
            }
            if (PopupNavigation.Instance.SendBackButtonPressed())
                return true;
            var app = Application.Current;
            if (app.NavigationProxy.ModalStack.LastOrDefault() is Page modal) {
                if (!modal.SendBackButtonPressed())
                    app.MainPage.Navigation.PopModalAsync();
                return true;
            }
            if (Platform.OnScreen(app.MainPage).OfType<MasterDetailPage>().FirstOrDefault(m => m.IsPresented) is MasterDetailPage menu) {
                menu.IsPresented = false;
                return true;
            }
            return app.MainPage.SendBackButtonPressed();
        }
    }
}
