using EvteVan.Helpers;

namespace EvteVan.UI.Layouts.ViewCells
{
    /// <summary>
    /// SelectableCell for single-choice lists: a dotted circle marks the chosen item and an open
    /// circle the others, in place of the check boxes.
    /// </summary>
    public class SelectableSingleCell : SelectableCell
    {
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is SelectableItem item)
            {
                checkLabel.Text = item.IsSelected ? FontAwesomeIcons.DotCircle : FontAwesomeIcons.OpenCircle;
            }
        }
    }
}
