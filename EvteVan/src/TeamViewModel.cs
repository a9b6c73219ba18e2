using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Jalralio.Common.Models;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace EvteVan
{
    public class TeamViewModel : BaseViewModel
    {
        public TeamViewModel()
        {
            AddTeamCommand = new Command(AddTeam);
            EditTeamCommand = new Command(EditTeam);
            RemoveTeamCommand = new Command(RemoveTeam);
            SaveAndContinueCommand = new Command(Save);
        }

        /// <summary>
        /// Title to be shown at the top of the page.
        /// </summary>
        public string Title => Helpers.JalralioUtils.replaceCompanyName(AppResources.TeamWhoAreTheyQuestion, App.ViewModel.CompanyName);

        /// <summary>
        /// Message to display when there's no team members in the list to show.
        /// </summary>
        public string EmptyText => AppResources.EmptyTeamPlaceholder;

        /// <summary>
        /// This is the inverse of ShowNoTeamMessage, whose setter raises the change notification
        /// for it.
        /// </summary>
        public bool ListIsNotEmpty => !showNoTeamMessage;

        public string TextSaveAndContinue => AppResources.ActionDone;
        #region Save Data

        // The list of employees to show on this page.
        public List<Employee> Employees
        {
            get { return employees; }
            set { RaiseAndUpdate(ref employees, value); }
        }

        // Whether or not the "You have no team! Try adding member" should be displayed on the page.
        // Hidden when employees is empty
        public bool ShowNoTeamMessage
        {
            get { return showNoTeamMessage; }
            // ListIsNotEmpty is computed from this field, so it needs its own change notification
            // here.
            set { RaiseAndUpdate(ref showNoTeamMessage, value); OnPropertyChanged("ListIsNotEmpty");}
        }

        public ICommand AddTeamCommand { get; set; }
        public ICommand EditTeamCommand { get; set; }
        public ICommand RemoveTeamCommand { get; set; }
        public ICommand SaveAndContinueCommand { get; set; }
        #endregion

        public override async Task InitAsync()
        {
            // Make sure BPTeam is not null.
            if (BusinessPlan.Team == null)
            {
                BusinessPlan.Team = new List<Employee>();
            }

            // Only employees flagged Selected are listed. Unselected entries stay in
            // BusinessPlan.Team but are not shown.
            updateList(BusinessPlan.Team.FindAll(e => e.Selected).ToList());

            // Keeps a reference to the plan's own list. SaveAsync compares against it to decide
            // whether to rewrite the team.
            originalEmployees = BusinessPlan.Team;
        }
        /// <summary>
        /// Adds a member whose id is not used by any listed employee. A negative id means none has
        /// been assigned yet.
        /// </summary>
        public void AddEmployee(Employee newEmployee)
        {
            if (newEmployee.Id < 0)
                newEmployee.GenerateNewId();
            // Works on a copy, so the Employees setter receives a new list and raises a change.
            var employees = Employees.ToList();

            // Validating the ids are unique.
            var currentEmployee = employees.FirstOrDefault(emp => emp.Id == newEmployee.Id);
            // Keeps regenerating the id until no listed employee shares it.
            while (currentEmployee != null)
            {
                newEmployee.GenerateNewId();
                currentEmployee = employees.FirstOrDefault(emp => emp.Id == newEmployee.Id);
            }

            employees.Add(newEmployee);
            updateList(employees);
        }
        public void UpdateEmployee(Employee newEmployee)
        {
            if (newEmployee.Id < 0 )
                newEmployee.GenerateNewId();
            var employees = Employees.ToList();
            var index = employees.IndexOf(newEmployee);

            // Index should not be -1, but let's prevent a crash
            if (index < 0)
                return;

            // Copies the edited fields onto the listed instance rather than replacing that
            // instance.
            var employee = employees.ElementAt(index);
            employee.Name = newEmployee.Name;
            employee.EducationLevel = newEmployee.EducationLevel;
            employee.YearsOfExperience = newEmployee.YearsOfExperience;
            employee.HasManagementResponsibilities = newEmployee.HasManagementResponsibilities;

            updateList(employees);
        }
        public void RemoveEmployee(Employee employeeToDelete)
        {
            var employees = Employees.ToList();
            // Removes every listed entry with this id.
            employees.RemoveAll(emp => emp.Id == employeeToDelete.Id);

            var acts = BusinessPlan.KeyActivities.ToList();
            // Key activities assigned to the removed employee are dropped from the plan right
            // away, not on save, and queued so that the server drops them too.
            if (BusinessPlan.KeyActivities.RemoveAll(act => act.EmployeeId == employeeToDelete.Id) > 0)
                SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.key_activities);

            updateList(employees);
        }

        /// <summary>
        /// Always assign the list through this method, so the empty-list message stays in step with
        /// it.
        /// </summary>
        private void updateList(List<Employee> employees)
        {
            Employees = employees;
            ShowNoTeamMessage = Employees.Count == 0;
        }

        /// <summary>
        /// This saves all of the employees in the list to Company.Team
        /// Overwrites whatever was in there before.
        /// We then need to make sure activities don't reference
        /// employees that don't exist.
        /// </summary>
        public async Task SaveAsync()
        {
            // Lists will never not be the same.
            // Due to necessity of at least 1 team member, deleting is hindered.
            // Instead of checking for added or deleted items, simply check if these two lists are different.
            // This prevents other wonky bits of code where the saving would continue to fail.
            if (!originalEmployees.SequenceEqual(Employees))
            {
                // Listed members keep their own stored slot and new members take the others in
                // turn, so ids stay as key activities know them; the slots left over are cleared.
                var slots = BusinessPlan.Team.ToList();
                var added = Employees.Where(e => !slots.Contains(e)).ToList();
                BusinessPlan.Team.Clear();
                foreach (var emp in slots)
                {
                    var member = Employees.Contains(emp) ? emp : added.FirstOrDefault();
                    if (member != null)
                    {
                        added.Remove(member);
                        emp.Selected = true;
                        emp.Name = member.Name;
                        emp.EducationLevel = member.EducationLevel;
                        emp.YearsOfExperience = member.YearsOfExperience;
                        emp.HasManagementResponsibilities = member.HasManagementResponsibilities;
                    }
                    else
                    {
                        emp.Selected = false;
                        emp.Name = string.Empty;
                    }
                        
                    BusinessPlan.Team.Add(emp);
                }
            }

            // The "completed" activity is stored only once for the Team section, on the first
            // save.
            if (!await Helpers.LocalDbHelper.Instance.DoesActivityTypeExist(Jalralio.Common.enums.BpSection.Team))
            {
                await Helpers.LocalDbHelper.Instance.SaveActivityLocally(new Activities(Jalralio.Common.enums.BpSection.Team)
                {
                    Event = "completed"
                });
            }

            // The Team section is queued for upload on every save, whether or not the list
            // changed.
            SecureStorageService.Instance.AddSectionToBeUploaded(Jalralio.Common.enums.BpSection.Team, true);
        }

        private async void AddTeam()
        {
            await Navigation.PushPopupAsync(new EditTeamMemberPage(this));
        }
        private async void EditTeam(object o)
        {
            // Command parameters that are not an Employee are ignored.
            var emp = o as Employee;

            if (emp != null)
                await Navigation.PushPopupAsync(new EditTeamMemberPage(emp, this));
        }
        private async void RemoveTeam(object o)
        {
            var emp = o as Employee;

            // A parameter that is not an Employee does nothing.
            if (emp == null) return;

            // Ask with a display alert if the user is sure they want to delete this employee
            // and if they do, then simply remove it from the business.
            if (!await Application.Current.MainPage.DisplayAlert(
                AppResources.RemoveTeamEmployee,
                AppResources.RemoveTeamEmployeeConfirmation,
                AppResources.ActionYes,
                AppResources.ActionNo
                ))
                return;

            // Reached only when the user confirmed the delete.
            RemoveEmployee(emp);
        }
        private async void Save()
        {
            // Save the current employee list to the Company's team, then go back
            await SaveAsync();
            await Navigation.PopAsync();
        }

        List<Employee> originalEmployees = new List<Employee>();
        List<Employee> employees = new List<Employee>();
        bool showNoTeamMessage;
    }
}
