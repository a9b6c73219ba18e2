/*
 * StackLayout code-behind whose child views come entirely from its XAML-compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddressLayout : StackLayout
    {
        public AddressLayout()
        {
            InitializeComponent();
        }
    }
}
