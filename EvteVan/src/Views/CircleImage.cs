using System;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;

namespace EvteVan.Views
{
    /// <summary>
    /// Cached image cropped to the largest circle that fits its bounds; BorderColor and
    /// BorderThickness describe the ring the platform draws around it.
    /// </summary>
    public class CircleImage : CachedImage
    {
        public Color BorderColor { get; set; }
        public int BorderThickness { get; set; }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            var radius = Math.Min(width, height) / 2;
            Clip = new EllipseGeometry(new Point(width / 2, height / 2), radius, radius);
        }
    }
}
