/*
 * Keeps an editable copy of the business plan's key activities for the list screen. InitAsync
 * copies every plan activity into KeyActivities. The add, update and remove methods swap in a
 * changed list and keep ShowNoTeamMessage true exactly when that list is empty. Nothing reaches
 * the plan before SaveAsync, which writes copies back, records the section as completed in the
 * local database if no such record exists yet, and queues it for upload.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common.Models;
using Jalralio.Common.enums;
using EvteVan.ViewModels;
using System;
using EvteVan.Helpers;

namespace EvteVan
{
    public class KeyActivitiesViewModel : BaseViewModel
    {
        private bool showNoTeamMessage;
        private List<KeyActivity> originalKeyActivities = new List<KeyActivity>();
        private List<KeyActivity> keyActivities = new List<KeyActivity>();
        public KeyActivitiesViewModel() { }

        public List<KeyActivity> KeyActivities {
            get { return keyActivities; }
            set { RaiseAndUpdate(ref keyActivities, value); }
        }

        public bool ShowNoTeamMessage {
            get { return showNoTeamMessage; }
            set { RaiseAndUpdate(ref showNoTeamMessage, value); }
        }

        public override async Task InitAsync()
        {
            if (BusinessPlan.KeyActivities.Count == 0)
            {
                ShowNoTeamMessage = true;
            }
            else
            {
                ShowNoTeamMessage = false;
            }
            List<KeyActivity> keyAct = new List<KeyActivity>();

            // Copies rather than references, so edits made through this view model leave the
            // plan's objects untouched until SaveAsync.
            foreach (var keyActivity in BusinessPlan.KeyActivities) {
                keyAct.Add(copyActivity(keyActivity));
            }

            KeyActivities = keyAct;
            // Holds a separate list object, so later edits that replace KeyActivities do not
            // change it; the activity objects are shared with KeyActivities, not with the plan.
            originalKeyActivities = KeyActivities.ToList ();
        }

        public void AddActivity(KeyActivity newActivity)
        {
            // Works on a new list, so KeyActivities is assigned a different list object instead of
            // being changed in place.
            var activities = KeyActivities.ToList();
            // Names are matched with exact, case-sensitive string equality. For example, adding
            // Sales for employee 7 when Sales exists for employee 3 only changes the existing
            // entry to 7 and drops the new object's other values.
            var activityWithSameName = activities.FirstOrDefault (
                act => act.Name == newActivity.Name);
            if (activityWithSameName == null){
                activities.Add(newActivity);
            } else {
                int index = activities.IndexOf(activityWithSameName);
                if (index >= 0) {
                    activities.ElementAt (index).EmployeeId = newActivity.EmployeeId;
                }
            }
            updateList(activities);
        }

        public void UpdateActivity(KeyActivity activityToUpdate)
        {
            var activities = KeyActivities.ToList();
            var activityIndex = activities.IndexOf(activityToUpdate);
            // An activity not found in the list is ignored, and neither the list nor
            // ShowNoTeamMessage changes.
            if(activityIndex < 0){
                return;
            }
            var existingActivity = activities.ElementAt(activityIndex);
            existingActivity.Name = activityToUpdate.Name;
            existingActivity.EmployeeId = activityToUpdate.EmployeeId;
            // Stamped with the current UTC time as text, in the current culture's default format.
            existingActivity.UpdatedAt = DateTime.UtcNow.ToString();
            updateList(activities);

        }

        public void RemoveActivity(KeyActivity activityToDelete){
            var activities = KeyActivities.ToList();
            // Every activity with the same name is removed, not just the passed object.
            activities.RemoveAll(act => act.Name == activityToDelete.Name);
            updateList(activities);

        }

        private static KeyActivity copyActivity(KeyActivity activity)
        {
            return new KeyActivity
            {
                Id = activity.Id,
                Name = activity.Name,
                Selected = activity.Selected,
                IsDevelopmentArea = activity.IsDevelopmentArea,
                EmployeeId = activity.EmployeeId,
                CreatedAt = activity.CreatedAt,
                UpdatedAt = activity.UpdatedAt
            };
        }

        void updateList(List<KeyActivity> activities){
            this.KeyActivities = activities;
            if (KeyActivities.Count == 0)
            {
                ShowNoTeamMessage = true;
            }
            else
            {
                ShowNoTeamMessage = false;
            }
        }

        public async Task SaveAsync()
        {
            BusinessPlan.KeyActivities.Clear();
            foreach (var keyActivity in this.KeyActivities) {
                // Only the first activity with a given name is written. For example, Hiring,
                // Sales, Hiring saves copies of the first Hiring and of Sales.
                var exists = BusinessPlan.KeyActivities.FirstOrDefault (ka => ka.Name == keyActivity.Name);
                if (exists == null) {
                    BusinessPlan.KeyActivities.Add (copyActivity(keyActivity));
                }
            }
            //creates key activities if it does not exist
            var doesActExists = await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.key_activities);
            if (!doesActExists) 
            {
                var act = new Activities(BpSection.key_activities) {
                    Event = "completed"
                };
                await LocalDbHelper.Instance.SaveActivityLocally(act);

            }
			SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.key_activities, true);
        }

    }
}
