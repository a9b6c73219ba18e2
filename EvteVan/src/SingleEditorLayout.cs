using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// One bordered editor for a single free-text answer; the page configures EditableField and
    /// binds it.
    /// </summary>
    public class SingleEditorLayout : Grid
    {
        public JalralioEditor EditableField { get; }

        public SingleEditorLayout()
        {
            Padding = 20;

            EditableField = new JalralioEditor
            {
                AutomationId = Jalralio.Common.TestingHelper.SingleEditor,
                HasGreenRoundedBorder = true,
                VerticalOptions = LayoutOptions.Start
            };

            Children.Add(EditableField);
        }
    }
}
