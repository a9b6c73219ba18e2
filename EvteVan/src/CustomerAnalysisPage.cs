/*
 * Runs a customer-analysis flow as a sequence of swappable views backed by
 * CustomerAnalysisViewModel. The constructor builds the views, hands them to the base page in
 * display order and binds the shared multi-select question list to the view model. While the page
 * is visible, selection changes go to the view model. The sample-profile buttons either save the
 * shown profile under a name the user enters or ask the view model for a new one. Once enough
 * sample profiles are saved the page moves on with NextAsync, and InitAsync jumps to the last view
 * when the view model reports the analysis complete.
 */
using EvteVan.Localization;
using FFImageLoading.Forms;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace EvteVan
{
    public class CustomerAnalysisPage : SwappableContentPage<CustomerAnalysisViewModel>, ICustomNavigationIcon
    {
        MultiSelectQuestionLayout multiSelectQuestionLayout;
        CustomerAgeLayout customerAgeLayout;
        CustomerGenderLayout customerGenderLayout;
        CustomerSalaryLayout customerSalaryLayout;
        CustomerLocationsLayout customerLocationLayout;
        SampleCustomerProfileCheckLayout sampleCustomerProfileLayout;
        CustomerProfilesLayout customerProfilesLayout;

        public CustomerAnalysisPage()
        {
            Title = AppResources.CustomerAnalysisTitle;

            multiSelectQuestionLayout = new MultiSelectQuestionLayout();
            customerAgeLayout = new CustomerAgeLayout();
            customerGenderLayout = new CustomerGenderLayout();
            customerSalaryLayout = new CustomerSalaryLayout();
            customerLocationLayout = new CustomerLocationsLayout();
            sampleCustomerProfileLayout = new SampleCustomerProfileCheckLayout();
            customerProfilesLayout = new CustomerProfilesLayout();

            // List order sets display order: age, salary, three multi-select questions, gender,
            // locations, sample-profile check, saved profiles. The same multi-select view object
            // fills three consecutive positions, so those steps share one view whose items come
            // from the binding below.
            List<View> layouts = new List<View>
            {
                customerAgeLayout,
                customerSalaryLayout,
                multiSelectQuestionLayout,
                multiSelectQuestionLayout,
                multiSelectQuestionLayout,
                customerGenderLayout,
                customerLocationLayout,
                sampleCustomerProfileLayout,
                customerProfilesLayout
            };

            SetViewsForSwappableContent(layouts);

            // TwoWay lets ItemsInList on the view model and the list's ItemsSource update each
            // other, which is how the shared view gets different items.
            multiSelectQuestionLayout.SelectableList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, nameof(CustomerAnalysisViewModel.ItemsInList), BindingMode.TwoWay);

            // Logged once per page instance, at construction, not on each appearance.
            MixpanelService.Instance.SaveEvent(MixpanelService.EventName.MarketAnalysis.CustomerAnalysisClicked);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Handlers are attached here and detached in OnDisappearing in matching pairs, so a
            // page shown repeatedly never holds more than one subscription per event.
            multiSelectQuestionLayout.SelectedItemChanged += SingleQuestionlayout_SelectedItemChanged;
            sampleCustomerProfileLayout.SoundsRightButton.Clicked += SaveDisplayedCustomerProfile;
            sampleCustomerProfileLayout.SomethingsWrongButton.Clicked += RefreshDisplayedCustomerProfile;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            multiSelectQuestionLayout.SelectedItemChanged -= SingleQuestionlayout_SelectedItemChanged;
            sampleCustomerProfileLayout.SoundsRightButton.Clicked -= SaveDisplayedCustomerProfile;
            sampleCustomerProfileLayout.SomethingsWrongButton.Clicked -= RefreshDisplayedCustomerProfile;
        }

        public override async Task InitAsync()
        {
            await base.InitAsync();

            // Only a completed analysis enables redo and jumps to the last view; DisplayLast is
            // queued on the main thread so the view change runs there wherever this continuation
            // resumes.
            if (await ViewModel.IsComplete())
            {
                IsRedoEnabled = true;

                Device.BeginInvokeOnMainThread(() => DisplayLast());
            }
        }

        public override async Task ResetBackAndNextNavigation()
        {
            // The back/next reset is delegated wholly to the base Reset.
            await Reset();
        }

        void SingleQuestionlayout_SelectedItemChanged(object sender, SelectableItemsEventArgs e)
        {
            // The selected item is forwarded unchanged; the view model holds the list state.
            this.ViewModel.UpdateItemInList(e.SelectedItem);
        }

        /// <summary>
        /// Requests user to name this customer profile, saves it, and generates a new profile if we need more
        /// or navigates to save page
        /// </summary>
        async void SaveDisplayedCustomerProfile(object sender, System.EventArgs e)
        {
            string result = await SingleInputPopupPage.Create(AppResources.CustomerAnalysisCustomerName).Show();

            //If the name entry is empty, show error popup and return to customer analysis page
            if (string.IsNullOrEmpty(result))
            {
                await Application.Current.MainPage.DisplayAlert(AppResources.TextError, AppResources.EmptyCustomerNameError, AppResources.ActionOk);
                return;
            }

            // Saving and the follow-up run on the main thread: once HasEnoughSampleProfiles is
            // true the page advances with NextAsync(true), otherwise a fresh sample profile is
            // generated for the next naming round.
            Device.BeginInvokeOnMainThread(async () =>
            {
                ViewModel.SaveCustomerProfile(result);

                if (ViewModel.HasEnoughSampleProfiles())
                {
                    await NextAsync(true);
                }
                else
                {
                    ViewModel.GenerateCustomerProfiles();
                }
            });
        }

        void RefreshDisplayedCustomerProfile(object sender, System.EventArgs e)
        {
            // Nothing is saved; the view model is asked for another profile, as in the not-enough
            // branch of SaveDisplayedCustomerProfile.
            ViewModel.GenerateCustomerProfiles();
        }

    }


}
