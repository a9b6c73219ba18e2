/*
 * An empty subclass of the Xamarin.Forms Button that adds no members.
 */
using Xamarin.Forms;

namespace EvteVan.Extensions
{
    public class CustomButton : Button
    {
    }
}
