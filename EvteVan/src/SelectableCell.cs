/*
 * List cell that shows a check icon beside a text for a SelectableItem: a checkmark in
 * ItemSelectedColor when the item is selected, an open box otherwise. The layout is built once in
 * the constructor, and OnBindingContextChanged rewrites the icon, padding and text each time a new
 * item is bound.
 */
using System.Runtime.CompilerServices;
using EvteVan.Helpers;
using Xamarin.Forms;
using Xamarin.RangeSlider.Forms.Abstractions;

namespace EvteVan
{
    public class SelectableCell : ViewCell
    {
        protected FontAwesomeLabel checkLabel;
        Label displayLabel;
        Grid gridLayout;

        /// <summary>
        /// Defaults are JalralioGreen for the selected mark and padding of 10 left and right, 0 top
        /// and bottom.
        /// </summary>
        public static readonly BindableProperty ItemSelectedColorProperty = BindableProperty.Create(nameof(ItemSelectedColor), typeof(Color), typeof(Color), JalralioColors.JalralioGreen);

        public static readonly BindableProperty ItemPaddingProperty = BindableProperty.Create(nameof(ItemPadding), typeof(Thickness), typeof(Thickness), new Thickness(10, 0));

        public SelectableCell()
        {
            checkLabel = new FontAwesomeLabel
            {
                Text = FontAwesomeIcons.OpenBox, TextColor = JalralioColors.LockedButtonOutlinePersonalValues,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = JalralioFonts.ListView.CheckLabelFontSize()
            };

            displayLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = JalralioFonts.ListView.FontSize(),
                TextColor = JalralioColors.TextColor,
                FontAttributes = FontAttributes.None,
                FontFamily = JalralioFonts.ListView.FontFamily(),
            };

            // ItemPadding is read here before any caller can set it, so the grid gets the default;
            // a value set later reaches the grid only on the next binding context change.
            gridLayout = new Grid
            {
                Padding = ItemPadding,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = 30 },
                    new ColumnDefinition { Width = GridLength.Star }
                },
            };

            // Column 0 is the fixed 30-unit icon column; column 1 takes the remaining width for
            // the text.
            gridLayout.Children.Add(checkLabel, 0, 0);
            gridLayout.Children.Add(displayLabel, 1, 0);

            View = gridLayout;
        }

        public Color ItemSelectedColor
        {
            get => (Color)GetValue(ItemSelectedColorProperty);
            set => SetValue(ItemSelectedColorProperty, value);
        }

        public Thickness ItemPadding
        {
            get => (Thickness)GetValue(ItemPaddingProperty);
            set => SetValue(ItemPaddingProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // A null context or one that is not a SelectableItem returns early and leaves the icon
            // and text from the previously bound item.
            if (BindingContext == null)
            {
                return;
            }

            var item = BindingContext as SelectableItem;
            if (item == null)
            {
                return;
            }

            if (item.IsSelected)
            {
                checkLabel.Text = FontAwesomeIcons.CheckMark;
                checkLabel.TextColor = ItemSelectedColor;
            }
            else
            {
                checkLabel.Text = FontAwesomeIcons.OpenBox;
                checkLabel.TextColor = JalralioColors.LockedButtonOutlinePersonalValues;
            }

            gridLayout.Padding = ItemPadding;

            // item is known to be non-null here, so "Error" appears only when DisplayValue is
            // null.
            displayLabel.Text = item?.DisplayValue ?? "Error";

        }
    }
}
