/*
 * Loads the business plan's company incomes into the list and writes edits back to the plan and
 * its products. Unlike the budget view model, InitAsync replaces Finances outright with the
 * localized incomes. SaveAsync rebuilds CompanyIncomes, marks each product as profitable or not
 * depending on whether an income shares its code, logs completion once and queues the section for
 * upload.
 */
using System.Linq;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using System.Threading.Tasks;

namespace EvteVan
{
    public class BusinessIncomeViewModel : BaseFinanceListViewModel
    {
        public async override Task InitAsync()
        {
            BaseFinanceUtils.Localize(FinanceType.BusinessIncome, BusinessPlan.CompanyIncomes);
            Finances = BusinessPlan.CompanyIncomes.Select(personalIncomes => new FinanceModel(personalIncomes)).ToList();
        }


        public async override Task SaveAsync()
        {
            BusinessPlan.CompanyIncomes.Clear();

            foreach (var finance in Finances)
            {
                var val = BusinessPlan.CompanyIncomes;
                val.Add(new Jalralio.Common.Models.Income
                {
                    Amount = finance.DollarValue,
                    Code = finance.Code,
                    IsSure = true,
                    Literal = finance.FinanceName,
                    Frequency = (int)finance.FrequencyOfFinance,
                    CreatedAt = System.DateTime.UtcNow.ToString(),
                    UpdatedAt = System.DateTime.UtcNow.ToString()
                });
            }

            // This runs after the incomes are rebuilt, so products match the list just saved. A
            // product whose Code equals an income's Code takes that income's amount and frequency;
            // the others are deselected but keep their old amounts. Every income Code must be
            // non-null, because Equals is called on it.
            foreach (var product in BusinessPlan.Products)
            {
                var curIncome = BusinessPlan.CompanyIncomes.Find(i => i.Code.Equals(product.Code));

                if (curIncome != null) {
                    product.SelectedAsProfitableItem = true;

                    product.ProfitAmount = curIncome.Amount;
                    product.ProfitFrequency = curIncome.Frequency;
                } else {
                    product.SelectedAsProfitableItem = false;
                }
            }

            //activity
            if (await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.BusinessFinanceIncome) == false) {
                await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.BusinessFinanceIncome){
                    Event = "completed"
                });
            }

            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.BusinessCompanyFinanceIncomeCosts, true);
        }
    }
}
