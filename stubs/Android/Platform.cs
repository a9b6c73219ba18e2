// Stands in for Xamarin.Forms.Platform.Android's platform, headless: what Forms.Init installs (platform services,
// device info, system styles, the properties store, a ticker, the alerts), and the renderers' part of the work:
// elements that come on screen are platform-enabled and get their renderer, effects are attached, pages are laid
// out and get Appearing and Disappearing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using Xamarin.Forms.Internals;
using AButton = Android.Widget.Button;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using AView = Android.Views.View;

namespace Xamarin.Forms.Platform.Android
{
    public static class Platform
    {
        static readonly ConditionalWeakTable<VisualElement, AView> views = new ConditionalWeakTable<VisualElement, AView>();
        static readonly HashSet<Page> shown = new HashSet<Page>();
        static readonly ConditionalWeakTable<ListView, Dictionary<(int, int), Cell>> recycled = new ConditionalWeakTable<ListView, Dictionary<(int, int), Cell>>();
        static VisualElement focused;
        static SynchronizationContext mainLoop;
        static Thread mainThread;

        // The pages on screen from the bottom: the main page or the top modal page, then the popups.
        public static IEnumerable<Page> Roots
        {
            get {
                var app = Application.Current;
                var root = app?.NavigationProxy.ModalStack.LastOrDefault() ?? app?.MainPage;
                return (root == null ? Enumerable.Empty<Page>() : new[] { root }).Concat(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack);
            }
        }

        // The main loop is the caller's at each start; the rest is installed once.
        internal static void Init(string[] flags, bool first)
        {
            mainLoop = SynchronizationContext.Current ?? throw new InvalidOperationException("Forms.Init runs on the main loop.");
            mainThread = Thread.CurrentThread;
            if (!first)
                return;
            Device.SetFlags(flags);
            Device.PlatformServices = new Services();
            Device.Info = new ScreenInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(new SystemResources());
            DependencyService.RegisterSingleton<IDeserializer>(new Deserializer());
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            // The app's [assembly: Dependency] services, also when DependencyService was already used before.
            var register = typeof(DependencyService).GetMethods().Single(m => m.Name == "Register" && m.GetGenericArguments().Length == 1);
            foreach (var dependency in AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetCustomAttributesData()).Where(d => d.AttributeType == typeof(DependencyAttribute)))
                register.MakeGenericMethod((Type)dependency.ConstructorArguments[0].Value).Invoke(null, null);

            // Alerts, action sheets and prompts are dialogs: `answer` presses a button, back cancels.
            MessagingCenter.Subscribe<Page, AlertArguments>(shown, Page.AlertSignalName, (_, a) =>
                AlertDialog.Open(a.Title, a.Message, new[] { (a.Accept, (Action)(() => a.SetResult(true))), (a.Cancel, () => a.SetResult(false)) }, () => a.SetResult(false)));
            // Each of these requests, the alert above included, only joins AlertDialog.Showing,
            // where Xamarin.Forms would show a native dialog; the task the page awaits completes
            // only through Answer or Cancel, and a plain Dismiss leaves it pending.
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(shown, Page.ActionSheetSignalName, (_, a) =>
                AlertDialog.Open(a.Title, null, new[] { a.Destruction }.Concat(a.Buttons).Append(a.Cancel).Select(b => (b, (Action)(() => a.SetResult(b)))), () => a.SetResult(a.Cancel)));
            MessagingCenter.Subscribe<Page, PromptArguments>(shown, Page.PromptSignalName, (_, a) =>
                AlertDialog.Open(a.Title, a.Message, new[] { (a.Accept, (Action)(() => a.SetResult(a.InitialValue))), (a.Cancel, () => a.SetResult(null)) }, () => a.SetResult(null), a.SetResult));
        }

        // The elements on screen in order: each visible element, then what it shows. A master-detail page shows
        // its master while presented, else its detail; withCovered gives both.
        public static IEnumerable<Element> OnScreen(Element element, bool withCovered = false) =>
            element is VisualElement visual && !visual.IsVisible ? Enumerable.Empty<Element>() : new[] { element }.Concat(Children(element, withCovered).SelectMany(c => OnScreen(c, withCovered)));

        // What an element shows: a navigation page its bar's title view and its current page, a list its header,
        // rows (cells) and footer.
        public static IEnumerable<Element> Children(Element element, bool withCovered = false)
        {
            IEnumerable<Element> children;
            switch (element) {
                case NavigationPage navigation:
                    var page = navigation.CurrentPage;
                    children = new Element[] { page != null && NavigationPage.GetHasNavigationBar(page) ? NavigationPage.GetTitleView(page) : null, page };
                    break;
                case MasterDetailPage master:
                    children = withCovered ? new[] { master.Master, master.Detail } : new[] { master.IsPresented ? master.Master : master.Detail };
                    break;
                case ListView list:
                    var controller = (IListViewController)list;
                    children = new[] { controller.HeaderElement }.Concat(Rows(list).Select(r => r.Cell)).Append(controller.FooterElement);
                    break;
                default:
                    children = ((IElementController)element).LogicalChildren;
                    break;
            }
            return children.Where(c => c != null).ToList();
        }

