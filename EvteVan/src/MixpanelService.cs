/*
 * Sends analytics to Mixpanel: student profiles go through a people-set call, and named events go
 * through track calls, with the event names kept as string fields in the nested EventName classes.
 * One static client, built from a key that the platform's DependencyService supplies, serves a
 * lazily created shared instance. The short SaveEvent overload first makes sure the signed-in
 * student has a Mixpanel id; if needed, CreateMixpanelUserId creates and validates one and then
 * pushes the profile through SaveUser. Each send returns false at once when the device is offline,
 * and a failed send is retried once, with a secondIntent value of true marking the retry so it is
 * not repeated.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common;
using EvteVan.Interfaces;
using Mixpanel;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Essentials;
using Xamarin.Forms;
 
namespace EvteVan
{
    public class MixpanelService
    {
        /// <summary>
        /// Event names are grouped by screen, and each value is the exact string sent as the
        /// Mixpanel event name, mostly in an Area.Action form, so changing a value changes the name
        /// under which later events are recorded.
        /// </summary>
        public static class EventName
        {
            public static string Login = "Login";
            public static string Logout = "Logout";
            public static string App_Opened = "App_Opened";
            public static string App_Closed = "App_Closed";
            public static string OfflineSyncClicked = "OfflineSyncClicked";
            public static string SignUpFinished = "SingUpFinished";
            public static class MainMenu
            {
                public static string BusinessPlanClicked = "MainMenu.BusinessPlanClicked";
                public static string FundingClicked = "MainMenu.FundingClicked";
                public static string ResourcesClicker = "MainMenu.ResourcesClicked";
            }
            public static class Overview
            {
                public static string BusinessPlanClicked = "Overview.BusinessPlanClicked";
                public static string FundingClicked = "Overview.FundingPlanClicked";
                public static string ResourcesClicked = "Overview.ResourcesPlanClicked";
            }
            public static class SocialMedia
            {
                public static string GoogleLogin = "SocialMedia.Google.Login";
                public static string GoogleSignUp = "SocialMedia.Google.SignUp";
            }
            public static class SignUp
            {
                public static string EmailAndPassword = "SignUp.EmailAndPassword";
                public static string FirstNameAndLastName = "SignUp.FirstNameAndLastName";
                public static string GenderAndBirthYear = "SignUp.GenderAndBirthYear";
                public static string SpecialConditions = "SignUp.SpecialConditions";
                public static string Ethnicity = "SignUp.Ethnicity";
            }
            public static class BusinessPlan
            {
                public static string VisionMissionValuesClicked = "BusinessPlan.VisionMissionValuesClicked";
                public static string PersonalFinanceClicked = "BusinessPlan.PersonalFinanceClicked";
                public static string MarketAnalysisClicked = "BusinessPlan.MarketAnalysisClicked";
                public static string ProductsAndServicesClicked = "BusinessPlan.ProductsAndServicesClicked";
                public static string OperationsClicked = "BusinessPlan.OperationsClicked";
                public static string BusinessFinanceClicked = "BusinessPlan.BusinessFinanceClicked";
                public static string MarketingStrategyClicked = "BusinessPlan.MarketingStrategyClicked";
                public static string SendBusinessPlanClicked = "BusinessPlan.SendBusinessPlanClicked";
            }
            public static class Funding
            {
                public static string LenderClicked = "Funding.LenderClicked";
            }
            public static class Resources
            {
                public static string ResourceClicked = "Resources.ResourceClicked";
            }
            /// <summary>
            /// This class and the section classes after it prefix their values with BusinessPlan
            /// plus the section name rather than the class name alone, which keeps them apart from
            /// the BusinessPlan.* names above.
            /// </summary>
            public static class VisionMissionValues
            {
                public static string YourBusinessClicked = "BusinessPlanVisionMissionValues.YourBusinessClicked";
                public static string PersonalValuesClicked = "BusinessPlanVisionMissionValues.PersonalValuesClicked";
                public static string VisionClicked = "BusinessPlanVisionMissionValues.VisionClicked";
                public static string MissionClicked = "BusinessPlanVisionMissionValues.MissionClicked";
                public static string SharedValuesClicked = "BusinessPlanVisionMissionValues.SharedValuesClicked";
                public static string VisionMissionValuesClicked = "BusinessPlanVisionMissionValues.VisionMissionValuesClicked";
            }
            public static class PersonalFinance
            {
                public static string PersonalBudgetClicked = "BusinessPlanPersonalFinance.PersonalBudgetClicked";
                public static string PersonalIncomeClicked = "BusinessPlanPersonalFinance.PersonalIncomeClicked";
                public static string PersonalIncomeStatementClicked = "BusinessPlanPersonalFinance.PersonalIncomeStatementClicked";
                public static string PersonalAssetsClicked = "BusinessPlanPersonalFinance.PersonalAssetsClicked";
                public static string PersonalDebtsClicked = "BusinessPlanPersonalFinance.PersonalDebtsClicked";
                public static string PersonalBalanceSheetClicked = "BusinessPlanPersonalFinance.PersonalBalanceSheetClicked";
            }
            public static class MarketAnalysis
            {
                public static string IndustryAnalysisClicked = "BusinessPlanMarketAnalysis.IndustryAnalysisClicked";
                public static string CustomerAnalysisClicked = "BusinessPlanMarketAnalysis.CustomerAnalysisClicked";
                public static string CustomerPreferencesClicked = "BusinessPlanMarketAnalysis.CustomerPreferencesClicked";
                public static string CompetitiveAnalysisClicked = "BusinessPlanMarketAnalysis.CompetitiveAnalysisClicked";
                public static string CompetitorFocusClicked = "BusinessPlanMarketAnalysis.CompetitorFocusClicked";
            }
            public static class ProductsAndServices
            {
                public static string ProductsAndServicesClicked = "BusinessPlanProductsAndServices.ProductsAndServicesClicked";
                public static string ValuePropositionClicked = "BusinessPlanProductsAndServices.ValuePropositionClicked";
                public static string UniqueValuePropositionClicked = "BusinessPlanProductsAndServices.UniqueValuePropositionClicked";
            }
            public static class MarketingStrategy
            {
                public static string MarketingChannelsClicked = "BusinessPlanMarketingStrategy.MarketingChannelsClicked";
                public static string PromotionChannelsClicked = "BusinessPlanMarketingStrategy.PromotionChannelsClicked";
                public static string DistributionChannelsClicked = "BusinessPlanMarketingStrategy.DistributionChannelsClicked";
            }
            public static class Operations
            {
                public static string TeamClicked = "BusinessPlanOperations.TeamClicked";
                public static string KeyActivitiesClicked = "BusinessPlanOperations.KeyActivitiesClicked";
                public static string KeyPartnershipsClicked = "BusinessPlanOperations.KeyPartnershipsClicked";
                public static string StrengthsWeaknessesClicked = "BusinessPlanOperations.StrengthsWeaknessesClicked";
            }
            public static class BusinessFinance
            {
                public static string BusinessBudgetClicked = "BusinessPlanBusinessFinance.BusinessBudgetClicked";
                public static string BusinessIncomeClicked = "BusinessPlanBusinessFinance.BusinessIncomeClicked";
                public static string BusinessIncomeStatementClicked = "BusinessPlanBusinessFinance.BusinessIncomeStatementClicked";
                public static string BusinessAssetsClicked = "BusinessPlanBusinessFinance.BusinessAssetsClicked";
                public static string BusinessDebtsClicked = "BusinessPlanBusinessFinance.BusinessDebtsClicked";
                public static string BusinessBalanceSheetClicked = "BusinessPlanBusinessFinance.BusinessBalanceSheetClicked";
                public static string MonthlyProjectionsClicked = "BusinessPlanBusinessFinance.MonthlyProjectionsClicked";
            }
        }
 
        #region Methods
 
        /// <summary>
        /// Both static fields are set once, when the class is first used, so IAppKey must be
        /// registered with DependencyService before any member of this class is touched.
        /// </summary>
        private static readonly string MixpanelKey = DependencyService.Get<IAppKey>().GetMixpanelKey();
        private static readonly MixpanelClient Client = new MixpanelClient(MixpanelKey);
        private static MixpanelService instance;
 
        /// <summary>
        /// The instance is created on the first read and reused afterwards; the client and the
        /// updating flag are static, so every instance shares them.
        /// </summary>
        public static MixpanelService Instance
        {
            get
            {
                return instance ?? (instance = new MixpanelService());
            }
        }
 
        /// <summary>
        /// This flag guards CreateMixpanelUserId against overlapping runs: a call made while
        /// another is awaiting returns false instead of generating a second id.
        /// </summary>
        private static bool isUserUpdating;
 
        /// <summary>
        /// Pushes the student's profile as people properties and returns whether the send
        /// succeeded; a false result is retried once by a recursive call with secondIntent set, so
        /// at most two sends happen.
        /// </summary>
        public async Task<bool> SaveUser(Student student, bool secondIntent = false)
        {
            var appVersion = DependencyService.Get<IAppVersion>();
            var version = "";
            // Version stays empty when no IAppVersion is registered; otherwise it is version and
            // build joined by a dot, so a version of 2.1 with build 45 gives 2.1.45.
            if (appVersion != null)
            {
                version = appVersion.GetVersion() + "." + appVersion.GetBuild();
            }
            if (!CrossConnectivity.Current.IsConnected)
            {
                return false;
            }
            // Only the codes of the student's ethnicities and special conditions are kept, and
            // these lists feed both the joined text properties below and the per-code flags that
            // SetPropertiesUser adds.
            var ethnicities = student.Ethnicities.ToList().Select(i => i.Code).ToList();
            var specialConditions = student.SpecialConditions.ToList().Select(i => i.Code).ToList();
            // The code lists are joined and stripped of every ID_ occurrence, so ID_A and ID_B
            // become "A, B". UserLanguage is the upper-cased two-letter UI language, for example
            // EN.
            var properties = new Dictionary<string, object>
            {
                {"DistinctId", student.MixpanelUniqueId},
                {"Id", student.Id},
                {"Email", student.Email},
                {"BirthYear", student.BirthYear},
                {"FirstName", student.FirstName},
                {"LastName", student.LastName},
                {"Gender", student.Gender},
                {"Ethnicity", string.Join(", ", ethnicities).Replace("ID_", string.Empty)},
                {"SpecialConditions", string.Join(", ", specialConditions).Replace("ID_", string.Empty)},
                {"AppVersion", version},
                {"DeviceType", Device.RuntimePlatform},
                {"UserLanguage", CultureInfo.CurrentUICulture.TwoLetterISOLanguageName.ToUpper()}
            };
            // SetPropertiesUser extends this same dictionary in place before it is sent.
            var result = await Client.PeopleSetAsync(SetPropertiesUser(properties, ethnicities, specialConditions));
            if (!result && !secondIntent)
            {
                result = await SaveUser(student, true);
            }
            return result;
        }
 
        /// <summary>
        /// Adds one property per code, named by the code without ID_ and set to 1, so ID_X adds X =
        /// 1. Dictionary.Add throws on a key that is already present, so after stripping, the codes
        /// must differ from one another and from the fixed keys such as Email. Empty lists add
        /// nothing.
        /// </summary>
        private Dictionary<string, object> SetPropertiesUser(Dictionary<string, object> properties, List<string> ethnicities, List<string> specialConditions)
        {
            if (ethnicities.Count > 0)
            {
                foreach (var item in ethnicities)
                {
                    properties.Add(item.Replace("ID_", string.Empty), 1);
                }
            }
            if (specialConditions.Count > 0)
            {
                foreach (var item in specialConditions)
                {
                    properties.Add(item.Replace("ID_", string.Empty), 1);
                }
            }
            return properties;
        }
 
        /// <summary>
        /// Sends an event under an explicit distinct id. A JSON round trip turns the properties
        /// object into a string dictionary, so the object's serialized property names become the
        /// event's property names.
        /// </summary>
        public async Task<bool> SaveEvent(string eventName, object eventProperties, string distinctId, bool secondIntent = false, bool includeUserName = true)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return false;
            }
            var properties = eventProperties != null
                             ? JsonConvert.DeserializeObject<Dictionary<string, string>>(JsonConvert.SerializeObject(eventProperties))
                             : new Dictionary<string, string>();
            // The indexer overwrites any DistinctId the caller supplied. UserName is added only
            // when includeUserName is true and a student is signed in.
            properties["DistinctId"] = distinctId;
            if (includeUserName && App.ViewModel?.AuthStudent != null)
                properties["UserName"] = App.ViewModel.AuthStudent.Email;
            var result = await Client.TrackAsync(eventName, properties);
            // The retry passes the original eventProperties, so the dictionary is rebuilt from
            // scratch on the second attempt.
            if (!result && !secondIntent)
            {
                result = await SaveEvent(eventName, eventProperties, distinctId, true, includeUserName);
            }
            return result;
        }
 
        /// <summary>
        /// Sends an event for the signed-in student, so AuthStudent must be set because it is
        /// dereferenced without a null check. When the student has no Mixpanel id yet, one is taken
        /// from UuidGlobal or newly created, the server profile is updated, and the people profile
        /// is pushed before the event is sent.
        /// </summary>
        public async Task<bool> SaveEvent(string eventName, object eventProperties = null)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return false;
            }
            if (App.ViewModel.AuthStudent.MixpanelUniqueId == null)
            {
                var language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                // When no shared id exists yet, a new one is generated and validated; if that
                // fails, the event is dropped and false is returned.
                if (App.ViewModel.UuidGlobal == null)
                {
                    var isCreatedMixpanelUserId = await CreateMixpanelUserId();
                    if (!isCreatedMixpanelUserId)
                    {
                        return false;
                    }
                }
                else
                {
                    // A previously generated id is reused, which keeps this student on the same
                    // Mixpanel identity.
                    App.ViewModel.AuthStudent.MixpanelUniqueId = App.ViewModel.UuidGlobal;
                }

                // The language is sent here as the raw two-letter code, not upper-cased as it is
                // in UserLanguage.
                await Jalralio.Azure.Api.JalralioAuth.UpdateUserProfile(App.ViewModel.AuthStudent, language);
                // SaveUser is started without being awaited, so the event below is sent without
                // waiting for the profile call to finish.
                SaveUser(App.ViewModel.AuthStudent);
            }

            var properties = eventProperties != null
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(JsonConvert.SerializeObject(eventProperties))
                : new Dictionary<string, string>();
            // Unlike the indexer in the other overload, Add throws if the caller's properties
            // already contain DistinctId or Date.
            properties.Add("DistinctId", App.ViewModel.AuthStudent.MixpanelUniqueId);
            // Date is the current time converted to UTC and formatted as month, day and year with
            // hours and minutes.
            properties.Add("Date", DateTime.Now.ToUniversalTime().ToString("MM/dd/yyyy hh:mm z"));
            var result = await Client.TrackAsync(eventName, properties);
            // The retry goes through the five-argument overload with secondIntent set to true and
            // receives the dictionary built here. DistinctId and Date carry over, UserName may be
            // added, and no further retry follows.
            if (!result)
            {
                result = await SaveEvent(eventName, properties, properties["DistinctId"], true);
            }
            return result;
        }
 
        /// <summary>
        /// Generates a GUID, stores it on the student and in UuidGlobal, asks the backend to
        /// validate it for the student's id, and then saves the profile. It returns false when
        /// offline or while another creation is running.
        /// </summary>
        private async Task<bool> CreateMixpanelUserId(bool secondIntent = false)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                return false;
            }
            if (isUserUpdating)
            {
                return false;
            }
            // The flag is set before the first await, so a call that arrives while validation is
            // pending takes the early return above.
            isUserUpdating = true;
            var uniqueId = Guid.NewGuid().ToString();
            // The id is assigned before validation because SaveUser reads it from the student as
            // DistinctId.
            App.ViewModel.AuthStudent.MixpanelUniqueId = uniqueId;
            App.ViewModel.UuidGlobal = uniqueId;
            bool result;
            try
            {
                result = await Jalralio.Azure.Api.JalralioAuth.ValidateMixpanelId(uniqueId, App.ViewModel.AuthStudent.Id.ToString());
                if (result)
                {
                    result = await SaveUser(App.ViewModel.AuthStudent);
                }
            }
            catch
            {
                // Any exception from validation or saving clears the flag before it propagates, so
                // later calls are not locked out.
                isUserUpdating = false;
                throw;
            }
            if (result)
            {
                isUserUpdating = false;
                return true;
            }
            // On failure only the student's id is cleared; UuidGlobal keeps the rejected GUID, so
            // a later short SaveEvent call would reuse it through its else branch.
            App.ViewModel.AuthStudent.MixpanelUniqueId = null;
            isUserUpdating = false;
            // The flag is cleared before the single retry, which would otherwise hit the
            // isUserUpdating check and return false; the retry generates a fresh GUID.
            if (!secondIntent)
            {
                if (await CreateMixpanelUserId(true))
                {
                    return true;
                }
            }
            return false;
        }
 
        #endregion
    }
}
