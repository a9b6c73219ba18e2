/*
 * Pairs a key with a collection of items for grouped lists; the constructor copies the given items
 * into Items.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace EvteVan
{
    public class Grouping<K, T> : ResetableObservableCollection<T>
    {
        public K Key { get; private set; }

        public Grouping(K key, IEnumerable<T> items)
        {
            Key = key;
            foreach(var item in items)
                this.Items.Add(item);
        }
    }
}
