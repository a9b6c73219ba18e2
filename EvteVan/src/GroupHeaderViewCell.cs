/*
 * Renders the header row of a grouped list as a full-width gray container holding a label styled
 * from the app's shared colour, margin and font settings. When the binding context changes, the
 * label shows the group key if the context is a Grouping<string, SelectableItem>, and otherwise
 * the context read as a string.
 */
using Xamarin.Forms;
using EvteVan.Helpers;

namespace EvteVan
{
    public class GroupHeaderViewCell : ViewCell
    {
        Label title;

        public GroupHeaderViewCell()
        {
            title = new Label
            {
                TextColor = JalralioColors.ListViewHeaderTextColor,
                BackgroundColor = JalralioColors.BackgroundGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(JalralioDimensions.HorizontalMarginValue, 0, 0, 0),
                FontFamily = JalralioFonts.ListView.GroupFontFamily(),
                FontSize = JalralioFonts.ListView.GroupFontSize()
            };

            View = new ContentView
            {
                Content = title,
                BackgroundColor = JalralioColors.BackgroundGray,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            var grouping = (BindingContext as Grouping<string, SelectableItem>);
            if (grouping != null)
            {
                title.Text = grouping.Key;
            }
            else 
            {
                // Any other type, or a null context, gives null from the as-cast, so the label
                // shows no text.
                title.Text = (BindingContext as string);
            }
        }
    }
}
