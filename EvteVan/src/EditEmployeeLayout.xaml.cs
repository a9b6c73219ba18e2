/*
 * A StackLayout whose child views are defined in its XAML markup.
 */
using EvteVan.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    public partial class EditEmployeeLayout : StackLayout
    {
        public EditEmployeeLayout()
        {
            // Builds the XAML-declared child views into this layout.
            InitializeComponent();
        }
    }
}
