/*
 * Label that uses the Font Awesome font family and attaches the effect resolved by the name
 * JalralioCommunity.FontAwesomeEffect.
 */
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan
{
    public class FontAwesomeLabel : Label
    {
        public FontAwesomeLabel()
        {
            FontFamily = JalralioFonts.FontFamilyAwesome();
            Effects.Add(Effect.Resolve("JalralioCommunity.FontAwesomeEffect"));
        }
    }
}
