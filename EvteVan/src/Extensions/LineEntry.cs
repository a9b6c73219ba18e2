/*
 * Adds a bindable border color, black by default, to the Forms Entry, settable from styles or
 * bindings through BorderColorProperty.
 */
using Xamarin.Forms;
using EvteVan.Helpers;
using Xamarin.Forms.PlatformConfiguration;

namespace EvteVan.Extensions {
    public class LineEntry : Entry {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create<CustomEntry, Color>(p => p.BorderColor, Color.Black);

        public Color BorderColor {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
    }
}
