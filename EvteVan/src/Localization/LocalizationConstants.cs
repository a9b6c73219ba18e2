/*
 * Supplies the app's fixed option sets. Each set pairs code strings from CodeResources or
 * BaseResources with display text from AppResources, and comes back as a KeyValuePair array, a
 * List<SelectableItem> or a ResetableObservableCollection<SelectableItem>. Each method stands
 * alone and reads its resources when it runs. The methods link in three ways: parallel Names and
 * Pairs methods share index order, industry codes from MarketAnalysisIndustryValues pick a branch
 * in GetSegmentValuesFromIndustry, and FindLabelByCode scans CustomerPreferencesAllOptions to turn
 * a stored code back into text. The only shared state is a set of static location fields, filled
 * in declaration order when the type is first used.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvteVan.Localization
{
    /// <summary>
    /// Static option catalogue. Every list or array is built new on each call, so callers may sort,
    /// filter or change what they get back. Only the four shared location items below are single
    /// instances.
    /// </summary>
    public class LocalizationConstants
    {
        /// <summary>
        /// These are const, so their text is compiled into any calling assembly. If a value
        /// changes, assemblies that use it must be rebuilt.
        /// </summary>
        public const string PLACEHOLDER_COMPANY_NAME = "[company name]";
        /// <summary>
        /// No method in this class reads any of the three placeholder constants, so their values
        /// matter only where other code references them. Each is a literal bracketed string, not a
        /// resource lookup. Unlike every label returned by the methods below, they show the same
        /// text whatever language AppResources currently serves. Matching these markers with
        /// ordinary string equality is case-sensitive and ordinal, so the brackets and spacing must
        /// match exactly.
        /// </summary>
        public const string PLACEHOLDER_OF_YOUR_COMPANY_NAME = "[of your business]";
        /// <summary>
        /// Like the two constants above, this is a literal, so changing it means rebuilding any
        /// assembly that compiled the old text in.
        /// </summary>
        public const string PLACEHOLDER_PROVIDER = "[provider]";

        /// <summary>
        /// Labels only, in the same order as GetAllPersonalCostPairs. Index i here is the label of
        /// pair i, so both methods must be changed together.
        /// </summary>
        public static string[] GetAllPersonalCostsNames()
        {
            // The array has seventeen labels, at indexes 0 to 16. Element 4, for example, is
            // AppResources.PersonalCosts4, the same text as GetAllPersonalCostPairs()[4].Value. A
            // caller can show names from this array and store the Key found at the same index in
            // the pairs array. Each label is read from AppResources at the moment the array is
            // built, so two calls can return different text if AppResources returns different text
            // between them.
            return new string[]
            {
                AppResources.PersonalCosts0,
                AppResources.PersonalCosts1,
                AppResources.PersonalCosts2,
                AppResources.PersonalCosts3,
                AppResources.PersonalCosts4,
                AppResources.PersonalCosts5,
                AppResources.PersonalCosts6,
                AppResources.PersonalCosts7,
                AppResources.PersonalCosts8,
                AppResources.PersonalCosts9,
                AppResources.PersonalCosts10,
                AppResources.PersonalCosts11,
                AppResources.PersonalCosts12,
                AppResources.PersonalCosts13,
                AppResources.PersonalCosts14,
                AppResources.PersonalCosts15,
                AppResources.PersonalCosts16
            };
        }

        /// <summary>
        /// Each pair is a stored code and its translated label. Code i goes with label i, so a new
        /// entry needs both a code resource and a label resource with the same suffix.
        /// </summary>
        public static KeyValuePair<string, string>[] GetAllPersonalCostPairs()
        {
            // A new array is made on each call, and the labels are read from resources at call
            // time rather than cached here.
            return new KeyValuePair<string, string>[]
            {
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes0, AppResources.PersonalCosts0),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes1, AppResources.PersonalCosts1),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes2, AppResources.PersonalCosts2),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes3, AppResources.PersonalCosts3),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes4, AppResources.PersonalCosts4),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes5, AppResources.PersonalCosts5),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes6, AppResources.PersonalCosts6),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes7, AppResources.PersonalCosts7),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes8, AppResources.PersonalCosts8),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes9, AppResources.PersonalCosts9),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes10, AppResources.PersonalCosts10),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes11, AppResources.PersonalCosts11),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes12, AppResources.PersonalCosts12),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes13, AppResources.PersonalCosts13),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes14, AppResources.PersonalCosts14),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes15, AppResources.PersonalCosts15),
                 new KeyValuePair<string, string>(CodeResources.PersonalCostCodes16, AppResources.PersonalCosts16)
            };
        }

        /// <summary>
        /// Same order as GetAllPersonalIncomesPairs, with seven entries numbered 0 to 6.
        /// </summary>
        public static string[] GetAllPersonalIncomesNames()
        {
            // The array has seven labels. Index 6 is the last valid one; reading index 7 throws
            // IndexOutOfRangeException because the array is created with exactly seven elements.
            // There is no business income list to pair it with, unlike costs, assets and debts,
            // which each have a personal and a business method.
            return new string[]
            {
                AppResources.PersonalIncomes0,
                AppResources.PersonalIncomes1,
                AppResources.PersonalIncomes2,
                AppResources.PersonalIncomes3,
                AppResources.PersonalIncomes4,
                AppResources.PersonalIncomes5,
                AppResources.PersonalIncomes6
            };
        }

        /// <summary>
        /// Code and label pairs for personal income. The suffixes must match the label list above.
        /// </summary>
        public static KeyValuePair<string, string>[] GetAllPersonalIncomesPairs()
        {
            // In each pair, the Key is the code to store and the Value is the label to show. The
            // array is ordered by resource suffix, not by the string value of the code. To turn a
            // stored code back into a label, a caller must search by Key. The Key at index 2 is
            // whatever string CodeResources.PersonalIncomeCodes2 holds, and nothing here sorts or
            // checks it.
            return new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>(CodeResources.PersonalIncomeCodes0, AppResources.PersonalIncomes0),
                new KeyValuePair<string, string>(CodeResources.PersonalIncomeCodes1, AppResources.PersonalIncomes1),
                new KeyValuePair<string, string>(CodeResources.PersonalIncomeCodes2, AppResources.PersonalIncomes2),
                new KeyValuePair<string, string>(CodeResources.PersonalIncomeCodes3, AppResources.PersonalIncomes3),
                new KeyValuePair<string, string>(CodeResources.PersonalIncomeCodes4, AppResources.PersonalIncomes4),
                new KeyValuePair<string, string>(CodeResources.PersonalIncomeCodes5, AppResources.PersonalIncomes5),
                new KeyValuePair<string, string>(CodeResources.PersonalIncomeCodes6, AppResources.PersonalIncomes6)
            };
        }

        /// <summary>
        /// Same order as GetAllPersonalAssetPairs, with eleven entries numbered 0 to 10.
        /// </summary>
        public static string[] GetAllPersonalAssetNames()
        {
            // The array has eleven labels, indexes 0 to 10. The count and order match
            // GetAllBusinessAssetNames, but the text comes from the PersonalAssets resources. The
            // two lists are separate and can differ in wording even where the index is the same.
            return new string[]
            {
                AppResources.PersonalAssets0,
                AppResources.PersonalAssets1,
                AppResources.PersonalAssets2,
                AppResources.PersonalAssets3,
                AppResources.PersonalAssets4,
                AppResources.PersonalAssets5,
                AppResources.PersonalAssets6,
                AppResources.PersonalAssets7,
                AppResources.PersonalAssets8,
                AppResources.PersonalAssets9,
                AppResources.PersonalAssets10
            };
        }

        /// <summary>
        /// Code and label pairs for personal assets, in suffix order 0 to 10.
        /// </summary>
        public static KeyValuePair<string, string>[] GetAllPersonalAssetPairs()
        {
            // The keys come from the PersonalAssetCodes resources, without the s that the business
            // asset code resources carry. Index 10 pairs PersonalAssetCodes10 with
            // PersonalAssets10, which is also element 10 of GetAllPersonalAssetNames. A new asset
            // added at the end would be index 11 in both methods.
            return new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes0, AppResources.PersonalAssets0),
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes1, AppResources.PersonalAssets1),
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes2, AppResources.PersonalAssets2),
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes3, AppResources.PersonalAssets3),
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes4, AppResources.PersonalAssets4),
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes5, AppResources.PersonalAssets5),
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes6, AppResources.PersonalAssets6),
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes7, AppResources.PersonalAssets7),
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes8, AppResources.PersonalAssets8),
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes9, AppResources.PersonalAssets9),
                new KeyValuePair<string, string>(CodeResources.PersonalAssetCodes10, AppResources.PersonalAssets10)
            };
        }

        /// <summary>
        /// Same order as GetAllPersonalDebtPairs, with seven entries numbered 0 to 6.
        /// </summary>
        public static string[] GetAllPersonalDebtNames()
        {
            // The array has seven labels, indexes 0 to 6. The business debt list has one entry
            // fewer, so index 6 is valid here but out of range for GetAllBusinessDebtNames, whose
            // last index is 5.
            return new string[]
            {
                AppResources.PersonalDebts0,
                AppResources.PersonalDebts1,
                AppResources.PersonalDebts2,
                AppResources.PersonalDebts3,
                AppResources.PersonalDebts4,
                AppResources.PersonalDebts5,
                AppResources.PersonalDebts6
            };
        }

        /// <summary>
        /// Code and label pairs for personal debts, in suffix order 0 to 6.
        /// </summary>
        public static KeyValuePair<string, string>[] GetAllPersonalDebtPairs()
        {
            // The pairs run from PersonalDebtCodes0 to PersonalDebtCodes6. Each call makes a new
            // array of seven KeyValuePair values. Replacing an element in one caller's array has
            // no effect on what the next call returns.
            return new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>(CodeResources.PersonalDebtCodes0, AppResources.PersonalDebts0),
                new KeyValuePair<string, string>(CodeResources.PersonalDebtCodes1, AppResources.PersonalDebts1),
                new KeyValuePair<string, string>(CodeResources.PersonalDebtCodes2, AppResources.PersonalDebts2),
                new KeyValuePair<string, string>(CodeResources.PersonalDebtCodes3, AppResources.PersonalDebts3),
                new KeyValuePair<string, string>(CodeResources.PersonalDebtCodes4, AppResources.PersonalDebts4),
                new KeyValuePair<string, string>(CodeResources.PersonalDebtCodes5, AppResources.PersonalDebts5),
                new KeyValuePair<string, string>(CodeResources.PersonalDebtCodes6, AppResources.PersonalDebts6)
            };
        }

        /// <summary>
        /// Same order as GetAllBusinessCostPairs, with seventeen entries numbered 0 to 16.
        /// </summary>
        public static string[] GetAllBusinessCostsNames()
        {
            // The array has seventeen labels, the same length as the personal cost labels, so code
            // that switches between the two lists can keep the index range 0 to 16. The label at
            // any index still comes from a different resource in each list. Index 0 here is
            // BusinessCosts0, not PersonalCosts0.
            return new string[]
            {
                AppResources.BusinessCosts0,
                AppResources.BusinessCosts1,
                AppResources.BusinessCosts2,
                AppResources.BusinessCosts3,
                AppResources.BusinessCosts4,
                AppResources.BusinessCosts5,
                AppResources.BusinessCosts6,
                AppResources.BusinessCosts7,
                AppResources.BusinessCosts8,
                AppResources.BusinessCosts9,
                AppResources.BusinessCosts10,
                AppResources.BusinessCosts11,
                AppResources.BusinessCosts12,
                AppResources.BusinessCosts13,
                AppResources.BusinessCosts14,
                AppResources.BusinessCosts15,
                AppResources.BusinessCosts16
            };
        }

        /// <summary>
        /// The code resources in this list are named BusinessCostsCodes, with an s. The personal
        /// list uses PersonalCostCodes.
        /// </summary>
        public static KeyValuePair<string, string>[] GetAllBusinessCostPairs()
        {
            // Index i pairs BusinessCostsCodes i with BusinessCosts i, for i from 0 to 16. A code
            // stored from this array should be looked up in this array. GetAllPersonalCostPairs
            // takes its keys from other resources, so a business cost code is not expected to
            // appear among its keys.
            return new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes0, AppResources.BusinessCosts0),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes1, AppResources.BusinessCosts1),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes2, AppResources.BusinessCosts2),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes3, AppResources.BusinessCosts3),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes4, AppResources.BusinessCosts4),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes5, AppResources.BusinessCosts5),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes6, AppResources.BusinessCosts6),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes7, AppResources.BusinessCosts7),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes8, AppResources.BusinessCosts8),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes9, AppResources.BusinessCosts9),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes10, AppResources.BusinessCosts10),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes11, AppResources.BusinessCosts11),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes12, AppResources.BusinessCosts12),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes13, AppResources.BusinessCosts13),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes14, AppResources.BusinessCosts14),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes15, AppResources.BusinessCosts15),
                new KeyValuePair<string, string>(CodeResources.BusinessCostsCodes16, AppResources.BusinessCosts16)
            };
        }

        /// <summary>
        /// Same order as GetAllBusinessAssetPairs, with eleven entries numbered 0 to 10.
        /// </summary>
        public static string[] GetAllBusinessAssetNames()
        {
            // The array has eleven labels from the BusinessAssets resources, matching
            // GetAllBusinessAssetPairs index by index.
            return new string[]
            {
                AppResources.BusinessAssets0,
                AppResources.BusinessAssets1,
                AppResources.BusinessAssets2,
                AppResources.BusinessAssets3,
                AppResources.BusinessAssets4,
                AppResources.BusinessAssets5,
                AppResources.BusinessAssets6,
                AppResources.BusinessAssets7,
                AppResources.BusinessAssets8,
                AppResources.BusinessAssets9,
                AppResources.BusinessAssets10
            };
        }

        /// <summary>
        /// Code and label pairs for business assets, in suffix order 0 to 10.
        /// </summary>
        public static KeyValuePair<string, string>[] GetAllBusinessAssetPairs()
        {
            // The keys come from the BusinessAssetsCodes resources. Element 7, for example, is the
            // pair BusinessAssetsCodes7 and BusinessAssets7, and GetAllBusinessAssetNames returns
            // that same label at index 7. Inserting a pair in the middle shifts every later index,
            // so the Names method needs the same insertion at the same place.
            return new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes0, AppResources.BusinessAssets0),
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes1, AppResources.BusinessAssets1),
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes2, AppResources.BusinessAssets2),
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes3, AppResources.BusinessAssets3),
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes4, AppResources.BusinessAssets4),
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes5, AppResources.BusinessAssets5),
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes6, AppResources.BusinessAssets6),
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes7, AppResources.BusinessAssets7),
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes8, AppResources.BusinessAssets8),
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes9, AppResources.BusinessAssets9),
                new KeyValuePair<string, string>(CodeResources.BusinessAssetsCodes10, AppResources.BusinessAssets10)
            };
        }

        /// <summary>
        /// Same order as GetAllBusinessDebtPairs, with six entries numbered 0 to 5.
        /// </summary>
        public static string[] GetAllBusinessDebtNames()
        {
            // The array has six labels, indexes 0 to 5, one fewer than the personal debt labels.
            return new string[]
            {
                AppResources.BusinessDebts0,
                AppResources.BusinessDebts1,
                AppResources.BusinessDebts2,
                AppResources.BusinessDebts3,
                AppResources.BusinessDebts4,
                AppResources.BusinessDebts5
            };
        }

        /// <summary>
        /// Code and label pairs for business debts, in suffix order 0 to 5.
        /// </summary>
        public static KeyValuePair<string, string>[] GetAllBusinessDebtPairs()
        {
            // The array has six pairs, from BusinessDebtsCodes0 to BusinessDebtsCodes5. A loop
            // sized for the seven personal debts would go one step past the end of this array.
            // Sizing each loop by the Length of the array it reads keeps the two debt lists
            // independent.
            return new KeyValuePair<string, string>[]
            {
                new KeyValuePair<string, string>(CodeResources.BusinessDebtsCodes0, AppResources.BusinessDebts0),
                new KeyValuePair<string, string>(CodeResources.BusinessDebtsCodes1, AppResources.BusinessDebts1),
                new KeyValuePair<string, string>(CodeResources.BusinessDebtsCodes2, AppResources.BusinessDebts2),
                new KeyValuePair<string, string>(CodeResources.BusinessDebtsCodes3, AppResources.BusinessDebts3),
                new KeyValuePair<string, string>(CodeResources.BusinessDebtsCodes4, AppResources.BusinessDebts4),
                new KeyValuePair<string, string>(CodeResources.BusinessDebtsCodes5, AppResources.BusinessDebts5)
            };
        }


        /// <summary>
        /// Every item gets the same codes and labels lists as the caller passed in. No copy is made
        /// here, so whatever the SelectableItem constructor does with them applies to all nineteen
        /// items. The item values come from BaseResources, not from the translated AppResources.
        /// </summary>
        public static List<SelectableItem> PersonalValuesGroup1Values(List<string> codes, List<string> labels)
        {
            // The result holds nineteen items in the order the resources are listed, with Group0k
            // at index k for k from 0 to 18. Each item is a new SelectableItem, and this method
            // does not check the codes and labels arguments: null lists, or lists of different
            // lengths, are passed on unchanged for the constructor to handle.
            var list = new List<SelectableItem>();
            // The group suffixes read as group digit plus index. Group 0 runs from 00 to 018, so
            // 010 follows 09 here.
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup00, codes, labels));
            // Group01 is at index 1. The pattern holds down the list, so Group017 is at index 17.
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup01, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup02, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup03, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup04, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup05, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup06, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup07, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup08, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup09, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup010, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup011, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup012, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup013, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup014, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup015, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup016, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup017, codes, labels));
            // Group018 is the last item, at index 18, which makes the Count 19. A line inserted
            // anywhere above shifts every later item down by one, so a caller that picks items by
            // position would need the same change.
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup018, codes, labels));
            // Nothing in the class keeps a reference to this list once it is returned, so the
            // caller may add, remove or reorder items without affecting later calls.
            return list;
        }
        /// <summary>
        /// Second group, BaseResources suffixes 10 to 14. It follows the same shared-list rule as
        /// group 1.
        /// </summary>
        public static List<SelectableItem> PersonalValuesGroup2Values(List<string> codes, List<string> labels)
        {
            // The result has five items, Group10 to Group14. Group10 here means group 1, entry 0.
            // It is a different resource from Group010, which is group 0, entry 10, in
            // PersonalValuesGroup1Values. Reading the suffix as group digit then index avoids
            // mixing the two.
            var list = new List<SelectableItem>();
            // Group10 is at index 0. In this method and the five that follow, the digits after the
            // group digit equal the index, so Group13 is at index 3.
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup10, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup11, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup12, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup13, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup14, codes, labels));
            return list;
        }
        /// <summary>
        /// Third group, suffixes 20 to 23.
        /// </summary>
        public static List<SelectableItem> PersonalValuesGroup3Values(List<string> codes, List<string> labels)
        {
            // The result has four items, Group20 to Group23. Each receives the caller's codes and
            // labels lists exactly as passed, the same rule as the other group methods.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup20, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup21, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup22, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup23, codes, labels));
            return list;
        }
        /// <summary>
        /// Fourth group, suffixes 30 to 32.
        /// </summary>
        public static List<SelectableItem> PersonalValuesGroup4Values(List<string> codes, List<string> labels)
        {
            // The result has three items, Group30 to Group32, at indexes 0 to 2.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup30, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup31, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup32, codes, labels));
            return list;
        }
        /// <summary>
        /// Fifth group, suffixes 40 to 42.
        /// </summary>
        public static List<SelectableItem> PersonalValuesGroup5Values(List<string> codes, List<string> labels)
        {
            // The result has three items, Group40 to Group42. Across the seven group methods the
            // counts are 19, 5, 4, 3, 3, 4 and 5. A screen that shows every group therefore gets
            // 43 items in total, each built with the same pair of lists if the caller passes the
            // same ones to every method.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup40, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup41, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup42, codes, labels));
            return list;
        }
        /// <summary>
        /// Sixth group, suffixes 50 to 53.
        /// </summary>
        public static List<SelectableItem> PersonalValuesGroup6Values(List<string> codes, List<string> labels)
        {
            // The result has four items, Group50 to Group53. The blank lines around the Add calls
            // have no effect on the result.
            var list = new List<SelectableItem>();

            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup50, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup51, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup52, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup53, codes, labels));

            return list;
        }
        /// <summary>
        /// Seventh group, suffixes 60 to 64.
        /// </summary>
        public static List<SelectableItem> PersonalValuesGroup7Values(List<string> codes, List<string> labels)
        {
            // The result has five items, Group60 to Group64, from the last of the seven groups.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup60, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup61, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup62, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup63, codes, labels));
            list.Add(new SelectableItem(BaseResources.PersonalValueCodesGroup64, codes, labels));
            return list;
        }

        /// <summary>
        /// The codes returned here are the only values GetSegmentValuesFromIndustry recognises.
        /// Adding an industry without adding a branch there gives it an empty segment list.
        /// </summary>
        public static List<SelectableItem> MarketAnalysisIndustryValues()
        {
            // The result has eight industries, codes 0 to 7, in numeric order.
            // GetSegmentValuesFromIndustry tests them in the same order, one branch each. An
            // industry removed here keeps its branch there, and a caller passing that code would
            // still get its segments.
            var list = new List<SelectableItem>();
            // Industry 0 is at index 0, and in this list each industry's index equals its suffix.
            // That does not hold for the segment lists, where the display order is mixed.
            list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryValueCodes0, AppResources.MarketAnalysisIndustryValues0));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryValueCodes1, AppResources.MarketAnalysisIndustryValues1));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryValueCodes2, AppResources.MarketAnalysisIndustryValues2));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryValueCodes3, AppResources.MarketAnalysisIndustryValues3));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryValueCodes4, AppResources.MarketAnalysisIndustryValues4));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryValueCodes5, AppResources.MarketAnalysisIndustryValues5));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryValueCodes6, AppResources.MarketAnalysisIndustryValues6));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryValueCodes7, AppResources.MarketAnalysisIndustryValues7));

            return list;
        }

        /// <summary>
        /// Legal entity choices, in suffix order 0 to 7.
        /// </summary>
        public static List<SelectableItem> MisionVisionValueYourBusinessLegalEntityValues()
        {
            // The result has eight legal entity items, suffixes 0 to 7, in numeric order. Each
            // call creates eight new SelectableItem objects, so items from different calls are
            // never the same object.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessLegalEntityValueCodes0, AppResources.MisionVisionValueYourBusinessLegalEntityValues0));
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessLegalEntityValueCodes1, AppResources.MisionVisionValueYourBusinessLegalEntityValues1));
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessLegalEntityValueCodes2, AppResources.MisionVisionValueYourBusinessLegalEntityValues2));
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessLegalEntityValueCodes3, AppResources.MisionVisionValueYourBusinessLegalEntityValues3));
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessLegalEntityValueCodes4, AppResources.MisionVisionValueYourBusinessLegalEntityValues4));
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessLegalEntityValueCodes5, AppResources.MisionVisionValueYourBusinessLegalEntityValues5));
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessLegalEntityValueCodes6, AppResources.MisionVisionValueYourBusinessLegalEntityValues6));
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessLegalEntityValueCodes7, AppResources.MisionVisionValueYourBusinessLegalEntityValues7));

            return list;
        }
        /// <summary>
        /// Business stage choices, in suffix order 0 to 3.
        /// </summary>
        public static List<SelectableItem> MisionVisionValueYourBusinessStageOfBusinessValues()
        {
            // The result has four stage items. The codes come from the
            // MisionVisionValueYourBusinessStageOfBusinessValueCodes resources, not from IdeaCode,
            // StartUpCode, GrowthCode and MatureCode used by StageInYourBusinessOptions. A stored
            // stage should be looked up in the list of the method that produced it.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessStageOfBusinessValueCodes0, AppResources.MisionVisionValueYourBusinessStageOfBusinessValues0));
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessStageOfBusinessValueCodes1, AppResources.MisionVisionValueYourBusinessStageOfBusinessValues1));
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessStageOfBusinessValueCodes2, AppResources.MisionVisionValueYourBusinessStageOfBusinessValues2));
            list.Add(new SelectableItem(CodeResources.MisionVisionValueYourBusinessStageOfBusinessValueCodes3, AppResources.MisionVisionValueYourBusinessStageOfBusinessValues3));
            return list;
        }

        /// <summary>
        /// Returns the segments for one industry code from MarketAnalysisIndustryValues. A null,
        /// empty or unknown code returns a new empty list, not null. The comparison is C# string
        /// equality, which is ordinal and case-sensitive.
        /// </summary>
        public static List<SelectableItem> GetSegmentValuesFromIndustry(string industryCode)
        {
            // Inside each branch, the order of the Add calls is the display order and is not the
            // numeric order of the suffixes. The code, not the position, identifies a segment.
            if (industryCode == CodeResources.MarketAnalysisIndustryValueCodes0)
            {

                // The result has four segments, suffixes 00 to 03, shown as 01, 02, 00, 03. For
                // example, list[2] is segment 00, not segment 02, so a caller that needs a given
                // segment must search by code rather than by index.
                var list = new List<SelectableItem>();
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes01, AppResources.Maiv01));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes02, AppResources.Maiv02));
                // Segment 00 is listed third on purpose. Keep the order of the lines if the
                // display order should stay the same.
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes00, AppResources.Maiv00));
                // Segment 03 is last, at index 3. It is the only segment in this branch whose
                // index equals its last digit.
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes03, AppResources.Maiv03));

                return list;
            }
            else if (industryCode == CodeResources.MarketAnalysisIndustryValueCodes1)
            {
                // Industry 1 has six segments, 10 to 15, shown as 12, 11, 13, 10, 14, 15. The
                // branches are tested top to bottom and each returns at once. If two industry
                // value code resources ever held the same string, the later branch could not be
                // reached.
                var list = new List<SelectableItem>();

                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes12, AppResources.Maiv12));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes11, AppResources.Maiv11));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes13, AppResources.Maiv13));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes10, AppResources.Maiv10));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes14, AppResources.Maiv14));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes15, AppResources.Maiv15));
                return list;
            }
            else if (industryCode == CodeResources.MarketAnalysisIndustryValueCodes2)
            {
                // Industry 2 has five segments, 20 to 24, shown as 22, 21, 20, 23, 24. The
                // industry code is compared with plain equality, so a code with extra spaces or
                // different case matches no branch and reaches the empty-list fallback.
                var list = new List<SelectableItem>();
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes22, AppResources.Maiv22));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes21, AppResources.Maiv21));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes20, AppResources.Maiv20));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes23, AppResources.Maiv23));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes24, AppResources.Maiv24));
                return list;
            }
            else if (industryCode == CodeResources.MarketAnalysisIndustryValueCodes3)
            {
                // Industry 3 has the longest list, twelve segments: 30 to 39 plus 310 and 311.
                // They are shown as 33, 37, 38, 30, 310, 36, 31, 39, 34, 32, 35, 311, so 310 is at
                // index 4 and 311 is last, at index 11.
                var list = new List<SelectableItem>();
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes33, AppResources.Maiv33));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes37, AppResources.Maiv37));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes38, AppResources.Maiv38));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes30, AppResources.Maiv30));
                // Suffixes 310 and 311 are the eleventh and twelfth segments of industry 3. They
                // are not segment 10 of industry 31.
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes310, AppResources.Maiv310));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes36, AppResources.Maiv36));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes31, AppResources.Maiv31));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes39, AppResources.Maiv39));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes34, AppResources.Maiv34));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes32, AppResources.Maiv32));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes35, AppResources.Maiv35));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes311, AppResources.Maiv311));
                return list;
            }
            else if (industryCode == CodeResources.MarketAnalysisIndustryValueCodes4)
            {
                // Industry 4 has five segments, 40 to 44, shown as 43, 40, 42, 41, 44. Only 44, at
                // index 4, sits where its last digit would put it.
                var list = new List<SelectableItem>();
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes43, AppResources.Maiv43));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes40, AppResources.Maiv40));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes42, AppResources.Maiv42));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes41, AppResources.Maiv41));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes44, AppResources.Maiv44));
                return list;
            }
            else if (industryCode == CodeResources.MarketAnalysisIndustryValueCodes5)
            {
                // Industry 5 has nine segments, 50 to 58, shown as 53, 52, 57, 51, 55, 50, 54, 56,
                // 58. No other method in the class lists these segment codes, so a new segment
                // such as 59 needs only a new resource pair and an Add call in this branch.
                var list = new List<SelectableItem>();
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes53, AppResources.Maiv53));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes52, AppResources.Maiv52));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes57, AppResources.Maiv57));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes51, AppResources.Maiv51));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes55, AppResources.Maiv55));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes50, AppResources.Maiv50));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes54, AppResources.Maiv54));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes56, AppResources.Maiv56));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes58, AppResources.Maiv58));
                return list;
            }
            else if (industryCode == CodeResources.MarketAnalysisIndustryValueCodes6)
            {
                // Industry 6 has six segments, 60 to 65, shown as 61, 64, 62, 63, 60, 65.
                var list = new List<SelectableItem>();
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes61, AppResources.Maiv61));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes64, AppResources.Maiv64));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes62, AppResources.Maiv62));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes63, AppResources.Maiv63));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes60, AppResources.Maiv60));
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes65, AppResources.Maiv65));
                return list;
            }
            else if (industryCode == CodeResources.MarketAnalysisIndustryValueCodes7)
            {
                var list = new List<SelectableItem>();
                // Industry 7 has exactly one segment.
                list.Add(new SelectableItem(CodeResources.MarketAnalysisIndustryCodes70, AppResources.Maiv70));
                // A single segment still comes back in a new list. Every path through this method,
                // including the fallback, returns a fresh List the caller may change. Across the
                // eight industries the segment counts are 4, 6, 5, 12, 5, 9, 6 and 1, for 48 in
                // all.
                return list;
            }
            // This is the fallback for any code not matched above.
            return new List<SelectableItem>();
        }

        /// <summary>
        /// These items are built from a label alone, with no code passed. The label string is the
        /// only value a caller gets from this constructor.
        /// </summary>
        public static List<SelectableItem> MarketAnalysisIndustryGrowing()
        {
            // The result has four growth choices from resources 0 to 3, in numeric order. Each is
            // a new label-only item built on each call.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustyGrowthItems0));
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustyGrowthItems1));
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustyGrowthItems2));
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustyGrowthItems3));
            return list;
        }
        /// <summary>
        /// Label-only items, like the growth list.
        /// </summary>
        public static List<SelectableItem> MarketAnalysisMarketAge()
        {
            // The result has four market age choices from resources 0 to 3, in numeric order. They
            // are built the same way as the growth list.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(AppResources.MarketAnalysisMarketAgeItems0));
            list.Add(new SelectableItem(AppResources.MarketAnalysisMarketAgeItems1));
            list.Add(new SelectableItem(AppResources.MarketAnalysisMarketAgeItems2));
            list.Add(new SelectableItem(AppResources.MarketAnalysisMarketAgeItems3));
            return list;
        }
        /// <summary>
        /// Label-only items.
        /// </summary>
        public static List<SelectableItem> MarketAnalysisIndustryRegulation()
        {
            // The result has four regulation choices from resources 0 to 3, in numeric order.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustryRegulationItems0));
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustryRegulationItems1));
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustryRegulationItems2));
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustryRegulationItems3));
            return list;
        }
        /// <summary>
        /// Label-only items, three choices.
        /// </summary>
        public static List<SelectableItem> MarketAnalysisIndustryVolatility()
        {
            // The result has three volatility choices from resources 0 to 2, in numeric order.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustryVolatilityItems0));
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustryVolatilityItems1));
            list.Add(new SelectableItem(AppResources.MarketAnalysisIndustryVolatilityItems2));

            return list;
        }
        /// <summary>
        /// Label-only items. The resource names suggest count bands, but only the translated text
        /// is passed.
        /// </summary>
        public static List<SelectableItem> MarketAnalysisCompetitors()
        {
            // The result has three label-only items in the order ALot20, Quite520, NotMany5, as
            // the resource names give them. Reordering these lines changes the display order
            // directly.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(AppResources.ActionChoiceALot20));
            list.Add(new SelectableItem(AppResources.ActionChoiceQuite520));
            list.Add(new SelectableItem(AppResources.ActionChoiceNotMany5));

            return list;
        }
        /// <summary>
        /// Uses quality codes 0 to 7 in numeric order. CustomerPreferencesQualities uses the same
        /// codes in a different order and adds 8 to 12, so the same code gives the same label in
        /// both lists.
        /// </summary>
        public static List<SelectableItem> MarketAnalysisCompetitorFocus()
        {
            // The result has eight items, codes 0 to 7. MarketAnalysisQualityCodes4, for example,
            // is at index 4 here but at index 3 in CustomerPreferencesQualities. Matching by code
            // rather than by index keeps the two lists consistent.
            var list = new List<SelectableItem>();
            // Code 0 is at index 0. In this method, and only in this quality list, each item's
            // index equals its code suffix.
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes0, AppResources.MarketAnalysisQuality0));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes1, AppResources.MarketAnalysisQuality1));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes2, AppResources.MarketAnalysisQuality2));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes3, AppResources.MarketAnalysisQuality3));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes4, AppResources.MarketAnalysisQuality4));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes5, AppResources.MarketAnalysisQuality5));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes6, AppResources.MarketAnalysisQuality6));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes7, AppResources.MarketAnalysisQuality7));
            return list;
        }

        /// <summary>
        /// The shared ItemNotImportant entry always comes first. The education codes follow in
        /// order 0 to 8.
        /// </summary>
        public static List<SelectableItem> CustomerEducation()
        {
            // The result has ten items. Because ItemNotImportant takes index 0, education code k
            // is at index k + 1. For example, CustomerAnalysisCustomerEducationListCodes8 is at
            // index 9, and the last valid index is 9.
            var list = new List<SelectableItem>();
            // The same ItemNotImportant code and label open the employment and hobby lists too. A
            // stored code alone does not show which of the three lists it came from.
            list.Add(new SelectableItem(CodeResources.ItemNotImportant, AppResources.CustomerAnalysisItemNotImportant));
            // Education code 0 is at index 1, directly after the shared ItemNotImportant entry.
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerEducationListCodes0, AppResources.CustomerAnalysisCustomerEducationList0));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerEducationListCodes1, AppResources.CustomerAnalysisCustomerEducationList1));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerEducationListCodes2, AppResources.CustomerAnalysisCustomerEducationList2));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerEducationListCodes3, AppResources.CustomerAnalysisCustomerEducationList3));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerEducationListCodes4, AppResources.CustomerAnalysisCustomerEducationList4));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerEducationListCodes5, AppResources.CustomerAnalysisCustomerEducationList5));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerEducationListCodes6, AppResources.CustomerAnalysisCustomerEducationList6));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerEducationListCodes7, AppResources.CustomerAnalysisCustomerEducationList7));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerEducationListCodes8, AppResources.CustomerAnalysisCustomerEducationList8));
            return list;
        }

        /// <summary>
        /// ItemNotImportant first, then occupation codes 0 to 18.
        /// </summary>
        public static List<SelectableItem> CustomerEmploymentIndustry()
        {
            // The result has twenty items: ItemNotImportant at index 0, then occupation codes 0 to
            // 18 at indexes 1 to 19. As with education, occupation code k is at index k + 1.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.ItemNotImportant, AppResources.CustomerAnalysisItemNotImportant));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes0, AppResources.CustomerAnalysisCustomerOcupationList0));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes1, AppResources.CustomerAnalysisCustomerOcupationList1));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes2, AppResources.CustomerAnalysisCustomerOcupationList2));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes3, AppResources.CustomerAnalysisCustomerOcupationList3));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes4, AppResources.CustomerAnalysisCustomerOcupationList4));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes5, AppResources.CustomerAnalysisCustomerOcupationList5));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes6, AppResources.CustomerAnalysisCustomerOcupationList6));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes7, AppResources.CustomerAnalysisCustomerOcupationList7));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes8, AppResources.CustomerAnalysisCustomerOcupationList8));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes9, AppResources.CustomerAnalysisCustomerOcupationList9));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes10, AppResources.CustomerAnalysisCustomerOcupationList10));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes11, AppResources.CustomerAnalysisCustomerOcupationList11));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes12, AppResources.CustomerAnalysisCustomerOcupationList12));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes13, AppResources.CustomerAnalysisCustomerOcupationList13));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes14, AppResources.CustomerAnalysisCustomerOcupationList14));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes15, AppResources.CustomerAnalysisCustomerOcupationList15));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes16, AppResources.CustomerAnalysisCustomerOcupationList16));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes17, AppResources.CustomerAnalysisCustomerOcupationList17));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerOcupationListCodes18, AppResources.CustomerAnalysisCustomerOcupationList18));
            return list;
        }

        /// <summary>
        /// ItemNotImportant first, then interest codes 0 to 16.
        /// </summary>
        public static List<SelectableItem> CustomerHobbies()
        {
            // The result has eighteen items: ItemNotImportant at index 0, then interest codes 0 to
            // 16 at indexes 1 to 17.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.ItemNotImportant, AppResources.CustomerAnalysisItemNotImportant));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes0, AppResources.CustomerAnalysisCustomerInterestsList0));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes1, AppResources.CustomerAnalysisCustomerInterestsList1));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes2, AppResources.CustomerAnalysisCustomerInterestsList2));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes3, AppResources.CustomerAnalysisCustomerInterestsList3));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes4, AppResources.CustomerAnalysisCustomerInterestsList4));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes5, AppResources.CustomerAnalysisCustomerInterestsList5));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes6, AppResources.CustomerAnalysisCustomerInterestsList6));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes7, AppResources.CustomerAnalysisCustomerInterestsList7));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes8, AppResources.CustomerAnalysisCustomerInterestsList8));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes9, AppResources.CustomerAnalysisCustomerInterestsList9));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes10, AppResources.CustomerAnalysisCustomerInterestsList10));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes11, AppResources.CustomerAnalysisCustomerInterestsList11));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes12, AppResources.CustomerAnalysisCustomerInterestsList12));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes13, AppResources.CustomerAnalysisCustomerInterestsList13));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes14, AppResources.CustomerAnalysisCustomerInterestsList14));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes15, AppResources.CustomerAnalysisCustomerInterestsList15));
            list.Add(new SelectableItem(CodeResources.CustomerAnalysisCustomerInterestsListCodes16, AppResources.CustomerAnalysisCustomerInterestsList16));
            return list;
        }

        /// <summary>
        /// Display order is set by hand and is not numeric. This list covers quality codes 0 to 12
        /// in full.
        /// </summary>
        public static List<SelectableItem> CustomerPreferencesQualities()
        {
            // The result has thirteen items, shown in the order 2, 6, 0, 4, 8, 7, 9, 10, 1, 11, 5,
            // 3, 12. Codes 8 to 12 appear only here and not in MarketAnalysisCompetitorFocus, so a
            // quality stored from this list may have no match in the competitor list.
            var list = new List<SelectableItem>();
            // Code 2 leads the list at index 0, and code 12 closes it at index 12.
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes2, AppResources.MarketAnalysisQuality2));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes6, AppResources.MarketAnalysisQuality6));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes0, AppResources.MarketAnalysisQuality0));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes4, AppResources.MarketAnalysisQuality4));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes8, AppResources.MarketAnalysisQuality8));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes7, AppResources.MarketAnalysisQuality7));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes9, AppResources.MarketAnalysisQuality9));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes10, AppResources.MarketAnalysisQuality10));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes1, AppResources.MarketAnalysisQuality1));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes11, AppResources.MarketAnalysisQuality11));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes5, AppResources.MarketAnalysisQuality5));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes3, AppResources.MarketAnalysisQuality3));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisQualityCodes12, AppResources.MarketAnalysisQuality12));
            return list;
        }

        /// <summary>
        /// Customer service codes 0 to 9, in a fixed display order.
        /// </summary>
        public static List<SelectableItem> CustomerPreferencesCustomerServices()
        {
            // The result has ten service items, shown in the order 4, 8, 5, 1, 6, 3, 0, 2, 9, 7.
            // Code 0 is at index 6 and code 9 at index 8.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.MarketAnalysisCustomerServiceCodes4, AppResources.MarketAnalysisCustomerService4));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisCustomerServiceCodes8, AppResources.MarketAnalysisCustomerService8));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisCustomerServiceCodes5, AppResources.MarketAnalysisCustomerService5));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisCustomerServiceCodes1, AppResources.MarketAnalysisCustomerService1));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisCustomerServiceCodes6, AppResources.MarketAnalysisCustomerService6));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisCustomerServiceCodes3, AppResources.MarketAnalysisCustomerService3));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisCustomerServiceCodes0, AppResources.MarketAnalysisCustomerService0));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisCustomerServiceCodes2, AppResources.MarketAnalysisCustomerService2));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisCustomerServiceCodes9, AppResources.MarketAnalysisCustomerService9));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisCustomerServiceCodes7, AppResources.MarketAnalysisCustomerService7));

            return list;
        }

        /// <summary>
        /// Location codes 0 to 6, in a fixed display order.
        /// </summary>
        public static List<SelectableItem> CustomerPreferencesLocation()
        {
            // The result has seven location items, shown in the order 3, 4, 0, 5, 6, 2, 1. These
            // come from the MarketAnalysisLocationCodes resources, a different set from the four
            // literal customer location codes defined further down.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.MarketAnalysisLocationCodes3, AppResources.MarketAnalysisLocation3));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisLocationCodes4, AppResources.MarketAnalysisLocation4));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisLocationCodes0, AppResources.MarketAnalysisLocation0));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisLocationCodes5, AppResources.MarketAnalysisLocation5));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisLocationCodes6, AppResources.MarketAnalysisLocation6));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisLocationCodes2, AppResources.MarketAnalysisLocation2));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisLocationCodes1, AppResources.MarketAnalysisLocation1));
            return list;
        }

        /// <summary>
        /// Price codes 0 to 2, in a fixed display order.
        /// </summary>
        public static List<SelectableItem> CustomerPreferencesPrices()
        {
            // The result has three price items, shown in the order 2, 0, 1.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.MarketAnalysisPriceCodes2, AppResources.MarketAnalysisPrices2));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisPriceCodes0, AppResources.MarketAnalysisPrices0));
            list.Add(new SelectableItem(CodeResources.MarketAnalysisPriceCodes1, AppResources.MarketAnalysisPrices1));
            return list;
        }

        /// <summary>
        /// Concatenates the four preference lists in this order: qualities, services, location,
        /// prices. If two lists ever share a code, FindLabelByCode returns the label from the
        /// earlier list.
        /// </summary>
        public static List<SelectableItem> CustomerPreferencesAllOptions()
        {
            // The result has 13 + 10 + 7 + 3 = 33 items. Each inner method builds new items, so
            // this list shares no objects with any earlier call. For example, the prices start at
            // index 30, and since they are added as 2, 0, 1, MarketAnalysisPriceCodes0 ends up at
            // index 31. FindLabelByCode reaches it only after checking the 31 items before it.
            var list = new List<SelectableItem>();
            // The qualities take indexes 0 to 12.
            list.AddRange(CustomerPreferencesQualities());
            // The services take indexes 13 to 22.
            list.AddRange(CustomerPreferencesCustomerServices());
            // The locations take indexes 23 to 29.
            list.AddRange(CustomerPreferencesLocation());
            // The prices take indexes 30 to 32, the end of the list.
            list.AddRange(CustomerPreferencesPrices());
            return list;
        }

        /// <summary>
        /// Returns the DisplayValue of the first item whose Code equals the given code. If nothing
        /// matches, the code itself is returned, so an unknown or retired code shows as raw text
        /// rather than failing. A null allItems throws from FirstOrDefault.
        /// </summary>
        public static string FindLabelByCode(string code, List<SelectableItem> allItems)
        {
            // The match uses ordinal equality. A null code matches only an item whose Code is also
            // null.
            var item = allItems.FirstOrDefault(x => x.Code == code);
            // FirstOrDefault returns null when no item matches or when allItems is empty, and this
            // check sends both cases to the fallback below. Each item is read through x.Code until
            // a match is found, so a null entry before the matching item makes the scan throw
            // NullReferenceException. Null entries after the first match are never reached.
            if (item != null)
            {
                // The label is returned as it is stored. If the matching item has a null
                // DisplayValue, the caller gets null here, not the code.
                return item.DisplayValue;
            }

            // For example, if "X1" is not in allItems, the caller gets "X1" back.
            return code;
        }

        /// <summary>
        /// The stored codes for the four customer location items. These fields must stay above the
        /// items that use them. Static initializers run in the order they appear in the text, so an
        /// item declared earlier would be built with a null code.
        /// </summary>
        static string CustomerLocationCodeWalk = "WALK";
        /// <summary>
        /// Unlike most codes in this class, these four are literal strings, not CodeResources
        /// entries. The stored value for a short drive is therefore "SHORT_DRIVE" in every
        /// language. Each item below receives the string when the type is initialised, so
        /// reassigning one of these fields later would not change an item already built.
        /// </summary>
        static string CustomerLocationCodeShortDrive = "SHORT_DRIVE";
        static string CustomerLocationCodeLongDrive = "LONG_DRIVE";
        /// <summary>
        /// ONLINE is the fourth code, and CustomerLocationOnline is the only item built from it.
        /// </summary>
        static string CustomerLocationCodeOnline = "ONLINE";

        /// <summary>
        /// These four items are created once, when the type is first used. Their labels are read
        /// from resources at that moment, so later culture changes do not update them.
        /// </summary>
        public static SelectableItem CustomerLocationWalk = new SelectableItem(CustomerLocationCodeWalk, AppResources.CustomerAnalysisLocationWalking);
        /// <summary>
        /// Built from CustomerLocationCodeShortDrive, which is already set because its declaration
        /// comes earlier in the class.
        /// </summary>
        public static SelectableItem CustomerLocationShortDrive = new SelectableItem(CustomerLocationCodeShortDrive, AppResources.CustomerAnalysisLocationShortDrive);
        /// <summary>
        /// These location items are public static fields and are not readonly, so any code can
        /// replace one. CustomersLocations reads the current field values each time it runs, so a
        /// replacement shows up in every later list.
        /// </summary>
        public static SelectableItem CustomerLocationLongDrive = new SelectableItem(CustomerLocationCodeLongDrive, AppResources.CustomerAnalysisLocationLongerDrive);
        /// <summary>
        /// The online label comes from a different resource group than the other three. Only the
        /// code ONLINE ties it to this set.
        /// </summary>
        public static SelectableItem CustomerLocationOnline = new SelectableItem(CustomerLocationCodeOnline, AppResources.CompetitiveAnalysisTargetCustomerOnline);

        /// <summary>
        /// The list is new on each call, but the items are the shared static instances. Any change
        /// made to an item is seen by every caller and every later call.
        /// </summary>
        public static List<SelectableItem> CustomersLocations()
        {
            // Unlike every other list method here, this one adds existing objects instead of new
            // ones. CustomersLocations()[0] from any call is the same object as
            // CustomerLocationWalk, so reference comparison works across calls.
            var list = new List<SelectableItem>();
            list.Add(CustomerLocationWalk);
            list.Add(CustomerLocationShortDrive);
            list.Add(CustomerLocationLongDrive);
            // The order is walk, short drive, long drive, online, so index 3 is whatever
            // CustomerLocationOnline holds when this line runs.
            list.Add(CustomerLocationOnline);
            return list;
        }

        /// <summary>
        /// Puts the item's label into the CustomerAnalysisPsLive text. Every "%s" in that text is
        /// replaced, not just the first. A null item gives an empty string and never throws.
        /// </summary>
        public static string DisplayCustomerLocation(SelectableItem item)
        {
            // The null check covers only the item. The replacement is a literal text search, not
            // String.Format, so a placeholder such as {0} in the resource text is left as it is.
            // For example, with resource text "A %s B" and label "L", the result is "A L B". If
            // DisplayValue is null, String.Replace removes each "%s" and returns "A  B".
            if (item != null)
            {
                // If the resource text has no "%s", it comes back unchanged, without the label.
                return AppResources.CustomerAnalysisPsLive.Replace("%s", item.DisplayValue);
            }
            // The empty string for a null item lets callers concatenate or bind the result without
            // a null check.
            return ""; 
        }

        //Marketing------
        public static List<SelectableItem> MarketingChannelsValues()
        {
            // The result has seventeen marketing channel items, codes 0 to 16 in numeric order, so
            // each item's index equals its suffix. A new item is made for every entry on each
            // call.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes0, AppResources.MarketingChannelsValues0));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes1, AppResources.MarketingChannelsValues1));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes2, AppResources.MarketingChannelsValues2));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes3, AppResources.MarketingChannelsValues3));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes4, AppResources.MarketingChannelsValues4));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes5, AppResources.MarketingChannelsValues5));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes6, AppResources.MarketingChannelsValues6));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes7, AppResources.MarketingChannelsValues7));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes8, AppResources.MarketingChannelsValues8));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes9, AppResources.MarketingChannelsValues9));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes10, AppResources.MarketingChannelsValues10));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes11, AppResources.MarketingChannelsValues11));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes12, AppResources.MarketingChannelsValues12));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes13, AppResources.MarketingChannelsValues13));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes14, AppResources.MarketingChannelsValues14));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes15, AppResources.MarketingChannelsValues15));
            list.Add(new SelectableItem(CodeResources.MarketingChannelsValueCodes16, AppResources.MarketingChannelsValues16));
            return list;
        }

        /// <summary>
        /// Following codes 0 to 4.
        /// </summary>
        public static List<SelectableItem> FollowingValues()
        {
            // The result has five items, codes 0 to 4, in numeric order.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.FollowingValueCodes0, AppResources.FollowingValues0));
            list.Add(new SelectableItem(CodeResources.FollowingValueCodes1, AppResources.FollowingValues1));
            list.Add(new SelectableItem(CodeResources.FollowingValueCodes2, AppResources.FollowingValues2));
            list.Add(new SelectableItem(CodeResources.FollowingValueCodes3, AppResources.FollowingValues3));
            list.Add(new SelectableItem(CodeResources.FollowingValueCodes4, AppResources.FollowingValues4));
            return list;
        }

        /// <summary>
        /// Codes 0 to 8. This list is separate from EthnicityOptions below, which uses its own
        /// codes and returns an observable collection.
        /// </summary>
        public static List<SelectableItem> EthnicityValues()
        {
            // The result has nine items, codes 0 to 8. These EthnicityValueCodes are a separate
            // resource set from MinorityCode, ImmigrantCode and the other codes used by
            // EthnicityOptions. Each stored value should be looked up in the method it came from.
            var list = new List<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.EthnicityValueCodes0, AppResources.EthnicityValues0));
            list.Add(new SelectableItem(CodeResources.EthnicityValueCodes1, AppResources.EthnicityValues1));
            list.Add(new SelectableItem(CodeResources.EthnicityValueCodes2, AppResources.EthnicityValues2));
            list.Add(new SelectableItem(CodeResources.EthnicityValueCodes3, AppResources.EthnicityValues3));
            list.Add(new SelectableItem(CodeResources.EthnicityValueCodes4, AppResources.EthnicityValues4));
            list.Add(new SelectableItem(CodeResources.EthnicityValueCodes5, AppResources.EthnicityValues5));
            list.Add(new SelectableItem(CodeResources.EthnicityValueCodes6, AppResources.EthnicityValues6));
            list.Add(new SelectableItem(CodeResources.EthnicityValueCodes7, AppResources.EthnicityValues7));
            list.Add(new SelectableItem(CodeResources.EthnicityValueCodes8, AppResources.EthnicityValues8));

            return list;
        }

        /// <summary>
        /// A property that builds a new array on every read. Cache the result if it is used in a
        /// loop.
        /// </summary>
        public static KeyValuePair<string, string>[] GetEducationLevelCodes
        {
            // Each read of the property runs this getter again and reads the nine
            // TeamEmployeeEducationList labels anew. These codes are separate resources from the
            // CustomerAnalysisCustomerEducationListCodes used by CustomerEducation, and there is
            // no ItemNotImportant entry. Education code k is therefore at index k here but at
            // index k + 1 there.
            get
            {
                // Education codes 0 to 8, with code i paired with label i.
                return new KeyValuePair<string, string>[]
                {
                 new KeyValuePair<string, string>(CodeResources.TeamEmployeeEducationListCodes0, AppResources.TeamEmployeeEducationList0),
                 new KeyValuePair<string, string>(CodeResources.TeamEmployeeEducationListCodes1, AppResources.TeamEmployeeEducationList1),
                 new KeyValuePair<string, string>(CodeResources.TeamEmployeeEducationListCodes2, AppResources.TeamEmployeeEducationList2),
                 new KeyValuePair<string, string>(CodeResources.TeamEmployeeEducationListCodes3, AppResources.TeamEmployeeEducationList3),
                 new KeyValuePair<string, string>(CodeResources.TeamEmployeeEducationListCodes4, AppResources.TeamEmployeeEducationList4),
                 new KeyValuePair<string, string>(CodeResources.TeamEmployeeEducationListCodes5, AppResources.TeamEmployeeEducationList5),
                 new KeyValuePair<string, string>(CodeResources.TeamEmployeeEducationListCodes6, AppResources.TeamEmployeeEducationList6),
                 new KeyValuePair<string, string>(CodeResources.TeamEmployeeEducationListCodes7, AppResources.TeamEmployeeEducationList7),
                 new KeyValuePair<string, string>(CodeResources.TeamEmployeeEducationListCodes8, AppResources.TeamEmployeeEducationList8),
                };
            }
        }


        /// <summary>
        /// Builds a new array on every read. The order of the lines is the display order and is not
        /// numeric. Codes 0 to 16 each appear once.
        /// </summary>
        public static KeyValuePair<string, string>[] GetTypePartnersCodes
        {
            // The pairs appear in the order 4, 9, 6, 1, 13, 14, 7, 8, 3, 12, 2, 15, 10, 0, 11, 5,
            // 16. Every read returns a new array of seventeen elements.
            get
            {
                // Code 0 is at index 13 and code 16 is last, at index 16, so callers must look
                // codes up by Key rather than by position.
                return new KeyValuePair<string, string>[]
                {
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes4, AppResources.TypePartnersList4),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes9, AppResources.TypePartnersList9),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes6, AppResources.TypePartnersList6),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes1, AppResources.TypePartnersList1),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes13, AppResources.TypePartnersList13),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes14, AppResources.TypePartnersList14),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes7, AppResources.TypePartnersList7),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes8, AppResources.TypePartnersList8),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes3, AppResources.TypePartnersList3),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes12, AppResources.TypePartnersList12),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes2, AppResources.TypePartnersList2),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes15, AppResources.TypePartnersList15),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes10, AppResources.TypePartnersList10),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes0, AppResources.TypePartnersList0),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes11, AppResources.TypePartnersList11),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes5, AppResources.TypePartnersList5),
                 new KeyValuePair<string, string>(CodeResources.TypePartnersListCodes16, AppResources.TypePartnersList16)
                };
            }
        }
        #region Advisory

        /// <summary>
        /// Two fixed choices, yes before no. The codes come from CodeResources, so stored answers
        /// do not depend on the language.
        /// </summary>
        public static List<SelectableItem> YesNoOptions()
        {
            // The result has exactly two items, yes at index 0 and no at index 1. A caller that
            // treats this as a boolean choice depends on that order, so the two Add calls must
            // keep it.
            var list = new List<SelectableItem>();
            // The yes code comes from ActionYesCode, and its label from the TemporarilyActionYes
            // resource.
            list.Add(new SelectableItem(CodeResources.ActionYesCode, AppResources.TemporarilyActionYes));
            list.Add(new SelectableItem(CodeResources.ActionNoCode, AppResources.TemporarilyActionNo));

            return list;
        }

        /// <summary>
        /// Returns ResetableObservableCollection, unlike the List methods. Several of the codes
        /// here are reused by DoAnyFollowingApplyToYouOptions, so one stored code can come from
        /// either list.
        /// </summary>
        public static ResetableObservableCollection<SelectableItem> EthnicityOptions()
        {
            // The result has six items: minority, immigrant, LGBTQ, veteran, disabled and Native
            // American. The last four use the same code and label resources as
            // DoAnyFollowingApplyToYouOptions.
            var list = new ResetableObservableCollection<SelectableItem>();

            // MinorityCode and ImmigrantCode appear only in this collection, so a stored value
            // holding either one has no match in DoAnyFollowingApplyToYouOptions.
            list.Add(new SelectableItem(CodeResources.MinorityCode, AppResources.Minority));
            list.Add(new SelectableItem(CodeResources.ImmigrantCode, AppResources.Immigrant));
            list.Add(new SelectableItem(CodeResources.LGBTQCode, AppResources.LGBTQ));
            list.Add(new SelectableItem(CodeResources.VeteranCode, AppResources.Veteran));
            list.Add(new SelectableItem(CodeResources.DisabledCode, AppResources.Disabled));
            list.Add(new SelectableItem(CodeResources.NativeAmericanCode, AppResources.NativeAmerican));


            return list;
        }


        /// <summary>
        /// Geographic range choices, from smallest to largest: city, county, state.
        /// </summary>
        public static List<SelectableItem> LocationRangeOptions()
        {
            // The result has three items, city at index 0, county at 1 and state at 2.
            var list = new List<SelectableItem>();

            list.Add(new SelectableItem(CodeResources.MyCityCode, AppResources.MyCity));
            list.Add(new SelectableItem(CodeResources.MyCountyCode, AppResources.MyCounty));
            list.Add(new SelectableItem(CodeResources.MyStateCode, AppResources.MyState));

            return list;
        }



        /// <summary>
        /// A new observable collection is built on each call. Seven help categories.
        /// </summary>
        public static ResetableObservableCollection<SelectableItem> KindOfHelpAreYouLookingForOptions()
        {
            // The result has seven help categories, from business planning at index 0 to preparing
            // to exit or close at index 6. Each call returns a new collection with new items.
            var list = new ResetableObservableCollection<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.BusinessPlanningCode, AppResources.BusinessPlanning));
            list.Add(new SelectableItem(CodeResources.MarketingCode, AppResources.Marketing));
            list.Add(new SelectableItem(CodeResources.LegalSupportCode, AppResources.LegalSupport));
            list.Add(new SelectableItem(CodeResources.FinanceAndBookkeepingCode, AppResources.FinanceAndBookkeeping));
            list.Add(new SelectableItem(CodeResources.CreditImprovementCode, AppResources.CreditImprovement));
            list.Add(new SelectableItem(CodeResources.LoanPreparationCode, AppResources.LoanPreparation));
            list.Add(new SelectableItem(CodeResources.PrepareToExitOrCloseCode, AppResources.PrepareToExitOrClose));


            return list;
        }

        /// <summary>
        /// Stages in life-cycle order, from idea to mature.
        /// </summary>
        public static ResetableObservableCollection<SelectableItem> StageInYourBusinessOptions()
        {
            // The result has four items at indexes 0 to 3. A new stage belongs at its place in the
            // life-cycle order, not simply at the end.
            var list = new ResetableObservableCollection<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.IdeaCode, AppResources.Idea));
            list.Add(new SelectableItem(CodeResources.StartUpCode, AppResources.StartUp));
            list.Add(new SelectableItem(CodeResources.GrowthCode, AppResources.Growth));
            list.Add(new SelectableItem(CodeResources.MatureCode, AppResources.Mature));


            return list;
        }

        /// <summary>
        /// Two language choices. A new language needs both a code resource and a label resource.
        /// </summary>
        public static ResetableObservableCollection<SelectableItem> LanguagesDoYouSpeakOptions()
        {
            // English is at index 0 and Spanish at index 1.
            var list = new ResetableObservableCollection<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.EnglishCode, AppResources.English));
            list.Add(new SelectableItem(CodeResources.SpanishCode, AppResources.Spanish));


            return list;
        }

        /// <summary>
        /// Support delivery choices. A new collection is built on each call.
        /// </summary>
        public static ResetableObservableCollection<SelectableItem> DoYouPreferToReceiveSupportOptions()
        {
            // The result has five support delivery items, from in-person coaching at index 0 to
            // business incubation and acceleration at index 4.
            var list = new ResetableObservableCollection<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.InPersonCoachingCode, AppResources.InPersonCoaching));
            list.Add(new SelectableItem(CodeResources.WorkshopCode, AppResources.Workshop));
            list.Add(new SelectableItem(CodeResources.RemoteSupportCode, AppResources.RemoteSupport));
            list.Add(new SelectableItem(CodeResources.OnlineResourcesCode, AppResources.OnlineResources));
            list.Add(new SelectableItem(CodeResources.BusinessIncubationAndAccelerationCode, AppResources.BusinessIncubationAndAcceleration));


            return list;
        }

        /// <summary>
        /// Shares LGBTQCode, VeteranCode, DisabledCode and NativeAmericanCode with
        /// EthnicityOptions. Code lookups across these two lists can therefore find entries in
        /// either one.
        /// </summary>
        public static ResetableObservableCollection<SelectableItem> DoAnyFollowingApplyToYouOptions()
        {
            // The result has seven items. Youth, Woman and Undocumented appear only here, and the
            // middle four repeat EthnicityOptions entries with the same codes and labels. Merged,
            // the six and seven items would hold only nine distinct codes, and a first-match
            // lookup would return the EthnicityOptions copy of each repeated code if that
            // collection came first.
            var list = new ResetableObservableCollection<SelectableItem>();
            list.Add(new SelectableItem(CodeResources.YouthCode, AppResources.Youth));
            list.Add(new SelectableItem(CodeResources.WomanCode, AppResources.Woman));
            list.Add(new SelectableItem(CodeResources.LGBTQCode, AppResources.LGBTQ));
            list.Add(new SelectableItem(CodeResources.VeteranCode, AppResources.Veteran));
            list.Add(new SelectableItem(CodeResources.DisabledCode, AppResources.Disabled));
            list.Add(new SelectableItem(CodeResources.NativeAmericanCode, AppResources.NativeAmerican));
            // UndocumentedCode is last, at index 6.
            list.Add(new SelectableItem(CodeResources.UndocumentedCode, AppResources.Undocumented));

            return list;
        }
        #endregion
    }
}
