/*
 * Displays one finance name in a list cell: the cell holds a centred, word-wrapped label and, each
 * time its binding context changes, reads that context as a string pair and shows its value, or
 * "Error" if that value is null; a null context leaves the label unchanged.
 */
using System.Collections.Generic;

using Xamarin.Forms;

namespace EvteVan
{
    public class FinanceNameViewCell : ViewCell
    {
        Label nameLabel;

        public FinanceNameViewCell()
        {
            nameLabel = new Label() 
            { 
                HorizontalOptions = LayoutOptions.Center, 
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap
            };

            View = new ContentView
            {
                Content = nameLabel
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext == null)
                return;

            var kvp = (KeyValuePair<string, string>) BindingContext;
            nameLabel.Text = kvp.Value ?? "Error";
        }
    }
}
