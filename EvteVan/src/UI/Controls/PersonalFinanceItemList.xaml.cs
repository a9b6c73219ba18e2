/*
 * A Grid-based list control that turns row selection and row removal into calls on two bindable
 * commands, so the hosting page's view model decides what happens. Selection arrives through
 * HandleItemSelected, which runs ItemSelectedCommand and then clears the list's selection. Removal
 * arrives through HandleItemRemoved with the affected FinanceModel. Both commands are optional:
 * when one is unset, or its CanExecute returns false, the event is dropped.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using EvteVan.Helpers;
using EvteVan.UI.Layouts.ViewCells;

namespace EvteVan.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PersonalFinanceItemList : Grid
    {
        public const string ItemSelectedCommandPropertyName = "ItemSelectedCommand";

        public static readonly BindableProperty ItemSelectedCommandProperty = BindableProperty.Create(
            ItemSelectedCommandPropertyName,
            typeof(ICommand),
            typeof(PersonalFinanceItemList),
            null,
            BindingMode.OneWay);

        public ICommand ItemSelectedCommand
        {
            get => (ICommand)GetValue(ItemSelectedCommandProperty);
            set => SetValue(ItemSelectedCommandProperty, value);
        }

        public static readonly BindableProperty RemoveItemCommandProperty = BindableProperty.Create(
            nameof(RemoveItemCommand),
            typeof(ICommand),
            typeof(PersonalFinanceItemList),
            null,
            BindingMode.OneWay);

        public ICommand RemoveItemCommand
        {
            get => (ICommand)GetValue(RemoveItemCommandProperty);
            set => SetValue(RemoveItemCommandProperty, value);
        }

        public PersonalFinanceItemList()
        {
            InitializeComponent();
        }

        private void HandleItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection at the end raises ItemSelected again with a null item, and
            // this guard ends that second pass so the command runs once per tap.
            if (!(sender is ListView listView) || e.SelectedItem == null)
            {
                return;
            }

            var itemSelectedCommand = ItemSelectedCommand;
            if (itemSelectedCommand != null && itemSelectedCommand.CanExecute(e.SelectedItem))
            {
                itemSelectedCommand.Execute(e.SelectedItem);
            }

            // Resetting the selection lets the same row fire ItemSelected when it is tapped again,
            // since the event only fires when the selection changes.
            listView.SelectedItem = null;
        }

        // Invoked from inner FinanceViewCell
        private void HandleItemRemoved(FinanceModel financeModel)
        {
            var removeItemCommand = RemoveItemCommand;
            if (removeItemCommand != null && removeItemCommand.CanExecute(financeModel))
            {
                removeItemCommand.Execute(financeModel);
            }
        }
    }
}
