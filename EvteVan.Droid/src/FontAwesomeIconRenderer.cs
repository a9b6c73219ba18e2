/*
 * Replaces the default Android renderer for every Label. It gives the icon font only to labels
 * whose text, when the renderer first gets an element, is a single character at code point 61440
 * or above.
 */
using Android.Content;
using Android.Graphics;
using EvteVan.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Label), typeof(FontAwesomeIconRenderer))]

namespace EvteVan.Droid
{
    public class FontAwesomeIconRenderer : LabelRenderer
    {
       
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            // Only checked on first attach, so later text changes keep whichever typeface was
            // chosen then.
            if(e.OldElement == null) {
                var textView = this.Control;
                var text = textView.Text;

                if(string.IsNullOrEmpty(text) || text.Length > 1 || text[0] < 61440) {
                    return;
                }

                Typeface font = Typeface.CreateFromAsset(Forms.Context.ApplicationContext.Assets, "iconize-fontawesome.ttf");
                textView.Typeface = font;
            }
        }
    }
}
