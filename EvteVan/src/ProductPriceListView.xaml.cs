/*
 * A ListView subclass whose content is declared in its paired XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductPriceListView : ListView
    {
        public ProductPriceListView()
        {
            // Applies the XAML declarations; without this call none of them take effect.
            InitializeComponent();
        }
    }
}
