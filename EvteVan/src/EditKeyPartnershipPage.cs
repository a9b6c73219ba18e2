using Jalralio.Common.Models;
using Rg.Plugins.Popup.Pages;

namespace EvteVan
{
	/// <summary>
	/// Popup Page that opens when the 'Add' button is clicked on the KeyPartnershipsPage to create a new KeyPartnership,
	/// or when the 'Edit' button is clicked on a KeyPartnershipListLayout to update an existing KeyPartnership
	/// </summary>
	public class EditKeyPartnershipPage : BasePopupPage<EditKeyPartnershipViewModel>
	{
		/// <summary>
		/// Constructor: Opens a 'fresh' EditKeyPartnershipPage for Creating a new KeyPartnership.
		/// </summary>
		/// <param name="partnershipsViewModel">KeyPartnershipsViewModel</param>
		public EditKeyPartnershipPage(KeyPartnershipsViewModel partnershipsViewModel) : base(new EditKeyPartnershipLayout())
		{
			// The parent view model is set first so a save from the popup can reach the
			// partnership list.
			ViewModel.SetParentViewModel(partnershipsViewModel);
		}

		/// <summary>
		/// Constructor: Opens an EditKeyPartnershipPage with existing data for Updating an existing KeyPartnership
		/// </summary>
		/// <param name="partnershipToEdit">KeyPartnership partnership to be edited</param>
		/// <param name="partnershipsViewModel">KeyPartnershipsViewModel</param>
		public EditKeyPartnershipPage(KeyPartnership partnershipToEdit, KeyPartnershipsViewModel partnershipsViewModel) : base(new EditKeyPartnershipLayout())
		{
			ViewModel.SetParentViewModel(partnershipsViewModel);
			// Set after the parent so the popup opens with the existing partnership's data.
			ViewModel.SetKeyPartnership(partnershipToEdit);
		}
	}
}
