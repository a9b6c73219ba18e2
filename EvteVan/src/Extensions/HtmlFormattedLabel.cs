/*
 * An empty subclass of the Xamarin.Forms Label that adds no members.
 */
using Xamarin.Forms;

namespace EvteVan.Extensions
{
    public class HtmlFormattedLabel : Label
    {
    }
}
