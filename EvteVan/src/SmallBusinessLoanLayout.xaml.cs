/*
 * StackLayout code-behind with no logic of its own; compiled XAML supplies its children.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmallBusinessLoanLayout : StackLayout
    {
        public SmallBusinessLoanLayout()
        {
            InitializeComponent();
        }
    }
}
