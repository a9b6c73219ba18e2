using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Models;
using EvteVan.UI.CustomViewCell;

namespace EvteVan
{
	public partial class EditKeyActivityLayout : Grid
	{
		public EditKeyActivityLayout()
		{
			// Sets no BindingContext, so the XAML bindings use the inherited one.
			InitializeComponent();
		}
	}
}
