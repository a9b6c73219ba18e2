/*
 * Code-behind for a scrolling view whose XAML layout is compiled at build time and built on
 * construction.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompetitorAnalysisOverview : ScrollView
    {
        public CompetitorAnalysisOverview()
        {
            // Builds the elements declared in the XAML, so they exist only after this call.
            InitializeComponent();
        }
    }
}
