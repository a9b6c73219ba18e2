/*
 * Extension helpers for lists of SelectableItem that swap in an item matched by Code or mark one
 * selected; both remove and re-insert at the same index, so the item keeps its position.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace EvteVan
{
    public static class ListExtensions
    {
        public static void ReplaceItem(this List<SelectableItem> items, SelectableItem newItem)
        {
            // Matches the first item with an equal Code; if none matches, FirstOrDefault gives
            // null and, in a list with no null entries, IndexOf returns -1 so nothing changes.
            SelectableItem foundItem = items.FirstOrDefault(i => i.Code == newItem.Code);

            var index = items.IndexOf(foundItem);
            if (index != -1)
            {
                items.RemoveAt(index);
                items.Insert(index, newItem);
            }
        }

        public static void ReplaceItem(this ObservableCollection<SelectableItem> items, SelectableItem newItem)
        {
            SelectableItem foundItem = items.FirstOrDefault(i => i.Code == newItem.Code);

            var index = items.IndexOf(foundItem);
            if (index != -1)
            {
                items.RemoveAt(index);
                items.Insert(index, newItem);
            }
        }

        public static void SelectItem(this List<SelectableItem> items, int itemToSelectIndex)
        {
            // ElementAt throws for an index outside 0..Count-1.
            var item = items.ElementAt(itemToSelectIndex);
            item.IsSelected = true;

            //Force UI refresh
            items.RemoveAt(itemToSelectIndex);
            items.Insert(itemToSelectIndex, item);
        }
    }
}
