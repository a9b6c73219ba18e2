/*
 * Android effect that styles a native Button from the BackgroundResourceId attached property, read
 * through ButtonEffect. On attach it caches the Button, reads the id and applies it. Each later
 * change of that property on the element re-reads the id and applies it again. The field holds the
 * last id read, and UpdateControl turns it into a drawable, so UpdateBackgroundId has to run
 * before it each time.
 */
using Xamarin.Forms.Platform.Android;
using EvteVan.Droid;
using EvteVan.Views;
using Android.Widget;
using System.ComponentModel;
using System;

[assembly: Xamarin.Forms.ExportEffect(typeof(ButtonStyleEffect), "ButtonStyleEffect")]
namespace EvteVan.Droid
{
    public class ButtonStyleEffect : PlatformEffect
    {
        /// <summary>
        /// Null when the native control is not an Android Button, in which case UpdateControl does
        /// nothing.
        /// </summary>
        private Button control;
        private int backgroundResourceId;

        protected override void OnAttached()
        {
            try {
                control = Control as Button;
                UpdateBackgroundId();
                UpdateControl();
            }
            catch(Exception ex) {
                // Any failure during attach is logged and swallowed, so the element keeps its
                // default look.
                System.Console.WriteLine("Cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        protected override void OnDetached()
        {
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            if(args.PropertyName == ButtonEffect.BackgroundResourceIdProperty.PropertyName) {
                UpdateBackgroundId();
                UpdateControl();
            }
        }

        private void UpdateControl()
        {
            if(control != null) {
                // All-caps is cleared on every update. An id that matches none of the branches
                // leaves the current background as it is, and the Next and Save ids share one
                // drawable.
                control.SetAllCaps(false);

                if(backgroundResourceId == Constants.ResourceIdButtonEditCard) {
                    control.SetBackgroundResource(Resource.Drawable.borderButton);
                }
                else if (backgroundResourceId == Constants.ResourceIdButtonNext) {
                    control.SetBackgroundResource(Resource.Drawable.borderButtonWithBackground);
                }
                else if (backgroundResourceId == Constants.ResourceIdButtonNextPersonalValues) {
                    control.SetBackgroundResource(Resource.Drawable.borderButtonWhiteWithGreenBackground);
                }
                else if (backgroundResourceId == Constants.ResourceIdButtonSave) {
                    control.SetBackgroundResource(Resource.Drawable.borderButtonWithBackground);
                }
                else if (backgroundResourceId == Constants.ResourceIdRoundButton) {
                    control.SetBackgroundResource(Resource.Drawable.borderRoundedLightGreenButton);
                }
                else if (backgroundResourceId == Constants.ResourceIdRoundButtonSmall) {
                    control.SetBackgroundResource(Resource.Drawable.roundLightGreenButtonSmall);
                }
            }
        }

        private void UpdateBackgroundId()
        {
            this.backgroundResourceId = ButtonEffect.GetBackgroundResourceId(Element);
        }
    }
}
