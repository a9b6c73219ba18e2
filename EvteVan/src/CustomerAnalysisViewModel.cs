/*
 * Drives the nine-step customer analysis wizard using the CurrentIndex, MaxIndex, Title, button
 * flags and BusinessPlan it inherits. InitAsync must run first: it copies the stored
 * CustomerAnalysis into bindable properties and builds the three option lists, which
 * LoadCurrentQuestion shows step by step and SaveCurrentQuestion validates. ItemsInList holds the
 * same item objects as those lists, so ticks made through UpdateItemInList land in them directly.
 * Sample customers are drawn at random from the current answers and kept in a private list. They,
 * together with every answer, are written back to the plan only by the final step's save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Nine steps describing the typical customer: age range (0), income range and period (1),
    /// education (2), occupation (3) and interests (4) as multi-selects, gender split (5),
    /// location split (6), then sample customers built at random from those answers, each
    /// accepted and named or rejected (7), until three are kept (8). The last step stores the
    /// whole analysis in the plan and queues it.
    /// </summary>
    public class CustomerAnalysisViewModel : SwappableContentViewModel
    {
        /// <summary>
        /// Count of named sample customers HasEnoughSampleProfiles waits for; FirstProfile to
        /// ThirdProfile display exactly this many.
        /// </summary>
        private const int NUM_SAMPLE_PROFILES = 3;
        /// <summary>
        /// Default right end of the age slider; within this class it is only ever raised above
        /// this, by InitAsync or a typed upper age.
        /// </summary>
        private const int DEFAULT_AGE_MAX = 100;
        private const double DEFAULT_SALARY_MAX = 200000;

        /// <summary>
        /// One generator shared by every instance, used for ages, incomes, option codes and
        /// locations.
        /// </summary>
        private static readonly Random random = new Random();

        /// <summary>
        /// Options of steps 2, 3 and 4 with their selection state; null until InitAsync builds
        /// them, so LoadCurrentQuestion and SaveCurrentQuestion rely on InitAsync having run.
        /// </summary>
        private List<SelectableItem> educations;
        private List<SelectableItem> occupations;
        private List<SelectableItem> interests;
        /// <summary>
        /// Sample customers kept so far, in the order they were named; cleared each time step 7 is
        /// entered.
        /// </summary>
        private List<SampleCustomer> profiles = new List<SampleCustomer>();

        #region Age

        private int lowerCustomerAge = 18;
        public int LowerCustomerAge
        {
            get => lowerCustomerAge;
            set
            {
                RaiseAndUpdate(ref lowerCustomerAge, value);
                // The title is derived from the age, so its binding is told to read it again.
                OnPropertyChanged(nameof(LowerCustomerAgeTitle));
            }
        }

        private int upperCustomerAge = 65;
        public int UpperCustomerAge
        {
            get => upperCustomerAge;
            set
            {
                RaiseAndUpdate(ref upperCustomerAge, value);
                OnPropertyChanged(nameof(UpperCustomerAgeTitle));
            }
        }

        /// <summary>
        /// The titles are what the custom range popup writes; text that is not a whole number
        /// (the "?" placeholder) is ignored.
        /// </summary>
        public string LowerCustomerAgeTitle
        {
            get => LowerCustomerAge.ToString();
            set
            {
                if (int.TryParse(value, out int age))
                    LowerCustomerAge = age;
            }
        }

        public string UpperCustomerAgeTitle
        {
            get => UpperCustomerAge.ToString();
            set
            {
                if (int.TryParse(value, out int age))
                {
                    // The slider's end moves first, so it can hold an age above the default end.
                    UpperAgeMax = Math.Max(UpperAgeMax, age);
                    // Typing 120 first raises UpperAgeMax from 100 to 120, then sets the age to
                    // 120.
                    UpperCustomerAge = age;
                }
            }
        }

        private int upperAgeMax = DEFAULT_AGE_MAX;
        public int UpperAgeMax
        {
            get => upperAgeMax;
            set
            {
                RaiseAndUpdate(ref upperAgeMax, value);
                OnPropertyChanged(nameof(UpperAgeDisplayText));
            }
        }

        /// <summary>
        /// The localized text carries a %s placeholder, replaced by the slider's current end, e.g.
        /// 100.
        /// </summary>
        public string UpperAgeDisplayText => AppResources.CustomerAnalysisPsAge.Replace("%s", $"{UpperAgeMax}");

        #endregion

        #region Salary

        /// <summary>
        /// Defaults stay in place until InitAsync finds a stored income above 0.
        /// </summary>
        private double lowerCustomerSalary = 20000;
        public double LowerCustomerSalary
        {
            get => lowerCustomerSalary;
            set
            {
                RaiseAndUpdate(ref lowerCustomerSalary, value);
                OnPropertyChanged(nameof(LowerSalaryFormatted));
            }
        }

        private double upperCustomerSalary = 60000;
        public double UpperCustomerSalary
        {
            get => upperCustomerSalary;
            set
            {
                RaiseAndUpdate(ref upperCustomerSalary, value);
                OnPropertyChanged(nameof(UpperSalaryFormatted));
            }
        }

        /// <summary>
        /// Currency text such as "$12,000", read back with the current culture when the custom
        /// range popup writes it.
        /// </summary>
        public string LowerSalaryFormatted
        {
            get => LowerCustomerSalary.ToString("C0");
            set
            {
                // A null provider means the current culture, so the symbol and separators set by
                // Currencies.RestoreCurrency are what is accepted; text that does not parse leaves
                // the value as it was.
                if (double.TryParse(value, NumberStyles.Currency, null, out double salary))
                    LowerCustomerSalary = salary;
            }
        }

        public string UpperSalaryFormatted
        {
            get => UpperCustomerSalary.ToString("C0");
            set
            {
                if (double.TryParse(value, NumberStyles.Currency, null, out double salary))
                {
                    // As with the age: entering 250000 first raises UpperSalaryMax from 200000 to
                    // 250000 before the value is set.
                    UpperSalaryMax = Math.Max(UpperSalaryMax, salary);
                    UpperCustomerSalary = salary;
                }
            }
        }

        private double upperSalaryMax = DEFAULT_SALARY_MAX;
        public double UpperSalaryMax
        {
            get => upperSalaryMax;
            set
            {
                RaiseAndUpdate(ref upperSalaryMax, value);
                OnPropertyChanged(nameof(UpperSalaryDisplayText));
            }
        }

        public string UpperSalaryDisplayText => UpperSalaryMax.ToString("C0");

        /// <summary>
        /// Segment of the period control: 0 day, 1 week, 2 month, 3 year (JalralioEnums.IncomeFrequency).
        /// </summary>
        private int salaryPeriod = (int)JalralioEnums.IncomeFrequency.FREQUENCY_YEAR;
        public int SalaryPeriod
        {
            get => salaryPeriod;
            set => RaiseAndUpdate(ref salaryPeriod, value);
        }

        #endregion

        #region Gender and locations

        private int malePercentage;
        public int MalePercentage { get => malePercentage; set => RaiseAndUpdate(ref malePercentage, value); }

        private int femalePercentage;
        public int FemalePercentage { get => femalePercentage; set => RaiseAndUpdate(ref femalePercentage, value); }

        private int otherPercentage;
        public int OtherPercentage { get => otherPercentage; set => RaiseAndUpdate(ref otherPercentage, value); }

        private int walkingDistancePercentage;
        public int WalkingDistancePercentage { get => walkingDistancePercentage; set => RaiseAndUpdate(ref walkingDistancePercentage, value); }

        private int shortRidePercentage;
        public int ShortRidePercentage { get => shortRidePercentage; set => RaiseAndUpdate(ref shortRidePercentage, value); }

        private int longRidePercentage;
        public int LongRidePercentage { get => longRidePercentage; set => RaiseAndUpdate(ref longRidePercentage, value); }

        private int onlinePercentage;
        public int OnlinePercentage { get => onlinePercentage; set => RaiseAndUpdate(ref onlinePercentage, value); }

        #endregion

        #region Lists and profiles

        /// <summary>
        /// The options of the multi-select step shown. A new list is assigned on each change so the
        /// bound list redraws; the items themselves are kept per step.
        /// </summary>
        private List<SelectableItem> itemsInList = new List<SelectableItem>();
        public List<SelectableItem> ItemsInList
        {
            get => itemsInList;
            set => RaiseAndUpdate(ref itemsInList, value);
        }

        private SampleCustomer displayedCustomerProfile;
        public SampleCustomer DisplayedCustomerProfile
        {
            get => displayedCustomerProfile;
            set => RaiseAndUpdate(ref displayedCustomerProfile, value);
        }

        /// <summary>
        /// Null until that many customers are kept; a fourth or later kept customer is still saved
        /// but not shown by these.
        /// </summary>
        public SampleCustomer FirstProfile => profiles.ElementAtOrDefault(0);
        public SampleCustomer SecondProfile => profiles.ElementAtOrDefault(1);
        public SampleCustomer ThirdProfile => profiles.ElementAtOrDefault(2);

        #endregion

        public override async Task<bool> IsComplete()
        {
            // Judged from the plan's stored analysis, not from the unsaved answers held in this
            // view model.
            return BusinessPlan.IsCustomerAnalysisComplete();
        }

        /// <summary>
        /// Starts from the stored analysis. Unset ranges (ages of -1, an income of 0) keep the
        /// defaults, and only named sample customers count as kept.
        /// </summary>
        public override async Task InitAsync()
        {
            var analysis = BusinessPlan.CustomerAnalysis;

            // E.g. stored ages of 25 and 40 pass and leave the slider end at 100, while stored
            // ages of -1 fail the first test.
            if (analysis.LowerAge >= 0 && analysis.UpperAge >= analysis.LowerAge)
            {
                UpperAgeMax = Math.Max(DEFAULT_AGE_MAX, analysis.UpperAge);
                LowerCustomerAge = analysis.LowerAge;
                UpperCustomerAge = analysis.UpperAge;
            }
            // The period is restored only together with the salary range, so an analysis with no
            // income keeps the yearly default.
            if (analysis.UpperSalary > 0)
            {
                UpperSalaryMax = Math.Max(DEFAULT_SALARY_MAX, analysis.UpperSalary);
                LowerCustomerSalary = analysis.LowerSalary;
                UpperCustomerSalary = analysis.UpperSalary;
                SalaryPeriod = analysis.Frequency;
            }

            // The gender and location splits are copied whatever their stored values, unlike the
            // ranges above.
            MalePercentage = (int)analysis.PercentMale;
            FemalePercentage = (int)analysis.PercentFemale;
            OtherPercentage = (int)analysis.PercentOtherGender;
            WalkingDistancePercentage = (int)analysis.PercentWalk;
            ShortRidePercentage = (int)analysis.PercentShortDrive;
            LongRidePercentage = (int)analysis.PercentLongDrive;
            OnlinePercentage = (int)analysis.PercentOnline;

            // Each list's items are ticked from the stored codes, and its "not important" item
            // from the matching flag.
            educations = selectable(LocalizationConstants.CustomerEducation(), analysis.Educations.Select(e => e.Code), analysis.IsEducationImportant);
            occupations = selectable(LocalizationConstants.CustomerEmploymentIndustry(), analysis.Occupations.Select(o => o.Code), analysis.IsOccupationImportant);
            interests = selectable(LocalizationConstants.CustomerHobbies(), analysis.Interests.Select(i => i.Code), analysis.IsInterestImportant);

            // The server keeps no period per sample customer; they all share the analysis's own.
            profiles = analysis.SampleCustomers.Where(p => !string.IsNullOrWhiteSpace(p.Name)).Select(p => new SampleCustomer(p) { SalaryPeriod = analysis.Frequency }).ToList();
            // The list was replaced, so the three profile bindings are told to read it again.
            raiseProfiles();

            // Shows the step at CurrentIndex with the restored values.
            LoadCurrentQuestion();
        }

        public override void LoadCurrentQuestion()
        {
            base.LoadCurrentQuestion();
            // Back is offered between the first step and the overview.
            IsBackButtonVisible = IsBackButtonEnabled = CurrentIndex > 0 && CurrentIndex < MaxIndex;
            // Reset on every step because step 7 hides it.
            IsNextButtonVisible = true;
            switch (CurrentIndex)
            {
                case 0:
                    Title = AppResources.CustomerAnalysisCustomerAgeTitle;
                    break;
                case 1:
                    Title = AppResources.CustomerAnalysisCustomerIncomeTitle;
                    break;
                case 2:
                    Title = AppResources.CustomerAnalysisCustomerEducationTitle;
                    // A copy of the step's list holding the same item objects, so the binding sees
                    // a new instance while ticks still change educations itself.
                    ItemsInList = new List<SelectableItem>(educations);
                    break;
                case 3:
                    Title = AppResources.CustomerAnalysisCustomerOccupationTitle;
                    ItemsInList = new List<SelectableItem>(occupations);
                    break;
                case 4:
                    Title = AppResources.CustomerAnalysisCustomerInterestsTitle;
                    ItemsInList = new List<SelectableItem>(interests);
                    break;
                case 5:
                    Title = AppResources.CustomerAnalysisCustomerGenderTitle;
                    break;
                case 6:
                    Title = AppResources.CustomerAnalysisCustomerLocationTitle;
                    break;
                case 7:
                    // A fresh set of sample customers for the answers given; the two buttons of
                    // the step decide, so Next is hidden.
                    Title = AppResources.CustomerAnalysisMessage;
                    IsNextButtonVisible = false;
                    // Any customers kept earlier are discarded, so returning to this step starts
                    // the count of three again.
                    profiles.Clear();
                    raiseProfiles();
                    GenerateCustomerProfiles();
                    break;
                case 8:
                    // The overview title is a single bold span in the app's green button color.
                    var title = new FormattedString();
                    title.Spans.Add(new Span { Text = AppResources.TextOverview, FontAttributes = FontAttributes.Bold, ForegroundColor = JalralioColors.GreenButton });
                    Title = title;
                    break;
            }
        }

        /// <summary>
        /// Steps 0, 1 and 7 need no check and always report success; ErrorMessage is non-empty only
        /// when Saved is false.
        /// </summary>
        public override async Task<(bool Saved, string ErrorMessage)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            switch (CurrentIndex)
            {
                case 2:
                    // Ticking only "not important" also passes, since it counts as a selected
                    // item.
                    if (!educations.Any(i => i.IsSelected))
                        return (false, AppResources.CustomerAnalysisSelectEducation);
                    break;
                case 3:
                    if (!occupations.Any(i => i.IsSelected))
                        return (false, AppResources.CustomerAnalysisSelectOccupation);
                    break;
                case 4:
                    if (!interests.Any(i => i.IsSelected))
                        return (false, AppResources.CustomerAnalysisSelectHobby);
                    break;
                case 5:
                    // E.g. 40 + 50 + 5 = 95 fails with 5 left to allocate.
                    return checkAllocation(MalePercentage + FemalePercentage + OtherPercentage);
                case 6:
                    return checkAllocation(WalkingDistancePercentage + ShortRidePercentage + LongRidePercentage + OnlinePercentage);
                case 8:
                    // Only the overview step writes anything into the plan; earlier steps keep
                    // their answers in this view model.
                    saveAnalysis();
                    break;
            }
            return (true, string.Empty);
        }

        /// <summary>
        /// Toggling "not important" clears the other options of the step, and toggling any other
        /// option clears "not important".
        /// </summary>
        public void UpdateItemInList(SelectableItem newItem)
        {
            // Unticking an option needs no other change; only the list is reassigned below.
            if (newItem.IsSelected)
            {
                bool notImportant = newItem.Code == CodeResources.ItemNotImportant;
                // newItem must be one of ItemsInList's own objects, since it is left out of the
                // clearing by reference.
                foreach (var item in ItemsInList.Where(i => i != newItem && (notImportant || i.Code == CodeResources.ItemNotImportant)))
                    item.IsSelected = false;
            }
            ItemsInList = new List<SelectableItem>(ItemsInList);
        }

        /// <summary>
        /// Shows a new sample customer drawn from the answers: an age and an income inside the
        /// ranges, one of the chosen education levels, occupations and interests ("not important"
        /// leaves it out), and a location picked in proportion to the location split.
        /// </summary>
        public void GenerateCustomerProfiles()
        {
            // Random.Next excludes its upper bound, so UpperCustomerAge + 1 lets the top age be
            // drawn, e.g. 18 to 65 gives one of 48 ages; Next throws if the lower age exceeds the
            // upper. The income is drawn uniformly between the two salaries.
            DisplayedCustomerProfile = new SampleCustomer
            {
                Age = random.Next(LowerCustomerAge, UpperCustomerAge + 1),
                // Rounded to hundreds, e.g. 23456.7 becomes 23500.
                SalaryValue = Math.Round((LowerCustomerSalary + random.NextDouble() * (UpperCustomerSalary - LowerCustomerSalary)) / 100) * 100,
                SalaryPeriod = SalaryPeriod,
                EducationCode = randomCode(educations),
                OccupationCode = randomCode(occupations),
                HobbiesCode = randomCode(interests),
                LivingDistanceCode = randomLocation()
            };
        }

        public void SaveCustomerProfile(string name)
        {
            // Names and keeps the customer shown now; it must have been generated first, and the
            // same object is kept, not a copy.
            DisplayedCustomerProfile.Name = name;
            profiles.Add(DisplayedCustomerProfile);
            raiseProfiles();
        }

        public bool HasEnoughSampleProfiles()
        {
            // Compares with at least, so it stays true if more than three customers are named.
            return profiles.Count >= NUM_SAMPLE_PROFILES;
        }

        private void saveAnalysis()
        {
            // Writes into the plan's existing analysis object: the three code lists and the sample
            // customers are replaced wholesale, while the other fields are overwritten one by one.
            var analysis = BusinessPlan.CustomerAnalysis;

            analysis.LowerAge = LowerCustomerAge;
            analysis.UpperAge = UpperCustomerAge;
            analysis.LowerSalary = LowerCustomerSalary;
            analysis.UpperSalary = UpperCustomerSalary;
            analysis.Frequency = SalaryPeriod;

            analysis.PercentMale = MalePercentage;
            analysis.PercentFemale = FemalePercentage;
            analysis.PercentOtherGender = OtherPercentage;
            analysis.PercentWalk = WalkingDistancePercentage;
            analysis.PercentShortDrive = ShortRidePercentage;
            analysis.PercentLongDrive = LongRidePercentage;
            analysis.PercentOnline = OnlinePercentage;

            // The Is*Important flags are sent as the "*_not_important" keys.
            analysis.IsEducationImportant = isNotImportant(educations);
            analysis.IsOccupationImportant = isNotImportant(occupations);
            analysis.IsInterestImportant = isNotImportant(interests);
            // Only real options become rows, each marked as selected; "not important" is carried
            // by the flags above instead.
            analysis.Educations = chosen(educations).Select(i => new CustomerEducation { Code = i.Code, EducationLiteralUs = i.DisplayValue, SelectedAsCustomerEducation = true }).ToList();
            analysis.Occupations = chosen(occupations).Select(i => new CustomerOccupation { Code = i.Code, OccupationLiteralUs = i.DisplayValue, SelectedAsCustomerOccupation = true }).ToList();
            analysis.Interests = chosen(interests).Select(i => new CustomerInterest { Code = i.Code, InterestLiteralUs = i.DisplayValue, SelectedAsCustomerInterest = true }).ToList();

            // Every kept customer is stored with its own period, mapped onto CustomerProfile's
            // fields, with OccupationCode becoming ProfessionCode and HobbiesCode becoming
            // InterestCode.
            analysis.SampleCustomers = profiles.Select(p => new CustomerProfile
            {
                Name = p.Name,
                Age = p.Age,
                EducationCode = p.EducationCode,
                ProfessionCode = p.OccupationCode,
                InterestCode = p.HobbiesCode,
                LocationCode = p.LivingDistanceCode,
                Income = p.SalaryValue,
                IncomeFrequency = p.SalaryPeriod
            }).ToList();

            // Queues the section so the changed analysis is uploaded; the plan itself was already
            // changed in memory above.
            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.CustomerAnalysis, true);
        }

        /// <summary>
        /// A split must add up to exactly 100; otherwise the message says how much is left to
        /// allocate or to remove.
        /// </summary>
        private static (bool, string) checkAllocation(int allocated)
        {
            // E.g. 90 asks for 10 more and 110 asks to remove 10; the [value] placeholder in each
            // localized text takes the difference.
            if (allocated < 100)
                return (false, AppResources.TextPercentsMoreToAllocate.Replace("[value]", $"{100 - allocated}"));
            if (allocated > 100)
                return (false, AppResources.TextRemovePercents.Replace("[value]", $"{allocated - 100}"));
            return (true, string.Empty);
        }

        /// <summary>
        /// Ticks the given items in place and returns that same list: an item is ticked when its
        /// code is among the stored ones, or, for the "not important" item, when the flag is set.
        /// </summary>
        private static List<SelectableItem> selectable(List<SelectableItem> items, IEnumerable<string> storedCodes, bool notImportant)
        {
            var codes = storedCodes.ToList();
            foreach (var item in items)
                item.IsSelected = item.Code == CodeResources.ItemNotImportant ? notImportant : codes.Contains(item.Code);
            return items;
        }

        /// <summary>
        /// The real options that are ticked, leaving out "not important"; used both for saving and
        /// for drawing sample customers.
        /// </summary>
        private static IEnumerable<SelectableItem> chosen(List<SelectableItem> items)
        {
            return items.Where(i => i.IsSelected && i.Code != CodeResources.ItemNotImportant);
        }

        private static bool isNotImportant(List<SelectableItem> items)
        {
            return items.Any(i => i.IsSelected && i.Code == CodeResources.ItemNotImportant);
        }

        /// <summary>
        /// Picks one ticked option uniformly; with only "not important" ticked there is none, and
        /// the customer gets an empty code.
        /// </summary>
        private static string randomCode(List<SelectableItem> items)
        {
            var codes = chosen(items).Select(i => i.Code).ToList();
            return codes.Count == 0 ? string.Empty : codes[random.Next(codes.Count)];
        }

        /// <summary>
        /// Draws 0 to 99 and walks the split in order. E.g. with walk 30, short 20 and long 10, a
        /// draw of 45 leaves 15 after walking, then -5 after the short ride, giving the short-drive
        /// code. Anything past the first three shares falls to online, so a split summing to 100
        /// gives online exactly its own share.
        /// </summary>
        private string randomLocation()
        {
            int draw = random.Next(100);
            if ((draw -= WalkingDistancePercentage) < 0)
                return LocalizationConstants.CustomerLocationWalk.Code;
            if ((draw -= ShortRidePercentage) < 0)
                return LocalizationConstants.CustomerLocationShortDrive.Code;
            if ((draw -= LongRidePercentage) < 0)
                return LocalizationConstants.CustomerLocationLongDrive.Code;
            return LocalizationConstants.CustomerLocationOnline.Code;
        }

        /// <summary>
        /// FirstProfile to ThirdProfile are computed from the list, so each change to it must be
        /// announced here.
        /// </summary>
        private void raiseProfiles()
        {
            OnPropertyChanged(nameof(FirstProfile));
            OnPropertyChanged(nameof(SecondProfile));
            OnPropertyChanged(nameof(ThirdProfile));
        }
    }
}
