// Stands in for the phone's glass: the screen as numbered lines of text, and the touches on those lines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content.Res;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AButton = Android.Widget.Button;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Application = Xamarin.Forms.Application;
using AView = Android.Views.View;
using Button = Xamarin.Forms.Button;
using CheckBox = Xamarin.Forms.CheckBox;
using ListView = Xamarin.Forms.ListView;
using Switch = Xamarin.Forms.Switch;
using View = Xamarin.Forms.View;

namespace DeviceStandIn
{
    /// <summary>
    /// Turns what the app shows into numbered text lines and keeps, in the same order, the tap,
    /// type and pick actions that a command's number selects. Print rebuilds both from scratch, so
    /// a number only means that line of the latest printed screen. Show walks the Forms element
    /// tree, and an element drawn by a custom renderer is walked as native Android views by
    /// ShowNative instead. Alert dialogs and opened addresses follow the pages.
    /// </summary>
    sealed class Screen
    {
        readonly List<Item> items = new List<Item>();
        readonly StringBuilder text = new StringBuilder();

        // The page title, then each element on screen with its number; then popups and dialogs on top, and the
        // addresses the app opened since the last screen.
        public string Print()
        {
            items.Clear();
            text.Clear();
            var roots = Platform.Roots.ToList();
            for (int i = 0; i < roots.Count; i++) {
                string title = Title(roots[i]);
                if (i > 0)
                    Header(0, $"-- popup: {title} --");
                else
                    Header(0, $"== {title}{(Application.Current.NavigationProxy.ModalStack.Count > 0 ? " (modal)" : "")} ==");
                foreach (var item in Platform.OnScreen(roots[i]).OfType<Page>().SelectMany(p => p.ToolbarItems).ToList())
                    Line(0, "toolbar", item.Text, () => ((IMenuItemController)item).Activate());
                // The navigation bar's menu button opens the side menu.
                foreach (var menu in Platform.OnScreen(roots[i]).OfType<MasterDetailPage>().Where(m => !m.IsPresented).ToList())
                    Line(0, "toolbar", "menu", () => menu.IsPresented = true);
                Show(roots[i], 0);
            }
            foreach (var dialog in AlertDialog.Showing) {
                Header(0, $"-- alert: {dialog.Title} --");
                if (!string.IsNullOrEmpty(dialog.Message))
                    Header(0, dialog.Message);
                Header(0, !dialog.Buttons.Any() ? "(back closes it)" : "answer: " + string.Join(" | ", dialog.Buttons) + (dialog.TakesText ? " | any text" : ""));
            }
            foreach (var intent in Activity.ToOtherApps)
                Header(0, "opened: " + intent);
            Activity.ToOtherApps.Clear();
            return text.ToString();
        }

        public Action<string> Type(int number) => Get(number)?.Type;

        public Action<int> Pick(int number) => Get(number)?.Pick;

        public Action Tap(int number) => Get(number)?.Tap;

        Item Get(int number) => number >= 1 && number <= items.Count ? items[number - 1] : null;

        static string Title(Page page)
        {
            for (var inner = page; inner != null; inner = Platform.Children(inner).OfType<Page>().FirstOrDefault())
                page = inner;
            return string.IsNullOrEmpty(page.Title) ? $"({page.GetType().Name})" : page.Title;
        }

        void Show(Element element, int depth)
        {
            var visual = element as VisualElement;
            if (visual != null && !visual.IsVisible)
                return;
            var native = visual == null ? null : Platform.GetView(visual);
            if (native is IVisualElementRenderer && element is View && !BuiltIn(element)) {
                ShowNative(native, depth, null);
                return;
            }
            Describe(element, depth, native);
            foreach (var child in Platform.Children(element))
                Show(child, element is Cell ? depth + 1 : depth);
        }

        void Describe(Element element, int depth, AView native)
        {
            var tap = Taps(element);
            switch (element) {
                case Label label:
                    string words = label.FormattedText?.ToString() ?? label.Text;
                    if (!string.IsNullOrWhiteSpace(words) || tap != null)
                        Line(depth, "label", words + Tappable(tap), tap);
                    break;
                case Button button:
                    Line(depth, "button", button.Text + (button.IsEnabled ? "" : " (disabled)"), button.IsEnabled ? () => Click(button) : null);
                    break;
                case InputView input:
                    string shown = input is Entry entry && entry.IsPassword ? new string('•', input.Text?.Length ?? 0) : input.Text;
                    Line(depth, (input is Entry ? "entry" : "editor") + Hint(input.Placeholder), shown, tap ?? (() => {
                        if (native != null)
                            Touch(native);
                        input.Focus();
                    }), t => {
                        input.Focus();
                        input.Text = t;
                        (input as IEntryController)?.SendCompleted();
                        (input as IEditorController)?.SendCompleted();
                        input.Unfocus();
                    });
                    break;
                case Switch toggle:
                    Line(depth, "switch", toggle.IsToggled ? "on" : "off", () => toggle.IsToggled = !toggle.IsToggled);
                    break;
                case CheckBox check:
                    Line(depth, "checkbox", check.IsChecked ? "on" : "off", () => check.IsChecked = !check.IsChecked);
                    break;
                case Picker picker:
                    string options = string.Join(", ", picker.Items.Select((o, i) => $"{i} {o}"));
                    // The picker takes no tap: pick sets SelectedIndex directly, where on a device
                    // a tap opens a list to choose from.
                    Line(depth, "picker" + Hint(picker.Title), (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "") + $" [{options}]", null, null, i => picker.SelectedIndex = i);
                    break;
                case DatePicker date:
                    Line(depth, "date", date.Date.ToString("yyyy-MM-dd"), tap);
                    break;
                case Cell cell when cell.Parent is ListView list:
                    var row = Platform.Rows(list).First(r => r.Cell == cell);
                    string cellText = cell is TextCell textCell ? textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " / " + textCell.Detail) : "";
                    if (row.Index < 0)
                        Header(depth, "group: " + cellText);
                    else
                        Line(depth, "row", cellText, () => ((IListViewController)list).NotifyRowTapped(row.Group, row.Index, cell));
                    break;
                default:
                    if (tap != null)
                        Line(depth, element is Image || element is CachedImage ? "image" : "area", (((element as Image)?.Source ?? (element as CachedImage)?.Source) is ImageSource source ? Source(source) : "") + Tappable(tap), tap);
                    break;
            }
        }

