/*
 * A Grid whose content comes from its XAML markup and is built in the constructor.
 */
using EvteVan.Helpers;
using EvteVan.UI.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan.UI.Layouts.Business_Plan.Personal_and_Business_Finance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatementLayout : Grid
    {
        public StatementLayout()
        {
            // Builds the child elements declared in the XAML; without this call the grid stays
            // empty.
            InitializeComponent();
        }
    }
}
