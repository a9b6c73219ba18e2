/*
 * Collects string keys that each equal their own field name, grouped into blocks for login,
 * generic titles and buttons, ranking, list views, finance editing, business name and vision
 * fields, and the CustAnalysis controls. Because each value matches its name, any code using this
 * class can refer to the same key through one field instead of retyping the text.
 */
namespace Jalralio.Common
{
    /// <summary>
    /// The fields are public static but neither const nor readonly, so any code can reassign one at
    /// run time and every later reader sees the new text. They also cannot appear in switch case
    /// labels or attribute arguments, which require constants.
    /// </summary>
    public static class TestingHelper
    {
        /// <summary>
        /// When renaming a field, change its string as well. Nothing here ties the value to the
        /// name, so the two can drift apart silently.
        /// </summary>
        public static string BusinessPlanRow = "BusinessPlanRow";

        public static string UsernameEntry = "UsernameEntry";

        public static string PasswordEntry = "PasswordEntry";

        public static string LoginButton = "LoginButton";

        public static string Title = "Title";
        public static string CardTitle = "CardTitle";
        public static string SingleEditor = "SingleEditor";
        public static string SaveButton = "SaveButton";
        public static string CancelButton = "CancelButton";
        public static string NextButton = "NextButton";
        public static string BackButton = "BackButton";
        public static string Dot = "Dot";

        /// <summary>
        /// The ranking trio pairs one label key with a left key and a right key.
        /// </summary>
        public static string RankingLabel = "RankingLabel";
        public static string RankingLeft = "RankingLeft";
        public static string RankingRight = "RankingRight";

        public static string SelectListView = "SelectListView";

        public static string SortableListView = "SortableListView";
        public static string NeedMoreWarning = "NeedMoreWarning";
        public static string AddFinanceButton = "AddFinanceButton";

        public static string StartWizardButton = "StartWizardButton";

        /// <summary>
        /// Finance keys: a segment key, a value entry key and a title label key for editing, then
        /// one toggle key for each of income, costs, assets and debts.
        /// </summary>
        public static string VariableFinanceSegment = "VariableFinanceSegment";
        public static string EditFinanceValueEntry = "EditFinanceValueEntry";
        public static string EditFinanceTitleLabel = "EditFinanceTitleLabel";
        public static string IncomeLineToggleButton = "IncomeLineToggleButton";
        public static string CostsLineToggleButton = "CostsLineToggleButton";
        public static string AssetsToggleButton = "AssetsToggleButton";
        public static string DebtsToggleButton = "DebtsToggleButton";

        public static string BusinessName = "BusinessName";
        public static string BusinessDesc = "BusinessDesc";


        /// <summary>
        /// Three Vision entry keys, followed by label keys for the vision, the mission and the
        /// shared values.
        /// </summary>
        public static string VisionStandForEntry = "VisionStandForEntry";
        public static string VisionCustomerLivesEntry = "VisionCustomerLivesEntry";
        public static string VisionWorldImpactEntry = "VisionWorldImpactEntry";

        public static string VisionLabel = "VisionLabel";
        public static string MissionLabel = "MissionLabel";
        public static string SharedValuesLabel = "SharedValuesLabel";

        public static string MarketAnalysisListView = "MarketAnalysisListView";

        /// <summary>
        /// Age range keys: a lower drag key, an upper drag key and a custom-range button key. The
        /// salary block below repeats this shape and adds a period segment key.
        /// </summary>
        public static string CustAnalysisLowerAgeDrag = "CustAnalysisLowerAgeDrag";
        public static string CustAnalysisUpperAgeDrag = "CustAnalysisUpperAgeDrag";
        public static string CustAnalysisCustomAgeRangeButton = "CustAnalysisCustomAgeRangeButton";

        /// <summary>
        /// Male, Female and Other each get the same triple of Add, Minus and Display keys, and the
        /// Walking, ShortRide and LongRide blocks follow the same pattern, so the three keys of
        /// each option differ only in the option word.
        /// </summary>
        public static string CustAnalysisMaleAddButton = "CustAnalysisMaleAddButton";
        public static string CustAnalysisMaleMinusButton = "CustAnalysisMaleMinusButton";
        public static string CustAnalysisMaleDisplayLabel = "CustAnalysisMaleDisplayLabel";

        public static string CustAnalysisFemaleAddButton = "CustAnalysisFemaleAddButton";
        public static string CustAnalysisFemaleMinusButton = "CustAnalysisFemaleMinusButton";
        public static string CustAnalysisFemaleDisplayLabel = "CustAnalysisFemaleDisplayLabel";

        public static string CustAnalysisOtherAddButton = "CustAnalysisOtherAddButton";
        public static string CustAnalysisOtherMinusButton = "CustAnalysisOtherMinusButton";
        public static string CustAnalysisOtherDisplayLabel = "CustAnalysisOtherDisplayLabel";

        public static string CustAnalysisSalaryPeriodSegment = "CustAnalysisSalaryPeriodSegment";
        public static string CustAnalysisLowerSalaryDrag = "CustAnalysisLowerSalaryDrag";
        public static string CustAnalysisUpperSalaryDrag = "CustAnalysisUpperSalaryDrag";
        public static string CustAnalysisCustomSalaryRangeButton = "CustAnalysisCustomSalaryRangeButton";

        public static string CustAnalysisListView = "CustAnalysisListView";

        public static string CustAnalysisWalkingAddButton = "CustAnalysisWalkingAddButton";
        public static string CustAnalysisWalkingMinusButton = "CustAnalysisWalkingMinusButton";
        public static string CustAnalysisWalkingDisplayLabel = "CustAnalysisWalkingDisplayLabel";

        public static string CustAnalysisShortRideAddButton = "CustAnalysisShortRideAddButton";
        public static string CustAnalysisShortRideMinusButton = "CustAnalysisShortRideMinusButton";
        public static string CustAnalysisShortRideDisplayLabel = "CustAnalysisShortRideDisplayLabel";

        public static string CustAnalysisLongRideAddButton = "CustAnalysisLongRideAddButton";
        public static string CustAnalysisLongRideMinusButton = "CustAnalysisLongRideMinusButton";
        public static string CustAnalysisLongRideDisplayLabel = "CustAnalysisLongRideDisplayLabel";

        public static string CustAnalysisCustPrefListView = "CustAnalysisCustPrefListView";

        /// <summary>
        /// Three numbered competitor entry keys, One to Three, close the CustAnalysis block.
        /// </summary>
        public static string CustAnalysisCompetitorOneEntry = "CustAnalysisCompetitorOneEntry";
        public static string CustAnalysisCompetitorTwoEntry = "CustAnalysisCompetitorTwoEntry";
        public static string CustAnalysisCompetitorThreeEntry = "CustAnalysisCompetitorThreeEntry";
    }
}
