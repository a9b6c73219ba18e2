using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// A SwappableContentPage whose whole layout scrolls, so steps with text entries stay
    /// reachable when the keyboard takes part of the screen.
    /// </summary>
    public class ScrollSwappableContentPage<T> : SwappableContentPage<T> where T : SwappableContentViewModel
    {
        public ScrollSwappableContentPage()
        {
            Content = new ScrollView { Content = Content };
        }
    }
}
