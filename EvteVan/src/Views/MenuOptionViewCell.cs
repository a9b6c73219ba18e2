/*
 * Builds a menu row with a 30-unit first column for either a font icon or a 20x20 image, and a
 * star-width column for the bold title, all in white at size 20. When the binding context becomes
 * a MenuOption, the row shows its icon text if set, otherwise its image source, plus its title.
 */
using EvteVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvteVan.Views
{
    [Preserve(AllMembers = true)]
    public class MenuOptionViewCell : ViewCell
    {
        Label icon;
        Label title;
        Image image;

        public MenuOptionViewCell()
        {
            icon = new FontAwesomeLabel()
            {
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontSize = 20
            };

            title = new Label()
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontSize = 20
            };

            image = new Image()
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = 20,
                HeightRequest = 20
            };

            // Both fixed sizes sit after a 10-unit left padding and a 10-unit gap before the title
            // column.
            var stack = new Grid
            {
                ColumnDefinitions = new ColumnDefinitionCollection()
                {
                    new ColumnDefinition(){ Width = 30 },
                    new ColumnDefinition(){ Width = GridLength.Star }
                },
                ColumnSpacing = 10,
                Padding = new Thickness(10, 0, 0, 0)
            };

            // The icon and the image share cell (0,0) and overlap; only one of them receives
            // content for a given option.
            stack.Children.Add(icon, 0, 0);
            stack.Children.Add(image, 0, 0);
            stack.Children.Add(title, 1, 0);

            View = stack;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var item = BindingContext as MenuOption;
            // A null context or any other type leaves the row's current content as it is.
            if (item == null)
                return;

            // When Icon is null the option's Image is dereferenced, so such an option must supply
            // one.
            if (item.Icon != null)
                icon.Text = item.Icon;
            else
                image.Source = item.Image.Source;

            title.Text = item.Title;
        }
    }
}
