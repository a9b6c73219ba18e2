/*
 * Multi-select field view model over a ResetableObservableCollection of SelectableItem. Commit and
 * rollback work by copying every item, with its IsSelected state, into a separate collection.
 */
using System.Runtime.CompilerServices;
using Jalralio.Common.Models;
using EvteVan.Models;
using System.Linq;

namespace EvteVan.ViewModels.Filters
{
    public class MultiSelectFieldViewModel:BaseFieldViewModel
    {
        private ResetableObservableCollection<SelectableItem> itemsInList = new ResetableObservableCollection<SelectableItem>();
        private ResetableObservableCollection<SelectableItem> rollBackList = new ResetableObservableCollection<SelectableItem>();

        public MultiSelectFieldViewModel(){}

        public ResetableObservableCollection<SelectableItem> ItemsInList
        {
            get { return itemsInList; }
            set { RaiseAndUpdate(ref itemsInList, value); }
        }

        /// <summary>
        /// Calls ResetItems on the current list when one exists.
        /// </summary>
        public void UpdateItemInList(SelectableItem newItem)
        {
            if (itemsInList != null)
            {
                ItemsInList.ResetItems();
            }
        }

        public override void RollBackField()
        {
            if (rollBackList != null)
            {
                // Builds fresh items from the snapshot instead of reusing it, so edits made after
                // a rollback cannot alter the saved copy and a second rollback still restores the
                // committed state.
                ItemsInList = new ResetableObservableCollection<SelectableItem>(rollBackList.Select(x=> new SelectableItem(x, x.IsSelected)));
            }
        }

        public override void CommitField()
        {
            if (ItemsInList != null)
            {
                rollBackList = new ResetableObservableCollection<SelectableItem>(ItemsInList.Select(x => new SelectableItem(x, x.IsSelected)));
            }
        }
    }
}
