/*
 * A generic step-by-step page that shows one view at a time in a content area between a bound
 * title and a row of back and next buttons, with dots showing progress. Steps come either as
 * ready-made views or as ILayoutBuilder instances, which are built on first visit and whose views
 * are discarded again when leaving a step. The view model of type T is the binding context, holds
 * CurrentIndex and decides through its NextAsync whether the user may move on. Button and
 * view-model navigation events are attached in OnAppearing and detached in OnDisappearing.
 * Reaching the last step turns next into a full-width done button and adds a redo toolbar item.
 */
namespace EvteVan
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using EvteVan.Localization;
    using Plugin.Connectivity;
    using Plugin.Connectivity.Abstractions;
    using Xamarin.Forms;

    public class SwappableContentPage<T> : BasePage, IRedo where T : SwappableContentViewModel
    {
        private T viewModel;

        /// <summary>
        /// True when steps come from builders; it decides whether slots in swappableViews may be
        /// discarded and rebuilt later.
        /// </summary>
        private bool isBuildersMode;

        /// <summary>
        /// When true, moving forward keeps the built view of the step being left so returning
        /// reuses it; BackAsync and Reset discard the current view whether or not this is set.
        /// </summary>
        public bool isBuildersCacheEnabled;

        /// <summary>
        /// Set while a next or back action is running, so taps that arrive during the awaited work
        /// are ignored instead of moving twice.
        /// </summary>
        private bool buttonLock;

        private bool isRedoDisplayed;

        /// <summary>
        /// One slot per step, and its count defines the last index; in builder mode a slot stays
        /// null until that step is built.
        /// </summary>
        private List<View> swappableViews;
        /// <summary>
        /// Parallel by index to swappableViews; it is only filled in builder mode.
        /// </summary>
        private List<ILayoutBuilder> swappableBuilders;
        private Button nextButton;
        private Button backButton;
        private ToolbarItem redoButton;

        private DotControl dotControl;
        private ContentView swappableContent;

        /// <summary>
        /// Redo starts enabled, so the redo item appears on reaching the last step unless a caller
        /// turns it off.
        /// </summary>
        private bool isRedoEnabled = true;

        public SwappableContentPage()
        {
            BackgroundColor = EvteVan.Helpers.JalralioColors.BackgroundGray;
            // Setting ViewModel also binds the page and posts InitAsync to the main thread, so that
            // work starts once the page is built.
            ViewModel = Activator.CreateInstance<T>();

            this.TitleLabel = new Label
            {
                AutomationId = Jalralio.Common.TestingHelper.Title,
                Margin = new Thickness(App.ScreenWidth * 0.047, App.ScreenHeight * 0.015, App.ScreenWidth * 0.047, App.ScreenHeight * 0.015),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.FillAndExpand,
                FontSize = App.ScreenHeight * 0.022
            };

            var barSeparation = new BoxView
            {
                HeightRequest = App.ScreenHeight * 0.0029,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = EvteVan.Helpers.JalralioColors.JalralioGreen,
                Margin = new Thickness(App.ScreenWidth * 0.047, 0, App.ScreenWidth * 0.047, 0)
            };

            // The redo item is created once here but only added to the toolbar by displayRedo.
            redoButton = new ToolbarItem { Text = AppResources.TextRedo.ToUpper() , Icon = "ic_replay_white.png" };
            redoButton.Clicked += this.OnRedoButtonClicked;

            dotControl = new DotControl { VerticalOptions = LayoutOptions.End };

            this.swappableContent = new ContentView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // The corner radius is half the height cast to int, which gives pill-shaped buttons;
            // for example, a screen height of 800 gives 51.2, cast to 51, and 51 / 2 = 25.
            var buttonHeight = App.ScreenHeight * 0.064;

            this.backButton = new Button
            {
                AutomationId = Jalralio.Common.TestingHelper.BackButton,
                Text = AppResources.ActionBack.ToUpper(),
                TextColor = EvteVan.Helpers.JalralioColors.GreenButton,
                BackgroundColor = Color.Transparent,
                BorderColor = EvteVan.Helpers.JalralioColors.GreenButton,
                BorderWidth = 1,
                HeightRequest = buttonHeight,
                CornerRadius = (int)buttonHeight / 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = App.ScreenHeight * 0.022,
				Margin = new Thickness(App.ScreenWidth * 0.06, 0, App.ScreenWidth * 0.06, 0)
			};

            this.nextButton = new Button
            {
                AutomationId = Jalralio.Common.TestingHelper.NextButton,
                Text = AppResources.ActionNext.ToUpper(),
                TextColor = Color.White,
                BackgroundColor = EvteVan.Helpers.JalralioColors.GreenButton,
                HeightRequest = buttonHeight,
                CornerRadius = (int)buttonHeight / 2,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = App.ScreenHeight * 0.022,
                Margin = new Thickness(App.ScreenWidth * 0.06, 0, App.ScreenWidth * 0.06, 0)
            };

            // There are six rows: the title, a 1-unit separator, the content taking the remaining
            // space, the buttons, a spacer and the dots. The two equal columns let back and next
            // share the button row, or let next span both.
            var grid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = 1 },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = App.ScreenHeight * 0.016 },
                    new RowDefinition { Height = App.ScreenHeight * 0.04 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowSpacing = 0
            };

            // The arguments are left, right, top and bottom, with right and bottom exclusive, so
            // 0, 2, 0, 1 spans both columns of the first row.
            grid.Children.Add(this.TitleLabel, 0, 2, 0, 1);
            grid.Children.Add(barSeparation, 0, 2, 1, 2);
            grid.Children.Add(this.swappableContent, 0, 2, 2, 3);
            grid.Children.Add(this.backButton, 0, 1, 3, 4);
            grid.Children.Add(this.nextButton, 1, 2, 3, 4);
            grid.Children.Add(this.dotControl, 0, 2, 5, 6);

            // nameof supplies only the property name; every path resolves against BindingContext,
            // which the ViewModel setter set to the view model.
            this.dotControl.SetBinding(DotControl.CurrentIndexProperty, nameof(ViewModel.CurrentIndex));
            this.dotControl.SetBinding(DotControl.SelectedDotsColorProperty, nameof(ViewModel.ColorNextButton));
            this.TitleLabel.SetBinding(Label.FormattedTextProperty, nameof(ViewModel.Title));
            this.TitleLabel.SetBinding(VisualElement.IsEnabledProperty, nameof(ViewModel.IsEnabledTitleLabel));
            this.TitleLabel.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.IsVisibleTitleLabel));
            barSeparation.SetBinding(VisualElement.BackgroundColorProperty, nameof(ViewModel.ColorBoxLine));
            barSeparation.SetBinding(VisualElement.IsEnabledProperty, nameof(ViewModel.IsEnabledBoxLine));
            barSeparation.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.IsVisibleBoxLine));
            this.nextButton.SetBinding(VisualElement.IsEnabledProperty, nameof(ViewModel.IsNextButtonEnabled));
            this.nextButton.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.IsNextButtonVisible));
            this.nextButton.SetBinding(VisualElement.BackgroundColorProperty, nameof(ViewModel.ColorNextButton));
            this.nextButton.SetBinding(Button.BorderColorProperty, nameof(ViewModel.BorderColorNextButton));
            this.nextButton.SetBinding(Button.BorderWidthProperty, nameof(ViewModel.BorderWidthNextButton));
            this.nextButton.SetBinding(Button.TextColorProperty, nameof(ViewModel.TextColorNextButton));
            this.backButton.SetBinding(VisualElement.IsEnabledProperty, nameof(ViewModel.IsBackButtonEnabled));
            this.backButton.SetBinding(VisualElement.IsVisibleProperty, nameof(ViewModel.IsBackButtonVisible));
            this.backButton.SetBinding(Button.BorderColorProperty, nameof(ViewModel.BorderColorBackButton));
            this.backButton.SetBinding(Button.TextColorProperty, nameof(ViewModel.TextColorBackButton));

            this.Content = grid;

            // We are setting the close button
            this.AddCancelButton(this.cancelButtonClicked);
        }

        /// <summary>
        /// On Android the hardware back button runs the same close flow as the cancel toolbar
        /// button, and returning true stops the default pop; other platforms keep the base
        /// behaviour.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
            {
                cancelButtonClicked();

                return true;
            }

            return base.OnBackButtonPressed();
        }

        public Label TitleLabel { get; internal set; }

        /// <summary>
        /// Raised whenever the redo item is actually added to or removed from ToolbarItems, so
        /// listeners can redraw the navigation bar.
        /// </summary>
        public event EventHandler RefreshNavBarButtons;

        /// <summary>
        /// Raises the RefreshNavBarButtons event
        /// </summary>
        /// <param name="e">Empty Event Args</param>
        protected virtual void RefreshNavBar(EventArgs e)
        {
            RefreshNavBarButtons?.Invoke(this, e);
        }

        /// <summary>
        /// The text defaults to the localized done text and is read only when
        /// UpdateNextButtonForLastView runs, so a change made while already on the last step does
        /// not show until that method runs again.
        /// </summary>
        public static readonly BindableProperty TextNextButtonForLastViewProperty =
            BindableProperty.Create(
            nameof(TextNextButtonForLastView), 
            typeof(string), 
            typeof(string), 
            AppResources.ActionDone);

        /// <summary>
        /// Enables or disables the redo button.
        /// </summary>
        public bool IsRedoEnabled
        {
            get => this.isRedoEnabled;
            // Turning redo on shows the item at once, even when not on the last step; turning it
            // off does not remove an item that is already shown.
            set
            {
                this.isRedoEnabled = value;

                if (this.isRedoEnabled)
                {
                    this.displayRedo();
                }
            }
        }

        public T ViewModel
        {
            get => this.viewModel;
            set
            {
                this.viewModel = value;
                this.BindingContext = this.viewModel;

                // Fire and forget: the init is posted to the main thread, so it starts once the page
                // is built; exceptions from InitAsync are not observed by the caller, and a new view
                // model triggers a fresh init.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await this.InitAsync();
                });
            }
        }

        /// <summary>
        /// Called when appearing.
        /// </summary>
        protected override void OnAppearing()
        {
            // Every handler added here is removed in OnDisappearing, so repeated appearances leave
            // exactly one subscription each. The view model's NextView and LastView events reuse
            // the button delegates, so the view model can trigger navigation through the same
            // locked path.
            base.OnAppearing();

            bool isConnected = CrossConnectivity.Current.IsConnected;

            nextButton.Clicked += NextButtonDelegate;
            backButton.Clicked += BackButtonDelegate;

            this.ViewModel.NextView += this.NextButtonDelegate;
            this.ViewModel.LastView += this.BackButtonDelegate;
            
            CrossConnectivity.Current.ConnectivityChanged += this.OnConnectivityChange;
        }

        /// <summary>
        /// Called when disappearing.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            nextButton.Clicked -= NextButtonDelegate;
            backButton.Clicked -= BackButtonDelegate;

            this.ViewModel.NextView -= this.NextButtonDelegate;
            this.ViewModel.LastView -= this.BackButtonDelegate;

            CrossConnectivity.Current.ConnectivityChanged -= this.OnConnectivityChange;
        }

        /// <summary>
        /// Goes to the next View
        /// </summary>
        /// <param name="shouldFade">If set to <c>true</c> should fade.</param>
        public virtual async Task<bool> NextAsync(bool shouldFade = true)
        {
            // There is nothing after the last step, so false tells the caller that no navigation
            // happened.
            if (ViewModel.CurrentIndex == this.swappableViews.Count - 1)
            {
                return false;
            }

            // In builder mode without caching, the step being left releases its view, so getView
            // builds a fresh one on the next visit.
            if (this.isBuildersMode && !this.isBuildersCacheEnabled)
            {
                this.swappableViews[this.ViewModel.CurrentIndex] = null;
            }

            // The index changes before the swap so that getCurrentView inside swapContent picks up
            // the new step.
            this.ViewModel.CurrentIndex++;

            // On arriving at the last step (index 3 of 4 views, for example), redo is shown and
            // next becomes the done button; any other step restores the normal two-button row.
            if (this.ViewModel.CurrentIndex == this.swappableViews.Count - 1)
            {
                this.displayRedo();
                UpdateNextButtonForLastView();
            }
            else
            {
                UpdateNextButton();
            }

            await this.swapContent(shouldFade);

            return true;
        }

        /// <summary>
        /// Goes to the previuos View
        /// </summary>
        /// <param name="shouldFade">If set to <c>true</c> should fade.</param>
        public virtual async Task<bool> BackAsync(bool shouldFade = true)
        {
            // On the first step there is nothing to go back to, and the index cannot go negative.
            if (this.ViewModel.CurrentIndex == 0)
            {
                return false;
            }

            // Unlike NextAsync, this discards the built view of the step being left even when
            // isBuildersCacheEnabled is set.
            if (this.isBuildersMode)
            {
                this.swappableViews[this.ViewModel.CurrentIndex] = null;
            }

            // Leaving the last step undoes its special state: redo is hidden if enabled and the
            // button row is restored before the index drops.
            if (this.ViewModel.CurrentIndex == this.swappableViews.Count - 1)
            {
                if (IsRedoEnabled)
                {
                    this.hideRedo();
                }
                
                UpdateNextButton();
            }

            this.ViewModel.CurrentIndex--;

            await this.swapContent(shouldFade);

            return true;
        }

        /// <summary>
        /// Inits the Page work.
        /// </summary>
        public virtual async Task InitAsync()
        {
            // This runs from the callback posted by the ViewModel setter; overrides that add work
            // should still call base to keep the view model's own initialization.
            await this.ViewModel.InitAsync();
        }

        /// <summary>
        /// Do nothing unless LimitedBackNavigatation enabled
        /// </summary>
        public virtual Task ResetBackAndNextNavigation()
        {
            // The base version does nothing; OnRedoButtonClicked calls it after clearing the redo
            // state, so overrides provide the actual restart.
            return new Task(() => {});
        }

        /// <summary>
        /// A hook run at the start of every next tap, before the lock check, so it also runs for
        /// taps that are then ignored.
        /// </summary>
        public virtual void NextButtonPrepare()
        {
        }


        /// <summary>
        /// Delegate for next button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event Args.</param>
        public async void NextButtonDelegate(object sender, EventArgs e)
        {
            this.NextButtonPrepare();

            if (this.buttonLock)
            {
                return;
            }

            // The lock is taken before the first await, so a second tap arriving while the view
            // model is still deciding returns early.
            this.buttonLock = true;

            try
            {
                // The view model decides whether the current step may be left; the page moves only
                // when it returns true.
                var isGoodToGo = await this.ViewModel.NextAsync();

                if (isGoodToGo)
                {
                    await this.NextAsync();
                }
            }
            catch (Exception exc)
            {
            }
            finally
            {
                // Releasing the lock in finally means an exception or a refused step never leaves
                // both buttons permanently ignored.
                this.buttonLock = false;
            }
        }

        /// <summary>
        /// Delegate for back butotn.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event Args.</param>
        public async void BackButtonDelegate(object sender, EventArgs e)
        {
            // This shares buttonLock with the next delegate, so a back tap during a running next
            // action is ignored as well.
            if (this.buttonLock)
            {
                return;
            }

            this.buttonLock = true;

            try
            {
                await this.BackAsync();
            }
            catch (Exception exc)
            {
            }
            finally
            {
                this.buttonLock = false;
            }
        }

        /// <summary>
        /// Display last View
        /// </summary>
        public void DisplayLast()
        {
            // Jumps straight to the final step without fading. Redo is shown first, then the index
            // is set, the question loaded and the view built, before the buttons switch to done
            // mode.
            this.displayRedo();

            this.ViewModel.CurrentIndex = this.swappableViews.Count - 1;
            this.ViewModel.LoadCurrentQuestion();
            this.swappableContent.Content = this.getCurrentView();
            this.UpdateNextButtonForLastView();
        }

        /// <summary>
        /// Update the button to make it look like the finish button and makes the back button disappear
        /// </summary>
        private void UpdateNextButtonForLastView()
        {
            // Visibility is changed through the view model because both buttons' IsVisible
            // properties are bound to it.
            this.ViewModel.IsBackButtonVisible = false;
            this.ViewModel.IsNextButtonVisible = true;
            this.nextButton.Text = this.TextNextButtonForLastView;
            // Column 0 with a span of 2 stretches the next button across both grid columns, into
            // the space the hidden back button used.
            Grid.SetColumn(this.nextButton, 0);
            Grid.SetColumnSpan(this.nextButton, 2);
        }

        /// <summary>
        /// Gets or sets the text shown in the next button when on the last view
        /// </summary>
        public string TextNextButtonForLastView
        {
            get => (string)this.GetValue(TextNextButtonForLastViewProperty);
            set => this.SetValue(TextNextButtonForLastViewProperty, value);
        }
        /// <summary>
        /// Gets or sets the border color next button.
        /// </summary>
        /// <value>The border color next button.</value>
        public Color BorderNextButton
        {
            get => nextButton.BorderColor;
            set => nextButton.BorderColor = value;
        }

        /// <summary>
        /// Gets or sets the text next button.
        /// </summary>
        /// <value>The text next button.</value>
        public string NextButtonText
        {
            get => nextButton.Text;
            set => nextButton.Text = value;
        }


        /// <summary>
        /// Update the button to make it normal, just incase we changed it
        /// </summary>
        private void UpdateNextButton()
        {
            // Undoes the layout from UpdateNextButtonForLastView: next goes back to column 1 and
            // back to column 0, each spanning one column.
            this.nextButton.Text = AppResources.ActionNext;
            Grid.SetColumn(this.nextButton, 1);
            Grid.SetColumnSpan(this.nextButton, 1);

            Grid.SetColumn(this.backButton, 0);
            Grid.SetColumnSpan(this.backButton, 1);
        }

        /// <summary>
        /// Sets a views to be swappable.
        /// </summary>
        /// <param name="views">Any Xamarin.Forms.View.</param>
        public void SetViewsForSwappableContent(IEnumerable<View> views)
        {
            // The mode flag must be set before the internal call, because that call branches on it
            // to store views or builders.
            this.isBuildersMode = false;

            this.SetViewsForSwappableContentInternal(views);
        }

        public void SetViewsForSwappableContent(IEnumerable<ILayoutBuilder> builders)
        {
            this.isBuildersMode = true;

            this.SetViewsForSwappableContentInternal(builders);
        }

        /// <summary>
        /// Resets back to the first View.
        /// </summary>
        public async Task Reset()
        {
            // Works like BackAsync but jumps to index 0. It discards the current built view,
            // clears the last-step state if on the last step, then swaps with a fade.
            if (this.isBuildersMode)
            {
                this.swappableViews[this.ViewModel.CurrentIndex] = null;
            }

            if (this.ViewModel.CurrentIndex == this.swappableViews.Count - 1)
            {
                if (IsRedoEnabled)
                {
                    this.hideRedo();
                }

                UpdateNextButton();
            }

            this.ViewModel.CurrentIndex = 0;

            await this.swapContent();
        }

        private void SetViewsForSwappableContentInternal(IEnumerable<object> viewsOrBuilders)
        {
            // Null or empty input throws, because the later Count - 1 arithmetic and the initial
            // getView(0) need at least one step.
            if (viewsOrBuilders == null)
            {
                throw new Exception("You must add a collection of valid Xamarin.Forms elements");
            }

            if (viewsOrBuilders.Count() <= 0)
            {
                throw new Exception("You must add a collection of valid Xamarin.Forms elements");
            }

            if (this.isBuildersMode)
            {
                // Builder mode keeps the builders and fills swappableViews with one null slot per
                // builder, so the indexes line up and each view is built on demand.
                this.swappableBuilders = new List<ILayoutBuilder>(viewsOrBuilders.Cast<ILayoutBuilder>());

                this.swappableViews = new List<View>();

                foreach (var b in viewsOrBuilders)
                {
                    this.swappableViews.Add(null);
                }
            }
            else
            {
                this.swappableViews = new List<View>(viewsOrBuilders.Cast<View>());
            }
            

            // The dots, index and MaxIndex are reset to match the new count; for example, 4
            // entries give TotalDots 4, CurrentIndex 0 and MaxIndex 3.
            this.dotControl.TotalDots = this.swappableViews.Count;
            this.ViewModel.CurrentIndex = 0;
            this.ViewModel.MaxIndex = this.swappableViews.Count - 1;
            // The first step is shown at once without fading; in builder mode this call builds it.
            this.swappableContent.Content = this.getCurrentView();
        }

        /// <summary>
        /// Gets the current View.
        /// </summary>
        /// <returns></returns>
        protected View getCurrentView()
        {
            var index = this.ViewModel.CurrentIndex;

            return this.getView(index);
        }

        /// <summary>
        /// Returns step 0, building it if needed, without changing CurrentIndex.
        /// </summary>
        protected View getFirstView()
        {
            var index = 0;

            return this.getView(index);
        }

        /// <summary>
        /// In builder mode a null slot is built with the view model and stored, so later calls
        /// reuse it until a navigation method clears the slot. In view mode the stored view is
        /// returned as is. An index outside 0 to Count - 1 throws from the list indexer.
        /// </summary>
        private View getView(int index)
        {
            View v;

            if (this.isBuildersMode)
            {
                var b = this.swappableBuilders[index];

                v = this.swappableViews[index];

                if (v == null)
                {
                    v = b.build(this.ViewModel);
                    this.swappableViews[index] = v;
                }
            }
            else
            {
                v = this.swappableViews[index];
            }

            return v;
        }

        /// <summary>
        /// When Connectivity change.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event Args.</param>
        private async void OnConnectivityChange(object sender, ConnectivityChangedEventArgs e)
        {
            var isConnectedToInternet = e.IsConnected;
        }

        /// <summary>
        /// Close button delegate 
        /// </summary>
        private async void cancelButtonClicked()
        {
            // If the data has changed we should ask the user if he wants to save his changes
            if (this.ViewModel.DataHasChanged)
            {
                // The choices are compared by their text, so the same localized strings are used
                // both to build the sheet and to test the answer.
                var actionYes = AppResources.ActionYes;
                var actionNo = AppResources.ActionNo;
                var actionCancel = AppResources.ActionCancel;

                var response = await this.DisplayActionSheet(AppResources.TextSaveDraftQuestion, actionCancel, null, actionYes, actionNo);

                // Yes saves and then leaves, and No leaves without saving. Cancel or dismissing
                // the sheet matches neither check, so the page stays open.
                if (response == actionYes)
                {
                    await this.ViewModel.SaveAsync();
                    await this.Navigation.PopAsync();
                }

                if (response == actionNo)
                {
                    await this.Navigation.PopAsync();
                }
            }
            else
            {
                await this.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Fades the content area out over 250 ms, puts in the view for CurrentIndex, loads that
        /// step's question, then fades back in over 250 ms; with shouldFade false the swap happens
        /// at once.
        /// </summary>
        private async Task swapContent(bool shouldFade = true)
        {
            if (shouldFade)
            {
                await this.swappableContent.FadeTo(0, 250);
            }

            this.swappableContent.Content = this.getCurrentView();
            this.ViewModel.LoadCurrentQuestion();

            if (shouldFade)
            {
                await this.swappableContent.FadeTo(1, 250);
            }
        }


        private void displayRedo()
        {
            // The item is added only when enabled and not already present, and
            // RefreshNavBarButtons is raised only when the toolbar actually changed.
            if (this.redoButton != null && this.IsRedoEnabled)
			{
				this.isRedoDisplayed = true;

                if (!this.ToolbarItems.Contains(this.redoButton))
                {
                    this.ToolbarItems.Add(this.redoButton);
                    RefreshNavBar(new EventArgs());
                }
			}
        }

        private void hideRedo()
        {
            this.isRedoDisplayed = false;

            // Removal ignores IsRedoEnabled, and the event is raised only when the item was
            // actually in the toolbar.
            if (this.redoButton != null && this.ToolbarItems.Contains(this.redoButton))
            {
                this.ToolbarItems.Remove(this.redoButton);
                RefreshNavBar(new EventArgs());
            }
        }

        private async void OnRedoButtonClicked(object sender, EventArgs e)
        {
            // Asks for confirmation; a tap on cancel or a dismissed alert returns false and leaves
            // everything unchanged.
            var shouldClear = await this.DisplayAlert(
                            AppResources.TextRedoEnabled,
                            AppResources.TextRedoActivityQuestion,
                            AppResources.ActionYes,
                            AppResources.ActionCancel);

            // On yes, the page leaves last-step mode (normal buttons, redo hidden) and hands the
            // restart to ResetBackAndNextNavigation, whose task is not awaited here.
            if (shouldClear)
            {
                this.isRedoDisplayed = false;
                this.UpdateNextButton();
                this.hideRedo();
                this.ResetBackAndNextNavigation();
            }
        }
    }

}
