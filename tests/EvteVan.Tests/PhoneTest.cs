// Drives the app as a user would: the device stand-in (stubs/Device) starts it through MainActivity on the
// Android stand-in, against the backend stand-in of ServerFixture, and plays touches on the printed screen.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using DeviceStandIn;
using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Azure.Api;
using Jalralio.Common.Models;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvteVan.Tests
{
    [Collection("server")]
    public abstract class PhoneTest
    {
        protected static readonly string DataDir = Path.Combine(Path.GetTempPath(), "evtevan-tests-" + Environment.ProcessId);
        protected readonly ServerFixture Server;
        protected Phone Phone;
        protected string Screen;

        protected PhoneTest(ServerFixture server)
        {
            Server = server;
            Environment.SetEnvironmentVariable("EVTEVAN_DATA_DIR", DataDir);
        }

        // A fresh install: no stored sign-in, plan or activity records; then the app's start.
        protected string Install()
        {
            if (Directory.Exists(DataDir))
                foreach (var file in Directory.GetFiles(DataDir).Where(f => !f.EndsWith(".db3")))
                    File.Delete(file);
            Launch();
            // The database stays open for the whole process, so its records are purged instead.
            LocalDbHelper.Instance.PurgeActivitiesDatabase();
            return Screen;
        }

        // The app's start, keeping what an earlier start stored; the API stays pointed where it is (inside
        // WithServerDown, at the backend that is down).
        protected string Launch()
        {
            Phone = new Phone();
            return Screen = Phone.Start(Http.BaseUrl);
        }

        protected string Do(string command) => Screen = Phone.Do(command);

        // The number of the first line on screen that holds the text.
        protected int Line(string text)
        {
            var match = Regex.Matches(Screen, @"^\s*(\d+)\. (.*)$", RegexOptions.Multiline).FirstOrDefault(m => m.Groups[2].Value.Contains(text));
            Assert.True(match != null, $"'{text}' is not on screen:\n{Screen}");
            return int.Parse(match.Groups[1].Value);
        }

        // Taps the line that holds the text, or the tappable area or list row around it.
        protected string Tap(string text)
        {
            int line = Line(text);
            var lines = Regex.Matches(Screen, @"^\s*(\d+)\. (.*)$", RegexOptions.Multiline).ToDictionary(m => int.Parse(m.Groups[1].Value), m => m.Groups[2].Value);
            if (lines[line].StartsWith("label:") && !lines[line].EndsWith("[tap]"))
                line = Enumerable.Range(1, line - 1).Reverse().FirstOrDefault(n => lines[n] == "area: [tap]" || lines[n].StartsWith("row:"), line);
            return Do($"tap {line}");
        }

        protected string Type(string field, string text) => Do($"type {Line(field)} {text}");

        protected string Answer(string button) => Do($"answer {button}");

        // An API call from the test, off the phone's main loop, which nothing runs while the test waits.
        protected static T Api<T>(Func<Task<T>> call) => Task.Run(call).GetAwaiter().GetResult();

        // An account made on the server, as sign-up makes it.
        protected static string NewAccount(string password = "Secret123")
        {
            var email = $"owner{Guid.NewGuid():N}@example.com";
            Assert.True(Api(() => JalralioAuth.SignUpAsync(email, password)));
            return email;
        }

        // The plan the server holds for the account.
        protected static BusinessPlan ServerPlan(string email)
        {
            var student = Api(() => JalralioAuth.LoginAsync(email, "Secret123"));
            Http.AuthToken = student.AutenticationToken;
            return Api(() => JalralioBusinessPlan.GetBusinessPlan(student.Id, student.CompanyId));
        }

        // The plan the server holds for the signed-in owner.
        protected static BusinessPlan ServerPlan() =>
            Api(() => JalralioBusinessPlan.GetBusinessPlan(App.ViewModel.AuthStudent.Id, App.ViewModel.AuthStudent.CompanyId));

        // A touch while the backend cannot be reached; or, reachable, while its host takes connections and
        // answers no request, so that every call fails, the upload listener's too.
        protected void WithServerDown(Action touch, bool reachable = false)
        {
            var host = reachable ? new TcpListener(IPAddress.Loopback, 0) : null;
            host?.Start();
            if (reachable)
                _ = Task.Run(async () => { while (true) using (await host.AcceptTcpClientAsync()) { } });
            Http.BaseUrl = reachable ? $"http://{host.LocalEndpoint}/" : "http://127.0.0.1:1/";
            try
            {
                touch();
            }
            finally
            {
                Http.BaseUrl = Server.BaseUrl;
                host?.Stop();
            }
        }

        // Back to the business-plan overview when its cloud icon is not on screen, then the icon until the sync's alert.
        protected void Sync()
        {
            if (!Screen.Contains("offline_ok.png"))
                Do("back");
            Tap("offline_ok.png");
            for (int i = 0; i < 50 && !Screen.Contains("-- alert: Sync"); i++)
                Do("screen");
            Assert.Contains(AppResources.SyncSuccessful, Screen);
            Answer("OK");
        }

        // A fresh install, then sign-in through the sign-in page.
        protected string SignIn(string email, string password = "Secret123")
        {
            Install();
            Tap("Log in");
            Type("Email", email);
            Type("Password", password);
            return Tap("LOG IN");
        }

        // Opens an entry of the side menu.
        protected string Menu(string entry)
        {
            if (Screen.Contains("-- popup:"))
                Do("back");
            Tap("toolbar: menu");
            return Tap(entry);
        }
    }
}
