/*
 * Screen view model for a swappable-content step. It hides the next button when constructed and,
 * on initialisation, sets Title from a localized resource string only while CurrentIndex is 0.
 */
using System.Threading.Tasks;
using EvteVan.Localization;
using EvteVan.Models;
using Jalralio.Azure.Api;
using Jalralio.Common.Models;
using Xamarin.Forms;
using EvteVan.Helpers;

namespace EvteVan.ViewModels.Business_Plan.Business_Finance
{
    class MonthlyProjectionsViewModel : SwappableContentViewModel
    {

        public MonthlyProjectionsViewModel() : base()
        {
            IsNextButtonVisible = false;
        }

        public override async Task InitAsync()
        {
            LoadCurrentQuestion();
        }

        public override void LoadCurrentQuestion()
        {
            // Any other index leaves Title unchanged.
            if (CurrentIndex == 0)
            {
                Title = AppResources.CompetitiveAnalysisMainCompetitorsWhoAre;
            }
        }
    }
}
