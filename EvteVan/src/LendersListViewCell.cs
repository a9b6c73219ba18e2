using EvteVan.Helpers;
using FFImageLoading.Forms;
using Jalralio.Azure.Api;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Lender row of the funding list, laid out like ResourcesListViewCell: logo, name, short
    /// description and an arrow to the lender's card.
    /// </summary>
    public class LendersListViewCell : ViewCell
    {
        readonly CachedImage logo;
        readonly Label name;
        readonly Label shortDescription;

        public LendersListViewCell()
        {
            logo = new CachedImage { DownsampleHeight = 50, HeightRequest = 50, Aspect = Aspect.AspectFit, HorizontalOptions = LayoutOptions.Start };
            // Font sizes scale with screen width, as in ResourcesListViewCell.
            name = new Label { FontAttributes = FontAttributes.Bold, TextColor = Color.Black, FontSize = App.ScreenWidth * 0.048 };
            shortDescription = new Label { TextColor = Color.FromHex("#747474"), FontSize = App.ScreenWidth * 0.034 };
            var arrowIcon = new FontAwesomeLabel { Text = FontAwesomeIcons.AngleRight, FontSize = App.ScreenWidth * 0.048, VerticalOptions = LayoutOptions.Center };

            var grid = new Grid
            {
                Padding = new Thickness(30, 10, 0, 10),
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = Color.White,
                RowDefinitions =
                {
                    new RowDefinition { Height = 50 },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 20 }
                }
            };
            grid.Children.Add(logo, 0, 0);
            grid.Children.Add(name, 0, 1);
            grid.Children.Add(shortDescription, 0, 2);
            grid.Children.Add(arrowIcon, 1, 1);

            View = grid;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Cells are recycled; a context that is not a Lender leaves the previous values.
            if (BindingContext is Lender lender)
            {
                logo.Source = lender.IconUrl;
                name.Text = lender.Name;
                shortDescription.Text = lender.ShortDescription;
            }
        }
    }
}
