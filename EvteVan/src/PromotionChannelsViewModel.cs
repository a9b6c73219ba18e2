/*
 * Drives a four-step wizard over the plan's promotion channels. Steps 0 to 2 pick the channels
 * that raise awareness, educate and stay in touch, and step 3 shows an overview and commits the
 * choices. InitAsync fills ItemsInList and seeds one code list per step from the channels' flags.
 * LoadCurrentQuestion copies the current step's list into the items' IsSelected flags, and
 * SaveCurrentQuestion copies them back. Only the step 3 save writes the choices onto
 * BusinessPlan.Channels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI.Layouts.Business_Plan.Marketing_Strategy;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvteVan
{
	public class PromotionChannelsViewModel : SwappableContentViewModel
	{
		public ResetableObservableCollection<SelectableItem> ItemsInList { get; set; } = new ResetableObservableCollection<SelectableItem>();

		private string toggleIcon;
		private Color toggleIconColor;

		private PromotionChannelsOverview overviewPage;
		

		public PromotionChannelsViewModel()
		{
			
		}

		/// <summary>
		/// Map a channel code to its index in ItemsInList for each purpose. They are filled through
		/// the public setters; no code in this class adds to them.
		/// </summary>
		private Dictionary<string, int> positionChannelAwareness = new Dictionary<string, int>();
		private Dictionary<string, int> positionChannelEducate = new Dictionary<string, int>();
		private Dictionary<string, int> positionChannelStayInTouch = new Dictionary<string, int>();

		/// <summary>
		/// Shared out-target of the TryGetValue calls in ToggleItem; a failed lookup sets it to 0.
		/// </summary>
		private int position = -1;
		
		public override async Task InitAsync()
		{
			var channels = LocalizationConstants.MarketingChannelsValues();
			ItemsInList.Clear();
			foreach (var channel in BusinessPlan.Channels)
			{
				// Uses the localized label when the code is listed in MarketingChannelsValues, and
				// otherwise the channel's stored US literal.
				var item = channels.Find(c => c.Code.Equals(channel.ValueCode));
				ItemsInList.Add(new SelectableItem()
				{
					Code = channel.ValueCode,
					DisplayValue = item?.DisplayValue ?? channel.ValueLiteralUs,
				});
				
				if (channel.SelectedAsRaiseAwareness)
				{
					raiseAwarenessItems.Add(channel.ValueCode);
				}

				if (channel.SelectedAsEducate)
				{
					educateItems.Add(channel.ValueCode);
				}

				if (channel.SelectedAsStayInTouch)
				{
					stayInTouchItems.Add(channel.ValueCode);
				}
			}
			LoadCurrentQuestion();
		}

		/// <summary>
		/// Codes chosen for each step. A code may sit in several lists, so one channel can serve
		/// several purposes.
		/// </summary>
		List<string> raiseAwarenessItems = new List<string>();
		List<string> educateItems = new List<string>();
		List<string> stayInTouchItems = new List<string>();

		public void Overview(PromotionChannelsOverview overview)
		{
			overviewPage = overview;
		}

		public Dictionary<string, int> PositionChannelAwareness
		{
			get => positionChannelAwareness;
			set => RaiseAndUpdate(ref positionChannelAwareness, value);
		}

		public Dictionary<string, int> PositionChannelEducate
		{
			get => positionChannelEducate;
			set => RaiseAndUpdate(ref positionChannelEducate, value);
		}

		public Dictionary<string, int> PositionChannelStayInTouch
		{
			get => positionChannelStayInTouch;
			set => RaiseAndUpdate(ref positionChannelStayInTouch, value);
		}

		public string ChannelAwarenessPosition(int pos)
		{
			return CheckedIcon(IsChecked(raiseAwarenessItems, pos));
		}

		public Color ChannelAwarenessColorPosition(int pos)
		{
			return CheckedColor(IsChecked(raiseAwarenessItems, pos));
		}

		public string ChannelEducatePosition(int pos)
		{
			return CheckedIcon(IsChecked(educateItems, pos));
		}

		public Color ChannelEducateColorPosition(int pos)
		{
			return CheckedColor(IsChecked(educateItems, pos));
		}

		public string ChannelStayInTouchPosition(int pos)
		{
			return CheckedIcon(IsChecked(stayInTouchItems, pos));
		}

		public Color ChannelStayInTouchColorPosition(int pos)
		{
			return CheckedColor(IsChecked(stayInTouchItems, pos));
		}

		public string ToggleIcon
		{
			get => toggleIcon;
			set => RaiseAndUpdate(ref toggleIcon, value);
		}

		public Color ToggleIconColor
		{
			get => toggleIconColor;
			set => RaiseAndUpdate(ref toggleIconColor, value);
		}

		/// <summary>
		/// Check mark for a chosen channel, X otherwise; CheckedColor pairs green and black the
		/// same way.
		/// </summary>
		private static string CheckedIcon(bool condition)
		{
			return condition ? FontAwesomeIcons.CheckMarkNoBackground : FontAwesomeIcons.CloseX;
		}

		private static Color CheckedColor(bool condition)
		{
			return condition ? JalralioColors.JalralioGreen : Color.Black;
		}

		private bool IsChecked(ICollection<string> list, int pos)
		{
			// Positions past the end count as unchecked instead of indexing out of range, e.g.
			// with 5 items, pos 5 gives false.
			return ItemsInList.Count > pos && list.Contains(ItemsInList[pos].Code);
		}

		private void ToggleCheck(ICollection<string> list, int pos)
		{
			// -1 is position's starting value and means no channel is targeted.
			if (pos == -1)
			{
				return;
			}

			if (IsChecked(list, pos))
			{
				list.Remove(ItemsInList[pos].Code);
			}
			else
			{
				list.Add(ItemsInList[pos].Code);
			}
		}

		public void ToggleItem(object s)
		{
			var code = s.ToString();

			// The dictionaries are tried in the order awareness, educate, stay-in-touch. A code
			// found in an earlier one is toggled only there, and a code found in none toggles
			// nothing.
			if (positionChannelAwareness.TryGetValue(code, out position))
			{
				ToggleCheck(raiseAwarenessItems, position);
				// These assignments go to the backing fields rather than the properties, so
				// RaiseAndUpdate does not run for them.
				toggleIcon = CheckedIcon(IsChecked(raiseAwarenessItems, position));
				toggleIconColor = CheckedColor(IsChecked(raiseAwarenessItems, position));
			}
			else if (positionChannelEducate.TryGetValue(code, out position))
			{
				ToggleCheck(educateItems, position);
				toggleIcon = CheckedIcon(IsChecked(educateItems, position));
				toggleIconColor = CheckedColor(IsChecked(educateItems, position));
			}
			else if (positionChannelStayInTouch.TryGetValue(code, out position))
			{
				ToggleCheck(stayInTouchItems, position);
				toggleIcon = CheckedIcon(IsChecked(stayInTouchItems, position));
				toggleIconColor = CheckedColor(IsChecked(stayInTouchItems, position));
			}
		}

		public override void LoadCurrentQuestion()
		{
			var title = string.Empty;
			// An index outside 0 to 3 leaves the title empty and the IsSelected flags unchanged.
			switch (CurrentIndex)
			{
				case 0:
					title = AppResources.PromotionChannelsStep1Title;
					foreach (var item in ItemsInList)
					{
						item.IsSelected = raiseAwarenessItems.Contains(item.Code);
					}
					break;
				case 1:
					title = AppResources.PromotionChannelsStep2Title;
					foreach (var item in ItemsInList)
					{
						item.IsSelected = educateItems.Contains(item.Code);
					}
					break;
				case 2:
					title = AppResources.PromotionChannelsStep3Title;
					foreach (var item in ItemsInList)
					{
						item.IsSelected = stayInTouchItems.Contains(item.Code);
					}
					break;
				case 3:
					title = AppResources.PromotionChannelsStep4Title;
					// overviewPage must have been set through Overview before step 3 is loaded.
					overviewPage.RefreshView();
					break;
			}

			Title = JalralioUtils.replaceCompanyName(title, BusinessPlan.CompanyInfo.Name);
			ItemsInList.ResetItems();
		}

		public string setTitle(string title)
		{
			return JalralioUtils.replaceCompanyName(title, BusinessPlan.CompanyInfo.Name);
		}

		public override async Task<(bool Saved, string ErrorMessage)> SaveCurrentQuestion(SelectableItem selectedItem = null)
		{
			switch (CurrentIndex)
			{
				case 0:
					// Replaces this step's list with the selected codes, in list order; the other
					// steps keep their own lists.
					raiseAwarenessItems = ItemsInList.ToList().FindAll(i => i.IsSelected).Select(i => i.Code).ToList();
					break;
				case 1:
					educateItems = ItemsInList.ToList().FindAll(i => i.IsSelected).Select(i => i.Code).ToList();
					break;
				case 2:
					stayInTouchItems = ItemsInList.ToList().FindAll(i => i.IsSelected).Select(i => i.Code).ToList();
					break;
				case 3:
					// Each channel's three flags come from list membership. For example, a code
					// found in raiseAwarenessItems and stayInTouchItems gets true, false, true.
					foreach (var channel in BusinessPlan.Channels)
					{
						channel.SelectedAsRaiseAwareness = raiseAwarenessItems.Contains(channel.ValueCode);
						channel.SelectedAsEducate = educateItems.Contains(channel.ValueCode);
						channel.SelectedAsStayInTouch = stayInTouchItems.Contains(channel.ValueCode);
					}
					SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.PromotionalChannels, true);
					break;
			}

			// Every step reports success; none of them validates the choice.
			return (true, string.Empty);
		}

		public void UpdateItemInList(SelectableItem newItem)
		{
			ItemsInList.ResetItems();
		}

		public override async Task<bool> IsComplete()
		{
			// Complete when any channel has at least one of the three flags set; false only when
			// no channel is chosen for any purpose.
			if (BusinessPlan.Channels.Find(c => c.SelectedAsRaiseAwareness) == null &&
			    BusinessPlan.Channels.Find(c => c.SelectedAsEducate) == null &&
			    BusinessPlan.Channels.Find(c => c.SelectedAsStayInTouch) == null)
			{
				return false;
			}

			return true;
		}
	}
}
