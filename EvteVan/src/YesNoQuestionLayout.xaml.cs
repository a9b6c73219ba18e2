using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    public partial class YesNoQuestionLayout : Grid
    {
		#region Constructor

		/// <summary>
		/// Default constructor.
		/// </summary>
		public YesNoQuestionLayout()
        {
            // Must run first, because the named controls are null until the XAML is loaded.
            InitializeComponent();

            // Sets the same localized text the XAML assigns through Translate.
            leftButton.Text = Localization.AppResources.ActionYes;
            rightButton.Text = Localization.AppResources.ActionNo;

            leftButton.FontFamily = Helpers.JalralioFonts.LabelAndText.FontFamily();
            rightButton.FontFamily = Helpers.JalralioFonts.LabelAndText.FontFamily();

            indexIndicator.FontFamily = Helpers.JalralioFonts.LabelAndText.FontFamily();

            // shrink the buttons on narrow screens
            if (App.ScreenWidth < 400)
            {
                leftButton.HeightRequest = 120;
                leftButton.WidthRequest = 120;
                // Corner radius stays half the size so the button remains a circle: 120 gives 60
                // here, as 150 gives 75 in the XAML. Change both values together.
                leftButton.CornerRadius = 60;
                rightButton.HeightRequest = 120;
                rightButton.WidthRequest = 120;
                rightButton.CornerRadius = 60;
            }
        }

        #endregion

        #region Supporting Properties

		/// <summary>
		/// Gets the label that displays the view's index with a slash and total number of views.
		/// </summary>
		/// <value>The index indicator.</value>
        public Label IndexIndicator
        {
            get { return indexIndicator; }
        }

        #endregion
    }
}
