/*
 * Code-behind for a ContentView whose layout comes from compiled XAML, loaded by
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Helpers;

namespace EvteVan.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BorderedFrameTemplate : ContentView
    {
        public BorderedFrameTemplate()
        {
            InitializeComponent();
        }
    }
}
