// Stands in for the Android host (Mono.Android and the support libraries): a tree of views with ids, text,
// visibility, padding and listeners; the layout inflater that builds views from the app's layout files; list
// views and view pagers that ask their adapters for rows and pages; and alert dialogs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Lang;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        Center = 17,
    }

    public enum TextAlignment
    {
        Center = 4,
    }

    public enum LayerType
    {
        None,
        Software,
        Hardware,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = int.MinValue,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Cancel = 3,
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; private set; }

        public static MotionEvent Obtain(MotionEventActions action) => new MotionEvent { Action = action };
    }

    public class View : Java.Lang.Object
    {
        readonly Dictionary<int, Java.Lang.Object> tags = new Dictionary<int, Java.Lang.Object>();
        IOnClickListener clickListener;
        IOnTouchListener touchListener;
        static View focused;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public int Id { get; set; } = -1;
        public ViewStates Visibility { get; set; }
        public ViewGroup Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public (int Left, int Top, int Right, int Bottom) Padding { get; private set; }
        public Drawable Background { get; set; }
        public LayerType LayerType { get; private set; }
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public int MeasuredHeight { get; private set; }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public bool HasClickHandler => clickListener != null || Click != null || touchListener != null;

        public void SetPadding(int left, int top, int right, int bottom) => Padding = (left, top, right, bottom);

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        public void SetBackgroundResource(int resid) => Background = new Drawable(resid);

        public void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;

        /// <summary>
        /// Any key is kept here; Android throws for a key that is not an application resource id.
        /// </summary>
        public void SetTag(int key, Java.Lang.Object tag) => tags[key] = tag;

        public void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
            Clickable |= l != null;
        }

        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        public T FindViewById<T>(int id) where T : View => Find(id) as T;

        internal virtual View Find(int id) => Id == id ? this : null;

        /// <summary>
        /// Android measures width and height through OnMeasure; here only a height is found, from
        /// the width spec with its mode bits masked off, a plain view measures 0, and no measured
        /// width is kept.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => MeasuredHeight = OnMeasureHeight(widthMeasureSpec & 0x3FFFFFFF);

        internal virtual int OnMeasureHeight(int width) => 0;

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        // A touch goes to the touch listener first; an Up that it leaves alone focuses and clicks the view.
        public bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && touchListener.OnTouch(this, e))
                return true;
            // Android clicks only on an Up that ends a press begun with a Down inside the view;
            // here a lone Up is enough.
            if (e.Action == MotionEventActions.Up) {
                if (FocusableInTouchMode && focused != this) {
                    var previous = focused;
                    focused = this;
                    previous?.FocusChange?.Invoke(previous, new FocusChangeEventArgs(false));
                    FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
                }
                if (Clickable || Click != null)
                    PerformClick();
            }
            return Clickable;
        }

        public virtual bool PerformClick()
        {
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return clickListener != null || Click != null;
        }

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class LongClickEventArgs : EventArgs
        {
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        }
    }

    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public IReadOnlyList<View> Children => children;

        public bool ClipToPadding { get; private set; } = true;

        public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;

        public void AddView(View child)
        {
            // A child that already has a parent is moved here; Android throws instead.
            child.Parent?.RemoveView(child);
            children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        public void RemoveAllViews() => children.ToList().ForEach(RemoveView);

        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public (int Left, int Top, int Right, int Bottom) Margins { get; private set; }

            public void SetMargins(int left, int top, int right, int bottom) => Margins = (left, top, right, bottom);
        }
    }

    public class Window
    {
        public Color StatusBarColor { get; private set; }

        public void SetStatusBarColor(Color color) => StatusBarColor = color;
    }

    public class LayoutInflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        readonly Context context;

        internal LayoutInflater(Context context)
        {
            this.context = context;
        }

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Build(XElement.Load(context.Resources.GetLayoutFile(resource)));
            // With a root but attachToRoot false, Android still gives the view layout parameters
            // made by the root; here the root is ignored and LayoutParameters stays unset.
            if (root == null || !attachToRoot)
                return view;
            root.AddView(view);
            return root;
        }

        View Build(XElement element)
        {
            var type = ViewType(element.Name.LocalName);
            // The attribute set passed is null, where Android passes the element's attributes;
            // only id, visibility, text and hint are read below, so other attributes have no
            // effect.
            var view = (View)(type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) }) is var withAttributes && withAttributes != null
                ? withAttributes.Invoke(new object[] { context, null })
                : Activator.CreateInstance(type, context));

            string id = (string)element.Attribute(android + "id");
            if (id != null)
                view.Id = context.Resources.GetIdentifier(id.Substring(id.IndexOf('/') + 1), "id", null);
            view.Visibility = (string)element.Attribute(android + "visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
            if (view is TextView text) {
                text.Text = (string)element.Attribute(android + "text") ?? "";
                text.Hint = (string)element.Attribute(android + "hint");
            }
            foreach (var child in element.Elements())
                ((ViewGroup)view).AddView(Build(child));
            return view;
        }

        // A short name is an Android widget or view; a dotted name is a class of this stand-in or of the app.
        static Type ViewType(string name)
        {
            if (types.TryGetValue(name, out var type))
                return type;
            var candidates = name.Contains('.')
                ? new[] { typeof(View).Assembly, Resources.App }.Where(a => a != null).SelectMany(a => a.GetTypes())
                : typeof(View).Assembly.GetTypes().Where(t => t.Namespace == "Android.Widget" || t.Namespace == "Android.Views");
            return types[name] = candidates.FirstOrDefault(t => typeof(View).IsAssignableFrom(t) && string.Equals(name.Contains('.') ? t.FullName : t.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? throw new InvalidOperationException("Binary XML file: Error inflating class " + name);
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Done = 6,
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        ICharSequence formatted;
        string text = "";
        bool allCaps = true;
        int lines = 1;
        int maxLines = int.MaxValue;
        (string Label, ImeAction Action) imeAction;
        bool textIsSelectable;

        public TextView(Context context) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context)
        {
        }

        public string Text
        {
            get => formatted?.ToString() ?? text;
            set {
                text = value ?? "";
                formatted = null;
            }
        }

        public ICharSequence TextFormatted
        {
            get => formatted;
            set => formatted = value;
        }

        public string Hint { get; set; }
        public Typeface Typeface { get; set; }
        public float TextSize { get; set; } = 14;
        public GravityFlags Gravity { get; set; }
        public Color TextColor { get; private set; }
        public ColorStateList BackgroundTintList { get; set; }
        public TextPaint Paint { get; } = new TextPaint();
        public (int Width, int Height) Size { get; private set; }

        public void SetText(string text, BufferType type) => Text = text;

        public void SetTextColor(Color color) => TextColor = color;

        public void SetWidth(int pixels) => Size = (pixels, Size.Height);

        public void SetHeight(int pixels) => Size = (Size.Width, pixels);

        public void SetAllCaps(bool allCaps) => this.allCaps = allCaps;

        public void SetSingleLine(bool singleLine) => lines = singleLine ? 1 : lines;

        public void SetLines(int lines) => this.lines = lines;

        public void SetMaxLines(int maxLines) => this.maxLines = maxLines;

        public void SetImeActionLabel(string label, ImeAction actionId) => imeAction = (label, actionId);

        public void SetTextIsSelectable(bool selectable) => textIsSelectable = selectable;

        // Lines of about half an em per character, each 1.2 em high, in pixels.
        internal override int OnMeasureHeight(int width)
        {
            float em = TextSize * Resources.DisplayMetrics.Density;
            // Android wraps real glyphs; here, at TextSize 14 and density 2, em is 28, a width of
            // 700 fits 50 characters a line, and 120 characters take 3 lines, 3 × 28 × 1.2 =
            // 100.8, cut to 100 pixels.
            int perLine = Math.Max(1, (int)(width / (em * 0.5f)));
            return (int)(Math.Max(1, (Text.Length + perLine - 1) / perLine) * em * 1.2f);
        }

        public enum BufferType
        {
            Normal,
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Focusable = FocusableInTouchMode = Clickable = true;
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class CompoundButton : Button
    {
        IOnCheckedChangeListener listener;
        bool isChecked;

        public CompoundButton(Context context) : base(context)
        {
            Clickable = true;
        }

        public bool Checked
        {
            get => isChecked;
            set {
                if (isChecked == value)
                    return;
                isChecked = value;
                listener?.OnCheckedChanged(this, value);
            }
        }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => this.listener = listener;

        public override bool PerformClick()
        {
            Checked = !Checked;
            base.PerformClick();
            return true;
        }

        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    // Asks its adapter for every row when the adapter is set.
    public class ListView : ViewGroup
    {
        BaseAdapter adapter;

        public ListView(Context context) : base(context)
        {
        }

        public BaseAdapter Adapter
        {
            get => adapter;
            set {
                adapter = value;
                RemoveAllViews();
                // Every row is built at once with no view to reuse, where Android builds only the
                // visible rows and passes recycled ones as convertView.
                for (int i = 0; i < (adapter?.Count ?? 0); i++)
                    AddView(adapter.GetView(i, null, this));
            }
        }
    }
}

namespace Android.Support.V4.View
{
    using View = Android.Views.View;

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        internal ViewPager Pager { get; set; }

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(View view, Java.Lang.Object obj);

        public virtual int GetItemPosition(Java.Lang.Object obj) => PositionUnchanged;

        public abstract Java.Lang.Object InstantiateItem(View container, int position);

        public abstract void DestroyItem(View container, int position, Java.Lang.Object obj);

        public virtual float GetPageWidth(int position) => 1f;

        public void NotifyDataSetChanged() => Pager?.DataSetChanged();
    }

    // Keeps the current page and those within OffscreenPageLimit of it instantiated, in page order.
    public class ViewPager : ViewGroup
    {
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        readonly List<(Java.Lang.Object Item, int Position)> items = new List<(Java.Lang.Object, int)>();
        PagerAdapter adapter;
        int offscreenPageLimit = 1;
        int currentItem;

        public ViewPager(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public int PageMargin { get; set; }

        public PagerAdapter Adapter
        {
            get => adapter;
            set {
                foreach (var (item, position) in items.ToList())
                    adapter.DestroyItem(this, position, item);
                items.Clear();
                adapter = value;
                adapter.Pager = this;
                currentItem = 0;
                Populate();
            }
        }

        public int OffscreenPageLimit
        {
            get => offscreenPageLimit;
            set {
                offscreenPageLimit = Math.Max(1, value);
                Populate();
            }
        }

        public int CurrentItem
        {
            get => currentItem;
            set {
                // An out-of-range value is ignored here; Android clamps it to the first or last
                // page.
                if (value == currentItem || value < 0 || value >= adapter.Count)
                    return;
                currentItem = value;
                Populate();
                // Only OnPageSelected is ever called; the scroll callbacks never fire, as nothing
                // scrolls.
                listeners.ForEach(l => l.OnPageSelected(value));
            }
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => listeners.Add(listener);

        internal void DataSetChanged()
        {
            foreach (var (item, position) in items.ToList()) {
                // Android also moves a page whose item reports a new position; here any result but
                // PositionNone leaves the page in place.
                int now = adapter.GetItemPosition(item);
                if (now == PagerAdapter.PositionNone) {
                    items.Remove((item, position));
                    adapter.DestroyItem(this, position, item);
                }
            }
            currentItem = Math.Max(0, Math.Min(currentItem, adapter.Count - 1));
            Populate();
        }

        /// <summary>
        /// Android brackets these calls with StartUpdate and FinishUpdate and calls SetPrimaryItem;
        /// here only InstantiateItem and DestroyItem are called.
        /// </summary>
        void Populate()
        {
            if (adapter == null)
                return;
            int first = Math.Max(0, currentItem - offscreenPageLimit), last = Math.Min(adapter.Count - 1, currentItem + offscreenPageLimit);
            foreach (var (item, position) in items.Where(i => i.Position < first || i.Position > last).ToList()) {
                items.Remove((item, position));
                adapter.DestroyItem(this, position, item);
            }
            for (int position = first; position <= last; position++)
                if (!items.Any(i => i.Position == position))
                    items.Add((adapter.InstantiateItem(this, position), position));
            items.Sort((a, b) => a.Position.CompareTo(b.Position));
        }

        // The instantiated pages' views, in page order.
        public IEnumerable<(View Page, int Position)> Pages => items.SelectMany(i => Children.Where(c => adapter.IsViewFromObject(c, i.Item)).Select(c => (c, i.Position)));

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }
    }
}

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public Drawable NavigationIcon { get; set; }
    }
}

namespace Android.Support.V7.Content.Res
{
    public static class AppCompatResources
    {
        public static Drawable GetDrawable(Context context, int resId) => new Drawable(resId);
    }
}

namespace Android.Support.V7.View.Menu
{
    // The app imports this namespace and uses nothing from it.
    internal static class Imported
    {
    }
}

namespace Android.Support.V7.App
{
    // Show puts the dialog on the screen (Showing) until a button is pressed or it is cancelled or dismissed.
    public class AlertDialog
    {
        readonly List<(string Text, Action Click)> buttons = new List<(string, Action)>();
        Action<string> enter;
        Action cancelled;

        public static List<AlertDialog> Showing { get; } = new List<AlertDialog>();

        public string Title { get; private set; }
        public string Message { get; private set; }
        public IEnumerable<string> Buttons => buttons.Select(b => b.Text);

        // A prompt takes any text as its answer.
        public bool TakesText => enter != null;

        internal static void Open(string title, string message, IEnumerable<(string, Action)> buttons, Action cancelled, Action<string> enter = null)
        {
            var dialog = new AlertDialog { Title = title, Message = message, cancelled = cancelled, enter = enter };
            dialog.buttons.AddRange(buttons.Where(b => b.Item1 != null));
            Showing.Add(dialog);
        }

        // Presses the button with that text, or enters the text in a prompt; false when the dialog takes no such answer.
        public bool Answer(string text)
        {
            var button = buttons.FirstOrDefault(b => b.Text == text);
            if (button.Text == null && enter == null)
                return false;
            Dismiss();
            if (button.Text != null)
                button.Click?.Invoke();
            else
                enter(text);
            return true;
        }

        public void Cancel()
        {
            Dismiss();
            cancelled?.Invoke();
        }

        public void Dismiss() => Showing.Remove(this);

        public class Builder
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.buttons.Add((text, () => handler?.Invoke(dialog, new DialogClickEventArgs(-1))));
                return this;
            }

            public AlertDialog Show()
            {
                Showing.Add(dialog);
                return dialog;
            }
        }
    }
}