        // A list's rows: each group's header, then its cells, with the group and the index in it (-1 for a header).
        public static IEnumerable<(Cell Cell, int Group, int Index)> Rows(ListView list)
        {
            var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            var rows = !list.IsGroupingEnabled ? Enumerable.Range(0, items.Count).Select(i => (items[i], 0, i)) : Enumerable.Range(0, items.Count).SelectMany(g => {
                var group = items.GetGroup(g);
                return new[] { (group.HeaderContent, g, -1) }.Concat(Enumerable.Range(0, group.Count).Select(i => (group[i], g, i)));
            });
            return list.CachingStrategy == ListViewCachingStrategy.RecycleElement ? rows.Select(r => (Recycled(list, r), r.Item2, r.Item3)) : rows;
        }

        // A list that recycles its cells makes a new one at each look; as a renderer's row views do, each row keeps
        // its first cell, bound to the row's item.
        static Cell Recycled(ListView list, (Cell Cell, int Group, int Index) row)
        {
            var kept = recycled.GetOrCreateValue(list);
            if (!kept.TryGetValue((row.Group, row.Index), out var cell))
                kept[(row.Group, row.Index)] = cell = row.Cell;
            cell.BindingContext = row.Cell.BindingContext;
            return cell;
        }

        // The native view of an element on screen: its renderer, or the view that stands in for a built-in one.
        public static AView GetView(VisualElement element) => views.TryGetValue(element, out var view) ? view : null;

        // Brings the platform up to date with the screen; returns whether anything changed.
        public static bool Refresh()
        {
            // Xamarin.Forms attaches elements as their renderers are created; here an element
            // added since the last Refresh has no native view, is not platform-enabled and has had
            // no Appearing until this runs again.
            var elements = Roots.ToList().SelectMany(r => OnScreen(r, true)).ToList();
            var added = elements.OfType<VisualElement>().Where(e => !e.IsPlatformEnabled).ToList();
            added.ForEach(Attach);
            var pages = elements.OfType<Page>().ToList();
            var gone = shown.Except(pages).ToList();
            foreach (var page in gone) {
                shown.Remove(page);
                page.SendDisappearing();
            }
            var come = pages.Where(shown.Add).ToList();
            foreach (var page in come) {
                // A page not yet laid out is sized to the whole scaled screen before its
                // Appearing; one already laid out keeps its bounds.
                if (page.Width <= 0)
                    page.Layout(new Rectangle(Point.Zero, Device.Info.ScaledScreenSize));
                page.SendAppearing();
            }
            return added.Count + gone.Count + come.Count > 0;
        }

        static void Attach(VisualElement element)
        {
            element.IsPlatformEnabled = true;
            if (element is InputView)
                ((IVisualElementController)element).FocusChangeRequested += OnFocusChangeRequested;
            var type = Registrar.Registered.GetHandlerType(element.GetType());
            // Xamarin.Forms on Android has a renderer for each built-in element; here a type with
            // none registered gets a bare native view of a matching kind, which nothing of the
            // element is copied onto, though platform effects can attach to it.
            if (type == null) {
                views.AddOrUpdate(element, new StandIn(element).Control);
                return;
            }
            var renderer = (IVisualElementRenderer)(type.GetConstructor(new[] { typeof(Context) }) != null ? Activator.CreateInstance(type, Forms.Context) : Activator.CreateInstance(type));
            views.AddOrUpdate(element, renderer.View);
            renderer.SetElement(element);
        }

