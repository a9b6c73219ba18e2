/*
 * Backs the popup that adds or edits one key activity. It offers the plan's team members marked
 * Selected as choices and tracks the chosen one by its index in that list. On save it checks the
 * input and hands the result to the parent KeyActivitiesViewModel. The parent must be set before
 * SaveAsync, which calls it on every successful save, and SetKeyActivity switches the save from
 * adding to updating.
 */
using Jalralio.Common.enums;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common.Models;
using EvteVan.Localization;
using EvteVan.ViewModels;

namespace EvteVan
{
    public class EditKeyActivityViewModel : BasePopupViewModel
    {
        private string keyActivityName;
        private int selectedEmployee;
        private KeyActivitiesViewModel parentViewModel;
        private List<SelectableItem> selectedEmployees = new List<SelectableItem>();
        private Employee employeeSelected = new Employee();
        /// <summary>
        /// Null while adding; SetKeyActivity sets it, and SaveAsync then updates this object in
        /// place.
        /// </summary>
        private KeyActivity activityToBeUpdated;
        private List<Employee> itemsInList = new List<Employee>();
        public EditKeyActivityViewModel()
        {
        }

        public List<Employee> ItemsInList
        {
            get { return itemsInList; }
            set { RaiseAndUpdate(ref itemsInList, value); }
        }

        public string Name
        {
            get { return keyActivityName; }
            set { RaiseAndUpdate(ref keyActivityName, value); }
        }

        /// <summary>
        /// Index into ItemsInList, not an employee id; -1 means no employee is chosen and blocks
        /// saving.
        /// </summary>
        private int selectedItemName = -1;
        public int SelectedItemName
        {
            get { return selectedItemName; }
            set { RaiseAndUpdate(ref selectedItemName, value); }
        }

        public override async Task InitAsync()
        {
            this.ItemsInList = this.BusinessPlan.Team.FindAll(e => e.Selected).ToList();
        }

        public void SetParentViewModel(KeyActivitiesViewModel vm)
        {
            parentViewModel = vm;
        }

        public void SetKeyActivity( KeyActivity keyActivity){
            // Filled here too, so the lookup below works even if InitAsync has not run yet.
            this.ItemsInList = this.BusinessPlan.Team.FindAll(e => e.Selected).ToList();
            this.activityToBeUpdated = keyActivity;
            if (activityToBeUpdated.EmployeeId > 0) {
                // Example: selected team members with Ids 3 and 8 give ItemsInList [3, 8].
                // EmployeeId 8 yields index 1, while an id not in the list yields -1, so saving
                // stays blocked until someone is picked.
                this.SelectedItemName = this.ItemsInList.FindIndex (employee => employee.Id == activityToBeUpdated.EmployeeId);
            }
            this.Name = keyActivity.Name;
        }

        public override async Task<(bool isSaved, string errorMessage)> SaveAsync()
        {
            if (SelectedItemName == -1)
            { //employee is required
                return (false, AppResources.KeyActivitiesSelectResponsible);
            }

            if (Name == "" || Name == null)
            {  //activity name is required
                return (false, AppResources.KeyActivitiesSelectResponsible);
            }

            if (activityToBeUpdated == null)
            {
                var newActivity = new KeyActivity()
                {
                    Name = Name,
                    EmployeeId = this.ItemsInList [SelectedItemName].Id
                };
                parentViewModel.AddActivity(newActivity);

            } else {
                this.activityToBeUpdated.Name = this.Name;
                this.activityToBeUpdated.EmployeeId = this.ItemsInList [SelectedItemName].Id;
                parentViewModel.UpdateActivity (this.activityToBeUpdated);
            }
            return (true, string.Empty);
        }
    }
}
