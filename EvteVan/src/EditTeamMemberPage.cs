/*
 * Popup page for editing a team member on a new EditEmployeeLayout; both constructors link its
 * view model to the parent team view model, and the second first hands it the employee being
 * edited.
 */
using Jalralio.Common.Models;

namespace EvteVan
{
    public class EditTeamMemberPage : BasePopupPage<EditTeamEmployeeViewModel>
    {
        public EditTeamMemberPage(TeamViewModel teamViewModel) : base(new EditEmployeeLayout())
        {
            this.ViewModel.SetParentViewModel(teamViewModel);
        }
        public EditTeamMemberPage(Employee memberToEdit,TeamViewModel teamViewModel) : base(new EditEmployeeLayout())
        {
            this.ViewModel.SetTeamMember(memberToEdit);
            this.ViewModel.SetParentViewModel(teamViewModel);
        }
    }
}
