using Xamarin.Forms;

namespace EvteVan.UI.Controls
{
    /// <summary>
    /// Used to have a border around normal pickers
    /// </summary>
    public class BorderedPicker : Picker
    {
    }
}
