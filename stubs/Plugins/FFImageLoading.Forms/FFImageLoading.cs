// Stands in for FFImageLoading's Forms views (not served by any registry here): CachedImage and
// SvgCachedImage are views that hold their ImageSource and sizing hints for the platform to draw.
// Nothing is loaded over the network.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage));

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public Aspect Aspect { get; set; }

        /// <summary>
        /// Decode the image at the view's own size.
        /// </summary>
        public bool DownsampleToViewSize { get; set; }

        public double DownsampleHeight { get; set; }

        public double DownsampleWidth { get; set; }
    }
}

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : FFImageLoading.Forms.CachedImage
    {
    }
}
