using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Jalralio.Common.Models;
using EvteVan.Localization;

namespace EvteVan
{
	/// <summary>
	/// The Content Page which displays a list of KeyPartnerships the user has created previously
	/// or with 'fresh' page with instructions to how to create a new KeyPartnership.
	/// </summary>
	public class KeyPartnershipsPage : BaseContentPage<KeyPartnershipsViewModel>
	{
		KeyPartnershipsLayout keyPartnershipsLayout;

		/// <summary>
		/// Paramaterless Constructor
		/// </summary>
		public KeyPartnershipsPage()
		{
			Title = AppResources.KeyPartnershipsTitle;
			keyPartnershipsLayout = new KeyPartnershipsLayout();
			// The cancel button pops this page modally, so it must be shown as a modal.
			AddCancelButtonPopModalAsync();
			keyPartnershipsLayout.AddButton.Clicked += CreateNewActivity;
			keyPartnershipsLayout.SaveButton.Clicked += SaveButton_Clicked;
			Content = new SingleDotLayoutNoTitle(keyPartnershipsLayout);

			MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Operations.KeyPartnershipsClicked, null);
		}

		private async void CreateNewActivity(object sender, System.EventArgs e)
		{
			// A new popup is built on each tap and shares this page's view model as its parent.
			await Navigation.PushPopupAsync(new EditKeyPartnershipPage(ViewModel), true);
		}

		private async void SaveButton_Clicked(object sender, System.EventArgs e)
		{
			// The save finishes before the page pops, so a failing save leaves the page open.
			await ViewModel.SaveAsync();
			await Navigation.PopAsync();
		}

		/// <summary>
		/// Opens an EditKeyPartnershipPage to edit an existing KeyPartnership
		/// </summary>
		/// <param name="keyPartnership">KeyPartnership object to be edited</param>
		public void EditButton_Clicked(KeyPartnership keyPartnership)
		{
			// Not awaited, so this returns before the popup is shown.
			Navigation.PushPopupAsync(new EditKeyPartnershipPage(keyPartnership, ViewModel), true);
		}
	}
}
