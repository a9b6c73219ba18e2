using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EvteVan.Helpers;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;

namespace EvteVan
{
    /// <summary>
    /// This class contains ad-hoc methods for working with a business plan.
    /// </summary>
  public static class BusinessPlanExtensions
    {
        /// <summary>
        /// Helper for database access that provides all activities
        /// </summary>
        /// <value>The activities.</value>
        public static List<Activities> Activities { get { return LocalDbHelper.Instance.GetAllActivitiesAsync().GetAwaiter().GetResult(); } }

        /// <summary>
        /// Determines if the vision, mission and values section of the specified bp is complete.
        /// </summary>
        /// <returns><c>true</c> if the vision, mission and values section is complete; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static async Task<bool> IsVisionMissionValuesComplete(this BusinessPlan bp)
        {
            bool isCompanyInfoComplete = bp.IsCompanyInfoComplete();
            bool isPersonalValuesSectionComplete = bp.IsPersonalValuesSectionComplete();
            bool isVisionComplete = bp.IsVisionComplete();
            bool isMissionComplete = bp.IsMissionComplete();
            bool isSharedValuesComplete = IsSharedValuesComplete(bp);
            // Every synchronous check runs before this await, and the activity lookup always runs,
            // even when an earlier check has already failed.
            bool hasViewedVisionMissionValuesOverview = await HasViewedVisionMissionValuesOverview(bp);
            // All six conditions must hold. The overview must have been viewed, and company info,
            // personal values, vision, mission and at least one shared value must all be present.
            return hasViewedVisionMissionValuesOverview &&
                    isCompanyInfoComplete &&
                    isPersonalValuesSectionComplete &&
                    isVisionComplete &&
                    isMissionComplete &&
                    isSharedValuesComplete;
        }

        /// <summary>
        /// Determines if this instance is shared values complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is shared values complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static bool IsSharedValuesComplete(this BusinessPlan bp)
        {
            // One shared value is enough. An empty list means the section is incomplete.
            if (bp.SharedValues.Count > 0)
                return true;
            return false;
        }

        public static Task<bool> HasViewedVisionMissionValuesOverview(this BusinessPlan bp)
        {
            // This depends only on the local activity records, so the result is the same for every
            // business plan.
            return BusinessPlanExtensions.IsSectionInActivityRecords(BpSection.VisionMissionValOverview);
        }

        /// <summary>
        /// Gets a value indicating whether this Personal Budget Section is complete
        /// </summary>
        /// <returns><c>true</c> if this instance is value complete; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static async Task<bool> IsPersonalFinanceSectionComplete(this BusinessPlan bp)
        {
            bool personalCostsComplete = IsPersonalCostsComplete(bp);
            bool personalIncomeComplete = IsPersonalIncomeComplete(bp);
            // Both activity lookups are awaited one after the other, and each result is combined
            // with the four list checks. Any false result makes the section incomplete.
            bool hasViewedPersonalBalanceSheet = await HasViewedPersonalIncomeStatement(bp);
            bool personalAssetsComplete = IsPersonalAssetsComplete(bp);
            bool personalDebtComplete = IsPersonalDebtComplete(bp);
            bool hasViewedPersonalIncomeStatement = await HasViewedPersonalBalanceSheet(bp);
            // The section needs at least one cost, income, asset and debt, and both summary
            // screens must have been viewed.
            return personalCostsComplete &&
                   personalIncomeComplete &&
                   hasViewedPersonalIncomeStatement &&
                   personalAssetsComplete &&
                   personalDebtComplete &&
                   hasViewedPersonalBalanceSheet;
        }

