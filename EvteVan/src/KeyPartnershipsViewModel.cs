/*
 * Keeps the business plan's key partnerships grouped by partner type for display and editing.
 * InitAsync builds the groups from BusinessPlan.KeyPartnerships. AddOrUpdatePartnership and
 * RemovePartnership edit a copy of the group list and pass it to updateList, which publishes it,
 * sets the empty-state flag and marks dataChanged. SaveAsync flattens the groups back into
 * BusinessPlan.KeyPartnerships only when dataChanged is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
	public class KeyPartnershipsViewModel : BaseViewModel
	{
		private List<TypePartnershipWithPartnerships> typePartnershipWithPartnerships = new List<TypePartnershipWithPartnerships>();

		private bool dataChanged;

		private List<TypePartnershipWithPartnerships> originalTypePartnershipWithPartnerships = new List<TypePartnershipWithPartnerships>();

		public List<TypePartnershipWithPartnerships> TypePartnershipWithPartnerships
		{
			get => typePartnershipWithPartnerships;
			set => RaiseAndUpdate(ref typePartnershipWithPartnerships, value);
		}

		private bool showNoPartnershipMessage;
		public bool ShowNoPartnershipMessage
		{
			get => showNoPartnershipMessage;
			set => RaiseAndUpdate(ref showNoPartnershipMessage, value);
		}

		public KeyPartnershipsViewModel() { }

		public override async Task InitAsync()
		{
			if (BusinessPlan.KeyPartnerships.Count == 0)
			{
				ShowNoPartnershipMessage = true;
			}
			else
			{
				ShowNoPartnershipMessage = false;
			}
			var typePartnershipsWithPartnerships = new List<TypePartnershipWithPartnerships>();
			// Partnerships are visited in name order and appended to their group, so each group
			// ends up sorted by name. Types compare case-insensitively, e.g. "Supplier" and
			// "supplier" share one group.
			foreach (var partnership in BusinessPlan.KeyPartnerships.OrderBy(p => p.Name).ToList())
			{
				var typePartnership = typePartnershipsWithPartnerships.FirstOrDefault(p => p.Type.ToLower() == partnership.Type.ToLower());
				if (typePartnership == null)
				{
					var type = new TypePartnershipWithPartnerships(partnership);
					typePartnershipsWithPartnerships.Add(type);
				}
				else
				{
					// Removing and re-adding only moves the group to the end; the OrderBy by Type
					// below sorts the groups anyway.
					typePartnershipsWithPartnerships.Remove(typePartnership);
					typePartnership.KeyPartnerships.Add(partnership);
					typePartnershipsWithPartnerships.Add(typePartnership);
				}
			}
			this.TypePartnershipWithPartnerships = typePartnershipsWithPartnerships.OrderBy(p => p.Type).ToList();
			originalTypePartnershipWithPartnerships = typePartnershipsWithPartnerships.OrderBy(p => p.Type).ToList();
		}

		public void AddOrUpdatePartnership(KeyPartnership partnership)
		{
			// ToList copies only the outer list. The group objects and their KeyPartnerships lists
			// are shared, so the in-place edits below also change them.
			var updatedTypePartnershipWithPartnerships = TypePartnershipWithPartnerships.ToList();
			// Handles a type change: the entry is removed from every group of another type, and
			// any group left empty is dropped.
			foreach (var oldType in updatedTypePartnershipWithPartnerships.Where(p => p.Type.ToLower() != partnership.Type.ToLower() && p.KeyPartnerships.Contains(partnership)).ToList())
			{
				oldType.KeyPartnerships.Remove(partnership);
				if (oldType.KeyPartnerships.Count == 0)
				{
					updatedTypePartnershipWithPartnerships.Remove(oldType);
				}
			}
			var typePartnership = updatedTypePartnershipWithPartnerships.FirstOrDefault(p => p.Type.ToLower() == partnership.Type.ToLower());
			if (typePartnership == null)
			{
				// When a new group is needed, the partnership gets a fresh Id between 0 and
				// 9,999,999. This also happens to an existing entry that moves to a type with no
				// group yet.
				var newId = new Random().Next(0,10000000);
				if (updatedTypePartnershipWithPartnerships.Count > 0)
				{
					var continueChecking = true;
					while (continueChecking)
					{
						// Each retry seeds Random with the previous candidate, so the candidates
						// follow a chain. The loop stops as soon as any one group has no
						// partnership with that Id.
						newId = new Random(newId).Next(0,10000000);
						foreach (var existingType in updatedTypePartnershipWithPartnerships)
						{
							if (existingType.KeyPartnerships.FirstOrDefault(p => p.Id == newId) == null)
							{
								continueChecking = false;
								break;
							}
						}
					}
				}
				partnership.Id = newId;
				var type = new TypePartnershipWithPartnerships(partnership);
				updatedTypePartnershipWithPartnerships.Add(type);
			}
			else
			{
				// IndexOf relies on KeyPartnership's equality; a miss means the entry is new to
				// this group.
				var partnerIndex = typePartnership.KeyPartnerships.IndexOf(partnership);
				updatedTypePartnershipWithPartnerships.Remove(typePartnership);
				if (partnerIndex < 0)
				{
					typePartnership.KeyPartnerships.Add(partnership);
				}
				else
				{
					var existingPartner = typePartnership.KeyPartnerships.ElementAt(partnerIndex);
					typePartnership.KeyPartnerships.Remove(existingPartner);
					// Copies the edited fields onto the stored entry; the name sort below then
					// places it correctly if its name changed.
					existingPartner.Name = partnership.Name;
					existingPartner.Type = partnership.Type;
					typePartnership.KeyPartnerships.Add(existingPartner);
				}
				typePartnership.KeyPartnerships = typePartnership.KeyPartnerships.OrderBy(p => p.Name).ToList();
				updatedTypePartnershipWithPartnerships.Add(typePartnership);
			}
			updateList(updatedTypePartnershipWithPartnerships.OrderBy(p => p.Type).ToList());
		}

		public async void RemovePartnership(KeyPartnership partnershipToDelete)
		{
			var answer = await Application.Current.MainPage.DisplayAlert(AppResources.RemovePartnershipConfirmationTitle,
				AppResources.RemovePartnershipConfirmationMessage,
				AppResources.ActionYes,
				AppResources.ActionNo);
			if (!answer)
				return;
			var typePartnershipsWithPartnerships = TypePartnershipWithPartnerships.ToList();
			var typePartnership = typePartnershipsWithPartnerships.FirstOrDefault(p => p.Type.ToLower() == partnershipToDelete.Type.ToLower());
			if (typePartnership != null)
			{
				typePartnershipsWithPartnerships.Remove(typePartnership);
				// Removes every entry in the group whose name matches case-insensitively, not just
				// the passed instance. An emptied group is dropped, and a kept group goes to the
				// end because no sort follows.
				typePartnership.KeyPartnerships.RemoveAll(par => par.Name.ToLower() == partnershipToDelete.Name.ToLower());
				if (typePartnership.KeyPartnerships.Count > 0)
				{
					typePartnershipsWithPartnerships.Add(typePartnership);
				}
			}
			updateList(typePartnershipsWithPartnerships);
		}

		private void updateList(List<TypePartnershipWithPartnerships> partnerships)
		{
			TypePartnershipWithPartnerships = partnerships;
			if (TypePartnershipWithPartnerships.Count == 0)
			{
				ShowNoPartnershipMessage = true;
			}
			else
			{
				ShowNoPartnershipMessage = false;
			}

			dataChanged = true;
		}

		public async Task SaveAsync()
		{
			if (dataChanged)
			{
				BusinessPlan.KeyPartnerships.Clear();
				foreach (var partnership in TypePartnershipWithPartnerships.SelectMany(type => type.KeyPartnerships))
				{
					if (BusinessPlan.KeyPartnerships.FirstOrDefault(par => par.Id == partnership.Id) == null)
					{
						BusinessPlan.KeyPartnerships.Add(partnership);
					}
					else
					{
						// A duplicate Id is replaced by one derived from seeding Random with the
						// old Id, in 1 to 999,999; the new value is not checked again.
						partnership.Id = new Random(partnership.Id).Next(1, 1000000);
						BusinessPlan.KeyPartnerships.Add(partnership);
					}
				}
			}
			if (!await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.KeyPartners))
			{
				await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.KeyPartners)
				{
					Event = "completed"
				});
			}
			
			// Called even when nothing changed, with dataChanged passed through.
			SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.KeyPartners, dataChanged);
		}
	}
}
