/*
 * Grid-based view whose content comes entirely from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
	public partial class EditKeyPartnershipLayout : Grid
	{
		public EditKeyPartnershipLayout()
		{
			// Builds the XAML-declared children; named elements are null until this runs.
			InitializeComponent();
		}
	}
}
