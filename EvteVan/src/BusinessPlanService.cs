/*
 * Keeps one shared in-memory business plan, loaded from local storage through the plan manager or
 * fetched from the remote service, and sends queued edits back to the server. Edited sections are
 * queued in secure storage as a "|"-separated list of numeric section codes. SyncBusinessPlan
 * fills the plan if it is empty, runs an upload pass when the queue has entries and the device is
 * online, and warns the user if entries remain. StartUpdateListener repeats the same upload pass
 * on a timer. Each upload pass sends every queued section at once, stamps the matching activity as
 * completed, and writes back only the codes that failed or were queued while it ran.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Interfaces;
using Jalralio.Common.Models;
using EvteVan.Localization;
using Plugin.Connectivity;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Used through Instance, so every caller reads and changes the same BusinessPlan and the same
    /// busy and listener flags.
    /// </summary>
    public class BusinessPlanService
    {
        /// <summary>
        /// Created on the first read of Instance and reused after that.
        /// </summary>
        private static BusinessPlanService instance;

        public static BusinessPlanService Instance => instance ?? (instance = new BusinessPlanService());

        /// <summary>
        /// When true, SyncBusinessPlan returns at once. StartUpdateListener and the other methods
        /// do not check it.
        /// </summary>
        public bool DisableSync { get; set; }

        /// <summary>
        /// Master Business plan containing all BusinessPlan information.
        /// </summary>
        /// <value>The business plan.</value>
        public BusinessPlan BusinessPlan { get; internal set; }

        /// <summary>
        /// Resolved when the instance is built. Every local load, save and delete below goes
        /// through it.
        /// </summary>
        readonly IBusinessPlanManager businessPlanManager = ServiceContainer.Resolve<IBusinessPlanManager>(false);

        /// <summary>
        /// Set while SyncBusinessPlan runs, so a second call made before the first one finishes
        /// does nothing.
        /// </summary>
        bool isBusy;

        /// <summary>
        /// Keeps StartUpdateListener from starting a second loop while one is running.
        /// </summary>
        bool isListenerRunning;

        /// <summary>
        /// Writes the current in-memory plan through the manager, as it is, with no sync and no
        /// queue change.
        /// </summary>
        public void SavePlanLocally()
        {
            businessPlanManager.SaveBusinessPlan(BusinessPlan);
        }

        /// <summary>
        /// Drops queued edits and reloads the plan from the server for the signed-in student.
        /// </summary>
        public async Task TrashPending()
        {
            // The queue is cleared first, so no later upload pass sends sections from the
            // discarded plan.
            SecureStorageService.Instance.SectionsToUpload = string.Empty;
            // There is no connectivity check and no catch here, so an exception from the fetch
            // reaches the caller. The new plan is not saved locally here.
            BusinessPlan = await JalralioBusinessPlan.GetBusinessPlan(App.ViewModel.AuthStudent.Id, App.ViewModel.AuthStudent.CompanyId);
        }

        /// <summary>
        /// After this, the next SyncBusinessPlan finds no plan in memory, tries local storage and
        /// then the server.
        /// </summary>
        public void DeletePlanLocally()
        {
            businessPlanManager.DeleteLocalPlan();
            BusinessPlan = null;
        }

        /// <summary>
        /// Builds a skeleton plan for the given ids and then tries to replace it with the server
        /// copy.
        /// </summary>
        public async Task InitBusinessPlan(int studentId, int companyId)
        {
            // The nested CompanyInfo initializer sets Id on the object the BusinessPlan
            // constructor creates, so that object must already exist.
            BusinessPlan = new BusinessPlan
            {
                CompanyId = companyId,
                StudentId = studentId,
                CompanyInfo =
                {
                    Id = companyId
                }
            };

            // The fetch uses the signed-in student's ids, not the parameters. When offline or when
            // the fetch fails, the skeleton stays in memory and is not saved locally.
            await UpdateFromRemoteAsync();
        }

        /// <summary>
        /// Main function for syncing BusinessPlan...
        /// </summary>

        public async Task SyncBusinessPlan()
        {
            // This check comes before isBusy is set, so a disabled sync never blocks a later one.
            if (DisableSync)
                return;

            if (isBusy)
                return;

            // isBusy is a plain bool with no lock. The guard holds only for calls made on the same
            // thread.
            isBusy = true;

            try
            {
                // The local load runs only when memory is empty, and its result is not used. If
                // nothing is stored, an empty plan is written to storage and BusinessPlan stays
                // null.
                if (BusinessPlan == null)
                    UpdateFromLocalAsync();

                // Uploads need a plan in memory, so they are skipped when the local load gave
                // none. After ConfigureAwait(false), the rest of the method, including finally,
                // may run off the UI thread.
                if (BusinessPlan != null && !string.IsNullOrEmpty(SecureStorageService.Instance.SectionsToUpload) && CrossConnectivity.Current.IsConnected)
                {
                    await BeginOfflineUploads().ConfigureAwait(false);
                }

                // The server is asked only when neither memory nor local storage gave a plan.
                if (BusinessPlan == null || BusinessPlan == null)
                {
                    await UpdateFromRemoteAsync();
                }

                // When this step is reached, callers never see a null plan after a sync, even when
                // offline.
                if (BusinessPlan == null)
                    BusinessPlan = new BusinessPlan();
            }
            catch (UpdateException f)
            {
                // An UpdateException from any step leaves the method as a new UpdateException. The
                // finally block still runs first.
                throw new UpdateException();
            }
            catch (Exception e)
            {
                // Any other error is reported to App Center and swallowed, so the caller sees a
                // normal finish.
                Crashes.TrackError(e);
            }
            finally
            {
                // Entries left in the queue here mean the device was offline, the sync was
                // skipped, or some uploads failed.
                if (!string.IsNullOrEmpty(SecureStorageService.Instance.SectionsToUpload))
                {
                    // The alert is shown only while the icon is "offline_ok.png". The icon is then
                    // switched, so repeated syncs do not repeat the alert until something sets the
                    // icon back.
                    if (App.ViewModel.IconOffline.Equals("offline_ok.png"))
                    {
                        // Posted to the main thread because UI calls in Xamarin.Forms must run
                        // there, and this block may be running on another thread.
                        Device.BeginInvokeOnMainThread(async () => {
                            await Application.Current.MainPage.DisplayAlert(AppResources.TitlePopUpPleaseTap, AppResources.ErrorInternetOffline, "OK");
                        });
                    }
                    App.ViewModel.IconOffline = "FailSync.png";
                }

                // Cleared in finally, so a failed sync does not block all later ones.
                isBusy = false;
            }
        }

        /// <summary>
        /// Returns true only when a stored plan was loaded into memory. It returns false when
        /// nothing was stored or when loading failed.
        /// </summary>
        private bool UpdateFromLocalAsync()
        {
            try
            {
                var localPlan = businessPlanManager.LoadBusinessPlan();

                if (localPlan == null)
                {
                    // When nothing is stored, a new empty plan is written to storage, but
                    // BusinessPlan is left unchanged.
                    businessPlanManager.SaveBusinessPlan(new BusinessPlan());
                    return false;
                }
                else
                {
                    BusinessPlan = localPlan;
                    // The loaded plan is written straight back through the manager before the
                    // method reports success.
                    businessPlanManager.SaveBusinessPlan(BusinessPlan);
                    return true;
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            // Reached only after an error was reported.
            return false;
        }

        /// <summary>
        /// Returns false when offline, when the server gives no plan, or on an error other than
        /// UpdateException. Otherwise it returns the result of the local save.
        /// </summary>
        private async Task<bool> UpdateFromRemoteAsync()
        {
            if (!CrossConnectivity.Current.IsConnected)
                return false;

            try
            {
                // Uses the signed-in student's ids from the view model, whatever ids the plan in
                // memory holds.
                var remotePlan = await JalralioBusinessPlan.GetBusinessPlan(App.ViewModel.AuthStudent.Id, App.ViewModel.AuthStudent.CompanyId);

                if (remotePlan == null)
                    return false;

                // The server copy replaces the in-memory plan before the save. If the save then
                // returns false, memory still holds the server copy.
                BusinessPlan = remotePlan;

                return businessPlanManager.SaveBusinessPlan(BusinessPlan);
            }
            catch (UpdateException f)
            {
                // Only UpdateException leaves this method. It is thrown again as a new instance.
                throw new UpdateException();
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }

            return false;
        }

        /// <summary>
        /// Loops forever and checks the queue every listeningDelay seconds, for example every 30
        /// seconds plus upload time for 30. A value of 0 checks again at once. The returned task
        /// ends only when an exception escapes the loop.
        /// </summary>
        public async Task StartUpdateListener(int listeningDelay)
        {
            if (isListenerRunning)
                return;

            // The flag is set before the first await, so a second call returns at the guard. This
            // loop checks neither isBusy nor DisableSync.
            isListenerRunning = true;
            try
            {
                while (true)
                {
                    if (!string.IsNullOrEmpty(SecureStorageService.Instance.SectionsToUpload) && CrossConnectivity.Current.IsConnected)
                    {
                        // BeginOfflineUploads swallows every error except UpdateException. That
                        // one ends the loop, and finally clears the flag so the listener can be
                        // started again.
                        await BeginOfflineUploads();
                    }

                    await Task.Delay(TimeSpan.FromSeconds(listeningDelay));
                }
            }
            finally
            {
                isListenerRunning = false;
            }
        }

        /// <summary>
        /// Starts one upload task per queued section and then awaits all of them in the order they
        /// finish, before the queue is rewritten.
        /// </summary>
        private async Task BeginOfflineUploads()
        {
            try
            {
                // A stored value such as "4|9|" splits into "4", "9" and "". The empty entry is
                // skipped in the loop below.
                var sectionArray = SecureStorageService.Instance.SectionsToUpload?.Split('|');
                // The same profile id is used as the student id for every request in this pass. A
                // null Profile throws here, and the pass ends in the general catch with the queue
                // unchanged.
                int id = SecureStorageService.Instance.Profile.Id;

                // Split always returns at least one element, so Any is true whenever the stored
                // string is not null.
                if (sectionArray != null)
                    if (sectionArray.Any())
                    {
                        var uploadFailures = new List<BpSection>();
                        // Keyed by task, so a task returned by Task.WhenAny maps back to the
                        // section it uploads.
                        var taskDictionary = new Dictionary<Task<bool>, BpSection>();

                        foreach (var i in sectionArray)
                        {
                            if (string.IsNullOrWhiteSpace(i))
                                continue;

                            // An entry that is not a whole number makes int.Parse throw. The pass
                            // then ends silently with the queue unchanged, while tasks already
                            // started keep running. A code listed twice is uploaded twice.
                            var section = (BpSection) int.Parse(i);
                            // Most codes upload one part of the plan and mark one activity
                            // completed. Some only mark an activity and others only upload.
                            // Several codes send the same part of the plan, such as Channels for
                            // three of them.
                            switch (section)
                            {
                                case BpSection.CompanyInfo:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.CompanyInfo, section), section);
                                    // The activity call is not awaited, so the activity is stamped
                                    // completed before the section upload's result is known, even
                                    // if that upload later fails.
                                    SaveCompletedActivity(id, Activity.ActivityType.CompanyInfo);
                                    break;

                                case BpSection.Values:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.Values, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.Values);
                                    break;

                                case BpSection.ValuesAnalysis:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.Values, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.ValuesAnalysis);
                                    break;

                                case BpSection.Vision:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.Vision, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.Vision);
                                    break;

                                case BpSection.Mission:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.Mission, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.Mission);
                                    break;

                                case BpSection.MissionAnalysis:
                                    // This code marks its activity completed but uploads nothing,
                                    // so it can never land on the retry list.
                                    SaveCompletedActivity(id, Activity.ActivityType.MissionAnalysis);
                                    break;

                                case BpSection.PersonalCosts:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.PersonalCosts, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.PersonalCosts);
                                    break;

                                case BpSection.PersonalIncome:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.PersonalIncomes, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.PersonalIncome);
                                    break;

                                case BpSection.PersonalRecapitulation:
                                    SaveCompletedActivity(id, Activity.ActivityType.PersonalRecapitulation);
                                    break;

                                case BpSection.PersonalAssets:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.PersonalAssets, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.PersonalAssets);
                                    break;

                                case BpSection.PersonalDebt:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.PersonalDebts, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.PersonalDebt);
                                    break;

                                case BpSection.PersonalCompanyFundsRecapitulation:
                                    SaveCompletedActivity(id, Activity.ActivityType.CompanyFundsRecapitulation);
                                    break;

                                case BpSection.MarketAnalisys:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.MarketAnalysis, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.MarketAnalysis);
                                    break;

                                case BpSection.CustomerAnalysis:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.CustomerAnalysis, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.CustomerAnalysis);
                                    break;

                                case BpSection.CustomerAnalysisCompetitiveAnalysis:
                                    SaveCompletedActivity(id, Activity.ActivityType.CustomerAnalysisCompetitiveAnalysis);
                                    break;

                                case BpSection.CustomerAnalysisCompetitiveAnalysisLess:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.CompetitiveAnalysis, section), section);
                                    // The Analysis variant uses a different endpoint and shows an
                                    // error alert when the request fails.
                                    SaveCompletedActivityAnalysis(id, Activity.ActivityType.CompetitiveAnalysis);
                                    break;

                                case BpSection.CustomerAnalysisCompetitiveAnalysisMore:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.CompetitiveAnalysis, section), section);
                                    SaveCompletedActivityAnalysis(id, Activity.ActivityType.CompetitiveAnalysis_analyzed);
                                    break;

                                case BpSection.BrandingProductsAndServices:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.Products, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.ProductionAndServices);
                                    break;

                                case BpSection.CustomerPriorities:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.CustomerPriorities, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.CustomerPriorities);
                                    break;

                                case BpSection.BrandingValueProposition:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.ValuesPropositions, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.ValueProposition);
                                    break;

                                case BpSection.BrandingBrandValues:
                                    SaveCompletedActivity(id, Activity.ActivityType.BrandValues);
                                    break;

                                case BpSection.BrandingBrandPersonality:
                                    // This code uploads its section without marking any activity
                                    // completed.
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.BrandValues, section), section);
                                    break;

                                case BpSection.LocationOpeningHours:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.OperatingHours, section), section);
                                    break;

                                case BpSection.OrganisationOurTeam:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.Team, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.OurTeam);
                                    break;

                                case BpSection.Activities:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.KeyActivities, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.KeyActivities);
                                    break;

                                case BpSection.ActivitiesDescription:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.KeyActivities, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.KeyActivitiesDescrption);
                                    break;

                                case BpSection.CompanyResponsibilities:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.CompanyResponsibilities, section), section);
                                    break;

                                case BpSection.EmployeeResponsibilities:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.EmployeeResponsibilities, section), section);
                                    break;

                                case BpSection.SalesAndSpendForecastProducts:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.Products, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.SelesAndSpendForecastProducts);
                                    break;

                                case BpSection.SalesAndSpendForecastCompanyCosts:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.CompanyCosts, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.SelesAndSpendForecastCompanyCosts);
                                    break;

                                case BpSection.SalesAndSpendForecastCompanyAssets:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.CompanyAssets, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.SelesAndSpendForecastCompanyAssets);
                                    break;

                                case BpSection.SalesAndSpendForecastCompanyDebt:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.CompanyDebts, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.SelesAndSpendForecastCompanyDebt);
                                    break;

                                case BpSection.SalesAndSpendForecastCompanyFunds:
                                    SaveCompletedActivity(id, Activity.ActivityType.SelesAndSpendForecastCompanyFunds);
                                    break;

                                case BpSection.SalesAndSpendForecastRecapitulation:
                                    SaveCompletedActivity(id, Activity.ActivityType.SelesAndSpendForecastRecapitulation);
                                    break;

                                case BpSection.MarketingChannels:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.Channels, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.MarketingChannels);
                                    break;

                                case BpSection.MarketingMarketingMessage:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.Channels, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.MarketingMessage);
                                    break;

                                case BpSection.MarketingPricing:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.Channels, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.Pricing);
                                    break;
                                case BpSection.KeyPartnership:
                                    taskDictionary.Add(JalralioBusinessPlan.UpdateSection(id, BusinessPlan.KeyPartnerships, section), section);
                                    SaveCompletedActivity(id, Activity.ActivityType.KeyPartnership);
                                    break;
                                default:
                                    // An unknown code lands in the general catch. The pass ends,
                                    // the stored queue is left as it was, and tasks already
                                    // started keep running with their results unrecorded.
                                    throw new Exception("Unsupported BpSection type");
                            }
                        }

                        // Runs until every started upload has been seen exactly once.
                        while (taskDictionary.Any())
                        {
                            // Task.WhenAny returns whichever remaining upload finishes first, so
                            // results are handled in the order they finish, not in queue order.
                            var completedTask = await Task.WhenAny(taskDictionary.Keys);

                            // Each key is a task that Task.WhenAny has just returned as completed,
                            // so awaiting it does not block. A false result puts that section
                            // on the retry list. A task that faulted rethrows its own exception
                            // here and ends the whole pass in the catch blocks below, and the
                            // stored list is then left as it was.
                            if (!await completedTask) // if false, this task failed
                                uploadFailures.Add(taskDictionary[completedTask]);

                            // Removing the task shrinks the set passed to WhenAny and lets the
                            // loop end.
                            taskDictionary.Remove(completedTask);
                        }


                        // Sections queued while the uploads ran were not sent by this pass, so
                        // they stay queued.
                        var failureString = string.Concat(SecureStorageService.Instance.SectionsToUpload.Split('|').Except(sectionArray).Select(s => $"{s}|"));
                        // Worked example: the pass read "3|5|7|", and 9 was queued meanwhile, so
                        // storage holds "3|5|7|9|". Except removes 3, 5, 7 and the empty entry,
                        // which leaves "9|". If 5 then failed, the result is "9|5|". Except also
                        // drops any code that was part of this pass, even if it was queued again
                        // meanwhile.
                        foreach (var f in uploadFailures)
                        {
                            // The enum is written as its numeric code, the same form int.Parse
                            // reads on the next pass.
                            failureString += $"{(int) f}|";
                        }

                        // The list is rewritten to hold only those and the failed sections, in
                        // the same "n|" form it is read in. For example, if two sections with
                        // codes 3 and 7 fail, the stored value becomes "3|7|". The trailing empty
                        // entry is skipped by the whitespace check on the next pass.
                        SecureStorageService.Instance.SectionsToUpload = failureString;
                    }
            }
            catch (UpdateException f)
            {
                // Only UpdateException leaves the pass. Every other error is dropped with the
                // stored queue unchanged.
                throw new UpdateException();
            }
            catch (Exception e)
            {
                //ignored
            }
        }

        /// <summary>
        /// Callers do not await it, so an exception it throws stays in its task and does not end
        /// the upload pass. It needs BusinessPlan and its ActivitiesOverview to be non-null. The
        /// completion date is stored as a UTC date string in the form "yyyy-MM-dd".
        /// </summary>
        private async Task SaveCompletedActivity(int studentId, Activity.ActivityType type)
        {
            // Takes the first activity whose Type equals the requested one. If there is no match,
            // nothing is stamped or sent.
            var activity = BusinessPlan.ActivitiesOverview.Find(a => (a.Type).Equals(type));

            if (activity != null)
            {
                // The date is set in memory before the request, so the in-memory plan keeps it
                // even if the request fails.
                activity.Completed = DateTime.UtcNow.ToString("yyyy-MM-dd");
                // The request's result is not checked here.
                await JalralioBusinessPlan.UpdateSection(studentId, activity, BpSection.Activity);
            }
        }

        /// <summary>
        /// Works like SaveCompletedActivity but sends through UpdateSectionAnalysis and checks the
        /// HTTP response.
        /// </summary>
        private async Task SaveCompletedActivityAnalysis(int studentId, Activity.ActivityType type)
        {
            var activity = BusinessPlan.ActivitiesOverview.Find(a => (a.Type).Equals(type));

            if (activity != null)
            {
                activity.Completed = DateTime.UtcNow.ToString("yyyy-MM-dd");
                // The date stays set in memory whether or not this request succeeds.
                var resp = await JalralioBusinessPlan.UpdateSectionAnalysis(studentId, activity, BpSection.Activity);
                // A null response is treated the same as a non-success status code.
                if (resp == null || !resp.IsSuccessStatusCode)
                {
                    // The error alert is posted to the main thread because UI calls must run
                    // there, and this code may resume on another thread.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Application.Current.MainPage.DisplayAlert(AppResources.TextError, AppResources.ErrorSave, "OK");
                    });
                }
            }
        }
    }
}