        // The native views of a custom renderer: text, edits, buttons, check boxes and views that take touches; a
        // pager's pages in order, a touch on a page first turning the pager to it.
        void ShowNative(AView view, int depth, Action select)
        {
            if (view.Visibility != ViewStates.Visible)
                return;
            Action tap = () => {
                select?.Invoke();
                Touch(view);
            };
            switch (view) {
                case Android.Widget.CheckBox check:
                    Line(depth, "check", $"[{(check.Checked ? "x" : " ")}] {check.Text}", tap);
                    break;
                case AButton button:
                    Line(depth, "button", button.Text, tap);
                    break;
                case EditText edit:
                    Line(depth, "edit" + Hint(edit.Hint), edit.Text, tap, t => edit.Text = t);
                    break;
                case TextView textView when textView.Text != "" || textView.HasClickHandler:
                    Line(depth, "text", textView.Text, tap);
                    break;
                default:
                    if (view.HasClickHandler && !(view is TextView))
                        Line(depth, view is ImageView ? "image" : "view", IdName(view), tap);
                    break;
            }
            if (view is ViewPager pager) {
                foreach (var (page, position) in pager.Pages.ToList()) {
                    Header(depth, $"page {position + 1}{(position == pager.CurrentItem ? " (current)" : "")}");
                    ShowNative(page, depth + 1, () => pager.CurrentItem = position);
                }
            }
            else if (view is ViewGroup group) {
                foreach (var child in group.Children.ToList())
                    ShowNative(child, depth, select);
            }
        }

        // The kinds that are shown as themselves, whatever their renderer.
        static bool BuiltIn(Element element) => element is Label || element is Button || element is InputView || element is Switch || element is CheckBox || element is Picker || element is DatePicker;

        static void Touch(AView view)
        {
            // A touch here is a bare down and up with no position or time, unlike a finger, whose
            // events carry coordinates.
            view.DispatchTouchEvent(MotionEvent.Obtain(MotionEventActions.Down));
            view.DispatchTouchEvent(MotionEvent.Obtain(MotionEventActions.Up));
        }

        static void Click(Button button)
        {
            var controller = (IButtonController)button;
            controller.SendPressed();
            controller.SendReleased();
            controller.SendClicked();
        }

        // The tap gestures of an element and of its text's spans.
        static Action Taps(Element element)
        {
            var view = element as View;
            var spans = (element as Label)?.FormattedText?.Spans.SelectMany(s => s.GestureRecognizers) ?? Enumerable.Empty<IGestureRecognizer>();
            var taps = (view?.GestureRecognizers ?? Enumerable.Empty<IGestureRecognizer>()).Concat(spans).OfType<TapGestureRecognizer>().ToList();
            return taps.Count == 0 ? null : () => taps.ForEach(t => t.SendTapped(view));
        }

        static string Tappable(Action tap) => tap == null ? "" : " [tap]";

        static string Hint(string placeholder) => string.IsNullOrEmpty(placeholder) ? "" : $" \"{placeholder}\"";

        static string Source(ImageSource source) => (source as FileImageSource)?.File ?? (source as UriImageSource)?.Uri?.ToString() ?? "";

        static string IdName(AView view)
        {
            try {
                return view.Resources.GetResourceEntryName(view.Id);
            }
            catch (Resources.NotFoundException) {
                return "";
            }
        }

        void Header(int depth, string line) => text.Append(' ', depth * 2).AppendLine(line);

        void Line(int depth, string kind, string value, Action tap, Action<string> type = null, Action<int> pick = null)
        {
            items.Add(new Item { Tap = tap, Type = type, Pick = pick });
            text.Append(' ', depth * 2).Append(items.Count).Append(". ").Append(kind).Append(": ").AppendLine((value ?? "").Replace('\n', ' ').Trim());
        }

        sealed class Item
        {
            public Action Tap;
            public Action<string> Type;
            public Action<int> Pick;
        }
    }
}
