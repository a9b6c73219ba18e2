/*
 * A Grid whose child views are declared in XAML and built when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Models;

namespace EvteVan
{
	public partial class EditKeyActivityLayout : Grid
	{
		public EditKeyActivityLayout()
		{
			// Named elements from the XAML are only usable after this call.
			InitializeComponent();
		}
	}
}
