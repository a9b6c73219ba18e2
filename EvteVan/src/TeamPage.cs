using Jalralio.Common.Models;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan
{
	/**
     * Description: The point of this page is to let the user know how many people they
     *              will have working with them on their business. They can input the
     *              level of education of each team member from this page.
     */
	public class TeamPage : BaseContentPage<TeamViewModel>
	{
		public TeamPage ()
		{
			Title = AppResources.TeamTitle;
			AddCancelButtonPopModalAsync();

			Content = new SingleDotLayoutNoTitle(new TeamLayout());

            // Logs the team-clicked event each time this page is constructed.
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.Operations.TeamClicked);
        }
	}
}
