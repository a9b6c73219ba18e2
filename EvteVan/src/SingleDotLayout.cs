/*
 * The wrapped ContentView lets callers swap only the middle through Content while the title, rule
 * and dot stay put; the star row gives it whatever height the title and the bottom rows leave.
 */
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Page body for a one-step section: the BindingContext's Title over a green bar, then the
    /// content, then a single dot placed like the dots of the multi-step pages.
    /// </summary>
    public class SingleDotLayout : Grid
    {
        readonly ContentView contentView = new ContentView();

        public SingleDotLayout()
        {
            BackgroundColor = JalralioColors.BackgroundGray;
            RowSpacing = 0;
            // The two bottom rows scale with App.ScreenHeight: on an 800-unit screen they are 12.8
            // and 32 high, row 3 stays empty as a gap, and the dot sits at the end of row 4.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = 1 },
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = App.ScreenHeight * 0.016 },
                new RowDefinition { Height = App.ScreenHeight * 0.04 }
            };

            var titleLabel = new Label
            {
                Margin = new Thickness(20, 10),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18,
                TextColor = Color.Black,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The binding is by name, so it follows whatever BindingContext the grid inherits.
            titleLabel.SetBinding(Label.TextProperty, "Title");

            Children.Add(titleLabel, 0, 0);
            Children.Add(new BoxView { BackgroundColor = JalralioColors.JalralioGreen, Margin = new Thickness(20, 0) }, 0, 1);
            Children.Add(contentView, 0, 2);
            Children.Add(new DotControl(1) { VerticalOptions = LayoutOptions.End }, 0, 4);
        }

        public View Content
        {
            get => contentView.Content;
            set => contentView.Content = value;
        }
    }
}
