/*
 * Android effect that copies a JalralioEditor's Placeholder into the native EditText hint when
 * attached, and again whenever that property changes. A null or empty placeholder leaves the
 * current hint unchanged. The ResolutionGroupName here applies to the whole assembly, so every
 * effect it exports resolves under the JalralioCommunity prefix.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using EvteVan.Views;

[assembly: ResolutionGroupName("JalralioCommunity")]
[assembly: ExportEffect(typeof(EvteVan.Droid.EditorPlaceholderEffect), "EditorPlaceholderEffect")]
namespace EvteVan.Droid
{
    /// <summary>
    /// Copies a JalralioEditor's placeholder into the native hint.
    /// </summary>
    public class EditorPlaceholderEffect : PlatformEffect
    {
        protected override void OnAttached()
        {
            var editText = Control as Android.Widget.EditText;

            var element = Element as JalralioEditor;
            if(!string.IsNullOrEmpty(element.Placeholder)) {
                editText.Hint = element.Placeholder;
            }

        }

        protected override void OnDetached()
        {
        }

        protected override void OnElementPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            // Matches the property by its literal name.
            if(args.PropertyName == "Placeholder") {
                var element = Element as JalralioEditor;
                if(!string.IsNullOrEmpty(element.Placeholder)) {
                    ((Android.Widget.EditText)Control).Hint = element.Placeholder;
                }
            }
        }
    }    
}
