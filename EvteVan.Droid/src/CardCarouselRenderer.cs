/*
 * Renders a CardCarouselControl by inflating the Carousel layout, tinting it with the element's
 * background color, and attaching a CardPagerAdapter built from the element to the layout's
 * ViewPager. The same adapter is also registered as the pager's page-change listener. It is kept
 * in a field so that a later change to CarouselItems only asks it to refresh, without rebuilding
 * the pager.
 */
using System.ComponentModel;
using Android.Support.V4.View;
using EvteVan;
using EvteVan.Droid;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CardCarouselControl), typeof(CardCarouselRenderer))]
namespace EvteVan.Droid
{
    /// <summary>
    /// Hosts the native ViewPager that shows the cards of a CardCarouselControl.
    /// </summary>
    public class CardCarouselRenderer : ViewRenderer<CardCarouselControl, Android.Views.View>
    {
        CardPagerAdapter viewPagerAdapter;

        protected override void OnElementChanged(ElementChangedEventArgs<CardCarouselControl> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                var context = Context as Android.App.Activity;
                var view = context.LayoutInflater.Inflate(Resource.Layout.Carousel, this, false);
                view.SetBackgroundColor(e.NewElement.BackgroundColor.ToAndroid());

                var viewPager = view.FindViewById<ViewPager>(Resource.Id.pager);
                viewPagerAdapter = new CardPagerAdapter(e.NewElement);
                viewPager.Adapter = viewPagerAdapter;
                viewPager.AddOnPageChangeListener(viewPagerAdapter);

                SetNativeControl(view);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Before OnElementChanged has built the adapter, the field is null and the refresh is
            // skipped.
            if (e.PropertyName == nameof(CardCarouselControl.CarouselItems))
                viewPagerAdapter?.NotifyDataSetChanged();
        }
    }
}
