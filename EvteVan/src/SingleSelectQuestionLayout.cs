/*
 * Presents a list of selectable items; tapping a row toggles that item's IsSelected flag and
 * raises SelectedItemChanged with the item. One constructor uses fixed spacing and a two-row grid.
 * The other scales spacing and cell padding to App.ScreenWidth and App.ScreenHeight and gives
 * every cell a highlight color through the item template. After each tap the ListView's own
 * selection is cleared, so the item's IsSelected flag holds the choice rather than the list.
 */
using System;
using EvteVan.UI.Layouts.ViewCells;
using Xamarin.Forms;

namespace EvteVan
{
    public class SingleSelectQuestionLayout : Grid
    {
        public delegate void SelectedItemHandler(object sender, SelectableItemsEventArgs e);

        public event SelectedItemHandler SelectedItemChanged;

        protected virtual void OnSelectedItemChanged(SelectableItemsEventArgs e)
        {
            SelectedItemChanged?.Invoke(this, e);
        }

        /// <summary>
        /// The item from the most recent tap, whether that tap selected or deselected it.
        /// </summary>
        public SelectableItem SelectedItem { get; internal set; }

        public ListView SelectableList { get; internal set; }

        public SingleSelectQuestionLayout()
        {
            ColumnSpacing = 0;
            RowSpacing = 5;
            Padding = new Thickness(5, 10, 5, 10);

            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto }
            };

            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Star },
                new ColumnDefinition { Width = GridLength.Star }
            };

            var selectableList = new ListView
            {
                ItemTemplate = new DataTemplate(typeof(SelectableSingleCell)),
                BackgroundColor = Color.Transparent,
                Footer = ""
            };

            SelectableList = selectableList;

            // The list spans both columns of the first row; the auto-height second row holds
            // nothing here.
            Children.Add(SelectableList, 0, 2, 0, 1);

            SelectableList.ItemSelected += SelectableList_ItemSelected;
        }

        public SingleSelectQuestionLayout(Color color)
        {
            ColumnSpacing = 0;
            RowSpacing = App.ScreenHeight * 0.007;
            Padding = new Thickness(App.ScreenWidth * 0.014, App.ScreenHeight * 0.015);

            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = GridLength.Auto }
            };

            ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Star }
            };

            var cell = new DataTemplate(typeof(SelectableSingleCell));
            // Values set on the template are applied to each cell it creates, so every row gets
            // this highlight color and padding.
            cell.SetValue(SelectableCell.ItemSelectedColorProperty, color);
            cell.SetValue(SelectableCell.ItemPaddingProperty, new Thickness(App.ScreenWidth * 0.028, App.ScreenHeight * 0.007));

            var selectableList = new ListView
            {
                ItemTemplate = cell,
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true
            };

            SelectableList = selectableList;

            Children.Add(SelectableList);

            SelectableList.ItemSelected += SelectableList_ItemSelected;
        }

        private async void SelectableList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Setting the list's SelectedItem back to null at the end raises ItemSelected again
            // with null, and this return ignores that second call.
            if (e.SelectedItem == null)
                return;

            var selection = e.SelectedItem as SelectableItem;
            selection.IsSelected = !selection.IsSelected;

            // Items whose Code contains "OTHE" never stay selected, but the event below still
            // reports them as the tapped item.
            if (selection.Code.Contains("OTHE"))
            {
                selection.IsSelected = false;
            }

            SelectedItem = selection;

            OnSelectedItemChanged(new SelectableItemsEventArgs(selection));

            ((ListView)sender).SelectedItem = null;
        }
    }
}
