using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Common.enums;

namespace EvteVan
{
    /// <summary>
    /// Read-only summary of the vision, mission and company values. Viewing it completes the
    /// section's last card.
    /// </summary>
    public class VisionMissionValuesPage : BaseContentPage<VisionMissionValuesViewModel>, ICustomNavigationIcon
    {
        public VisionMissionValuesPage()
        {
            Title = AppResources.ActivityVisionMissionValuesTitle;
            BackgroundColor = JalralioColors.BackgroundGray;
            Content = new VisionMissionValuesOverviewLayout();
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.VisionMissionValues.VisionMissionValuesClicked);
        }

        /// <summary>
        /// The view is only recorded locally, where HasViewedVisionMissionValuesOverview reads it;
        /// there is no section of the plan to upload for it.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (!await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.VisionMissionValOverview))
            {
                await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.VisionMissionValOverview)
                {
                    Event = "completed"
                });
            }
        }
    }
}
