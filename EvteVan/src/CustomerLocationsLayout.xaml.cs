/*
 * Draws a four-part percentage split (walking, short ride, long ride, online) as horizontal bars,
 * each with a sliding circle and a percent label, plus minus/plus buttons that change a share in
 * steps of 5. The four values are bindable properties bound to the binding context, and every
 * change runs through updateIndication, which positions the circle and label, sizes the bar and
 * refreshes the allocation warning. Pixel positions depend on onePercentWidth, which stays 0 until
 * the first non-zero size arrives, so the updates made in the constructor put every circle at the
 * left edge and only set texts and the warning.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;

using EvteVan.Localization;

namespace EvteVan
{
    public partial class CustomerLocationsLayout : Grid
    {
        // This allows us to initialize things once when the layout gets its first size
        private bool isInitialized = false;

        // How wide is each percent sign? (calculated after layout is created)
        // To be set at initializing step
        private double onePercentWidth;

        // width of the indication minus and plus button for android
        private double plusMinusButtonWidth
        {
            get
            {
                // Android gets a fixed 40-unit button, which is larger than the 30-unit indicator
                // used elsewhere.
                if (Device.RuntimePlatform == "Android")
                {
                    return 40;
                }
                else
                {
                    // On other platforms the plus/minus column is exactly as wide as the indicator
                    // column, 30 units.
                    return widthOfIndicator;
                }
            }
        }

        // constants
        internal const double widthOfIndicator = 30;
        /// <summary>
        /// Must match the fixed-width column added after the star columns, because the same value
        /// is subtracted when the usable bar width is computed.
        /// </summary>
        private const double spacingFromGridToMinus = 35;
        /// <summary>
        /// Added to a bar's width so that the bar ends under the centre of its 30-unit circle
        /// instead of at its left edge.
        /// </summary>
        internal const double halfWidthOfIndicator = 15;

        // Values will be expected from 0 to 100

        // walking distance distribution
        // =========================
        public int WalkingDistanceValue
        {
            get { return (int)GetValue(WalkingDistanceValueProperty); }
            set { SetValue(WalkingDistanceValueProperty, value); }
        }

        // short ride distribution
        // =========================
        public int ShortRideValue
        {
            get { return (int)GetValue(ShortRideValueProperty); }
            set { SetValue(ShortRideValueProperty, value); }
        }

        // long ride distribution
        // =========================
        public int LongRideValue
        {
            get { return (int)GetValue(LongRideValueProperty); }
            set { SetValue(LongRideValueProperty, value); }
        }

        // online distribution
        // =========================
        public int OnlineValue
        {
            get { return (int)GetValue(OnlineValueProperty); }
            set { SetValue(OnlineValueProperty, value); }
        }

        /// <summary>
        /// Initialize must run first because it creates the named controls through
        /// InitializeComponent, and the Android loop and bindings below use them.
        /// </summary>
        public CustomerLocationsLayout()
        {
            Initialize();

            if (Device.RuntimePlatform == "Android")
            {
                foreach (Button button in new[] {
                        minusWalkingDistance, plusWalkingDistance,
                        minusShortRide, plusShortRide,
                        minusLongRide, plusLongRide,
                        minusOnline, plusOnline })
                {
                    button.HeightRequest = plusMinusButtonWidth;
                    button.WidthRequest = plusMinusButtonWidth;
                    // With the 40-unit Android size this gives a radius of 20, making each button
                    // a circle.
                    button.CornerRadius = (int)plusMinusButtonWidth / 2;
                    button.BackgroundColor = Color.Transparent;
                }
            }

            // walking distance distribution
            // =========================
            this.SetBinding(WalkingDistanceValueProperty, "WalkingDistancePercentage");
            // short ride distribution
            // =========================
            this.SetBinding(ShortRideValueProperty, "ShortRidePercentage");
            // long ride distribution
            // =========================
            this.SetBinding(LongRideValueProperty, "LongRidePercentage");
            // online distribution
            // =========================
            this.SetBinding(OnlineValueProperty, "OnlinePercentage");
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // The base call always runs, even when the one-time setup below is skipped.
            base.OnSizeAllocated(width, height);

            // Don't do any initializing if the layout has already done it
            if (isInitialized)
            {
                // Later resizes, such as a rotation, return here, so onePercentWidth keeps the
                // value computed from the first non-zero width.
                return;
            }

            // Only go in these steps when we know the width of the layout
            if (width > 0)
            {

                // Setup done!
                isInitialized = true;

                // How wide is each percent sign?
                // (width of area - gaps - indicator width - minus width - plus width - pluspadding on each side ) / 100percent
                int readabilityPadding = 20;
                // Each fixed value mirrors a column from setupGraphGridColumns, and the 20-unit
                // padding is taken from both sides. Example on Android at width 400:
                // 400-20-30-5-1-35-40-10-40-20 = 199; on other platforms, with 30-unit buttons,
                // the result is 219.
                double workableSpace = width - readabilityPadding - widthOfIndicator - 5 - 1 - spacingFromGridToMinus - plusMinusButtonWidth - 10 - plusMinusButtonWidth - readabilityPadding;
                // For the Android example this is 1.99 units per percent, so a 50% bar puts its
                // circle 99.5 units from the bar's start.
                onePercentWidth = workableSpace / 100;

                // The values may already be set through the bindings, so all four rows are redrawn
                // now that a real percent width exists.
                updateWalkingDistace();
                updateShortRide();
                updateLongRide();
                updateOnline();
            }
        }

        // Update label and display circle's X based on the walking distance
        static void HandleWalkingDistanceUpdate(BindableObject bindable, object oldValue, object newValue)
        {
            // Calls for any other kind of bindable object are ignored.
            CustomerLocationsLayout locationView = bindable as CustomerLocationsLayout;
            if (locationView != null)
            {
                // The redraw is queued on the main thread, so it runs after the current call
                // returns and may come from a non-UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    // walking distance distribution
                    locationView.updateWalkingDistace();
                });
            }
        }

        // Update label and display circle's X based on the short ride
        static void HandleShortRideUpdate(BindableObject bindable, object oldValue, object newValue)
        {
            CustomerLocationsLayout locationView = bindable as CustomerLocationsLayout;
            if (locationView != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // short ride distribution
                    locationView.updateShortRide();
                });
            }
        }

        // Update label and display circle's X based on the long ride
        static void HandleLongRideUpdate(BindableObject bindable, object oldValue, object newValue)
        {
            CustomerLocationsLayout locationView = bindable as CustomerLocationsLayout;
            if (locationView != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // long ride distribution
                    locationView.updateLongRide();
                });
            }
        }


        // Update label and display circle's X based on the online
        static void HandleOnlineUpdate(BindableObject bindable, object oldValue, object newValue)
        {
            CustomerLocationsLayout locationView = bindable as CustomerLocationsLayout;
            if (locationView != null)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // online distribution
                    locationView.updateOnline();
                });
            }
        }

        // MARK: Other setup stuffs
        #region Setup
        void Initialize()
        {
            // Everything after this line uses controls that InitializeComponent creates.
            InitializeComponent();
            localizeLabels();
            // Rows and columns are set here in code, so any XAML row or column indexes depend on
            // these layouts.
            setupGraphGridRows();
            setupGraphGridColumns();
            // onePercentWidth is still 0 here, so these calls only set the label texts and the
            // allocation warning.
            updateWalkingDistace();
            updateShortRide();
            updateLongRide();
            updateOnline();
        }

        void localizeLabels()
        {
            this.labelLocationWalking.Text = AppResources.TextWalking;
            this.labelLocationShortRide.Text = AppResources.TextShortRide;
            this.labelLocationLongRide.Text = AppResources.TextLongRide;
            this.labelLocationOnline.Text = AppResources.TextOnline;
        }
        #endregion

        /// <summary>
        /// Shared by all four rows. It moves the circle to distance × onePercentWidth, places the
        /// label just right of it, resizes the bar and then re-checks the total.
        /// </summary>
        void updateIndication(int distance, Label indicatorTextLabel, Button indicatorCircle, BoxView bar)
        {
            double barWidth = getBarWidth(distance);

            indicatorTextLabel.Text = string.Format("{0}%", distance);

            try
            {
                double positionOfCircle = barWidth;

                // The offset shifts shorter labels further right to roughly centre them on the
                // circle: 5 gives 3 + 2×3 = 9, 50 gives 6 and 100 gives 3. With 2 units per
                // percent, 50% puts the circle at 100 and the label at 106.
                int distancesLength = distance.ToString().Length;
                var positionOfLabel = positionOfCircle + 3 + ((3 - distancesLength) * 3);

                // The circle and the label slide together over 50 ms. The animation is queued on
                // the main thread and is not awaited by this method.
                Device.BeginInvokeOnMainThread(async () => {
                    await Task.WhenAll(
                        indicatorTextLabel.TranslateTo(positionOfLabel, 0, 50),
                        indicatorCircle.TranslateTo(positionOfCircle, 0, 50));
                });


            }
            finally
            {
                // The bar width is set in finally, so it is applied even if scheduling the
                // animation throws.
                if (distance > 0)
                {
                    // At 0% the bar is hidden entirely instead of showing a half-indicator stub.
                    bar.WidthRequest = barWidth + halfWidthOfIndicator;
                }
                else
                {
                    bar.WidthRequest = 0;
                }
            }

            // Runs after each row update, so the warning always reflects the current sum of all
            // four values.
            checkAllocate();
        }

        // MARK: Walking distance distribution

        void addWalkingDistance(object sender, EventArgs e)
        {
            // Only an exact 100 stops the increment, and each press adds 5.
            if (WalkingDistanceValue == 100)
            {
                return;
            }
            WalkingDistanceValue = WalkingDistanceValue + 5;
            // Redraws directly after the assignment instead of waiting for the property-changed
            // path.
            updateWalkingDistace();
        }

        void subtractWalkingDistance(object sender, EventArgs e)
        {
            // Only an exact 0 stops the decrement, and each press takes away 5.
            if (WalkingDistanceValue == 0)
            {
                return;
            }
            WalkingDistanceValue = WalkingDistanceValue - 5;
            updateWalkingDistace();
        }

        void updateWalkingDistace()
        {
            // Ties this row's value to its own label, circle and bar. The other update methods
            // differ only in these arguments.
            updateIndication(WalkingDistanceValue, walkingDisplay, walkingDisplayBackground, walkingDistanceBar);
        }

        // MARK: Short ride distribution

        void addShortRide(object sender, EventArgs e)
        {
            if (ShortRideValue == 100)
            {
                return;
            }
            ShortRideValue = ShortRideValue + 5;
            updateShortRide();
        }

        void subtractShortRide(object sender, EventArgs e)
        {
            if (ShortRideValue == 0)
            {
                return;
            }
            ShortRideValue = ShortRideValue - 5;
            updateShortRide();
        }

        void updateShortRide()
        {
            updateIndication(ShortRideValue, shortRideDisplay, shortRideBackground, shortRideBar);
        }

        // MARK: long ride distribution

        void addLongRide(object sender, EventArgs e)
        {
            if (LongRideValue == 100)
            {
                return;
            }
            LongRideValue = LongRideValue + 5;
            updateLongRide();
        }

        void subtractLongRide(object sender, EventArgs e)
        {
            if (LongRideValue == 0)
            {
                return;
            }
            LongRideValue = LongRideValue - 5;
            updateLongRide();
        }

        void updateLongRide()
        {
            updateIndication(LongRideValue, longRideDisplay, longRideBackground, longRideBar);
        }

        // MARK: online distribution

        void addOnline(object sender, EventArgs e)
        {
            if (OnlineValue == 100)
            {
                return;
            }
            OnlineValue = OnlineValue + 5;
            updateOnline();
        }

        void subtractOnline(object sender, EventArgs e)
        {
            if (OnlineValue == 0)
            {
                return;
            }
            OnlineValue = OnlineValue - 5;
            updateOnline();
        }
        void updateOnline()
        {
            updateIndication(OnlineValue, onlineDisplay, onlineBackground, onlineBar);
        }

        // MARK: common
        double getBarWidth(double distance)
        {
            // Returns 0 until OnSizeAllocated has seen a non-zero width.
            return onePercentWidth * distance;
        }

        void checkAllocate()
        {
            // The four shares are expected to add up to 100. For example, 30+30+30+20 = 110 and
            // 25+25+25+0 = 75.
            var total = WalkingDistanceValue + ShortRideValue + LongRideValue + OnlineValue;
            if (total == 100)
            {
                // At exactly 100 the warning area is hidden.
                allocationBackground.IsVisible = false;
            }
            else if (total > 100)
            {
                allocationBackground.IsVisible = true;
                // The [value] placeholder is replaced with the excess. For a total of 110 it
                // becomes "10".
                allocationWarning.Text = AppResources.TextRemovePercents.Replace("[value]", Convert.ToString(total - 100));
            }
            else
            {
                allocationBackground.IsVisible = true;
                // For a total of 75 the placeholder becomes "25", the share still left to
                // allocate.
                allocationWarning.Text = AppResources.TextPercentsMoreToAllocate.Replace("[value]", Convert.ToString(100 - total));
            }
        }

        // MARK: setup methods
        void setupGraphGridRows()
        {
            // Zero spacing keeps the fixed row heights exact.
            graphGrid.RowSpacing = 0;
            // 19 rows: a header, a 5-1-5 divider, and then for each of the four rows a 40-unit
            // row, a 2-unit row and an auto row, with a 10-unit gap between groups and none after
            // the last one.
            graphGrid.RowDefinitions = new RowDefinitionCollection()
            {
                new RowDefinition(){Height = GridLength.Auto},
                new RowDefinition(){Height = new GridLength(5)},
                new RowDefinition(){Height = new GridLength(1)},
                new RowDefinition(){Height = new GridLength(5)},
                new RowDefinition(){Height = new GridLength(40)},
                new RowDefinition(){Height = new GridLength(2)},
                new RowDefinition(){Height = GridLength.Auto},
                new RowDefinition(){Height = new GridLength(10)},
                new RowDefinition(){Height = new GridLength(40)},
                new RowDefinition(){Height = new GridLength(2)},
                new RowDefinition(){Height = GridLength.Auto},
                new RowDefinition(){Height = new GridLength(10)},
                new RowDefinition(){Height = new GridLength(40)},
                new RowDefinition(){Height = new GridLength(2)},
                new RowDefinition(){Height = GridLength.Auto},
                new RowDefinition(){Height = new GridLength(10)},
                new RowDefinition(){Height = new GridLength(40)},
                new RowDefinition(){Height = new GridLength(2)},
                new RowDefinition(){Height = GridLength.Auto}
            };
        }

        void setupGraphGridColumns()
        {
            graphGrid.ColumnSpacing = 0;
            graphGrid.ColumnDefinitions = new ColumnDefinitionCollection()
            {
                new ColumnDefinition(){Width = new GridLength(widthOfIndicator)},
                new ColumnDefinition(){Width = new GridLength(5)},
                new ColumnDefinition(){Width = new GridLength(1)}
            };

            // Twenty equal star columns share the bar area, so each one spans 5 percent, the same
            // as one button step.
            for (int i = 0; i < 20; i++)
            {
                graphGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
            }

            // The last four columns (35, button, 10, button) hold the minus and plus buttons.
            // Their widths depend on the platform through plusMinusButtonWidth, as the
            // percent-width calculation does.
            graphGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(spacingFromGridToMinus) });
            graphGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(plusMinusButtonWidth) });
            graphGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10) });
            graphGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(plusMinusButtonWidth) });
        }
    }
}
