/*
 * Shows the view model's SortedItems in a single-cell grid holding one DraggableListControl. The
 * list binds to SortedItems by name, through its Items property on Android and its ItemsSource
 * property on other platforms.
 */
using Jalralio.Common;
using Xamarin.Forms;

namespace EvteVan
{
    public class SortableListOverviewLayout : Grid
    {
        public SortableListOverviewLayout()
        {
            ColumnSpacing = 0;
            RowSpacing = 10;
            Padding = new Thickness(5, 10, 5, 10);
            
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Star }
            };

            ColumnDefinitions = new ColumnDefinitionCollection
            {
               new ColumnDefinition { Width = GridLength.Star }
            };

            DraggableListControl overview = new DraggableListControl
            {
                AutomationId = TestingHelper.SortableListView,
                BackgroundColor = Helpers.JalralioColors.BackgroundGray,
                Footer = ""
            };
            Children.Add(overview, 0, 0);

            // The bound property differs by platform, so each platform's list is filled from
            // SortedItems.
            if (Device.RuntimePlatform == Device.Android)
            {
                overview.SetBinding(DraggableListControl.ItemsProperty, "SortedItems");
            }
            else
            {
                overview.SetBinding(DraggableListControl.ItemsSourceProperty, "SortedItems");
            }
        }
    }
}
