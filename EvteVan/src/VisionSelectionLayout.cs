/*
 * Shows three read-only, selectable text editors stacked in a scrollable, padded grid. Each
 * editor's selection state and text are bound by property name to whatever binding context the
 * view receives. No data is set here, so the view shows nothing until a context with those
 * properties is supplied.
 */
using Xamarin.Forms;

namespace EvteVan
{
    public class VisionSelectionLayout : ScrollView
    {
        public VisionSelectionLayout()
        {
            VerticalOptions = LayoutOptions.FillAndExpand;
            Padding = 20;

            // All three rows are Auto, so each row is as tall as its editor; the enclosing
            // ScrollView scrolls when their total height exceeds the screen.
            Grid container = new Grid()
            {
                RowDefinitions = new RowDefinitionCollection()
                {
                    new RowDefinition() { Height = GridLength.Auto },
                    new RowDefinition() { Height = GridLength.Auto },
                    new RowDefinition() { Height = GridLength.Auto }
                }
            };

            JalralioEditor standFor = new JalralioEditor()
            {
                AutomationId = Jalralio.Common.TestingHelper.VisionStandForEntry,
                SelectionIsEnabled = true,
                CanEdit = false,
                CanGrowVertically = true,
                MaxLines = 4
            };

            JalralioEditor improveLives = new JalralioEditor()
            {
                AutomationId = Jalralio.Common.TestingHelper.VisionCustomerLivesEntry,
                SelectionIsEnabled = true,
                CanEdit = false,
                CanGrowVertically = true,
                MaxLines = 4
            };

            JalralioEditor worldImpact = new JalralioEditor()
            {
                AutomationId = Jalralio.Common.TestingHelper.VisionWorldImpactEntry,
                SelectionIsEnabled = true,
                CanEdit = false,
                CanGrowVertically = true,
                MaxLines = 4
            };

            // Arguments are column then row, so every editor sits in column 0, top to bottom.
            container.Children.Add(standFor, 0, 0);
            container.Children.Add(improveLives, 0, 1);
            container.Children.Add(worldImpact, 0, 2);

            Content =  container;

            // Paths resolve against the inherited BindingContext at runtime; a misspelled name
            // fails silently and leaves the default value.
            standFor.SetBinding(JalralioEditor.IsSelectedProperty, "StandForSelected");
            improveLives.SetBinding(JalralioEditor.IsSelectedProperty, "ImproveLivesSelected");
            worldImpact.SetBinding(JalralioEditor.IsSelectedProperty, "WorldImpactSelected");

            standFor.SetBinding(Editor.TextProperty, "StandFor");
            improveLives.SetBinding(Editor.TextProperty, "ImproveCustomerLives");
            worldImpact.SetBinding(Editor.TextProperty, "WorldImpact");
        }
    }
}
