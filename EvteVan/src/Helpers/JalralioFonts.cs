using Xamarin.Forms;

namespace EvteVan.Helpers
{
    /// <summary>
    /// Font families and sizes shared by pages and controls. The fields are read by XAML through
    /// x:Static; the nested classes group the values of one kind of text.
    /// </summary>
    public static class JalralioFonts
    {
        public static readonly string DefaultFontFamily = "sans-serif";
        private static readonly string MediumFontFamily = "sans-serif-medium";
        public static readonly double DefaultFontSize = 14;

        public static readonly string FontAwesomeFontFamilyOniOS = "FontAwesome";
        /// <summary>
        /// Android names a font by its asset file, then the family inside it.
        /// </summary>
        public static readonly string FontAwesomeFontFamilyOnAndroid = "iconize-fontawesome.ttf#FontAwesome";
        public static readonly double FontAwesomeFontSizeOniOS = 20;
        public static readonly double FontAwesomeFontSizeOnAndroid = 20;

        /// <summary>
        /// Screen width, in device-independent units, at which ResponsiveFontSize returns the
        /// size unchanged.
        /// </summary>
        private const double ReferenceScreenWidth = 360;

        public static string FontFamilyAwesome()
        {
            return Device.RuntimePlatform == Device.iOS ? FontAwesomeFontFamilyOniOS : FontAwesomeFontFamilyOnAndroid;
        }

        /// <summary>
        /// Scales a size with the screen width: 20 stays 20 on a 360 wide screen and becomes 25
        /// on a 450 wide one.
        /// </summary>
        public static double ResponsiveFontSize(double size)
        {
            return size * App.ScreenWidth / ReferenceScreenWidth;
        }

        public static class Editor
        {
            public static string FontFamily() => DefaultFontFamily;
        }

        public static class Header
        {
            public static string FontFamily() => MediumFontFamily;
            public static double FontSize() => 22;
        }

        public static class LabelAndText
        {
            public static string FontFamily() => DefaultFontFamily;
            public static double TextFontSize() => 16;
        }

        public static class LargeLabel
        {
            public static string FontFamily() => MediumFontFamily;
            public static double FontSize() => 20;
        }

        public static class ListView
        {
            public static string FontFamily() => DefaultFontFamily;
            public static double FontSize() => 16;
            public static string GroupFontFamily() => MediumFontFamily;
            public static double GroupFontSize() => 14;
            public static double CheckLabelFontSize() => 22;
        }

        public static class PageCounterText
        {
            public static string FontFamily() => DefaultFontFamily;
            public static double FontSize() => 14;
        }

        public static class RoundButton
        {
            public static string FontFamily() => MediumFontFamily;
        }

        public static class RoundButtonSmall
        {
            public static double FontSize() => 18;
        }
    }
}
