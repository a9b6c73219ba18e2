using EvteVan.Localization;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace EvteVan
{
    /**
     * Description: This page is the main page and host file of the card for key activities.
     *              In here, we have the add button, which takes the user to a popup to
     *              add an activity.
     *              The other half of this card is an expandable list that shows each activity
     *              that has been selected by the user.
     */
    public class KeyActivitiesPage : BaseContentPage<KeyActivitiesViewModel>
    {
        public KeyActivitiesPage() : base()
        {
            Title = AppResources.KeyActivitiesTitle;

            // The layout must exist before its buttons get their handlers below.
            keyActivitiesLayout = new KeyActivitiesLayout();

            AddCancelButtonPopModalAsync();

            keyActivitiesLayout.AddButton.Clicked += CreateNewActivity;
            keyActivitiesLayout.SaveButton.Clicked += SaveButton_Clicked;

            Content = new SingleDotLayoutNoTitle(keyActivitiesLayout);

            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Operations.KeyActivitiesClicked);
        }

        /*
         * The popup page will always be an add an activity type thing
         * as the employees should be created beforehand from the Team page
         */
        private async void CreateNewActivity(object sender, System.EventArgs e)
        {
            // The popup gets this page's view model, so an added activity goes into the same list
            // that SaveAsync persists.
            await Navigation.PushPopupAsync(new EditKeyActivityPage(ViewModel));
        }

        private async void SaveButton_Clicked(object sender, System.EventArgs e)
        {
            // The save finishes before the page is popped, so the data is stored before the user
            // leaves.
            await ViewModel.SaveAsync();
            await Navigation.PopAsync();
        }

        KeyActivitiesLayout keyActivitiesLayout = null;
    }
}
