/*
 * A base class for finance list pages. The constructor creates a T view model; the ViewModel
 * setter makes it the binding context and posts InitAsync to the main thread. The page gets a
 * cancel button, and its content is a single-dot layout that wraps a finance list layout.
 * Cancelling asks about saving a draft only when the view model reports changed data. The private
 * handlers either save and pop, open a yes/no wizard popup that reloads the list when it closes,
 * or push an edit page for the tapped row.
 */
using System;
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI;
using EvteVan.UI.Cards;
using EvteVan.UI.Layouts.Business_Plan.Personal_and_Business_Finance;
using Xamarin.Essentials;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;

namespace EvteVan
{
    /// <summary>
    /// T needs a parameterless constructor because the base constructor builds the view model
    /// itself with new T().
    /// </summary>
    public class BaseFinanceListPage<T> : ContentPage
        where T : BaseFinanceListViewModel,new()
    {
        
        private T viewModel;
        public T ViewModel
        {
            get { return viewModel; }
            set {
                viewModel = value;
                BindingContext = viewModel;
                // Posted to the main thread, so init starts once the page is built. Any exception it
                // throws is not observed here.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await InitAsync();
                });
            }
        }

        protected BaseFinanceListPage()
        {
            // Assigning through the property rather than the field sets BindingContext and
            // schedules InitAsync, so a subclass override of InitAsync is run as well.
            ViewModel = new T();
            BasePage.AddCancelButton(this, cancelButtonClicked);
            Content = new SingleDotLayoutNoTitle(new FinanceListTitledLayout());
        }

        public virtual async Task InitAsync()
        {
            await ViewModel.InitAsync();
        }



        private async void SaveAndContinue(object sender, EventArgs e)
        {
            await ViewModel.SaveAsync();
            await Navigation.PopAsync();
        }




        private void StartWizard(object sender, EventArgs e)
        {
            YesNoWizardPopup popUpPage = new YesNoWizardPopup(ViewModel);
            popUpPage.Disappearing += (s, exc) =>
            {
                // The list is reloaded whenever the popup disappears, whatever answer was given in
                // it.
                ViewModel.ReloadList();
            };
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage.Navigation.PushPopupAsync(popUpPage);
            });
        }
        
        private async void EditFinance(object sender, SelectedItemChangedEventArgs e)
        {
            ListView financeListView = sender as ListView;
            // Clearing the selection further down raises this handler again with no item selected,
            // and this guard ends that second call.
            if(financeListView.SelectedItem == null)
            {
                return;
            }

            FinanceModel item = e.SelectedItem as FinanceModel;
            await Navigation.PushAsync(new AddFinancePage(ViewModel, item));
            financeListView.SelectedItem = null;
        }

        private async void cancelButtonClicked()
        {
            if (ViewModel.DataHasChanged)
            {
                var actionYes = AppResources.ActionYes;
                var actionNo = AppResources.ActionNo;
                var cancel = AppResources.ActionCancel;
                // Picking the cancel option or dismissing the sheet matches neither branch below,
                // so the page stays open and nothing is saved.
                var action = await DisplayActionSheet(AppResources.TextSaveDraftQuestion, cancel, null, actionYes, actionNo);

                if (action == actionYes)
                {
                    await ViewModel.SaveAsync();
                    await Navigation.PopAsync();
                }
                else if (action == actionNo)
                {
                    await Navigation.PopAsync();
                }
            }
            else
            {
                await Navigation.PopAsync();
            }
        }
    }
}
