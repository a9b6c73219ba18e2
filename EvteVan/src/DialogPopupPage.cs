/*
 * Shows a view model's dialog as a popup. The supplied view goes in a scrolling white card, with a
 * save button under it whose label comes from the view model, and a round close button below the
 * card. The constructor creates the view model, makes it the binding context and posts its
 * initialisation. Show pushes the page and waits on a task that save, close or a background tap
 * completes. It then pops the page and returns that result. The shared _tcs field is null until
 * Show runs, and while it is null, close and background taps fall back to ordinary popping.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Jalralio.Common;
using EvteVan.Helpers;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace EvteVan
{
    [SuppressMessage("ReSharper", "VirtualMemberCallInConstructor")]
    [SuppressMessage("ReSharper", "AssignNullToNotNullAttribute")]
    public class DialogPopupPage<T, U> : PopupPage where T : BaseDialogViewModel<U>, new()
    {
        /// <summary>
        /// Created by each call to Show. Only the first TrySetResult on it takes effect, so the
        /// first save, close or background tap decides the result.
        /// </summary>
        private TaskCompletionSource<U> _tcs;
        private View content;
        private T viewModel;

        public DialogPopupPage(View view)
        {
            // Must be set before setupUi, which places this view inside the card's ScrollView.
            content = view;
            // Assigns through the property, not the field, so the binding context is set and
            // InitAsync is posted.
            ViewModel = new T();
            CloseWhenBackgroundIsClicked = true;
            var animation = new ScaleAnimation(MoveAnimationOptions.Center, MoveAnimationOptions.Center)
            {
                ScaleIn = 1.2,
                ScaleOut = 0.8,
                DurationIn = 400,
                DurationOut = 300,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };
            Animation = animation;
            // Builds the layout last, after the animation and options are set.
            setupUi();
        }

        public View ViewContent => content;

        public IDialogs Dialogs
        {
            get
            {
                // Resolved from the service container on every access; nothing is cached.
                return ServiceContainer.Resolve<IDialogs>();
            }
        }

        public T ViewModel
        {
            get
            {
                return viewModel;
            }
            set
            {
                viewModel = value;
                BindingContext = viewModel;
                // InitAsync is posted to the main thread, so it starts once the dialog is built; it is
                // not awaited, so the dialog can appear before initialisation finishes, and any
                // exception it throws is not observed here.
                Device.BeginInvokeOnMainThread(async () => { await InitAsync(); });
            }
        }

        /// <summary>
        /// Virtual, so a subclass can add work around the view model's own initialisation.
        /// </summary>
        public virtual async Task InitAsync()
        {
            await ViewModel.InitAsync();
        }

        private void setupUi()
        {
            // Rows are a 55-high top gap, the card (row 1), a 10-high gap, the close button (row
            // 3), and a star row that takes the remaining height.
            var grid = new Grid
            {
                Padding = new Thickness(20, 0),
                RowSpacing = 0,
                RowDefinitions = new RowDefinitionCollection
                {
                    new RowDefinition { Height = 55 },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = 10 },
                    new RowDefinition { Height = GridLength.Auto},
                    new RowDefinition { Height = GridLength.Star}
                }
            };

            var saveButton = new Button
            {
                WidthRequest = 150,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 40,
                BorderRadius = 20,
                TextColor = JalralioColors.JalralioWhite,
                BackgroundColor = JalralioColors.JalralioGreen
            };
            // The path is the string "PositiveButtonText", resolved against the binding context
            // set by the ViewModel setter.
            saveButton.SetBinding(Button.TextProperty, nameof(ViewModel.PositiveButtonText));

            var closeButton = new Button
            {
                Text = FontAwesomeIcons.Close,
                TextColor = JalralioColors.JalralioWhite,
                BackgroundColor = JalralioColors.JalralioGreen,
                BorderColor = Color.Transparent,
                BorderWidth = 1,
                BorderRadius = 25,
                FontFamily = JalralioFonts.FontFamilyAwesome(),
                FontSize = JalralioFonts.RoundButtonSmall.FontSize(),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 50,
                WidthRequest = 50
            };

            var backgroundFrame = new Frame
            {
                CornerRadius = 10,
                Padding = 0,
                HasShadow = false,
                BackgroundColor = JalralioColors.JalralioWhite,
                OutlineColor = JalralioColors.JalralioGreen,
                VerticalOptions = LayoutOptions.Center,
                Content = new StackLayout
                {
                    Padding = 10,
                    Spacing = 10,
                    Children =
                    {
                        new ScrollView
                        {
                            Content = content,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center
                        },
                        saveButton
                    }
                }
            };

            grid.Children.Add(backgroundFrame, 0, 1);
            grid.Children.Add(closeButton, 0, 3);

            Content = grid;

            saveButton.Clicked += SaveButton_Clicked;
            closeButton.Clicked += (sender, e) =>
            {
                // Closing this way completes the task awaited in Show with a default result, and
                // Show then pops the page; without Show, the page is popped here.
                if (_tcs != null)
                    _tcs.TrySetResult(default(U));
                else
                    Navigation.PopPopupAsync();
            };
        }

        /// <summary>
        /// For example, a save whose SaveAsync yields "abc" returns "abc". A close or background
        /// tap returns default(U), which is null when U is string.
        /// </summary>
        public async Task<U> Show()
        {
            _tcs = new TaskCompletionSource<U>();
            await Navigation.PushPopupAsync(this);
            var result = await _tcs.Task;

            // Every way of completing the task ends here, so pages shown through Show are popped
            // only by this line.
            await Navigation.PopPopupAsync();
            return result;
        }

        protected override bool OnBackgroundClicked()
        {
            // Not shown through Show, so the popup library's normal background handling applies.
            if (_tcs == null)
                return base.OnBackgroundClicked();
            if (CloseWhenBackgroundIsClicked)
                _tcs.TrySetResult(default(U));
            // Returning false stops the library closing the page itself. With
            // CloseWhenBackgroundIsClicked off, a tap does nothing.
            return false;
        }

        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
            // Awaits the view model's save. Its result becomes the value Show returns.
            var result = await viewModel.SaveAsync();
            // A second save click on the same shown page keeps the first result; before Show,
            // _tcs is null and nothing is set.
            _tcs?.TrySetResult(result);
        }
    }
}