        // One input at a time has the focus.
        static void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            var element = (VisualElement)sender;
            if (e.Focus && focused != element) {
                if (focused != null)
                    ((IElementController)focused).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                focused = element;
            }
            else if (!e.Focus && focused == element)
                focused = null;
            ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.Focus);
            e.Result = true;
        }

        // The native view of a built-in element, which its effects are attached to.
        sealed class StandIn : IEffectControlProvider
        {
            readonly FrameLayout container = new FrameLayout(Forms.Context);

            public StandIn(VisualElement element)
            {
                var context = Forms.Context;
                Control = element is Button ? new AButton(context) : element is Entry || element is Editor ? new EditText(context) : element is Label ? new TextView(context) : new AView(context);
                container.AddView(Control);
                ((IElementController)element).EffectControlProvider = this;
            }

            public AView Control { get; }

            public void RegisterEffect(Effect effect)
            {
                if (effect is PlatformEffect platformEffect) {
                    platformEffect.SetContainer(container);
                    platformEffect.SetControl(Control);
                }
            }
        }

        // The app's isolated storage (Forms keeps its image cache there), a folder in the app's data folder.
        sealed class IsolatedStore : IIsolatedStorageFile
        {
            static string Full(string path) => Path.Combine(global::Android.App.Application.Context.FilesDir.AbsolutePath, "isolated", path);

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult<DateTimeOffset>(File.GetLastWriteTimeUtc(Full(path)));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        sealed class Services : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();
            readonly HashSet<Timer> timers = new HashSet<Timer>();

            public bool IsInvokeRequired => Thread.CurrentThread != mainThread;

            /// <summary>
            /// Always Light here; Xamarin.Forms on Android reads the theme from the device's
            /// night-mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => mainLoop.Post(_ => action(), null);

            public Ticker CreateTicker() => new LoopTicker();

            // Like an installed app, every assembly of the app is loaded, not only those used so far.
            public Assembly[] GetAssemblies()
            {
                var seen = new HashSet<string>();
                void Load(Assembly assembly)
                {
                    foreach (var name in assembly.GetReferencedAssemblies())
                        if (seen.Add(name.Name) && File.Exists(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")))
                            Load(Assembly.Load(name));
                }
                Load(Assembly.GetEntryAssembly());
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

            // Android's text sizes.
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch {
                NamedSize.Micro => 10,
                NamedSize.Medium => 17,
                NamedSize.Large => 22,
                NamedSize.Body or NamedSize.Subtitle => 16,
                NamedSize.Caption => 12,
                NamedSize.Header => 96,
                NamedSize.Title => 24,
                _ => 14,
            };

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

            public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStore();

            public void OpenUriAction(Uri uri) => global::Android.App.Application.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())).AddFlags(ActivityFlags.NewTask));

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => mainLoop.Post(__ => {
                    if (callback())
                        timer.Change(interval, Timeout.InfiniteTimeSpan);
                    else if (timers.Remove(timer))
                        timer.Dispose();
                }, null));
                timers.Add(timer);
                timer.Change(interval, Timeout.InfiniteTimeSpan);
            }

            public void QuitApplication() => throw new NotSupportedException();

            // Text about half an em wide per character, 1.2 em high; other views 40 square.
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                // Xamarin.Forms has the renderer measure its native view; here the size is
                // estimated, so a label reading "Hello" at font size 14 asks for 35 by 16.8, each
                // side capped by its constraint.
                string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as InputView)?.Placeholder;
                double em = (view as Label)?.FontSize ?? (view as Button)?.FontSize ?? 14;
                var size = text == null ? new Size(40, 40) : new Size(text.Length * em * 0.5, em * 1.2);
                return new SizeRequest(new Size(Math.Min(size.Width, widthConstraint), Math.Min(size.Height, heightConstraint)));
            }
        }

        // Signals animations every 16 ms on the main loop while any runs.
        sealed class LoopTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer() => timer = new Timer(_ => mainLoop.Post(__ => SendSignals(), null), null, 0, 16);

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        sealed class ScreenInfo : DeviceInfo
        {
            static global::Android.Util.DisplayMetrics Metrics => global::Android.Content.Res.Resources.System.DisplayMetrics;

            public override Size PixelScreenSize => new Size(Metrics.WidthPixels, Metrics.HeightPixels);

            public override Size ScaledScreenSize => new Size(Metrics.WidthPixels / Metrics.Density, Metrics.HeightPixels / Metrics.Density);

            public override double ScalingFactor => Metrics.Density;
        }

        sealed class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var resources = new ResourceDictionary();
                // Only a font size is set in each style, where Xamarin.Forms on Android builds
                // these styles from the theme's text appearance attributes.
                var sizes = new[] { (Device.Styles.TitleStyleKey, 24), (Device.Styles.SubtitleStyleKey, 16), (Device.Styles.BodyStyleKey, 16), (Device.Styles.CaptionStyleKey, 12), (Device.Styles.ListItemTextStyleKey, 16), (Device.Styles.ListItemDetailTextStyleKey, 14) };
                foreach (var (key, size) in sizes)
                    resources[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = (double)size } } };
                return resources;
            }
        }

        // Application.Properties, kept in the app's files folder.
        sealed class Deserializer : IDeserializer
        {
            static readonly DataContractSerializer serializer = new DataContractSerializer(typeof(Dictionary<string, object>));

            static string Store => Path.Combine(global::Android.App.Application.Context.FilesDir.AbsolutePath, "PropertyStore.forms");

            public Task<IDictionary<string, object>> DeserializePropertiesAsync()
            {
                if (!File.Exists(Store))
                    return Task.FromResult<IDictionary<string, object>>(new Dictionary<string, object>());
                using (var stream = File.OpenRead(Store))
                    return Task.FromResult<IDictionary<string, object>>((Dictionary<string, object>)serializer.ReadObject(stream));
            }

            public Task SerializePropertiesAsync(IDictionary<string, object> properties)
            {
                using (var stream = File.Create(Store))
                    serializer.WriteObject(stream, new Dictionary<string, object>(properties));
                return Task.CompletedTask;
            }
        }
    }
}
