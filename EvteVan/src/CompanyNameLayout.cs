/*
 * Builds a single-row grid holding a text entry for the business name with a thin green line under
 * it, all sized from the screen dimensions. The entry's text is bound to a CompanyName property on
 * the binding context inherited from the parent, so this layout shows nothing useful until that
 * context is set.
 */
using EvteVan.Extensions;
using EvteVan.Helpers;
using EvteVan.Localization;
using Jalralio.Common;
using FFImageLoading.Forms;
using Xamarin.Forms;
using LayoutOptions = Xamarin.Forms.LayoutOptions;

namespace EvteVan
{
    public class CompanyNameLayout : Grid
    {
        public CompanyNameLayout()
        {
            HorizontalOptions = LayoutOptions.FillAndExpand;
            VerticalOptions = LayoutOptions.FillAndExpand;
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = GridLength.Auto
                }
            };
            // The top padding is 7.3% of the screen height; on an 800-unit-tall screen that is
            // about 58.4.
            Padding = new Thickness(0, App.ScreenHeight * 0.073, 0, 0);
            var companyNameEntry = new LineEntry
            {
                Placeholder = AppResources.YourBusinessNameHint,
                VerticalOptions = LayoutOptions.Start,
                PlaceholderColor = Color.Gray,
                FontSize = App.ScreenHeight * 0.022,
                AutomationId = TestingHelper.BusinessName,
                TextColor = Color.Black
            };
            var companyNameEntryLine = new BoxView
            {
                HeightRequest = App.ScreenHeight * 0.0029,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = JalralioColors.GreenButton
            };
            var entryWithLine = new StackLayout
            {
                Margin = new Thickness(App.ScreenWidth * 0.047, 0,
                    App.ScreenWidth * 0.047, 0),
                Children =
                {
                    companyNameEntry,
                    companyNameEntryLine
                }
            };
            companyNameEntry.SetBinding(Entry.TextProperty, "CompanyName");
            Children.Add(entryWithLine, 0, 0);
        }
    }
}
