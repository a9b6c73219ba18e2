/*
 * Holds one finance entry, a named dollar amount with a finance type and a frequency, stored as a
 * SQLite row, and sums entries into a monthly total. Constructors build an entry from a finance
 * type, which picks a default frequency, or copy the fields of a Product, Cost, Income, Asset or
 * Debt. GetMonthlyCost scales one amount to a month. The GetTotalCost extension adds up a sequence
 * and calls GetMonthlyCost for Variable entries. Equals and Clone compare and copy entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalralio.Common.Models;
using SQLite;

namespace EvteVan
{
    public class FinanceModel : BaseObject, IEquatable<FinanceModel>
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; } = -1;

        public int OwnerId { get; set; } = -1;

        public string FinanceName { get; set; }
        public string Code { get; set; }
        public double DollarValue { get; set; }

        public FinanceType TypeOfFinance { get; set; }

        public FinanceFrequency FrequencyOfFinance { get; set; }

        public FinanceModel() {}

        /// <summary>
        /// Assets and debts default to Fixed and budget and income to Variable. Any other type
        /// leaves FrequencyOfFinance at its enum default.
        /// </summary>
        public FinanceModel(FinanceType type)
        {
            TypeOfFinance = type;

            switch (TypeOfFinance)
            {
                case FinanceType.BusinessAssets:
                case FinanceType.PersonalAssets:
                    FrequencyOfFinance = FinanceFrequency.Fixed;
                    break;
                case FinanceType.BusinessDebts:
                case FinanceType.PersonalDebts:
                    FrequencyOfFinance = FinanceFrequency.Fixed;
                    break;
                case FinanceType.BusinessBudget:
                case FinanceType.PersonalBudget:
                    FrequencyOfFinance = FinanceFrequency.Variable;
                    break;
                case FinanceType.BusinessIncome:
                case FinanceType.PersonalIncome:
                    FrequencyOfFinance = FinanceFrequency.Variable;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Always typed as BusinessIncome. The frequency cast keeps ProfitFrequency's numeric
        /// value, so both enums must number their members alike.
        /// </summary>
        public FinanceModel(Product product)
        {
            FinanceName = product.Name;
            DollarValue = product.ProfitAmount;
            TypeOfFinance = FinanceType.BusinessIncome;
            FrequencyOfFinance = (FinanceFrequency)product.ProfitFrequency;
        }

        public FinanceModel(string name, string code, double dollarValue, FinanceType type, FinanceFrequency frequency)
        {
            FinanceName = name;
            Code = code;
            DollarValue = dollarValue;
            TypeOfFinance = type;
            FrequencyOfFinance = frequency;
        }

        public FinanceModel(Cost cost) 
        {
            FinanceName = cost.Literal;
            Code = cost.Code;
            DollarValue = cost.Amount;
            FrequencyOfFinance = (FinanceFrequency)cost.Frequency;
            CreatedAt = cost.CreatedAt;
            UpdatedAt = cost.UpdatedAt;
        }

        public FinanceModel(Income income)
        {
            FinanceName = income.Literal;
            Code = income.Code;
            DollarValue = income.Amount;
            FrequencyOfFinance = (FinanceFrequency)income.Frequency;
            CreatedAt = income.CreatedAt;
            UpdatedAt = income.UpdatedAt;
        }

        /// <summary>
        /// Unlike Cost and Income, an Asset always becomes Fixed; Debt below does the same.
        /// </summary>
        public FinanceModel(Asset asset)
        {
            FinanceName = asset.Literal;
            Code = asset.Code;
            DollarValue = asset.Amount;
            FrequencyOfFinance = FinanceFrequency.Fixed;
            CreatedAt = asset.CreatedAt;
            UpdatedAt = asset.UpdatedAt;
        }

        public FinanceModel(Debt debt)
        {
            FinanceName = debt.Literal;
            Code = debt.Code;
            DollarValue = debt.Amount;
            FrequencyOfFinance = FinanceFrequency.Fixed;
            CreatedAt = debt.CreatedAt;
            UpdatedAt = debt.UpdatedAt;
        }

        /// <summary>
        /// Day multiplies by 30 and Week by 4, and Month is unchanged. Every other frequency,
        /// including Year, Fixed and Variable, is divided by 12, so 1200 yearly gives 100 a month.
        /// </summary>
        public double GetMonthlyCost()
        {
            switch(FrequencyOfFinance)
            {
                case FinanceFrequency.Day:
                    return DollarValue * 30;
                case FinanceFrequency.Week:
                    return DollarValue * 4;
                case FinanceFrequency.Month:
                    return DollarValue;
                default:
                    return DollarValue / 12;
            }
        }

        /// <summary>
        /// Compares owner, name, amount, type and frequency only, ignoring Id, Code and timestamps.
        /// other must not be null, since its members are read directly.
        /// </summary>
        public bool Equals(FinanceModel other)
        {
            if (this.OwnerId != other.OwnerId)
                return false;

            if (this.FinanceName != other.FinanceName)
                return false;

            if (this.DollarValue != other.DollarValue)
                return false;

            if (this.TypeOfFinance != other.TypeOfFinance)
                return false;

            if (this.FrequencyOfFinance != other.FrequencyOfFinance)
                return false;

            return true;
        }

        /// <summary>
        /// Shallow member-by-member copy, so the copy keeps the same Id, OwnerId and timestamps.
        /// </summary>
        public FinanceModel Clone()
        {
            return (FinanceModel)this.MemberwiseClone();
        }
    }

    public static class FinanceExtensions
    {
        /// <summary>
        /// Returns 0 for null or empty input. Otherwise each entry is scaled to a month and the sum
        /// is rounded to two decimals: 10 daily, 50 weekly and 1200 yearly give 300 + 200 + 100 =
        /// 600.
        /// </summary>
        public static double GetTotalCost(this IEnumerable<FinanceModel> financeModels)
        {
            if(financeModels == null || financeModels.Count() == 0)
            {
                return 0.0;
            }

            var monthlyCost = 0.0;

            foreach (var cost in financeModels)
            {
                // Frequencies without a case below add nothing to the total.
                switch (cost.FrequencyOfFinance)
                {
                    case FinanceFrequency.Day:
                        monthlyCost += (cost.DollarValue * 30);
                        break;

                    case FinanceFrequency.Week:
                        monthlyCost += (cost.DollarValue * 4);
                        break;

                    case FinanceFrequency.Month:
                        monthlyCost += cost.DollarValue;
                        break;

                    case FinanceFrequency.Year:
                        monthlyCost += (cost.DollarValue / 12);
                        break;
                    // Fixed adds the full amount here, whereas GetMonthlyCost would divide it by
                    // 12.
                    case FinanceFrequency.Fixed:
                        monthlyCost += (cost.DollarValue);
                        break;
                    // Variable is handed to GetMonthlyCost, which falls through to its
                    // divide-by-12 case, so 600 adds 50.
                    case FinanceFrequency.Variable:
                        monthlyCost += cost.GetMonthlyCost();
                        break;
                }
            }

            return Math.Round(monthlyCost, 2);
        }
    }
}
