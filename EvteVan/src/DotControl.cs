/*
 * A view that holds only bindable state for a row of page-indicator dots: the current index, the
 * dot count, and the colors of selected and unselected dots. No drawing happens in this class; it
 * sets a white background, fills the width and anchors itself at the end of its layout.
 */
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan
{
    public class DotControl : View
    {
        public static readonly BindableProperty CurrentIndexProperty
            = BindableProperty.Create(nameof(CurrentIndex), typeof(int), typeof(int), 0, BindingMode.TwoWay);

        /// <summary>
        /// Defaults to one dot, which lines up with the index default of 0 as the first dot.
        /// </summary>
        public static readonly BindableProperty TotalDotsProperty
            = BindableProperty.Create(nameof(TotalDots), typeof(int), typeof(int), 1, BindingMode.TwoWay);

        public static readonly BindableProperty SelectedDotsColorProperty
            = BindableProperty.Create(nameof(SelectedDotsColor), typeof(Color), typeof(Color), JalralioColors.SelectedDotColor, BindingMode.Default);

        public static readonly BindableProperty UnselectedDotsColorProperty
            = BindableProperty.Create(nameof(UnselectedDotsColor), typeof(Color), typeof(Color), JalralioColors.UnselectedDotColor, BindingMode.Default);

        public Color UnselectedDotsColor
        {
            get => (Color) GetValue(UnselectedDotsColorProperty);
            set => SetValue(UnselectedDotsColorProperty, value);
        }

        public Color SelectedDotsColor
        {
            get => (Color) GetValue(SelectedDotsColorProperty);
            set => SetValue(SelectedDotsColorProperty, value);
        }

        public int CurrentIndex
        {
            get => (int) GetValue(CurrentIndexProperty);
            set => SetValue(CurrentIndexProperty, value);
        }

        public int TotalDots
        {
            get => (int) GetValue(TotalDotsProperty);
            set => SetValue(TotalDotsProperty, value);
        }

        public DotControl()
        {
            BackgroundColor = Color.White;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.EndAndExpand;
            // Height is 7.3 percent of App.ScreenHeight, for example 58.4 units when ScreenHeight
            // is 800.
            HeightRequest = App.ScreenHeight * .073;
        }

        /// <summary>
        /// Repeats the default setup and then assigns TotalDots last, so the count given here
        /// replaces the default of 1.
        /// </summary>
        public DotControl(int totalDots)
        {
            BackgroundColor = Color.White;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.EndAndExpand;
            HeightRequest = App.ScreenHeight * .073;

            TotalDots = totalDots;
        }
    }
}
