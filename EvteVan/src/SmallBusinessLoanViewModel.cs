using System.Collections.Generic;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using EvteVan.ViewModels;

namespace EvteVan
{
    /// <summary>
    /// Funders listed on SmallBusinessLoanPage.
    /// </summary>
    public class SmallBusinessLoanViewModel : BaseViewModel
    {
        private List<Funder> funders;

        public List<Funder> Funders
        {
            get => funders;
            set => RaiseAndUpdate(ref funders, value);
        }

        /// <summary>
        /// A failed load leaves Funders null, so the page tries again on its next appearance.
        /// </summary>
        public async Task UpdateFunders()
        {
            Funders = await JalralioFunders.GetFundersAsync();
        }
    }
}
