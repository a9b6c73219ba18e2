using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
	[XamlFilePath("UI/Layouts/Business Plan/Operations/EditKeyPartnershipLayout.xaml")]
	public partial class EditKeyPartnershipLayout : Grid
	{
		public EditKeyPartnershipLayout()
		{
			// Builds the XAML children; their bindings resolve against the inherited
			// BindingContext.
			InitializeComponent();
		}
	}
}
