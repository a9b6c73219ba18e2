/*
 * Android effect that switches the native TextView to the icon font loaded from the app's assets.
 * A control that is not a TextView makes the cast throw, and detaching leaves the font in place.
 */
using EvteVan.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportEffect(typeof(FontAwesomeEffect), "FontAwesomeEffect")]

namespace EvteVan.Droid
{
    public class FontAwesomeEffect : PlatformEffect
    {
        
        protected override void OnAttached()
        {
            var control = (Android.Widget.TextView)Control;
            var font = Android.Graphics.Typeface.CreateFromAsset(Android.App.Application.Context.ApplicationContext.Assets, "iconize-fontawesome.ttf");
            control.Typeface = font;
        }

        protected override void OnDetached()
        {
        }
    }
}
