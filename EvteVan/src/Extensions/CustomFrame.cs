/*
 * Adds a bindable border color to the Forms Frame, defaulting to the green button color, so styles
 * and bindings can set it.
 */
using Xamarin.Forms;
using EvteVan.Helpers;
using Xamarin.Forms.PlatformConfiguration;

namespace EvteVan.Extensions {
	public class CustomFrame : Frame {
		public static readonly BindableProperty BorderColorProperty =
			 BindableProperty.Create("BorderColor", typeof(Color), typeof(CustomFrame), JalralioColors.GreenButton);

		public Color BorderColor {
			get { return (Color)GetValue(BorderColorProperty); }
			set { SetValue(BorderColorProperty, value); }
		}
	}
}
