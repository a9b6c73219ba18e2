/*
 * A StackLayout whose child views come from its paired XAML markup.
 */
using Xamarin.Forms;

namespace EvteVan
{
    public partial class MainCompetitorLayout : StackLayout
    {
        public MainCompetitorLayout()
        {
            // Loads the XAML-declared children; without this call the layout stays empty.
            InitializeComponent();
        }
    }
}