        /// <summary>
        /// Determines if this instance is personal costs complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is personal costs complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static bool IsPersonalCostsComplete(this BusinessPlan bp)
        {
            // One cost is enough. An empty list means the section is incomplete.
            if (bp.PersonalCosts.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Determines if this instance is personal income complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is personal income complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static bool IsPersonalIncomeComplete(this BusinessPlan bp)
        {
            // One income is enough. An empty list means the section is incomplete.
            if (bp.PersonalIncomes.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Determines if we have viewed the personal income statement.
        /// </summary>
        /// <returns><c>true</c> if this instance is personal income statement complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static Task<bool> HasViewedPersonalIncomeStatement(this BusinessPlan bp)
        {
            // This checks for a recorded BI_ViewBalanceSheet activity and does not look at the
            // plan.
            return BusinessPlanExtensions.IsSectionInActivityRecords(BpSection.BI_ViewBalanceSheet);
        }

        /// <summary>
        /// Determines if this instance is personal assets complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is personal assets complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static bool IsPersonalAssetsComplete(this BusinessPlan bp)
        {
            // One asset is enough. An empty list means the section is incomplete.
            if (bp.PersonalAssets.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Determines if this instance is personal debt complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is personal debt complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static bool IsPersonalDebtComplete(this BusinessPlan bp)
        {
            // One debt is enough. An empty list means the section is incomplete.
            if (bp.PersonalDebts.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Determines if we have viewed personal bal sheet summary
        /// </summary>
        /// <returns><c>true</c> if this instance is personal bal sheet summary summary complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static Task<bool> HasViewedPersonalBalanceSheet(this BusinessPlan bp)
        {
            // This checks for a recorded PFC_ViewFinanceSummary activity and does not look at the
            // plan.
            return BusinessPlanExtensions.IsSectionInActivityRecords(BpSection.PFC_ViewFinanceSummary);
        }

        /// <summary>
        ///Deletes an item from the personal budget.
        /// </summary>
        /// <param name="bp">Bp.</param>
        /// <param name="modelToDelete">Finance.</param>
        public static bool DeleteFinance (this BusinessPlan bp, FinanceModel modelToDelete)
        {
            // Each finance type is matched by Code against its own list only, so an income and a
            // cost that share a Code never affect each other.
            switch (modelToDelete.TypeOfFinance)
            {
                case FinanceType.PersonalBudget:
                    // If no cost has a matching Code, FirstOrDefault gives null and Remove then
                    // finds nothing, so the method returns false and the list is unchanged. When
                    // several costs share a Code, only the first one is removed.
                    Cost costToRemove = bp.PersonalCosts.FirstOrDefault(cost => cost.Code == modelToDelete.Code);
                    return bp.PersonalCosts.Remove(costToRemove);

                case FinanceType.PersonalIncome:
                    Income incomeToRemove = bp.PersonalIncomes.FirstOrDefault(cost => cost.Code == modelToDelete.Code);
                    return bp.PersonalIncomes.Remove(incomeToRemove);

                case FinanceType.PersonalDebts:
                    Debt debtToRemove = bp.PersonalDebts.FirstOrDefault(debt => debt.Code == modelToDelete.Code);
                    return bp.PersonalDebts.Remove(debtToRemove);

                case FinanceType.PersonalAssets:
                    Asset assetToRemove = bp.PersonalAssets.FirstOrDefault(asset => asset.Code == modelToDelete.Code);
                    return bp.PersonalAssets.Remove(assetToRemove);
            }
            // Finance types with no case above are not removed from anything and always return
            // false.
            return false;
        }

        /// <summary>
        /// Determines if this instance has completed competitors focus.
        /// </summary>
        /// <returns><c>true</c> if this instance has completed competitors focus the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static bool HasCompletedCompetitorsFocus(this BusinessPlan bp)
        {
            // The section needs exactly three competitors, so two or four competitors both count
            // as incomplete, and an empty list returns false before any index is read.
            if (bp.CompetitiveAnalysis.Competitors.Count != 3)
                return false;
            
            // i.e. If any of the foci are blank, the section is not complete.
            bp.CompetitiveAnalysis.Competitors[0].LoadFocusCodes();
            // LoadFocusCodes is called on every competitor before any FocusCodes count is read,
            // because the check below relies on the codes having been loaded first.
            bp.CompetitiveAnalysis.Competitors[1].LoadFocusCodes();
            bp.CompetitiveAnalysis.Competitors[2].LoadFocusCodes();
            // Each of the three competitors needs at least one focus code. A single competitor
            // with none makes the whole section incomplete.
            return (bp.CompetitiveAnalysis.Competitors[0].FocusCodes.Count > 0 &&
                    bp.CompetitiveAnalysis.Competitors[1].FocusCodes.Count > 0 &&
                    bp.CompetitiveAnalysis.Competitors[2].FocusCodes.Count > 0);
        }

        /// <summary>
        /// Have users viewed the items on the overview screen. Required for Unique value prop to be complete
        /// </summary>
        /// <returns><c>true</c> if this instance has viewed unique value prop the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static Task<bool> HasViewedUniqueValueProp(this BusinessPlan bp)
        {
            // This checks for a recorded UniqueValueProb activity, which is required before the
            // unique value proposition counts as complete.
            return BusinessPlanExtensions.IsSectionInActivityRecords(BpSection.UniqueValueProb);
        }

        /// <summary>
        /// Determines if the strengths and weaknesses section is complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is strengths and weaknesses complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static Task<bool> IsStrengthsAndWeaknessesComplete(this BusinessPlan bp)
        {
            // Completion here rests only on the SnWOverview activity having been recorded, and no
            // strengths or weaknesses data is inspected.
            return BusinessPlanExtensions.IsSectionInActivityRecords(BpSection.SnWOverview);
        }

        /// <summary>
        /// Determines if this instance is business costs complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is business costs complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static bool IsBusinessCostsComplete(this BusinessPlan bp)
        {
            // One company cost is enough. An empty list means the section is incomplete.
            if (bp.CompanyCosts.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Determines if this instance is business income complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is business income complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static bool IsBusinessIncomeComplete(this BusinessPlan bp)
        {
            // A product counts only if it is flagged as a profitable item. Products that exist but
            // are not selected leave the income section incomplete.
            var selectedProducts = bp.Products.FindAll(p => p.SelectedAsProfitableItem);
            if (selectedProducts.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Determines if this instance is business income statement complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is business income statement complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static Task<bool> HasViewedBusinessIncomeStatement(this BusinessPlan bp)
        {
            // This checks for a recorded BI_ConfirmIncomeStatement activity and does not look at
            // the plan.
            return IsSectionInActivityRecords(BpSection.BI_ConfirmIncomeStatement);
        }

        /// <summary>
        /// Determines if this instance is business assets complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is business assets complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static bool IsBusinessAssetsComplete(this BusinessPlan bp)
        {
            // One company asset is enough. An empty list means the section is incomplete.
            if (bp.CompanyAssets.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Determines if this instance is business debt complete the specified bp.
        /// </summary>
        /// <returns><c>true</c> if this instance is business debt complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static bool IsBusinessDebtsComplete(this BusinessPlan bp)
        {
            // One company debt is enough. An empty list means the section is incomplete.
            if (bp.CompanyDebts.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Determines if we have viewed business bal sheet summary
        /// </summary>
        /// <returns><c>true</c> if this instance is business bal sheet summary complete the specified bp; otherwise, <c>false</c>.</returns>
        /// <param name="bp">Bp.</param>
        public static Task<bool> HasViewedBusinessBalanceSheet(this BusinessPlan bp)
        {
            // This checks for a recorded CC_ViewFinanceSummary activity and does not look at the
            // plan.
            return IsSectionInActivityRecords(BpSection.CC_ViewFinanceSummary);
        }

        /// <summary>
        /// Determines if Bp Section on ActivityType Table exists.
        /// </summary>
        /// <returns><c>true</c> if this instance is on ActivityType Table; otherwise, <c>false</c>.</returns>
        /// <param name="bpSection">Bp section.</param>
        private static async Task<bool> IsSectionInActivityRecords(BpSection bpSection)
        {
            // A section counts as viewed once any activity record of this type exists locally. The
            // number of views and the plan they were recorded for are not taken into account.
            var doesActivityTypeExist = await LocalDbHelper.Instance.DoesActivityTypeExist(bpSection);
            return doesActivityTypeExist;
        }
	}
}
