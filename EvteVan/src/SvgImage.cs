using FFImageLoading.Svg.Forms;

namespace EvteVan
{
    /// <summary>
    /// The app's SVG view: its Source names an SVG file, e.g. "Male.svg".
    /// </summary>
    public class SvgImage : SvgCachedImage
    {
    }
}
