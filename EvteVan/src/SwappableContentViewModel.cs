/*
 * Base view model for a step-by-step screen that shows one question at a time, with bindable state
 * for its title, divider line and Next/Back buttons, each setter going through RaiseAndUpdate so
 * bound views follow changes. NextCommand runs NextAsync, which saves through the overridable
 * SaveCurrentQuestion, shows an alert on failure and leaves the page once the last index is
 * reached. BackCommand runs BackAsync, which saves without checking the result. Subclasses supply
 * content by overriding LoadCurrentQuestion, SaveCurrentQuestion and IsComplete, and can raise the
 * NextView and LastView events.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using EvteVan.Helpers;
using EvteVan.ViewModels;
using Xamarin.Forms;
using EvteVan.Localization;

namespace EvteVan
{
    public abstract class SwappableContentViewModel : BaseViewModel
    {
        /// <summary>
        /// Defaults to 0, so the Next button has no border width until a value is set.
        /// </summary>
        double borderWidthNextButton;
        private bool isBackButtonVisible;
        private bool isBackButtonEnabled;

        public bool IsNextButtonVisible
        {
            get => isNextButtonVisible;
            set => RaiseAndUpdate(ref isNextButtonVisible, value);
        }

        private bool isNextButtonVisible = true;

        public bool IsNextButtonEnabled
        {
            get => isNextButtonEnabled;
            set => RaiseAndUpdate(ref isNextButtonEnabled, value);
        }

        private bool isNextButtonEnabled = true;

        public bool IsEnabledBoxLine
        {
            get => isEnabledBoxLine;
            set => RaiseAndUpdate(ref isEnabledBoxLine, value);
        }

        private bool isEnabledBoxLine = true;

        public bool IsVisibleBoxLine
        {
            get => isVisibleBoxLine;
            set => RaiseAndUpdate(ref isVisibleBoxLine, value);
        }

        private bool isVisibleBoxLine = true;

        public bool IsBackButtonEnabled
        {
            get => isBackButtonEnabled;
            set => RaiseAndUpdate(ref isBackButtonEnabled, value);
        }

        public bool IsBackButtonVisible
        {
            get => isBackButtonVisible;
            set => RaiseAndUpdate(ref isBackButtonVisible, value);
        }

        public FormattedString Title
        {
            get => title;
            set => RaiseAndUpdate(ref title, value);
        }

        public bool IsEnabledTitleLabel
        {
            get => isEnabledTitleLabel;
            set => RaiseAndUpdate(ref isEnabledTitleLabel, value);
        }

        public bool IsVisibleTitleLabel
        {
            get => isVisibleTitleLabel;
            set => RaiseAndUpdate(ref isVisibleTitleLabel, value);
        }

        /// <summary>
        /// Starts as two line breaks, converted to a FormattedString through its implicit string
        /// conversion.
        /// </summary>
        private FormattedString title = (FormattedString)"\n\n";

        public Color ColorBoxLine
        {
            get => colorBoxLine;
            set => RaiseAndUpdate(ref colorBoxLine, value);
        }

        public Color ColorNextButton
        {
            get => colorNextButton;
            set => RaiseAndUpdate(ref colorNextButton, value);
        }

        public Color BorderColorNextButton
        {
            get => borderColorNextButton;
            set => RaiseAndUpdate(ref borderColorNextButton, value);
        }

        public Color BorderColorBackButton
        {
            // Backed by borderColorButtonButton, which holds the back button's border colour.
            get => borderColorButtonButton;
            set => RaiseAndUpdate(ref borderColorButtonButton, value);
        }

        public double BorderWidthNextButton
        {
            get => borderWidthNextButton;
            set => RaiseAndUpdate(ref borderWidthNextButton, value);
        }

        public Color TextColorNextButton
        {
            get => textColorNextButton;
            set => RaiseAndUpdate(ref textColorNextButton, value);
        }

        public Color TextColorBackButton
        {
            get => textColorBackButton;
            set => RaiseAndUpdate(ref textColorBackButton, value);
        }

        /// <summary>
        /// Defaults: green divider line, green Next fill, green borders on both buttons and white
        /// text on both.
        /// </summary>
        private Color colorBoxLine = JalralioColors.JalralioGreen;
        private Color colorNextButton = JalralioColors.GreenButton;
        private Color borderColorNextButton = JalralioColors.GreenButton;
        private Color borderColorButtonButton = JalralioColors.GreenButton;
        private Color textColorNextButton = Color.White;
        private Color textColorBackButton = Color.White;

        private bool isEnabledTitleLabel = true;
        private bool isVisibleTitleLabel = true;
        /// <summary>
        /// Position of the question being shown; NextAsync compares it with MaxIndex to decide
        /// whether to leave the page.
        /// </summary>
        private int currentIndex;

        public List<SelectableItem> SelectedItems { get; set; } = new List<SelectableItem>();

        public List<IDraggableListItem> SortedItems { get; set; } = new List<IDraggableListItem>();

        public SwappableContentViewModel()
        {
            // Each command wraps the async method in a lambda, so Execute returns at the first
            // await and the bool result is dropped.
            NextCommand = new Command(async () => await NextAsync());
            BackCommand = new Command(async () => await BackAsync());
        }

        public int CurrentIndex
        {
            get => currentIndex;
            set => RaiseAndUpdate(ref currentIndex, value);
        }

        /// <summary>
        /// Plain auto-property with no change notification; the index at which NextAsync pops the
        /// page.
        /// </summary>
        public int MaxIndex { get; set; }


        public override async Task InitAsync()
        {
              // Runs LoadCurrentQuestion synchronously, so the returned task is already complete
              // when InitAsync returns.
              LoadCurrentQuestion();
        }

        public virtual Task SaveAsync() => Task.FromResult(true);

        public virtual async Task<bool> NextAsync()
        {

            (var saved, var errorMessage) = await SaveCurrentQuestion();
            if (!saved)
            {   
                // The alert is posted to the main thread and not awaited; NextAsync returns false
                // at once, leaving the index and page unchanged.
                Device.BeginInvokeOnMainThread(() => Dialogs.AlertAsync(errorMessage, "Error", "Ok"));
                return false;
            }

            else
            {

                // Only the last question leaves the page: with MaxIndex 4, CurrentIndex 4 pops,
                // while 2 returns true without moving on, since this base never changes
                // CurrentIndex.
                if (CurrentIndex == MaxIndex)
                {                   
                    if (this.ReturnToRoot)
                    {
                        // ReturnToRoot true clears the navigation stack back to its root page;
                        // otherwise only this page is popped.
                        await Navigation.PopToRootAsync();
                    }
                    else
                    {
                        await Navigation.PopAsync();
                    }
                }
            }
            return true;
        }

        private bool returnToRoot = false;

        public bool ReturnToRoot
        {
            get => returnToRoot;
            set => RaiseAndUpdate(ref returnToRoot, value);
        }


        public virtual async Task<bool> BackAsync()
        {
            // The save result is ignored, so going back returns true even when saving failed.
            await SaveCurrentQuestion();
            return true;
        }

        public bool DataHasChanged = false;

        public ICommand NextCommand;

        public ICommand BackCommand;

        public virtual void LoadCurrentQuestion()
        {
        }

        public virtual Task<bool> IsComplete()
        {
            return Task.FromResult(false);
        }

        public virtual Task<(bool Saved, string ErrorMessage)> SaveCurrentQuestion(SelectableItem selectedItem = null)
        {
            // The default save succeeds with an empty error, so the base NextAsync only fails when
            // an override returns false.
            return Task.FromResult((true, string.Empty));

        }

        public virtual void CallNextView(object sender, EventArgs e)
        {
            // Raises NextView with the caller's sender and args; does nothing when no handler is
            // attached.
            NextView?.Invoke(sender, e);
        }


        public event EventHandler NextView;

        public virtual void CallLastView(object sender, EventArgs e)
        {
            // Same as CallNextView, but raises LastView.
            LastView?.Invoke(sender, e);
        }

        public event EventHandler LastView;

    }
}
