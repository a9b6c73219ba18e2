/*
 * A tappable white row stands for one business plan section: an icon, a title, a message, a
 * percentage and either a lock or an arrow. The card page type passed to the constructor picks the
 * icon, the page that opens on tap, the analytics event name and the locked-section alert. The
 * IsLocked and Porcentage bindable properties drive what the row shows. Both their
 * property-changed callbacks and their CLR setters refresh the lock/arrow icons and the percentage
 * text.
 */
using System;

using EvteVan.Helpers;

using Xamarin.Forms;

namespace EvteVan
{
	public class BusinessPlanRowView : ContentView
	{
		private FontAwesomeLabel lockIcon;
		private FontAwesomeLabel arrowIcon;
		private Label titleLabel;
        private Label messageLabel;
        private Label porcentageLabel;
		private FFImageLoading.Forms.CachedImage iconImage;

		/// <summary>
		/// The nested member initializers set Text on labels that already exist, because the
		/// constructor runs createUi before the initializer block runs. T must be the card page
		/// type, since the constructor receives typeof(T).
		/// </summary>
		public static BusinessPlanRowView Create<T>(string title, string message) {
			return new BusinessPlanRowView(typeof(T)) {
				titleLabel = {
					Text = title
				}, 
				messageLabel = {
					Text = message
				}
			};
		}

		/// <summary>
		/// The type comparisons in createUi and RowTap_Tapped read this value. It is set once in
		/// the constructor, before createUi runs.
		/// </summary>
		public Type CardPageType {
			get;
			internal set;
		}

		public static readonly BindableProperty IsLockedProperty = BindableProperty.Create(
			nameof(IsLocked),
			typeof(bool),
			typeof(bool),
			false,
			BindingMode.OneWay,
			null,
			HandleBindingPropertyChangedDelegate,
			null,
			null,
			null
		);

        /// <summary>
        /// The default value "0" matches the "0%" that porcentageLabel starts with, so the row
        /// looks the same whether or not a value is ever bound.
        /// </summary>
        public static readonly BindableProperty PorcentageProperty = BindableProperty.Create(
            nameof(Porcentage),
            typeof(string),
            typeof(string),
            "0",
            BindingMode.OneWay,
            null,
            HandleBindingPropertyChangedDelegatePorcentage,
            null,
            null,
            null
        );

        public bool IsLocked
		{
			get { return (bool)GetValue(IsLockedProperty); }
			set
			{
				// updateCellLock is called here as well as from the property-changed callback. It
				// only sets visibility from the current value, so repeating it is harmless.
				SetValue(IsLockedProperty, value);
				updateCellLock();
			}
		}

        public string Porcentage
        {
            get { return (string)GetValue(PorcentageProperty); }
            set
            {
                SetValue(PorcentageProperty, value);
                updatePorcentage();
            }
        }

        public BusinessPlanRowView(Type typeOfCardPage)
        {
            CardPageType = typeOfCardPage;
            createUi();
            // The side margins scale with screen width, so a 400-unit-wide screen gives 9.6 on the
            // left and on the right.
            Margin = new Thickness(App.ScreenWidth * 0.024, 0, App.ScreenWidth * 0.024, 0);
        }

        private static void HandleBindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
        {
            // The visibility change is marshalled onto the main thread, because a binding may
            // change the property from another thread.
            Device.BeginInvokeOnMainThread(() => {
                (bindable as BusinessPlanRowView)?.updateCellLock();
            });
        }

        private static void HandleBindingPropertyChangedDelegatePorcentage(BindableObject bindable, object oldValue, object newValue)
        {
            Device.BeginInvokeOnMainThread(() => {
                (bindable as BusinessPlanRowView)?.updatePorcentage();
            });
        }

