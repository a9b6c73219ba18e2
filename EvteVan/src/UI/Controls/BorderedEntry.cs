using Xamarin.Forms;

namespace EvteVan.UI.Controls
{
    /// <summary>
    /// Used to have a border around normal entries
    /// </summary>
    public class BorderedEntry : Entry
    {

    }
}
