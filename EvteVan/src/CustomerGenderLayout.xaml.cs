/*
 * Draws three horizontal percentage bars (male, female, other) inside a grid, each with a sliding
 * value label and circle, and warns when the three values don't sum to 100. The three values are
 * bindable properties bound to the BindingContext, and plus/minus buttons step them by 5. The
 * property-changed handlers, the button handlers, construction and size allocation all funnel into
 * updateIndication. That method positions the label and circle, sizes the bar from onePercentWidth
 * and then rechecks the total. onePercentWidth is only meaningful after OnSizeAllocated has run
 * with a positive width.
 */
using System;
using EvteVan.Localization;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace EvteVan
{
    public partial class CustomerGenderLayout : Grid
    {
        private bool isInitialized = false;
        /// <summary>
        /// Last width used to compute onePercentWidth, so repeated allocations at the same width
        /// skip the recalculation.
        /// </summary>
        private double allocatedWidth;
        /// <summary>
        /// Pixels per percentage point; stays 0 until the first positive width arrives.
        /// </summary>
        private double onePercentWidth;
        private const double widthOfIndicator = 30;
        private const double spacingFromGridToMinus = 35;
        private const double halfWidthOfIndicator = 15;

        /// <summary>
        /// Android uses a 40-unit button, other platforms 30; this value feeds both the grid
        /// columns and the width subtraction, so the two stay in step.
        /// </summary>
        double plusMinusButtonWidth
        {
            get
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    return 40;
                }

                return widthOfIndicator;
            }
        }

        public CustomerGenderLayout()
        {
            Initialize();

            // On Android the buttons are made round and transparent at the larger size: 40 gives a
            // corner radius of 20.
            if (Device.RuntimePlatform == Device.Android)
            {
                foreach (Button button in new Button[] { minusFemale, plusFemale, minusMale, plusMale, minusOther, plusOther })
                {
                    button.HeightRequest = plusMinusButtonWidth;
                    button.WidthRequest = plusMinusButtonWidth;
                    button.CornerRadius = ((int)plusMinusButtonWidth) / 2;
                    button.BackgroundColor = Color.Transparent;
                }
            }

            // Binding paths are taken from JalralioData property names, so the BindingContext is
            // expected to expose MalePercentage, FemalePercentage and OtherPercentage.
            this.SetBinding(MaleValueProperty, nameof(JalralioData.MalePercentage));
            this.SetBinding(FemaleValueProperty, nameof(JalralioData.FemalePercentage));
            this.SetBinding(OtherValueProperty, nameof(JalralioData.OtherPercentage));
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The per-percent width is measured from the first positive width and again whenever
            // the width changes.
            if (isInitialized && width == allocatedWidth)
            {
                return;
            }

            if (width > 0)
            {
                isInitialized = true;
                allocatedWidth = width;

                int padding = 20;

                // Subtracts every fixed-width column from setupGraphGridColumns plus 20 padding on
                // each side, leaving the space available for the bar. For example, a width of 400
                // on iOS gives 400 - 181 = 219, or 2.19 per percent. On Android the wider buttons
                // give 400 - 201 = 199, or 1.99 per percent.
                double totalWidth = width - padding - widthOfIndicator - 5 - 1 - spacingFromGridToMinus - plusMinusButtonWidth - 10 - plusMinusButtonWidth - padding;

                onePercentWidth = totalWidth / 100;

                // All three bars are redrawn because each depends on the new onePercentWidth.
                updateMale();
                updateFemale();
                updateOther();
            }
        }

        #region Bindings

        public int MaleValue
        {
            set { SetValue(MaleValueProperty, value); }
            get { return (int)GetValue(MaleValueProperty); }
        }

        public int FemaleValue
        {
            set { SetValue(FemaleValueProperty, value); }
            get { return (int)GetValue(FemaleValueProperty); }
        }

        public int OtherValue
        {
            set { SetValue(OtherValueProperty, value); }
            get { return (int)GetValue(OtherValueProperty); }
        }

        /// <summary>
        /// Posts the redraw to the main thread, so the update runs on the UI thread whichever
        /// thread set the bound value.
        /// </summary>
        static void HandleMaleUpdate(BindableObject bindable, object oldValue, object newValue)
        {
            CustomerGenderLayout locationView = bindable as CustomerGenderLayout;

            if (locationView != null)
            {
                Device.BeginInvokeOnMainThread(() => { locationView.updateMale(); });
            }
        }

        static void HandleFemaleUpdate(BindableObject bindable, object oldValue, object newValue)
        {
            CustomerGenderLayout locationView = bindable as CustomerGenderLayout;

            if (locationView != null)
            {
                Device.BeginInvokeOnMainThread(() => { locationView.updateFemale(); });
            }
        }

        static void HandleOtherUpdate(BindableObject bindable, object oldValue, object newValue)
        {
            CustomerGenderLayout locationView = bindable as CustomerGenderLayout;

            if (locationView != null)
            {
                Device.BeginInvokeOnMainThread(() => { locationView.updateOther(); });
            }
        }

        #endregion

        #region Setup

        private void Initialize()
        {
            InitializeComponent();

            setupGraphGridRows();
            setupGraphGridColumns();

            // Runs before any size is known, so initial bars are drawn with onePercentWidth at 0
            // and are redrawn once a size is allocated.
            updateMale();
            updateFemale();
            updateOther();
        }

        private void setupGraphGridRows()
        {
            graphGrid.RowSpacing = 0;

            // Rows 4, 8 and 12 are the 40-unit bar rows, each followed by a 2-unit gap and an
            // auto-height row, with 10-unit spacers between the groups.
            graphGrid.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = 5 },
                new RowDefinition { Height = 1 },
                new RowDefinition { Height = 5 },
                new RowDefinition { Height = 40 },
                new RowDefinition { Height = 2 },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = 10 },
                new RowDefinition { Height = 40 },
                new RowDefinition { Height = 2 },
                new RowDefinition { Height = GridLength.Auto },
                new RowDefinition { Height = 10 },
                new RowDefinition { Height = 40 },
                new RowDefinition { Height = 2 },
                new RowDefinition { Height = GridLength.Auto }
            };
        }

        private void setupGraphGridColumns()
        {
            graphGrid.ColumnSpacing = 0;

            graphGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = widthOfIndicator },
                new ColumnDefinition { Width = 5 },
                new ColumnDefinition { Width = 1 }
            };

            // Twenty equal star columns share whatever width the fixed columns leave over.
            for (int column = 0; column < 20; column++)
            {
                graphGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            // These trailing columns must match the widths subtracted in OnSizeAllocated; changing
            // one without the other shifts where the bars end.
            graphGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = spacingFromGridToMinus });
            graphGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = plusMinusButtonWidth });
            graphGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 10 });
            graphGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = plusMinusButtonWidth });
        }

        #endregion

        /// <summary>
        /// Given a percentage, moves the label and circle horizontally by its bar width, sets the
        /// bar length and then refreshes the allocation warning.
        /// </summary>
        private void updateIndication(int distance, Label indicatorTextLabel, Button indicatorCircle, BoxView bar)
        {
            double positionOfLabel;
            double positionOfCircle;
            double barWidth = getBarWidth(distance);

            indicatorTextLabel.Text = $"{distance}%";

            try
            {
                positionOfCircle = barWidth;

                int numberOfDigit = distance.ToString().Length;

                // Shorter numbers are shifted right to stay roughly centred over the circle. At
                // 100 (3 digits) the offset is +3, at 45 (2 digits) it is +6, and at 5 (1 digit)
                // it is +9.
                positionOfLabel = positionOfCircle + 3 + (3 - numberOfDigit) * 3;

                // The 50 ms animations are posted to the main thread and not awaited here, so the
                // bar width and warning below update before the movement finishes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.WhenAll(new Task[] {
                    indicatorTextLabel.TranslateTo(positionOfLabel, 0, 50),
                    indicatorCircle.TranslateTo(positionOfCircle, 0, 50)});
                });
            }
            finally
            {
                // A positive bar is lengthened by half the indicator width so it reaches the
                // circle's centre. At 0 it is hidden completely rather than drawn 15 units wide.
                if (distance > 0)
                {
                    bar.WidthRequest = barWidth + halfWidthOfIndicator;
                }
                else
                {
                    bar.WidthRequest = 0;
                }
            }

            checkAllocate();
        }

        private void addMale(object sender, EventArgs e)
        {
            // Equality check stops stepping once the value reaches 100.
            if (MaleValue == 100)
                return;

            // Setting the property also raises its changed handler, which posts a second
            // updateMale to the main thread after this direct call.
            MaleValue += 5;
            updateMale();
        }

        private void subtractMale(object sender, EventArgs e)
        {
            if (MaleValue == 0)
                return;

            MaleValue -= 5;
            updateMale();
        }

        private void updateMale()
        {
            updateIndication(MaleValue, maleDisplay, maleDisplayBackground, maleBar);
        }

        private void addFemale(object sender, EventArgs e)
        {
            if (FemaleValue == 100)
                return;

            FemaleValue += 5;
            updateFemale();
        }

        private void subtractFemale(object sender, EventArgs e)
        {
            if (FemaleValue == 0)
                return;

            FemaleValue -= 5;
            updateFemale();
        }

        private void updateFemale()
        {
            updateIndication(FemaleValue, femaleDisplay, femaleBackground, femaleBar);
        }

        private void addOther(object sender, EventArgs e)
        {
            if (OtherValue == 100)
                return;

            OtherValue += 5;
            updateOther();
        }

        private void subtractOther(object sender, EventArgs e)
        {
            if (OtherValue == 0)
                return;

            OtherValue -= 5;
            updateOther();
        }

        private void updateOther()
        {
            updateIndication(OtherValue, otherDisplay, otherBackground, otherBar);
        }

        private double getBarWidth(double distance)
        {
            // At 2.19 per percent, 40% gives 87.6 units; before sizing this returns 0 for every
            // value.
            double barWidth = onePercentWidth * (distance);

            return barWidth;
        }

        /// <summary>
        /// Sums all three values and shows the warning with the surplus or shortfall inserted for
        /// "[value]". For example, 50 + 40 + 20 = 110 shows 10 to remove, and 50 + 30 + 0 = 80
        /// shows 20 more to allocate.
        /// </summary>
        private void checkAllocate()
        {
            int allocated = MaleValue + FemaleValue + OtherValue;

            if (allocated == 100)
            {
                allocationBackground.IsVisible = false;
            }
            else if (allocated > 100)
            {
                allocationBackground.IsVisible = true;
                allocationWarning.Text = AppResources.TextRemovePercents.Replace("[value]", $"{allocated - 100}");
            }
            else
            {
                allocationBackground.IsVisible = true;
                allocationWarning.Text = AppResources.TextPercentsMoreToAllocate.Replace("[value]", $"{100 - allocated}");
            }
        }
    }
}
