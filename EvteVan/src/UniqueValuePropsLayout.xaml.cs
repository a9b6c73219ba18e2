/*
 * Builds a scrolling layout whose four labels show localized sentences with one bracketed phrase
 * set in bold, and keeps four background views square at a third of the available width. The
 * constructor runs once: it loads the XAML, then turns each resource string into a three-span
 * formatted text and assigns it to its label. OnSizeAllocated runs on every size change and
 * resizes the backgrounds from the new width.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
    public partial class UniqueValuePropsLayout : ScrollView
    {
        public UniqueValuePropsLayout()
        {
            // Must run first, because the label and background fields used below are only set by
            // the XAML loading.
            InitializeComponent();

            // Each resource string is expected to hold one '[' before a ']'; if either is missing,
            // IndexOf gives -1 and Substring throws. Only the first pair counts, and the brackets
            // themselves are dropped.
            string iDontProvideText = Localization.AppResources.UniqueValuePropIDontProvide;
            var iDontProvideFS = new FormattedString();
            // For "Abc [bold] def", start is 4 and end is 9.
            int iDontProvideStart = iDontProvideText.IndexOf('[');
            int iDontProvideEnd = iDontProvideText.IndexOf(']');
            // Text before the bracket: Substring(0, 4) gives "Abc ".
            iDontProvideFS.Spans.Add(new Span() { Text = iDontProvideText.Substring(0, iDontProvideStart), ForegroundColor = Color.Black });
            // Text inside the brackets: Substring(5, 9 - 4 - 1 = 4) gives "bold", in bold at the
            // platform's small label size.
            iDontProvideFS.Spans.Add(new Span() { Text = iDontProvideText.Substring(iDontProvideStart + 1, iDontProvideEnd - iDontProvideStart - 1), FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), ForegroundColor = Color.Black });
            // Text after the bracket: Substring(10, 14 - 9 - 1 = 4) gives " def".
            iDontProvideFS.Spans.Add(new Span() { Text = iDontProvideText.Substring(iDontProvideEnd + 1, iDontProvideText.Length - iDontProvideEnd - 1), ForegroundColor = Color.Black });

            // Same three-span split as above, applied to the second resource string.
            string iDoProvideText = Localization.AppResources.UniqueValuePropIDoProvide;
            var iDoProvideFS = new FormattedString();
            int iDoProvideStart = iDoProvideText.IndexOf('[');
            int iDoProvideEnd = iDoProvideText.IndexOf(']');
            iDoProvideFS.Spans.Add(new Span() { Text = iDoProvideText.Substring(0, iDoProvideStart), ForegroundColor = Color.Black });
            iDoProvideFS.Spans.Add(new Span() { Text = iDoProvideText.Substring(iDoProvideStart + 1, iDoProvideEnd - iDoProvideStart - 1), FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), ForegroundColor = Color.Black });
            iDoProvideFS.Spans.Add(new Span() { Text = iDoProvideText.Substring(iDoProvideEnd + 1, iDoProvideText.Length - iDoProvideEnd - 1), ForegroundColor = Color.Black });

            // Same split again, for the third resource string.
            string compDontProvideText = Localization.AppResources.UniqueValuePropCompDontProvide;
            var compDontProvideFS = new FormattedString();
            int compDontProvideStart = compDontProvideText.IndexOf('[');
            int compDontProvideEnd = compDontProvideText.IndexOf(']');
            compDontProvideFS.Spans.Add(new Span() { Text = compDontProvideText.Substring(0, compDontProvideStart), ForegroundColor = Color.Black });
            compDontProvideFS.Spans.Add(new Span() { Text = compDontProvideText.Substring(compDontProvideStart + 1, compDontProvideEnd - compDontProvideStart - 1), FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), ForegroundColor = Color.Black });
            compDontProvideFS.Spans.Add(new Span() { Text = compDontProvideText.Substring(compDontProvideEnd + 1, compDontProvideText.Length - compDontProvideEnd - 1), ForegroundColor = Color.Black });

            // Same split again, for the fourth resource string.
            string compDoProvideText = Localization.AppResources.UniqueValuePropCompDoProvide;
            var compDoProvideFS = new FormattedString();
            int compDoProvideStart = compDoProvideText.IndexOf('[');
            int compDoProvideEnd = compDoProvideText.IndexOf(']');
            compDoProvideFS.Spans.Add(new Span() { Text = compDoProvideText.Substring(0, compDoProvideStart), ForegroundColor = Color.Black });
            compDoProvideFS.Spans.Add(new Span() { Text = compDoProvideText.Substring(compDoProvideStart + 1, compDoProvideEnd - compDoProvideStart - 1), FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), ForegroundColor = Color.Black });
            compDoProvideFS.Spans.Add(new Span() { Text = compDoProvideText.Substring(compDoProvideEnd + 1, compDoProvideText.Length - compDoProvideEnd - 1), ForegroundColor = Color.Black });


            // Each formatted text goes only to its matching label.
            iDontProvide.FormattedText = iDontProvideFS;
            iDoProvide.FormattedText = iDoProvideFS;
            compDontProvide.FormattedText = compDontProvideFS;
            compDoProvide.FormattedText = compDoProvideFS;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // The base call comes first so the scroll view finishes its own layout before the
            // backgrounds get new minimum sizes.
            base.OnSizeAllocated(width, height);

            // A third of the width, used for both sides, so a width of 360 gives 120 by 120.
            double gridSize = width / 3 * 1;

            // Each background gets its minimum width and height only when its field is non-null;
            // otherwise it is skipped.
            if (unmetBackground != null)
            {
                unmetBackground.MinimumWidthRequest = gridSize;
                unmetBackground.MinimumHeightRequest = gridSize;
            }
            if (uvpBackground != null)
            {
                uvpBackground.MinimumWidthRequest = gridSize;
                uvpBackground.MinimumHeightRequest = gridSize;
            }
            if (weaknessBackground != null)
            {
                weaknessBackground.MinimumWidthRequest = gridSize;
                weaknessBackground.MinimumHeightRequest = gridSize;
            }
            if (metNeedBackground != null)
            {
                metNeedBackground.MinimumWidthRequest = gridSize;
                metNeedBackground.MinimumHeightRequest = gridSize;
            }
        }
    }
}
