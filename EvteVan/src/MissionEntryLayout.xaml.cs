/*
 * Creates a grid from its XAML, then sets the editor's placeholder text and the header font on the
 * second title.
 */
using EvteVan.Localization;
using Xamarin.Forms;
using EvteVan.Helpers;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    public partial class MissionEntryLayout : Xamarin.Forms.Grid
    {
        public MissionEntryLayout()
        {
            // Must run first, because editor and SecondTitle are only assigned inside it.
            this.InitializeComponent();
            
            editor.Placeholder = AppResources.MissionPlaceholder;
            SecondTitle.FontSize = JalralioFonts.Header.FontSize();
            SecondTitle.FontFamily = JalralioFonts.Header.FontFamily();
        }
    }
}
