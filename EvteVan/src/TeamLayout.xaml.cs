/*
 * Builds a compiled-XAML grid and sets its add button's font once the markup loads.
 */
using EvteVan.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamLayout : Grid
    {
        public TeamLayout()
        {
            InitializeComponent();
            // AddButton is only assigned by InitializeComponent, so this must follow that call.
            AddButton.FontFamily = JalralioFonts.FontFamilyAwesome();

        }
    }
}
