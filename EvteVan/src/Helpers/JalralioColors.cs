/*
 * Defines the app's palette as shared static Color values that views read by name, plus a nested
 * class holding one more color. The fields are public and not readonly, so any code can reassign
 * one, and every later read sees the new value. Color is a struct, so a view that has already
 * copied a value keeps the old color after such a change.
 */
using Xamarin.Forms;

namespace EvteVan.Helpers
{
    public static class JalralioColors
    {
        /// <summary>
        /// FromRgb takes 0 to 255 channel values and gives an opaque color; for example (112, 173,
        /// 71) becomes channels of about 0.44, 0.68 and 0.28.
        /// </summary>
        public static Color JalralioGreen = Color.FromRgb(112, 173, 71);
        /// <summary>
        /// FromHex parses #RRGGBB, and with no alpha digits the color is fully opaque.
        /// OverviewFundingColor parses the same string but is a separate field, so reassigning one
        /// leaves the other unchanged.
        /// </summary>
        public static Color FundingBlue = Color.FromHex("#4A90E2");
        public static Color JalralioGreenSummaryLabel = Color.FromRgb(66, 118, 5);
        public static Color YellowQuestions = Color.FromHex("#FBF315");
        public static Color SegmentedControlQuestions = Color.FromHex("#1A4000");
        public static Color JalralioGreenLargeLabel = Color.FromRgb(58, 89, 36);
        public static Color JalralioWhite = Color.White;
        public static Color TextColor = Color.Black;
        /// <summary>
        /// Same RGB as JalralioGreenLargeLabel, kept as its own field so header text can change
        /// alone.
        /// </summary>
        public static Color ListViewHeaderTextColor = Color.FromRgb(58, 89, 36);
        public static Color LockedButtonPersonalValues = Color.FromRgb(216, 216, 216);
        public static Color LockedButtonOutlinePersonalValues = Color.FromRgb(151, 151, 151);
        public static Color PageCounterColor = Color.FromRgb(95, 161, 55);
        public static Color LockedButtonGrey = Color.FromRgb(158, 158, 158);
        public static Color SelectedDotColor = Color.FromRgb(139, 195, 74);
        public static Color UnselectedDotColor = Color.FromRgb(120, 145, 105);
        public static Color ProfileBackground = Color.FromRgb(82, 146, 7);
        public static Color MasterBackground = Color.FromRgb(65, 117, 5);
        public static Color GreenButton = Color.FromRgb(114, 172, 72);
        public static Color GreenEntryBackground = Color.FromRgb(186, 211, 169);
        public static Color BackgroundGray = Color.FromRgb(238, 238, 238);
        public static Color MasterOptionListBackground = Color.FromRgb(75, 115, 25);
        /// <summary>
        /// Same RGB as LockedButtonGrey, yet a separate field that can be changed on its own.
        /// </summary>
        public static Color PlaceholderTextColor = Color.FromRgb(158, 158, 158);
        public static Color OverviewFundingColor = Color.FromHex("#4A90E2");
        public static Color OverviewAdviceColor = Color.FromHex("#F37121");
        public static Color UnmetNeedsBoxColor = Color.FromRgb(216, 87, 64);
        public static Color UniqueValuePropBoxColor = Color.FromRgb(125, 208, 114);
        public static Color WeaknessBoxColor = Color.FromRgb(235, 199, 53);
        public static Color MetNeedsBoxColor = Color.FromRgb(78, 149, 216);
        public static Color FemalePurple = Color.FromRgb(159, 73, 170);
        public static Color BinaryRed = Color.FromRgb(231, 76, 60);
        public static Color AxisGray = Color.FromHex("#C2C9D0");
        public static Color MoreToAllocateBackground = Color.FromHex("#D8D8D8");
        public static Color MoreToAllocateOutline = Color.FromHex("#979797");
        public static Color WalkingDistanceTeal = Color.FromHex("#1ABC9C");
        public static Color ShortRideYellow = Color.FromHex("#F1C40F");
        public static Color LongRideRed = Color.FromHex("#E74C3C");
        public static Color OnlineBlue = Color.FromHex("#3498DB");

        /// <summary>
        /// Its one color is static, so reading it needs no instance; the empty constructor only
        /// lets callers create one.
        /// </summary>
        public class ProductsAndServices
        {
            public ProductsAndServices()
            {
                
            }

            /// <summary>
            /// Uses the predefined LightYellow, while the outer fields give explicit channel
            /// values.
            /// </summary>
            public static Color ButtonColor = Color.LightYellow;
        }
    }
}
