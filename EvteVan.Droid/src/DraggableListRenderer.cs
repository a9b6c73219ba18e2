/*
 * Renders a DraggableListControl as a plain Android ListView whose rows are TextViews numbered
 * from 1, e.g. the third item reads "3. " followed by its name. A new adapter is built over the
 * element's Items list when the element arrives and again whenever the Items property is
 * reassigned. Only that reassignment triggers a rebuild here.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using EvteVan;
using EvteVan.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(DraggableListControl), typeof(DraggableListRenderer))]
namespace EvteVan.Droid
{
    /// <summary>
    /// Shows the Items of a DraggableListControl, in their order, in a native list.
    /// </summary>
    public class DraggableListRenderer : ViewRenderer<DraggableListControl, Android.Widget.ListView>
    {
        protected override void OnElementChanged(ElementChangedEventArgs<DraggableListControl> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                SetNativeControl(new Android.Widget.ListView(Context));
                Control.Adapter = new ItemsAdapter(Context, e.NewElement.Items);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == DraggableListControl.ItemsProperty.PropertyName)
                Control.Adapter = new ItemsAdapter(Context, Element.Items);
        }

        class ItemsAdapter : BaseAdapter<IDraggableListItem>
        {
            readonly Context context;
            readonly List<IDraggableListItem> items;

            public ItemsAdapter(Context context, List<IDraggableListItem> items)
            {
                this.context = context;
                // A null Items list becomes an empty one, so Count is 0 and the ListView shows no
                // rows.
                this.items = items ?? new List<IDraggableListItem>();
            }

            public override IDraggableListItem this[int position] => items[position];

            public override int Count => items.Count;

            public override long GetItemId(int position) => position;

            public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
            {
                // Reuses the row Android hands back when it is a TextView, as every row this
                // adapter makes is; otherwise a new TextView is created for the context.
                var row = convertView as TextView ?? new TextView(context);
                row.Text = $"{position + 1}. {items[position].DraggableListItemName}";
                return row;
            }
        }
    }
}
