/*
 * Builds the side menu as a profile header above a list of menu options. Both are bound to the
 * shared App.ViewModel, and the menu selection flows in both directions.
 */
using Jalralio.Common;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Views;
using Xamarin.Essentials;


namespace EvteVan.Pages
{
    public class MasterPage : ContentPage
    {
        readonly MasterProfileView profileView;


        public MasterPage ()
        {
		    // On tablets the menu asks for a fixed, narrow width of 100.
		    if (DeviceInfo.Idiom == Xamarin.Essentials.DeviceIdiom.Tablet)
            {
                WidthRequest = 100;
            }

            // The title holds a Font Awesome glyph string, so the menu button shows a hamburger
            // icon instead of text.
            Title = EvteVan.Helpers.FontAwesomeIcons.HamburgerIcon;

            BindingContext = App.ViewModel;
            BackgroundColor = EvteVan.Helpers.JalralioColors.MasterBackground;

            profileView = new MasterProfileView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            var menu = new ListView
            {
                BackgroundColor = EvteVan.Helpers.JalralioColors.MasterOptionListBackground,
				ItemTemplate = new DataTemplate(typeof(MenuOptionViewCell)),
                SeparatorVisibility = SeparatorVisibility.None
            };

            Content = new StackLayout
            {
                Spacing = 0,
                Children =
                {
                    profileView,
                    menu
                }
            };

            // The binding is two-way, so a tap writes SelectedMenuOption back to the view model,
            // and a change made there highlights the matching row.
            menu.SetBinding(ListView.SelectedItemProperty, "SelectedMenuOption", BindingMode.TwoWay);
            menu.SetBinding(ListView.ItemsSourceProperty, "MenuOptions");
            profileView.SetBinding(MasterProfileView.ProfileProperty, "AuthStudent", BindingMode.TwoWay);
        }


        /// <summary>
        /// Lets code outside the page ask the profile header to refresh its name label.
        /// </summary>
        public void ForceProfileLayout()
        {
            profileView.UpdateNameLabel();
        }
    }
}
