/*
 * Renders the question card carousel as a native ViewPager inflated from the Carousel layout.
 * QuestionCardPagerAdapter supplies its pages and receives its page-change events. Margins and
 * side padding are chosen from App.ScreenHeight, which MainActivity sets before the app loads.
 * Later changes to the items or the segment selection are passed to the adapter, which then
 * rebuilds every page.
 */
using Android.Support.V4.View;
using Android.Widget;
using EvteVan.Droid;
using System;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(EvteVan.QuestionCardCarouselControl), typeof(QuestionCardCarouselRenderer))]
namespace EvteVan.Droid
{
    public class QuestionCardCarouselRenderer : ViewRenderer<QuestionCardCarouselControl, Android.Views.View>
    {
        Android.Views.View view;
        QuestionCardCarouselControl formsElement;
        QuestionCardPagerAdapter viewPagerAdapter;

        public QuestionCardCarouselRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<QuestionCardCarouselControl> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                formsElement = e.NewElement;

                var context = Context as Android.App.Activity;

                view = context.LayoutInflater.Inflate(Resource.Layout.Carousel, this, false);
                view.SetBackgroundColor(formsElement.BackgroundColor.ToAndroid());

                var viewPager = view.FindViewById<ViewPager>(Resource.Id.pager);

                viewPagerAdapter = new QuestionCardPagerAdapter(formsElement);
                viewPager.Adapter = viewPagerAdapter;
                // Keeps all cards alive off screen, so swiping never destroys and recreates pages;
                // every item stays in memory.
                viewPager.OffscreenPageLimit = formsElement.CarouselItems.Count();

                // Under 500 dp tall the cards get narrow gaps, over 680 dp wide ones, and heights
                // from 500 to 680 the middle values; margin and padding are in pixels.
                if (App.ScreenHeight < 500)
                {
                    viewPager.PageMargin = 10;
                    viewPager.SetPadding(10, 0, 5, 0);

                }
                else if (App.ScreenHeight > 680)
                {
                    viewPager.PageMargin = 100;
                    viewPager.SetPadding(120, 0, 80, 0);
                }
                else
                {
                    viewPager.PageMargin = 60;
                    viewPager.SetPadding(80, 0, 40, 0);
                }

                // Without this the side padding would clip the neighbouring cards instead of
                // letting them show at the edges.
                viewPager.SetClipToPadding(false);
                
                viewPager.AddOnPageChangeListener(viewPagerAdapter);

                //QUITAR EL CORTE DE LA DROPSHADOW
                var relativeLayout = view.FindViewById<FrameLayout>(Resource.Id.frameLayout);
                relativeLayout.SetClipToPadding(false);
                relativeLayout.SetLayerType(Android.Views.LayerType.Software, null);
                relativeLayout.SetPadding(0, 10, 0, 60);

                SetNativeControl(view);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            switch (e.PropertyName)
            {
                case nameof(QuestionCardCarouselControl.CarouselItems):
                    viewPagerAdapter?.NotifyDataSetChanged();
                    break;
                case nameof(QuestionCardCarouselControl.QuestionSegmentControlSelection):
                    // Copied before the notify so rebuilt pages filter with the new selection;
                    // GetItemPosition returns PositionNone, so every page is recreated.
                    viewPagerAdapter.QuestionSegmentControlSelection = formsElement.QuestionSegmentControlSelection;
                    viewPagerAdapter?.NotifyDataSetChanged();
                    break;
            }
        }
    }
}
