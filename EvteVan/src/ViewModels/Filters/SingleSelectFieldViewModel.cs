/*
 * Single-select field view model over a list of SelectableItem. UpdateItemInList marks the chosen
 * entry, and CommitField and RollBackField copy the items with their IsSelected state to and from
 * a snapshot list.
 */
using System.Runtime.CompilerServices;
using Jalralio.Common.Models;
using EvteVan.Models;
using System.Collections.Generic;
using System.Linq;

namespace EvteVan.ViewModels.Filters
{
    public class SingleSelectFieldViewModel : BaseFieldViewModel
    {
        private List<SelectableItem> itemsInList = new List<SelectableItem>();
        private List<SelectableItem> rollBackList = new List<SelectableItem>();

        public SingleSelectFieldViewModel() { }

        public List<SelectableItem> ItemsInList
        {
            get { return itemsInList; }
            set { RaiseAndUpdate(ref itemsInList, value); }
        }

        public void UpdateItemInList(SelectableItem newItem)
        {
            if (itemsInList == null) { return; }

            // Items are matched by DisplayValue, so every item whose DisplayValue equals the new
            // one is selected and all others are cleared; for example, choosing B in A, B, C
            // leaves only B selected.
            var newList = ItemsInList.ToList();
            foreach(SelectableItem item in newList)
            {
                if(item.DisplayValue != newItem.DisplayValue)
                {
                    item.IsSelected = false;
                }
                else
                {
                    item.IsSelected = true;
                }
            }
            // The copy holds the same item objects, so the selection flags change on the old
            // list's items too; assigning the copy replaces the property value.
            ItemsInList = newList;
        }

        public override void RollBackField()
        {
            if ( rollBackList != null)
            {
                ItemsInList = new List<SelectableItem>(rollBackList.Select(x => new SelectableItem(x, x.IsSelected)));
            }
        }

        public override void CommitField()
        {
            if (ItemsInList != null)
            {
                rollBackList = new List<SelectableItem>(ItemsInList.Select(x => new SelectableItem(x, x.IsSelected)));
            }
        }
    }
}
