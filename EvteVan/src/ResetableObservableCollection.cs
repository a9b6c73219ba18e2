using Jalralio.Common;
using Jalralio.Common.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace EvteVan
{
    /// <summary>
    /// This class serves as way to reset the list without calling on .Clear, 
    /// which doesn trigger an update for the UI
    /// </summary>
    public class ResetableObservableCollection<T> : ObservableCollection<T>
    {
        public ResetableObservableCollection() : base()
        {
        }

        /// <summary>
        /// Adds through base.Add to fill the collection from a sequence; a null sequence throws.
        /// </summary>
        public ResetableObservableCollection(IEnumerable<T> items) : this()
        {
            foreach (var i in items)
                base.Add(i);
        }

        /// <summary>
        /// Raises a Reset notification without changing the contents, so bound views reload what
        /// the collection already holds.
        /// </summary>
        public void ResetItems()
        {
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
