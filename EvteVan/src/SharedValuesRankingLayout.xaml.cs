/*
 * Creates a scroll view from its XAML, hides the index indicator of the yes/no layout and sets the
 * title's font.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Helpers;

namespace EvteVan
{
    public partial class SharedValuesRankingLayout : Xamarin.Forms.ScrollView
    {
        public SharedValuesRankingLayout()
        {
            this.InitializeComponent();

            // Comes after InitializeComponent, which is what assigns yesNoLayout.
            yesNoLayout.IndexIndicator.IsVisible = false;

            title.FontFamily = JalralioFonts.LabelAndText.FontFamily();
        }
    }
}
