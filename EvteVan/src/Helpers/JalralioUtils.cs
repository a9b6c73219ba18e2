/*
 * Static helpers for the UI, none of which keep state. They fill placeholders in message text,
 * find an element's ancestor of a given type, style buttons as enabled or disabled, and build a
 * popup scale animation. They also format doubles through decimal and map overview colors to
 * lighter tints.
 */
using System;
using EvteVan.Helpers;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace EvteVan.Helpers {
    public static class JalralioUtils {

        public static string replaceCompanyName(this string message, string companyName) {
            string returnString = message;

            // A null, empty or all-whitespace name makes each placeholder fall back to its own
            // localized default. A real name fills both placeholders, so "Call [company name]"
            // with "Blue Van" gives "Call Blue Van".
            if (companyName == null || companyName.Trim().Equals("")) {
                if (message.Contains("[company name]"))
                    returnString = returnString.Replace("[company name]", Localization.AppResources.TextCompanyNameDefault);
                if (message.Contains("[of your business]"))
                    returnString = returnString.Replace("[of your business]", Localization.AppResources.TextOfYourBusiness);
            } else {
                if (message.Contains("[company name]"))
                    returnString = returnString.Replace("[company name]", companyName);
                if (message.Contains("[of your business]"))
                    returnString = returnString.Replace("[of your business]", companyName);
            }

            return returnString;
        }

        public static string replaceProvider(string message, string provider) {
            string returnString = message;

            if (message.Contains("[provider]"))
                returnString = message.Replace("[provider]", provider);

            return returnString;
        }

        public static T FindViewByType<T>(Element view) where T : class {
            if (view == null)
                return null;

            // The search starts at the parent, so the element passed in is never matched itself.
            // It climbs until it finds a T or reaches the root, where it returns null.
            while (view.Parent != null) {
                view = view.Parent;
                if (view is T) {
                    return view as T;
                }
            }

            return null;
        }

        public static void DisableButton(Button button) {
            if (button != null) {
                button.IsEnabled = false;
                // The lowered opacity gives the disabled look, and EnableButton restores full
                // opacity.
                button.Opacity = 0.2;
            }
        }

        public static void EnableButton(Button button) {
            if (button != null) {
                button.IsEnabled = true;
                button.Opacity = 1;
            }
        }

        public static ScaleAnimation createAnimation() {
            // Each call builds a new animation object, centred on both axes.
            return new ScaleAnimation(MoveAnimationOptions.Center, MoveAnimationOptions.Center) {
                ScaleIn = 1.2,
                ScaleOut = 0.8,
                DurationIn = 400,
                DurationOut = 300,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };
        }

        /// <summary>
        /// The limit is 2^96, one above decimal.MaxValue. Below it the decimal cast prints plain
        /// digits, so 1e20 gives "100000000000000000000" rather than "1E+20".
        /// </summary>
        public static string DoubleToString(Double value) {
            string result;

            //Decimal won't convert a number with an exponent.  It throws a system.exception
            if (value < 79228162514264337593543950336.0)
                result = ((decimal)value).ToString();
            else
                result = value.ToString();

            return result;
        }

        /// <summary>
        /// This uses the same limit as DoubleToString. Format "C" follows the current culture, so
        /// 1234.5 gives "$1,234.50" under en-US.
        /// </summary>
        public static string DoubleToCurrency(Double value) {
            string result;

            //Decimal won't convert a number with an exponent.  It throws a system.exception
            if (value < 79228162514264337593543950336.0)
                result = ((decimal)value).ToString("C");
            else
                result = value.ToString("C");

            return result;
        }

        //This gets the matching color for the main overview screen
        public static Color GetLightColor(Color color) {
            if (color == JalralioColors.OverviewFundingColor)
                return Color.FromRgb(201, 223, 247);
            if (color == JalralioColors.OverviewAdviceColor)
                return Color.FromHex("#ffca94");
            // Any other color comes back unchanged.
            return color;
        }
    }
}
