/*
 * Extends the Forms Entry with four bindable styling values: border color, border width, corner
 * radius and a curved-corner switch. Each is stored through the BindableObject property system, so
 * styles and bindings can set it.
 */
using System;
using Xamarin.Forms;
using EvteVan.Helpers;
using Xamarin.Forms.PlatformConfiguration;

namespace EvteVan.Extensions {
    public class CustomEntry : Entry {
        public static readonly BindableProperty BorderColorProperty =
           BindableProperty.Create("BorderColor", typeof(Color), typeof(CustomEntry), JalralioColors.GreenEntryBackground);

        /// <summary>
        /// Device.OnPlatform takes the iOS, Android and Windows Phone values in that order, so the
        /// default width is 1 on iOS and 2 on the other two.
        /// </summary>
        public static readonly BindableProperty BorderWidthProperty =
           BindableProperty.Create("BorderWidth", typeof(int), typeof(CustomEntry), Device.OnPlatform<Int32>(1, 2, 2));

        /// <summary>
        /// In the same way the default radius is 6.0 on iOS and 7 on the other platforms.
        /// </summary>
        public static readonly BindableProperty CornerRadiusProperty =
           BindableProperty.Create("CornerRadius", typeof(double), typeof(CustomEntry), Device.OnPlatform<Double>(6.0, 7, 7));

        public static readonly BindableProperty IsCurvedCornersEnabledProperty =
           BindableProperty.Create("IsCurvedCornersEnabled", typeof(bool), typeof(CustomEntry), true);

        public Color BorderColor {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public int BorderWidth {
            get => (int)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public double CornerRadius {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool IsCurvedCornersEnabled {
            get => (bool)GetValue(IsCurvedCornersEnabledProperty);
            set => SetValue(IsCurvedCornersEnabledProperty, value);
        }
    }
}
