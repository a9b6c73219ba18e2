/*
 * Popup page that binds a new AddFinanceViewModel linked to the given list view model; the second
 * constructor also loads an existing finance item into it.
 */
using EvteVan.Helpers;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan.UI.Pages.Popup_Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFinancePopupPage : PopupPage
    {
        public AddFinancePopupPage(BaseFinanceListViewModel baseViewModel)
        {
            InitializeComponent();

            var model = new AddFinanceViewModel();
            // Links this popup's view model to the list view model passed in.
            model.SetParentViewModel(baseViewModel);
            BindingContext = model;

            // Sets the close button's font from JalralioFonts.FontFamilyAwesome().
            CloseButton.FontFamily = JalralioFonts.FontFamilyAwesome();
        }

        public AddFinancePopupPage(BaseFinanceListViewModel baseViewModel, FinanceModel editItem)
        {
            InitializeComponent();

            var model = new AddFinanceViewModel();
            model.SetParentViewModel(baseViewModel);
            BindingContext = model;

            // Assigned after BindingContext is set, so the page is already bound when Model
            // changes.
            model.Model = editItem;

            CloseButton.FontFamily = JalralioFonts.FontFamilyAwesome();
        }
    }
}
