/*
 * Grid layout built from compiled XAML; its add button gets its font family set in code when
 * constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using EvteVan.Helpers;

namespace EvteVan.UI.Layouts.Business_Plan.Personal_and_Business_Finance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FinanceListTitledLayout : Grid
    {
        public FinanceListTitledLayout()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates AddButton from the XAML; before that
            // call the field is still null.
            AddButton.FontFamily = JalralioFonts.FontFamilyAwesome();
        }
    }
}
