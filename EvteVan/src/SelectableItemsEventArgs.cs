/*
 * Carries the SelectableItem involved in a selection event; the parameterless form supplies a new
 * empty item, so SelectedItem starts non-null.
 */
using System;

namespace EvteVan
{
    public class SelectableItemsEventArgs : EventArgs
    {
        public SelectableItemsEventArgs()
        {
            SelectedItem = new SelectableItem();
        }

        public SelectableItemsEventArgs(SelectableItem item)
        {
            SelectedItem = item;
        }

        public SelectableItem SelectedItem
        {
            get;
            set;
        }
    }
}
