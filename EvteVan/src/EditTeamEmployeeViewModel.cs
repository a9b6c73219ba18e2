using System.Collections.Generic;
using Jalralio.Common.Models;
using EvteVan.Localization;
using System.Threading.Tasks;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace EvteVan
{
    public class EditTeamEmployeeViewModel : BasePopupViewModel
    {
        public EditTeamEmployeeViewModel() { }
        /// <summary>
        /// Question to answer regarding their name.
        /// </summary>
        public string FirstQuestionText => AppResources.TeamEmployeeNameXF;

        /// <summary>
        /// Question to answer regarding team member education level.
        /// </summary>
        public string SecondQuestionText => AppResources.TeamEmployeeEducationXF;

        /// <summary>
        /// Question to answer regarding how long individual has been in the industry.
        /// </summary>
        public string ThirdQuestionText => AppResources.TeamEmployeeYearsExperience;

        /// <summary>
        /// Question to answer regarding whether this individual will have management responsibilities.
        /// </summary>
        public string FourthQuestionText => AppResources.TeamEmployeeManagementResponsibilities;

        /// <summary>
        /// List of educational options to choose from.
        /// </summary>
        public List<string> EducationLevels => LocalizationLists.EducationLevels;

        /// <summary>
        /// List of integers to represent number of years in industry.
        /// </summary>
        public List<string> YearsExperience => LocalizationLists.YearsExperience;

        /// <summary>
        /// Retrieves the name of the current employee being edited.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return teamMemberName; }
            set { RaiseAndUpdate(ref teamMemberName, value);
            }
        }

        /// <summary>
        /// Retrieves whether the current employee being edited will have management responsibilities.
        /// </summary>
        /// <value><c>true</c> if management responsibility; otherwise, <c>false</c>.</value>
        public bool ManagementResponsibility
        {
            get { return managementResponsibility; }
            set { RaiseAndUpdate(ref managementResponsibility, value); }
        }

        /// <summary>
        /// Retrieves the education level of the current employee being edited.
        /// </summary>
        /// <value>The education level.</value>
        public int SelectedEducation
        {
            get { return selectedEducation; }
            set { RaiseAndUpdate(ref selectedEducation, value); }
        }

        /// <summary>
        /// Retrieves the years of experience of the current employee being edited.
        /// </summary>
        /// <value>The years experience.</value>
        public int SelectedYearsExperience
        {
            get { return selectedYearsExperience; }
            set { RaiseAndUpdate(ref selectedYearsExperience, value); }
        }

        /// <summary>
        /// Sets the team member to be edited and fills in the current information found in the member.
        /// </summary>
        /// <param name="member">Member to be edited.</param>
        public void SetTeamMember(Employee member)
        {
            teamMember = member;

            Name                        = member.Name;
            // Gives -1 when the member's education code is not in the list, which SaveAsync then
            // rejects.
            SelectedEducation           = LocalizationConstants.GetEducationLevelCodes.IndexOf(k => k.Key.Equals(member.EducationLevel));
            // The position in the YearsExperience picker is taken to equal the enum value.
            SelectedYearsExperience     = (int)member.YearsOfExperience;
            ManagementResponsibility    = member.HasManagementResponsibilities;
        }

        public void SetParentViewModel(TeamViewModel vm) { parentViewModel = vm; }

        /// <summary>
        /// Checks name, then education, then years. The first failure's message is returned and
        /// nothing is written to the member.
        /// </summary>
        public override async Task<(bool isSaved, string errorMessage)> SaveAsync()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return (false, AppResources.TeamEmployeeEnterUsername);
            }
            if (SelectedEducation == -1)
            {
                return (false, AppResources.TeamEmployeeSelectEducation);
            }
            if (SelectedYearsExperience == -1)
            {
                return (false, AppResources.TeamEmployeeSelectNumberOfYears);
            }

            // Writes onto the same Employee instance given to SetTeamMember, or onto the fresh one
            // created when adding.
            teamMember.Name                            = Name;
            teamMember.EducationLevel                  = LocalizationLists.GetEducationLevelCode(SelectedEducation);
            teamMember.YearsOfExperience               = (Jalralio.Common.enums.YearsExperience)SelectedYearsExperience;
            teamMember.HasManagementResponsibilities   = ManagementResponsibility;

            // A negative id means a new member, otherwise an edit. SetParentViewModel must have
            // been called first.
            if (teamMember.Id < 0)
                parentViewModel.AddEmployee(teamMember);
            else
                parentViewModel.UpdateEmployee(teamMember);

            return (true, string.Empty);
        }

        TeamViewModel parentViewModel = null;
        /// <summary>
        /// A fresh Employee is used when SetTeamMember is never called, which is the add path.
        /// </summary>
        Employee teamMember = new Employee();
        string teamMemberName = string.Empty;
        // A new member starts with no education picked, which SaveAsync asks for.
        int selectedEducation = -1, selectedYearsExperience;
        bool managementResponsibility;
    }
}
