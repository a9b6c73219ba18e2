/*
 * Code-behind for a compiled-XAML StackLayout whose constructor only builds its markup-defined
 * children.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class SingleInputLayout : StackLayout
  {
    public SingleInputLayout()
    {
      InitializeComponent();
    }
  }
}
