using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// One segment of a SegmentedControl; the control sets its colours and handles its taps.
    /// </summary>
    public class SegmentedControlOption : Button
    {
        public SegmentedControlOption(string text)
        {
            Text = text;
            BorderWidth = 1;
            CornerRadius = 0;
        }
    }
}
