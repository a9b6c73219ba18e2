using System.Linq;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    public partial class LocationLayout : StackLayout
    {
        /// <summary>
        /// Font sizes and input width scale with the screen and override the fixed sizes in the
        /// XAML. A height of 800 gives a 20 title font and a 16 description font.
        /// </summary>
        public LocationLayout()
        {
            InitializeComponent();

            LocationTitle.FontSize = App.ScreenHeight * 0.025;
            LocationDescription.FontSize = App.ScreenHeight * 0.02;
            LocationInput.WidthRequest = App.ScreenWidth * 0.9;
            LocationInput.BackgroundColor = JalralioColors.GreenEntryBackground;
            
        }

        /// <summary>
        /// Keeps the editor digits-only. Text that is not all digits reverts to the
        /// previous text, or to "" when there was none.
        /// </summary>
        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // Clearing the field is always allowed, and it also keeps the digit check off null.
            if (string.IsNullOrEmpty(e.NewTextValue))
                return;

            var isValid = e.NewTextValue.ToCharArray().All(char.IsDigit);

            // Text with a non-digit character reverts. For example, typing "a" after "12" is not
            // all digits, and the text reverts to "12".
            if (!isValid)
            {
                // Setting Text here raises TextChanged again, this time with the restored value,
                // which passes and stops the recursion.
                var oldText = string.IsNullOrEmpty(e.OldTextValue) ? "" : e.OldTextValue;
                ((JalralioEditor)sender).Text = oldText;
            }
        }
    }
}
