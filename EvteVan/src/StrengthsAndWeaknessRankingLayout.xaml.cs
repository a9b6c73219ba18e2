/*
 * Provides the code-behind for a scrolling view whose content is declared in XAML.
 */
using EvteVan;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    public partial class StrengthsAndWeaknessRankingLayout : ScrollView
    {
        public StrengthsAndWeaknessRankingLayout()
        {
            // Loads the XAML markup into this view; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
