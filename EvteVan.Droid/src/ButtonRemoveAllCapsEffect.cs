/*
 * Android effect that turns off the native all-caps text transform on a Button when it is
 * attached; detaching does nothing, so the setting stays in place.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using EvteVan.Droid;
using Android.Widget;
using System;

[assembly: ExportEffect(typeof(ButtonRemoveAllCapsEffect), "ButtonRemoveAllCapsEffect")]
namespace EvteVan.Droid
{
    public class ButtonRemoveAllCapsEffect : PlatformEffect
    {
        
        protected override void OnAttached()
        {
            try {
                // When the native control is not an Android Button the cast gives null, and the
                // resulting exception is caught below and written to the console.
                var control = Control as Android.Widget.Button;
                control.SetAllCaps(false);
            }
            catch (Exception ex) {
                Console.WriteLine("ButtonRemoveAllCapsEffect, cannot set property on attached control. Error: {0}", ex.Message);
            }
        }

        protected override void OnDetached()
        {
        }

    }
}
