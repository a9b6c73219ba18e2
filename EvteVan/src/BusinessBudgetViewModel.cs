/*
 * Loads the business plan's company costs into the finance list and writes the edited list back.
 * InitAsync localizes the cost names, then appends one FinanceModel per cost to whatever Finances
 * already holds. SaveAsync replaces every stored cost, records a completed activity the first
 * time, and queues the section for upload.
 */
using System.Linq;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using System.Threading.Tasks;
namespace EvteVan
{
    public class BusinessBudgetViewModel : BaseFinanceListViewModel
    {
        public async override Task InitAsync()
        {
            var list = Finances.ToList();

            BaseFinanceUtils.Localize(FinanceType.BusinessBudget, BusinessPlan.CompanyCosts);

            foreach (var cost in BusinessPlan.CompanyCosts)
            {
                list.Add(new FinanceModel(cost));
            }

            Finances = list;
        }


        public async override Task SaveAsync()
        {
            // Clearing first makes the saved costs match the current list exactly, so removed
            // entries disappear from the plan. Each cost is marked IsSure, gets both dates stamped
            // with the current UTC time as text, and stores the frequency enum as its int value.
            BusinessPlan.CompanyCosts.Clear();

            foreach (var finance in Finances)
            {
                var val = BusinessPlan.CompanyCosts;
                val.Add(new Cost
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

            //activity
            if (await LocalDbHelper.Instance.DoesActivityTypeExist(BpSection.BusinessBudget) == false) {
                await LocalDbHelper.Instance.SaveActivityLocally(new Activities(BpSection.BusinessBudget){
                    Event = "completed"
                });
            }

            SecureStorageService.Instance.AddSectionToBeUploaded(BpSection.BusinessBudget, true);
        }
    }
}