		void createUi()
		{
			BackgroundColor = Color.White;

		    iconImage = new FFImageLoading.Forms.CachedImage
		    {
		        HeightRequest = App.ScreenHeight * 0.087

		    };

			// The icon is chosen by comparing against exact page types. A type that is not listed
			// leaves Source unset, so the row shows no icon.
			if (CardPageType == typeof(Pages.VisionMissionValuesCardPage)) {
				iconImage.Source = Constants.VisionMissionValuesIcon;
			} else if (CardPageType == typeof(PersonalFinanceCardPage)) {
				iconImage.Source = Constants.PersonalFinanceIcon;
			} else if (CardPageType == typeof(MarketAnalysisCardPage)) {
				iconImage.Source = Constants.MarketAnalysisIcon;
			} else if (CardPageType == typeof(ProductsServicesCardPage)) {
				iconImage.Source = Constants.ProductsIcon;
			} else if (CardPageType == typeof(OperationsCardPage)) {
				iconImage.Source = Constants.OperationsIcon;
			} else if (CardPageType == typeof(BusinessFinanceCardPage)) {
				iconImage.Source = Constants.BusinessFinanceIcon;
			} else if (CardPageType == typeof(MarketingStrategyCardPage)) {
				iconImage.Source = Constants.MarketStrategyIcon;
			}

			// The lock icon starts hidden and the arrow starts visible, which matches the IsLocked
			// default of false.
			lockIcon = new FontAwesomeLabel()
			{
				Text = FontAwesomeIcons.Lock,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				TextColor = Color.Black,
                IsVisible = false,
                FontSize = App.ScreenWidth * 0.035
			};

            arrowIcon = new FontAwesomeLabel()
			{
				Text = FontAwesomeIcons.AngleRight,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End,
				TextColor = Color.Black,
                FontSize = App.ScreenWidth * 0.035
			};

			titleLabel = new Label()
			{
				TextColor = Color.Black,
                FontSize = App.ScreenWidth * 0.048
			};

            porcentageLabel = new Label()
            {
                TextColor = JalralioColors.GreenButton,
                FontSize = App.ScreenWidth * 0.035,
                LineBreakMode = LineBreakMode.NoWrap,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Text = "0%"
            };

			messageLabel = new Label()
			{
				TextColor = Color.Gray,
                FontSize = App.ScreenWidth * 0.038
			};

			// The five columns are icon, gap, stretching text, gap and trailing icon. On a
			// 400-wide screen the fixed columns are 48.4, 9.2, 4.8 and 36, and the text column
			// takes whatever width is left.
			Grid mainStack = new Grid()
			{
				AutomationId = Jalralio.Common.TestingHelper.BusinessPlanRow,
				ColumnSpacing = 0,
				ColumnDefinitions = {
					new ColumnDefinition() { Width = App.ScreenWidth * 0.121 },
					new ColumnDefinition() { Width = App.ScreenWidth * 0.023 },
					new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition() { Width = App.ScreenWidth * 0.012 },
                    new ColumnDefinition() { Width = App.ScreenWidth * 0.090 }
				},
				RowDefinitions = {
					new RowDefinition() { Height = GridLength.Auto },
					new RowDefinition() { Height = GridLength.Auto },
					new RowDefinition() { Height = App.ScreenHeight * 0.014 }
				},
				Padding = App.ScreenHeight * 0.014,
			};
			// The arguments are left column, right column (exclusive), top row and bottom row
			// (exclusive). The icon therefore fills column 0 across all three rows.
			mainStack.Children.Add(iconImage, 0, 1, 0, 3);
			mainStack.Children.Add(titleLabel, 2, 3, 0, 1);
			mainStack.Children.Add(messageLabel, 2, 3 , 1, 2);
            // The percentage label, the lock and the arrow all sit in column 4, so they overlap.
            // updateCellLock keeps only one of lock and arrow visible at a time.
            mainStack.Children.Add(porcentageLabel, 4, 5, 0, 1);
            mainStack.Children.Add(lockIcon, 4, 5, 0, 3);
			mainStack.Children.Add(arrowIcon, 4, 5, 0, 3);

			var tap = new TapGestureRecognizer();
            tap.Tapped += RowTap_Tapped;
            GestureRecognizers.Add(tap);

            Content = mainStack;
        }

        async void RowTap_Tapped(object sender, EventArgs e)
        {
            if (!IsLocked)
            {
                // The page is built through its parameterless constructor. The as-cast returns
                // null if CardPageType does not derive from CardCarouselPage, and that case throws
                // below.
                var page = Activator.CreateInstance(CardPageType) as CardCarouselPage;

                if (page == null)
                {
                    throw new Exception("Unable to create instance of page");
                }

                // Navigation is awaited first, so the analytics event is recorded only after
                // navigation has been handled.
                await App.ViewModel.HandleInDetailNavigation(page);

                string mixpanelEventName = "";

                if (CardPageType == typeof(Pages.VisionMissionValuesCardPage))
                {
                    mixpanelEventName = MixpanelService.EventName.BusinessPlan.VisionMissionValuesClicked;
                }
                else if (CardPageType == typeof(PersonalFinanceCardPage))
                {
                    mixpanelEventName = MixpanelService.EventName.BusinessPlan.PersonalFinanceClicked;
                }
                else if (CardPageType == typeof(MarketAnalysisCardPage))
                {
                    mixpanelEventName = MixpanelService.EventName.BusinessPlan.MarketAnalysisClicked;
                }
                else if (CardPageType == typeof(ProductsServicesCardPage))
                {
                    mixpanelEventName = MixpanelService.EventName.BusinessPlan.ProductsAndServicesClicked;
                }
                else if (CardPageType == typeof(OperationsCardPage))
                {
                    mixpanelEventName = MixpanelService.EventName.BusinessPlan.OperationsClicked;
                }
                else if (CardPageType == typeof(BusinessFinanceCardPage))
                {
                    mixpanelEventName = MixpanelService.EventName.BusinessPlan.BusinessFinanceClicked;
                }
                else if (CardPageType == typeof(MarketingStrategyCardPage))
                {
                    mixpanelEventName = MixpanelService.EventName.BusinessPlan.MarketingStrategyClicked;
                }

                MixpanelService.Instance.SaveEvent(mixpanelEventName, null);
            }
            else
            {
                // A locked row shows an alert for just these two page types. Tapping any other
                // locked row does nothing.
                if (CardPageType == typeof(ProductsServicesCardPage))
                {
                    App.ViewModel.Dialogs.AlertAsync(EvteVan.Localization.AppResources.ProductsAndServicesLockMessage, EvteVan.Localization.AppResources.SectionLockedAlertTitle, "Ok");
                }
                else if (CardPageType == typeof(BusinessFinanceCardPage))
                {
                    App.ViewModel.Dialogs.AlertAsync(EvteVan.Localization.AppResources.BusinessFinanceLockMessage, EvteVan.Localization.AppResources.SectionLockedAlertTitle, "Ok");
                }
            }
        }

        /// <summary>
        /// The visibility change is queued on the main thread. Code that reads IsVisible right
        /// after this call may still see the old state.
        /// </summary>
        void updateCellLock()
        {
            if (IsLocked)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    lockIcon.IsVisible = true;
                    arrowIcon.IsVisible = false;
                });
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                lockIcon.IsVisible = false;
                arrowIcon.IsVisible = true;
            });
        }

        void updatePorcentage()
        {
            // The bound value is shown with a percent sign appended, so "45" appears as "45%". A
            // null value appears as "%".
            porcentageLabel.Text = Porcentage + "%";
        }
    }
}
