// Stands in for Rg.Plugins.Popup (not served by any registry here): popup pages, their scale
// animation settings, and a popup stack that pushes and pops for real. The device stand-in reads
// PopupNavigation.Instance.PopupStack, shows the top popup over the page, and hands it the
// hardware back and background taps.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Rg.Plugins.Popup.Contracts
{
    /// <summary>
    /// How a popup enters and leaves. The stack shows popups at once and keeps this only as a setting.
    /// </summary>
    public interface IPopupAnimation
    {
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : IPopupAnimation
    {
        public ScaleAnimation(MoveAnimationOptions positionIn, MoveAnimationOptions positionOut)
        {
            PositionIn = positionIn;
            PositionOut = positionOut;
        }

        public MoveAnimationOptions PositionIn { get; }

        public MoveAnimationOptions PositionOut { get; }

        public double ScaleIn { get; set; }

        public double ScaleOut { get; set; }

        public uint DurationIn { get; set; }

        public uint DurationOut { get; set; }

        public Easing EasingIn { get; set; }

        public Easing EasingOut { get; set; }

        public bool HasBackgroundAnimation { get; set; }
    }
}

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        /// <summary>
        /// Whether a tap on the background around the content closes the popup. Off unless a page
        /// turns it on, so a popup is otherwise left only through its own actions.
        /// </summary>
        public bool CloseWhenBackgroundIsClicked { get; set; }

        public IPopupAnimation Animation { get; set; }

        /// <summary>
        /// Leaves the hardware back unhandled, so the popup stack closes the popup; a page returns
        /// true to stay open.
        /// </summary>
        protected override bool OnBackButtonPressed() => false;

        /// <summary>
        /// A tap on the background around the content; the popup closes when this returns true.
        /// </summary>
        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        internal bool SendBackgroundClicked() => OnBackgroundClicked();
    }
}

namespace Rg.Plugins.Popup.Services
{
    /// <summary>
    /// The open popups, bottom first.
    /// </summary>
    public class PopupNavigation
    {
        readonly List<PopupPage> popupStack = new List<PopupPage>();

        public static PopupNavigation Instance { get; } = new PopupNavigation();

        public IReadOnlyList<PopupPage> PopupStack => popupStack;

        /// <summary>
        /// Closes the top popup, which gets its Disappearing.
        /// </summary>
        public static async Task PopAsync(bool animate = true)
        {
            if (Instance.popupStack.Count == 0)
                throw new InvalidOperationException("No popup is open.");
            var page = Instance.popupStack[^1];
            Instance.popupStack.RemoveAt(Instance.popupStack.Count - 1);
            page.SendDisappearing();
        }

        /// <summary>
        /// Opens the page on top. Like a modal page it hangs off the application, so styles and
        /// bindings reach it; it is shown at once, so its alerts are too; and it navigates through
        /// the navigation that pushed it.
        /// </summary>
        internal void Push(INavigation navigation, PopupPage page)
        {
            page.Parent = Application.Current;
            if (navigation != page.Navigation && page.Navigation is NavigationProxy proxy)
                proxy.Inner = navigation;
            page.IsPlatformEnabled = true;
            popupStack.Add(page);
            page.SendAppearing();
        }

        /// <summary>
        /// The hardware back: the top popup may handle it and stay, otherwise it closes. False when
        /// no popup is open, so that the back goes on to the pages.
        /// </summary>
        public bool SendBackButtonPressed()
        {
            if (popupStack.Count == 0)
                return false;
            if (!popupStack[^1].SendBackButtonPressed())
                PopAsync();
            return true;
        }

        /// <summary>
        /// A tap on the background around the top popup: closes it if the popup allows that.
        /// </summary>
        public void SendBackgroundClicked()
        {
            if (popupStack.Count > 0 && popupStack[^1].SendBackgroundClicked())
                PopAsync();
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static async Task PushPopupAsync(this INavigation navigation, PopupPage page, bool animate = true) =>
            PopupNavigation.Instance.Push(navigation, page);

        public static Task PopPopupAsync(this INavigation navigation, bool animate = true) =>
            PopupNavigation.PopAsync(animate);
    }
}
