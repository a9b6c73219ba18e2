/*
 * Static helpers that map a FinanceType to its list of code/name pairs and use those pairs to set
 * display names on stored finance items. Localize calls GetAllNames without throwing, so an
 * unknown type leaves the list as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalralio.Common;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;

namespace EvteVan
{
    public class BaseFinanceUtils
    {
        /// <summary>
        /// Each pair maps a code to a display name. BusinessIncome builds its pairs from the
        /// current business plan's products, code to product name, instead of a fixed localized
        /// list. An unmatched type throws when throwException is true and otherwise yields an empty
        /// array.
        /// </summary>
        public static KeyValuePair<string, string>[] GetAllNames(FinanceType FinanceType, bool throwException)
        {
            switch (FinanceType)
            {
                case EvteVan.FinanceType.PersonalBudget:
                    return LocalizationConstants.GetAllPersonalCostPairs();
                case EvteVan.FinanceType.PersonalIncome:
                    return LocalizationConstants.GetAllPersonalIncomesPairs();
                case EvteVan.FinanceType.PersonalAssets:
                    return LocalizationConstants.GetAllPersonalAssetPairs();
                case EvteVan.FinanceType.PersonalDebts:
                    return LocalizationConstants.GetAllPersonalDebtPairs();
                case EvteVan.FinanceType.BusinessBudget:
                    return LocalizationConstants.GetAllBusinessCostPairs();
                case EvteVan.FinanceType.BusinessAssets:
                    return LocalizationConstants.GetAllBusinessAssetPairs();
                case EvteVan.FinanceType.BusinessDebts:
                    return LocalizationConstants.GetAllBusinessDebtPairs();
                case EvteVan.FinanceType.BusinessIncome:
                    return BusinessPlanService.Instance.BusinessPlan.Products.Select(i => new KeyValuePair<string, string>(i.Code, i.Name)).ToArray();
            }

            if (throwException)
            {
                throw new Exception($"Unknown Finance Type: {(int)FinanceType} - {FinanceType.ToString()}");
            }

            return new KeyValuePair<string, string>[0];
        }

        /// <summary>
        /// Edits the items in place and returns the same list. For each item, the pair whose Key
        /// equals its Code supplies Literal. When no pair matches, FirstOrDefault yields a default
        /// pair whose Value is null, so that item keeps its Literal. Example: pairs {("A1","Rent")}
        /// turn an item with Code A1 into Literal Rent and leave an item with Code B2 alone.
        /// </summary>
        public static List<T> Localize<T>(FinanceType type, List<T> list) where T : BaseFinance
        {
            var items = BaseFinanceUtils.GetAllNames(type, false);
            if (items.Count() == 0)
            {
                return list;
            }

            foreach (var item in list)
            {
                var name = items.FirstOrDefault(x => x.Key == item.Code).Value;
                if (name != null)
                    item.Literal = name;
            }
            
            return list;
        }
    }

}
