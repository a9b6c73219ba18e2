/*
 * Popup page showing an EditKeyActivityLayout whose view model is handed the
 * KeyActivitiesViewModel that receives the saved activity.
 */
using EvteVan.Localization;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Jalralio.Common.Models;

namespace EvteVan
{
    public class EditKeyActivityPage : BasePopupPage<EditKeyActivityViewModel>
    {

        public EditKeyActivityPage(KeyActivitiesViewModel teamViewModel) : base(new EditKeyActivityLayout())
        {
            ViewModel.SetParentViewModel(teamViewModel);
        }

        public EditKeyActivityPage(KeyActivity activityToEdit, KeyActivitiesViewModel teamViewModel) : base(new EditKeyActivityLayout())
        {
            // Giving an activity switches the popup from adding to editing it.
            ViewModel.SetKeyActivity(activityToEdit);
            ViewModel.SetParentViewModel(teamViewModel);
        }


    }
}
