using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Popup third party library does not have a page for Range input.  Creating a class to implement one.
    /// </summary>
    public class RangeInputPopupPage : DialogPopupPage<RangeInputViewModel, RangeDialogResponse>
    {
        public RangeInputPopupPage(View view) : base(view)
        {

        }

        /// <summary>
        /// The values and titles are set before the bindings exist, so the entries take their
        /// starting text from the view model once bound.
        /// </summary>
        public static RangeInputPopupPage Create(string lowRangeTitle, string highRangeTitle, bool isCurrency = false, double lowValue = 0, double highValue = 0)
        {
            var layout = new RangeInputLayout();

            var page = new RangeInputPopupPage(layout);

            page.ViewModel.LowValue = lowValue;
            page.ViewModel.LowTitle = lowRangeTitle;

            page.ViewModel.HighValue = highValue;
            page.ViewModel.HighTitle = highRangeTitle;

            // These bind by property name to the page's view model, which is expected to be the
            // binding context. The Entry text converts to and from double.
            layout.LowerInput.SetBinding(Entry.TextProperty, nameof(page.ViewModel.LowValue));
            layout.UpperInput.SetBinding(Entry.TextProperty, nameof(page.ViewModel.HighValue));

            return page;
        }
    }
}
