/*
 * Backs the popup that creates or edits one key partnership. SetKeyPartnership loads an existing
 * entry into the bound Name and type-picker values. SaveAsync validates those values, writes them
 * back onto the same KeyPartnership object and hands it to the parent list view model.
 * SetParentViewModel has to run before SaveAsync, because SaveAsync uses the parent without a
 * check.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalralio.Common.Models;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvteVan
{
	public class EditKeyPartnershipViewModel : BasePopupViewModel
	{
		public List<string> ItemsTypePartners => LocalizationLists.TypePartners;

		/// <summary>
		/// Starts as a fresh object for a new entry. SetKeyPartnership replaces it with the
		/// caller's instance, so saving edits that instance in place and the parent can find it by
		/// equality.
		/// </summary>
		private KeyPartnership partnership = new KeyPartnership();

		private KeyPartnership partnershipToBeUpdated;

		private string keyPartnershipName = string.Empty;

		public string Name
		{
			get => keyPartnershipName;
			set => RaiseAndUpdate(ref keyPartnershipName, value);
		}

		private bool isNameFocused;
		public bool IsNameFocused
		{
			get => isNameFocused;
			set => RaiseAndUpdate(ref isNameFocused, value);
		}

		/// <summary>
		/// Index into ItemsTypePartners and the type-code list; -1 means no type is picked, and
		/// SaveAsync then refuses to save.
		/// </summary>
		private int selectedItemTypePartner = -1;
		public int SelectedItemTypePartner
		{
			get => selectedItemTypePartner;
			set => RaiseAndUpdate(ref selectedItemTypePartner, value);
		}

		private bool selectedItemTypePartnerIsEnabled = true;
		public bool SelectedItemTypePartnerIsEnabled
		{
			get => selectedItemTypePartnerIsEnabled;
			set => RaiseAndUpdate(ref selectedItemTypePartnerIsEnabled, value);
		}

		private KeyPartnershipsViewModel parentViewModel;

		public EditKeyPartnershipViewModel()
		{}

		public void SetParentViewModel(KeyPartnershipsViewModel vm)
		{
			parentViewModel = vm;
		}

		public void SetKeyPartnership(KeyPartnership keyPartnership)
		{
			partnership = keyPartnership;
			Name = keyPartnership.Name;
			// Maps the stored type code to its position in the code list so the picker shows the
			// matching label. When a position is found, the picker is also disabled, so an
			// existing partnership keeps its type in this popup.
			var partner = LocalizationConstants.GetTypePartnersCodes.FirstOrDefault(k => k.Key.Equals(keyPartnership.Type));
			var index = LocalizationConstants.GetTypePartnersCodes.IndexOf(partner);
			if (index != -1)
			{
				SelectedItemTypePartner = index;
				SelectedItemTypePartnerIsEnabled = false;
			}
		}

		public override async Task<(bool isSaved, string errorMessage)> SaveAsync()
		{
			// Type is checked before name, so when both are missing only the type message comes
			// back.
			if (SelectedItemTypePartner == -1)
			{
				return (false, AppResources.TypePartnershipSelect);
			}
			if (Name == "" || Name == null)
			{
				return (false, AppResources.NamePartnershipSelect);
			}


			// The name is trimmed only when stored, e.g. "  Bank " is saved as "Bank".
			partnership.Name = Name.Trim();
			// Turns the picker index back into the type code that is stored on the model.
			partnership.Type = LocalizationLists.GetTypePartnersCode(SelectedItemTypePartner);
			parentViewModel.AddOrUpdatePartnership(partnership);

			return (true, string.Empty);
		}
	}
}
