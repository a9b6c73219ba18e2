using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using EvteVan.Helpers;
using EvteVan.UI.Pages.Business_Plan;
using EvteVan.ViewModels;
using Jalralio.Common;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Progress, lock state and the send button of the business plan overview. Each row's figure
    /// is the share of its section's cards that are complete, using the same checks as the
    /// section's card view model, in the same order.
    /// </summary>
    public class BusinessPlanOverviewViewModel : BaseViewModel
    {
        private string porcentageVisionRow = "0";
        private string porcentagePersonalFinanceRow = "0";
        private string porcentageMarketAnalysisRow = "0";
        private string porcentageProductsAndServicesRow = "0";
        private string porcentageMarketingStrategyRow = "0";
        private string porcentageOperationsRow = "0";
        private string porcentageBusinessFinanceRow = "0";
        private bool isProductsLocked = true;
        private bool isBusinessFinanceLocked = true;
        private bool canSendPlan;
        private Color sendPlanBackgroundColor = Color.Gray;

        public BusinessPlanOverviewViewModel()
        {
            SendBusinessPlanCommand = new Command(async () => await sendBusinessPlan(), () => canSendPlan);
        }

        public string PorcentageVisionRow { get => porcentageVisionRow; set => RaiseAndUpdate(ref porcentageVisionRow, value); }
        public string PorcentagePersonalFinanceRow { get => porcentagePersonalFinanceRow; set => RaiseAndUpdate(ref porcentagePersonalFinanceRow, value); }
        public string PorcentageMarketAnalysisRow { get => porcentageMarketAnalysisRow; set => RaiseAndUpdate(ref porcentageMarketAnalysisRow, value); }
        public string PorcentageProductsAndServicesRow { get => porcentageProductsAndServicesRow; set => RaiseAndUpdate(ref porcentageProductsAndServicesRow, value); }
        public string PorcentageMarketingStrategyRow { get => porcentageMarketingStrategyRow; set => RaiseAndUpdate(ref porcentageMarketingStrategyRow, value); }
        public string PorcentageOperationsRow { get => porcentageOperationsRow; set => RaiseAndUpdate(ref porcentageOperationsRow, value); }
        public string PorcentageBusinessFinanceRow { get => porcentageBusinessFinanceRow; set => RaiseAndUpdate(ref porcentageBusinessFinanceRow, value); }

        /// <summary>
        /// Products and services open once the whole market analysis is complete.
        /// </summary>
        public bool IsProductsLocked { get => isProductsLocked; set => RaiseAndUpdate(ref isProductsLocked, value); }

        /// <summary>
        /// Business finance opens once the unique value proposition has been viewed.
        /// </summary>
        public bool IsBusinessFinanceLocked { get => isBusinessFinanceLocked; set => RaiseAndUpdate(ref isBusinessFinanceLocked, value); }

        public Color SendPlanBackgroundColor { get => sendPlanBackgroundColor; set => RaiseAndUpdate(ref sendPlanBackgroundColor, value); }

        public ICommand SendBusinessPlanCommand { get; }

        public async Task UpdateRowLocks()
        {
            // After a resumed start the plan may not be loaded yet: sync it, as the card view models
            // do, then show what it holds.
            if (BusinessPlan == null)
            {
                await BusinessPlanService.Instance.SyncBusinessPlan();
                if (BusinessPlan == null)
                    return;
                InitSendPlanButton();
                await PorcentageVision();
                await PorcentagePersonalFinance();
                PorcentageMarketAnalysis();
                await PorcentageProductsAndServices();
                PorcentageMarketingStrategy();
                await PorcentageOperations();
                await PorcentageBusinessFinance();
            }

            IsProductsLocked = !BusinessPlan.IsMarketAnalysisComplete();
            IsBusinessFinanceLocked = !await BusinessPlan.HasViewedUniqueValueProp();
        }

        /// <summary>
        /// The plan can be sent once it has a company to send, i.e. the first card of the first
        /// section is complete; until then the button stays gray and disabled.
        /// </summary>
        public void InitSendPlanButton()
        {
            canSendPlan = BusinessPlan?.IsCompanyInfoComplete() ?? false;
            SendPlanBackgroundColor = canSendPlan ? JalralioColors.GreenButton : Color.Gray;
            ((Command)SendBusinessPlanCommand).ChangeCanExecute();
        }

        // Cards of VisionMissionValuesCardViewModel.
        public async Task PorcentageVision()
        {
            if (BusinessPlan == null)
                return;

            PorcentageVisionRow = porcentage(
                BusinessPlan.IsCompanyInfoComplete(),
                BusinessPlan.IsPersonalValuesSectionComplete(),
                BusinessPlan.IsVisionComplete(),
                BusinessPlan.IsMissionComplete(),
                BusinessPlan.IsSharedValuesComplete(),
                await BusinessPlan.IsVisionMissionValuesComplete());
        }

        // Cards of PersonalFinanceCardViewModel.
        public async Task PorcentagePersonalFinance()
        {
            if (BusinessPlan == null)
                return;

            PorcentagePersonalFinanceRow = porcentage(
                BusinessPlan.IsPersonalCostsComplete(),
                BusinessPlan.IsPersonalIncomeComplete(),
                await BusinessPlan.HasViewedPersonalIncomeStatement(),
                BusinessPlan.IsPersonalAssetsComplete(),
                BusinessPlan.IsPersonalDebtComplete(),
                await BusinessPlan.HasViewedPersonalBalanceSheet());
        }

        // Cards of MarketAnalysisCardViewModel.
        public void PorcentageMarketAnalysis()
        {
            if (BusinessPlan == null)
                return;

            PorcentageMarketAnalysisRow = porcentage(
                BusinessPlan.IsMarketAnalysisSubSectionComplete(),
                BusinessPlan.IsCustomerAnalysisComplete(),
                BusinessPlan.IsCustomerPreferencesComplete(),
                BusinessPlan.IsCompetitiveAnalysisComplete(),
                BusinessPlan.HasCompletedCompetitorsFocus());
        }

        // Cards of ProductsAndServicesCardViewModel.
        public async Task PorcentageProductsAndServices()
        {
            if (BusinessPlan == null)
                return;

            PorcentageProductsAndServicesRow = porcentage(
                BusinessPlan.IsProductsComplete(),
                BusinessPlan.IsValuePropositionComplete(),
                await BusinessPlan.HasViewedUniqueValueProp());
        }

        // Cards of MarketingStrategyCardViewModel.
        public void PorcentageMarketingStrategy()
        {
            if (BusinessPlan == null)
                return;

            var channels = BusinessPlan.Channels;
            PorcentageMarketingStrategyRow = porcentage(
                channels.Count > 0,
                channels.Any(c => c.SelectedAsRaiseAwareness) && channels.Any(c => c.SelectedAsEducate) && channels.Any(c => c.SelectedAsStayInTouch),
                channels.Any(c => c.SelectedAsDistribution));
        }

        // Cards of OperationsCardViewModel.
        public async Task PorcentageOperations()
        {
            if (BusinessPlan == null)
                return;

            PorcentageOperationsRow = porcentage(
                BusinessPlan.IsTeamComplete(),
                BusinessPlan.IsKeyActivitiesComplete(),
                BusinessPlan.IsKeyPartnershipsComplete(),
                await BusinessPlan.IsStrengthsAndWeaknessesComplete());
        }

        // Cards of BusinessFinanceCardViewModel.
        public async Task PorcentageBusinessFinance()
        {
            if (BusinessPlan == null)
                return;

            PorcentageBusinessFinanceRow = porcentage(
                BusinessPlan.IsBusinessCostsComplete(),
                BusinessPlan.IsBusinessIncomeComplete(),
                await BusinessPlan.HasViewedBusinessIncomeStatement(),
                BusinessPlan.IsBusinessAssetsComplete(),
                BusinessPlan.IsBusinessDebtsComplete(),
                await BusinessPlan.HasViewedBusinessBalanceSheet());
        }

        /// <summary>
        /// Whole percent of the cards that are complete, rounded down: 2 of 6 gives "33".
        /// </summary>
        private static string porcentage(params bool[] cards)
        {
            return (cards.Count(complete => complete) * 100 / cards.Length).ToString();
        }

        private async Task sendBusinessPlan()
        {
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.BusinessPlan.SendBusinessPlanClicked);
            // An empty address makes the page fill in the student's own email.
            await App.ViewModel.HandleInDetailNavigation(new SendBusinessPlan(string.Empty));
        }
    }
}
