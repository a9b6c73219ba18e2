/*
 * Backs a funding and resources screen with bindable state: colours, button and label texts,
 * visibility and busy flags, and the current lender and resource lists. Each property setter goes
 * through RaiseAndUpdate with its own name. UpdateLenders and UpdateResources fetch their lists
 * from the remote API using the app-wide user settings and filters. Each stores its list in
 * Lenders or Resources and returns it, or returns null on failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    public class FundingAndResourcesViewModel : BaseViewModel
    {
        private Color colorBoxView;
        private string textFirstButton;
        private string textSecondButton;
        private string type;
        private List<Lender> lenders;
        private List<Resource> resources;

        /// <summary>
        /// The three formatted strings start as empty instances, so their getters return an empty
        /// FormattedString rather than null before any set.
        /// </summary>
        private FormattedString textFirstLabel = new FormattedString();
        private FormattedString textSecondLabel = new FormattedString();
        private FormattedString textThirdLabel = new FormattedString();

        private bool label1IsVisible;
        private bool label3IsVisible;
        private bool isBusy;
        private bool isFunding;
        private bool isResource;

        public FundingAndResourcesViewModel() {}
        public Color ColorBoxView
        {
            get => colorBoxView;
            set => RaiseAndUpdate(ref colorBoxView, value, nameof(ColorBoxView));
        }
        public string Type
        {
            get => type;
            set => RaiseAndUpdate(ref type, value, nameof(Type));
        }
        public string TextFirstButton
        {
            get => textFirstButton;
            set => RaiseAndUpdate(ref textFirstButton, value, nameof(TextFirstButton));
        }
        public  FormattedString TextFirstLabelFormattedString
        {
            get => textFirstLabel;
            set => RaiseAndUpdate(ref textFirstLabel, value, nameof(TextFirstLabelFormattedString));
        }
        public string TextSecondButton
        {
            get => textSecondButton;
            set => RaiseAndUpdate(ref textSecondButton, value, nameof(TextSecondButton));
        }
        public FormattedString TextSecondLabelFormattedString
        {
            get => textSecondLabel;
            set => RaiseAndUpdate(ref textSecondLabel, value, nameof(TextSecondLabelFormattedString));
        }
        public  FormattedString TextThirdLabelFormattedString
        {
            get => textThirdLabel;
            set => RaiseAndUpdate(ref textThirdLabel, value, nameof(TextThirdLabelFormattedString));
        }
        public List<Lender> Lenders
        {
            get => lenders;
            set => RaiseAndUpdate(ref lenders, value, nameof(Lenders));
        }
        public List<Resource> Resources
        {
            get => resources;
            set => RaiseAndUpdate(ref resources, value, nameof(Resources));
        }
        public bool Label1IsVisible
        {
            get => label1IsVisible;
            set => RaiseAndUpdate(ref label1IsVisible, value, nameof(Label1IsVisible));
        }
        public bool Label3IsVisible
        {
            get => label3IsVisible;
            set => RaiseAndUpdate(ref label3IsVisible, value, nameof(Label3IsVisible));
        }
        public bool IsBusy
        {
            get => isBusy;
            set => RaiseAndUpdate(ref isBusy, value, nameof(IsBusy));
        }
        public bool IsFunding
        {
            get => isFunding;
            set => RaiseAndUpdate(ref isFunding, value, nameof(IsFunding));
        }
        public bool IsResource
        {
            get => isResource;
            set => RaiseAndUpdate(ref isResource, value, nameof(IsResource));
        }

        /*Methods*/
        public Thickness MarginFilterButton
        {
            // A new Thickness is built on each read from the current screen size: left and right
            // are 13.2% of width, top is 1.23% of height and bottom is 0. For a 400 by 800 screen
            // that gives 52.8, 9.84, 52.8, 0.
            get => new Thickness(
                App.ScreenWidth * 0.132,
                App.ScreenHeight * 0.0123,
                App.ScreenWidth * 0.132,
                0);
        }
        /// <summary>
        /// Callers must handle a null result, which means the fetch failed; on failure Lenders
        /// keeps its previous value.
        /// </summary>
        public async Task<List<Lender>> UpdateLenders()
        {
            // AppUserSettings is read with ?. so a missing settings object passes null location
            // and undocumented codes instead of throwing; the lender filters are passed as
            // App.ViewModel holds them.
            try
            {
                //-------------------------
                /* GET LENDERS FROM BASE.
                */
                var lenders = await JalralioLenders.GetLendersAsync(
                            App.ViewModel.AppUserSettings?.LocationCode,
                            App.ViewModel.AppUserSettings?.UndocumentedCode,
                            App.ViewModel.LendersFilters);

                // Stores the list in Lenders before returning it, so the property and the caller
                // get the same list.
                Lenders = lenders;
                return lenders;
            }
            catch (UpdateException)
            {
                // This clause must stay above the general one, which C# requires for the more
                // specific type; only this failure shows an alert.
                UpdateAlert.ShowAlert();
                return null;
            }
            catch (Exception)
            {
                // Any other exception is swallowed with no alert and gives the same null result.
                return null;
            }
        }
        /// <summary>
        /// Works like UpdateLenders for resources, with the resource filters, the Resources
        /// property and the same null-on-failure rule.
        /// </summary>
        public async Task<List<Resource>> UpdateResources()
        {
            try
            {
                //-------------------------
                /* GET RESOURCES FROM BASE.
                */
                var resources = await JalralioResources.GetResourcesAsync(
                            App.ViewModel.AppUserSettings?.LocationCode,
                            App.ViewModel.AppUserSettings?.UndocumentedCode,
                            App.ViewModel.ResourcesFilters);
                
                Resources = resources;
                return resources;
            }
            catch (UpdateException)
            {
                UpdateAlert.ShowAlert();
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
