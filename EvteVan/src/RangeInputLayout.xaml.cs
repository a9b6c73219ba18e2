/*
 * Code-behind for a compiled-XAML Grid that exposes its two markup-defined line entries as the
 * lower and upper bounds.
 */
using EvteVan.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class RangeInputLayout : Grid
  {
    public RangeInputLayout()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Getter-only: callers can use the entry but cannot replace it.
    /// </summary>
    public Extensions.LineEntry LowerInput { get { return lowerInput; } }
    public Extensions.LineEntry UpperInput { get { return upperInput; } }
  }
}
