using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Page body for a one-step section: the content, which brings its own title, fills the page
    /// above a single dot placed like the dots of the multi-step pages.
    /// </summary>
    public class SingleDotLayoutNoTitle : Grid
    {
        public SingleDotLayoutNoTitle(View content)
        {
            BackgroundColor = JalralioColors.BackgroundGray;
            RowSpacing = 0;
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = App.ScreenHeight * 0.016 },
                new RowDefinition { Height = App.ScreenHeight * 0.04 }
            };

            // The content sits one level down, in its own view: the rows of the list sections
            // (products, key activities, key partnerships) reach the page's view model six parents up.
            Children.Add(new ContentView { Content = content }, 0, 0);
            Children.Add(new DotControl(1) { VerticalOptions = LayoutOptions.End }, 0, 2);
        }
    }
}
