/*
 * Classifies the business plan's buyer-trait codes against its first three competitors and its own
 * value-proposition codes, and exposes the result as four bulleted text properties. InitAsync
 * splits the traits into those held by at least two competitors and the rest, then splits each
 * group by whether the business offers the code, giving met needs, weaknesses, unique value
 * propositions and unmet needs as localized labels. It then raises change notifications so
 * bindings re-read the four string properties, which rebuild their text from the lists on every
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalralio.Common;
using EvteVan.Localization;

namespace EvteVan.ViewModels
{
    public class UniqueValuePropViewModel : BaseViewModel
    {
        /// <summary>
        /// Label lists filled by InitAsync; until it runs they are empty, so each property reads as
        /// the none bullet.
        /// </summary>
        List<string> uniqueValueProps = new List<string>();
        List<string> unmetNeeds = new List<string>();
        List<string> metNeeds = new List<string>();
        List<string> weaknesses = new List<string>();

        public override async Task InitAsync()
        {
            // FindAll and Select keep duplicates, so a buying factor listed twice produces its
            // label twice.
            var businessBuyerTraits = BusinessPlan.CustomerAnalysis.BuyingFactors.Select(factor => factor.ValueCode).ToList();
            // Value-proposition codes that are not buyer traits are only used as a filter and
            // never appear in any list.
            var uniqueValueCodes = BusinessPlan.ValuesPropositions.Select(vp => vp.Code).ToList();
            var localizationLabels = LocalizationConstants.CustomerPreferencesAllOptions();

            //compare buyer traits with competitor codes.
            var firstCompetitor = BusinessPlan.CompetitiveAnalysis.Competitors[0];
            // Only indexes 0 to 2 are read, so the competitor list needs at least three entries
            // and any further competitors are ignored.
            var secondCompetitor = BusinessPlan.CompetitiveAnalysis.Competitors[1];
            var thirdCompetitor = BusinessPlan.CompetitiveAnalysis.Competitors[2];

            // Each competitor's focus codes are loaded before the filters below read FocusCodes.
            firstCompetitor.LoadFocusCodes();
            secondCompetitor.LoadFocusCodes();
            thirdCompetitor.LoadFocusCodes();

            // True when any two of the three competitors hold the code; e.g. with traits Price,
            // Quality, Speed and focus codes {Price, Speed}, {Price}, {Quality}, only Price is
            // held by two, so this gives [Price].
            var codesSelectedByAtLeastTwoCompetitors = businessBuyerTraits.FindAll(delegate (string code)
            {
                return firstCompetitor.FocusCodes.Contains(code) && (secondCompetitor.FocusCodes.Contains(code) || thirdCompetitor.FocusCodes.Contains(code))
                || secondCompetitor.FocusCodes.Contains(code) && thirdCompetitor.FocusCodes.Contains(code);
            });

            //Take out any codes selected by at least two competitors from the businessBuyer trait list.  This leaves codes which are not selected by at least two competitors.
            var buyerTraitsNotSelectedByCompetitors = businessBuyerTraits.FindAll(delegate (string code)
            {
                // Continuing the example, this keeps Quality and Speed, each held by only one
                // competitor.
                return !codesSelectedByAtLeastTwoCompetitors.Contains(code);
            });


            //Remove any values which are not in the unique value codes.  And turn into a list of strings <-- these are unmet needs
            unmetNeeds = buyerTraitsNotSelectedByCompetitors.FindAll(delegate (string code)
            {
                // Uncontested and not offered: with offered codes Price and Quality, Speed lands
                // here.
                return !uniqueValueCodes.Contains(code);
            }).Select(code => { return LocalizationConstants.FindLabelByCode(code, localizationLabels); }).ToList();

            //Now remove any values in the unique value codes. and turn into a list of strings <--- these are weaknesses
            weaknesses = codesSelectedByAtLeastTwoCompetitors.FindAll(delegate (string code)
            {
                // Contested and not offered; empty in the example, since Price is offered.
                return !uniqueValueCodes.Contains(code);
            }).Select(code => { return LocalizationConstants.FindLabelByCode(code, localizationLabels); }).ToList();

            //now compare unique value codes with the businessBuyersTrait list.
            uniqueValueProps = buyerTraitsNotSelectedByCompetitors.FindAll(delegate (string code)
            {
                // Uncontested and offered: Quality in the example.
                return uniqueValueCodes.Contains(code);
            }).Select(code => { return LocalizationConstants.FindLabelByCode(code, localizationLabels); }).ToList();

            // Contested and offered, the fourth case: Price in the example, so together the four
            // lists take every buyer trait exactly once.
            metNeeds = codesSelectedByAtLeastTwoCompetitors.FindAll(delegate (string code)
            {
                return uniqueValueCodes.Contains(code);
            }).Select(code => { return LocalizationConstants.FindLabelByCode(code, localizationLabels); }).ToList();

            // The getters compute from the replaced lists, so without these notifications bound
            // views would keep the text read before InitAsync.
            OnPropertyChanged(nameof(UniqueValueProp));
            OnPropertyChanged(nameof(UnmetNeed));
            OnPropertyChanged(nameof(MetNeed));
            OnPropertyChanged(nameof(Weakness));
        }

        public string Title => AppResources.UniqueValuePropPageTitle;

        public string UnmetNeed
        {
            get
            {
                // An empty list shows a single none bullet followed by two newlines; otherwise
                // labels join as "• A\n• B" with no trailing newline.
                if (unmetNeeds.Count == 0)
                {
                    return "• " + AppResources.TextNone + "\n\n";
                }
                else
                {
                    string value = string.Empty;
                    foreach (string item in unmetNeeds)
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            // On the first pass unmetNeeds[0] is the current item, so the output
                            // matches the other properties.
                            value += "• " + unmetNeeds[0];
                        }
                        else
                        {
                            value += "\n• " + item;
                        }
                    }
                    return value;
                }
            }
        }

        public string UniqueValueProp
        {
            get
            {
                if (uniqueValueProps.Count == 0)
                {
                    return "• " + AppResources.TextNone + "\n\n";
                }
                else
                {
                    string value = string.Empty;
                    foreach (string item in uniqueValueProps)
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            value += "• " + item;
                        }
                        else
                        {
                            value += "\n• " + item;
                        }
                    }
                    return value;
                }
            }
        }

        public string Weakness
        {
            get
            {
                if (weaknesses.Count == 0)
                {
                    return "• " + AppResources.TextNone + "\n\n";
                }
                else
                {
                    string value = string.Empty;
                    foreach (string item in weaknesses)
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            value += "• " + item;
                        }
                        else
                        {
                            value += "\n• " + item;
                        }
                    }
                    return value;
                }
            }
        }

        public string MetNeed
        {
            get
            {
                if (metNeeds.Count == 0)
                {
                    // Unlike the other three properties, the empty text here ends without the two
                    // trailing newlines.
                    return "• " + AppResources.TextNone;
                }
                else
                {
                    string value = string.Empty;
                    foreach (string item in metNeeds)
                    {
                        if (string.IsNullOrEmpty(value))
                        {
                            value += "• " + item;
                        }
                        else
                        {
                            value += "\n• " + item;
                        }
                    }
                    return value;
                }
            }
        }
    }
}
