/*
 * Adds nothing to NavigationPage and only forwards the root page.
 */
using EvteVan.UI;
using Xamarin.Forms;

namespace EvteVan.UI.Pages
{
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {
        }
    }
}
