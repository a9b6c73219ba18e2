/*
 * Builds a padded grid with one row and two equal columns, holding a recycling ListView templated
 * with CustomerSimpleListViewCell that spans the whole grid.
 */
using Jalralio.Common;
using EvteVan.UI.Controls;
using EvteVan.UI.Layouts.ViewCells;
using Xamarin.Forms;

namespace EvteVan.UI.Layouts.Business_Plan.Marketing_Strategy
{
    // Used to show a simple overview of distribution channels for a vertical in a list
    public class DistributionChannelsOverviewLayout :Grid
    {
        /// <summary>
        /// Public so other code can set the list's items; the internal setter keeps outside
        /// assemblies from replacing it.
        /// </summary>
        public ListView distributionChannelsList { get; internal set; }

        public DistributionChannelsOverviewLayout()
        {
            // Set up layout rules
            ColumnSpacing = 0;
            // Padding scales with the screen: 4.7% of width on the sides and 1.5% of height top
            // and bottom, so a 400-wide screen gets 18.8 units per side.
            Padding = new Thickness(App.ScreenWidth * 0.047, App.ScreenHeight * 0.015, App.ScreenWidth * 0.047, App.ScreenHeight * 0.015);
            RowDefinitions = new RowDefinitionCollection{new RowDefinition{ Height = GridLength.Star}};
            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition(){Width = GridLength.Star},
                new ColumnDefinition(){Width = GridLength.Star}
            };

            // Create display element

            distributionChannelsList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                ItemTemplate = new DataTemplate(typeof(CustomerSimpleListViewCell)),
                SeparatorColor = Color.Black,
                BackgroundColor = Color.Transparent,
                Footer = ""
            };
            // Left 0 to right 2 spans both columns and top 0 to bottom 1 covers the single row, so
            // the list fills the grid.
            Children.Add(distributionChannelsList, 0, 2, 0, 1);
        }
    }
}
