// Stands in for Xamarin.RangeSlider (not served by any registry here): a Forms view with a lower
// and an upper thumb. Setting a value keeps lower <= upper within [minimum, maximum], snapped to
// the step; when the range changes, the values last asked for are fitted again, so the order in
// which bindings apply does not matter.
using System;
using Xamarin.Forms;
using Xamarin.RangeSlider.Common;

namespace Xamarin.RangeSlider.Common
{
    public enum Thumb
    {
        Lower,
        Upper
    }
}

namespace Xamarin.RangeSlider.Forms.Abstractions
{
    // Imported by the app (SelectableCell.cs) without using anything from it: only the namespace
    // has to exist.
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.RangeSlider.Forms
{
    public class RangeSlider : View
    {
        public static readonly BindableProperty MinimumValueProperty =
            BindableProperty.Create(nameof(MinimumValue), typeof(float), typeof(RangeSlider), 0f, propertyChanged: RangeChanged);

        public static readonly BindableProperty MaximumValueProperty =
            BindableProperty.Create(nameof(MaximumValue), typeof(float), typeof(RangeSlider), float.MaxValue, propertyChanged: RangeChanged);

        public static readonly BindableProperty LowerValueProperty =
            BindableProperty.Create(nameof(LowerValue), typeof(float), typeof(RangeSlider), 0f, coerceValue: CoerceLower);

        public static readonly BindableProperty UpperValueProperty =
            BindableProperty.Create(nameof(UpperValue), typeof(float), typeof(RangeSlider), 100f, coerceValue: CoerceUpper);

        float requestedLower;
        float requestedUpper = 100f;

        public float MinimumValue
        {
            get => (float)GetValue(MinimumValueProperty);
            set => SetValue(MinimumValueProperty, value);
        }

        public float MaximumValue
        {
            get => (float)GetValue(MaximumValueProperty);
            set => SetValue(MaximumValueProperty, value);
        }

        public float LowerValue
        {
            get => (float)GetValue(LowerValueProperty);
            set => SetValue(LowerValueProperty, value);
        }

        public float UpperValue
        {
            get => (float)GetValue(UpperValueProperty);
            set => SetValue(UpperValueProperty, value);
        }

        public float StepValue { get; set; }

        /// <summary>
        /// Whether a dragged thumb moves step by step rather than snapping when let go.
        /// </summary>
        public bool StepValueContinuously { get; set; }

        public Color ActiveColor { get; set; }

        /// <summary>
        /// The text shown for a thumb's value.
        /// </summary>
        public Func<Thumb, float, string> FormatLabel { get; set; }

        static object CoerceLower(BindableObject bindable, object value)
        {
            var slider = (RangeSlider)bindable;
            slider.requestedLower = (float)value;
            return slider.Fit(slider.requestedLower, slider.MinimumValue, Math.Min(slider.MaximumValue, slider.UpperValue));
        }

        static object CoerceUpper(BindableObject bindable, object value)
        {
            var slider = (RangeSlider)bindable;
            slider.requestedUpper = (float)value;
            return slider.Fit(slider.requestedUpper, Math.Max(slider.MinimumValue, slider.LowerValue), slider.MaximumValue);
        }

        // Upper first, so that a lower value held back by the old upper one can now reach its place.
        static void RangeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var slider = (RangeSlider)bindable;
            slider.UpperValue = slider.requestedUpper;
            slider.LowerValue = slider.requestedLower;
        }

        float Fit(float value, float low, float high)
        {
            if (StepValue > 0)
                value = MinimumValue + (float)Math.Round((value - MinimumValue) / StepValue) * StepValue;
            return Math.Max(low, Math.Min(high, value));
        }
    }
}
