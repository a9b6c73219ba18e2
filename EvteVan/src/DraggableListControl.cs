/*
 * Extends ListView with a bindable Items list of draggable entries, a CanDrag flag and its own
 * ItemSelected event. The new event hides the base ListView.ItemSelected, so handlers attached
 * through this type fire only when NotifyItemSelected is called.
 */
using System;
using Xamarin.Forms;
using System.Collections.Generic;

namespace EvteVan
{
	public class DraggableListControl : Xamarin.Forms.ListView
    {
        public static readonly BindableProperty ItemsProperty =
        BindableProperty.Create("Items", typeof(List<IDraggableListItem>), typeof(List<IDraggableListItem>), new List<IDraggableListItem>(), BindingMode.OneWay, null, null);

        public bool CanDrag { get; set; } = true;

        public List<IDraggableListItem> Items
        {
            get { return (List<IDraggableListItem>)GetValue(ItemsProperty); }
            set { SetValue(ItemsProperty, value); }
        }

        public DraggableListControl()
		{
		}

        public new event EventHandler<SelectedItemChangedEventArgs> ItemSelected;

        public void NotifyItemSelected(object item)
        {
            if (ItemSelected != null)
                ItemSelected(this, new SelectedItemChangedEventArgs(item));
        }
    }
}
