/*
 * Attached properties let code or markup switch a platform routing effect on or off for any view.
 * Setting HasBackground to true adds a ButtonStyleEffect to the view's Effects, and setting it to
 * false removes the first one found. BackgroundResourceId is only stored and read through its
 * accessors; nothing in this class acts on it.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
namespace EvteVan.Views
{
    [Preserve(AllMembers = true)]
    public static class ButtonEffect
    {
        /// <summary>
        /// Defaults to false. The callback runs only when the value actually changes, so setting
        /// true twice in a row adds a single effect.
        /// </summary>
        public static readonly BindableProperty HasBackgroundProperty = BindableProperty.CreateAttached(
            "HasBackground", typeof(bool), typeof(ButtonEffect), false, propertyChanged: OnHasBackgroundChanged);

        public static readonly BindableProperty BackgroundResourceIdProperty = BindableProperty.CreateAttached(
            "BackgroundResourceId", typeof(int), typeof(ButtonEffect), 0);

        public static bool GetHasBackground(BindableObject view)
        {
            return (bool)view.GetValue(HasBackgroundProperty);
        }

        public static void SetHasBackground(BindableObject view, bool value)
        {
            view.SetValue(HasBackgroundProperty, value);
        }

        public static int GetBackgroundResourceId(BindableObject view)
        {
            return (int)view.GetValue(BackgroundResourceIdProperty);
        }

        public static void SetBackgroundResourceId(BindableObject view, int value)
        {
            view.SetValue(BackgroundResourceIdProperty, value);
        }

        static void OnHasBackgroundChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as View;
            // Bindables that are not views have no Effects collection and are silently ignored.
            if (view == null)
                return;
            bool attached = (bool)newValue;
            if (attached)
            {
                view.Effects.Add(new ButtonStyleEffect());
            }
            else
            {
                // Only the first matching effect is removed, so any added by other means stay
                // attached.
                var toRemove = view.Effects.FirstOrDefault(e => e is ButtonStyleEffect);
                if (toRemove != null)
                    view.Effects.Remove(toRemove);
            }
        }

        class ButtonStyleEffect : RoutingEffect
        {
            /// <summary>
            /// The string must match the group and name a platform project registers; otherwise no
            /// platform effect is resolved and the view renders unchanged.
            /// </summary>
            public ButtonStyleEffect() : base("JalralioCommunity.ButtonStyleEffect")
            {
            }
        }
    }
}
