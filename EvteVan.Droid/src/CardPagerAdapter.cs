/*
 * Android ViewPager adapter that renders each item of a CardCarouselControl as an inflated card
 * page, and also acts as the touch listener for the card views and as the page change listener.
 * InstantiateItem builds each page, adds it to the pager and uses the view itself as the page key;
 * DestroyItem removes it again. Taps on a card open the control's current card through
 * DisplayCurrentCardDisplayedAsync, and selecting a page writes its index back to the control's
 * CarouselIndex. The tap state flags are static, so every adapter instance shares them.
 */
using System;
using System.Linq;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.Droid;
using Xamarin.Forms.Platform.Android;

namespace EvteVan.Droid
{
    
    public class CardPagerAdapter : PagerAdapter, View.IOnTouchListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Cleared after a tap opens a card and set again on the next Down, so one gesture opens at
        /// most one card.
        /// </summary>
        private static bool shouldShow = true;
        /// <summary>
        /// Set when a gesture is canceled, so that gesture's Up is ignored.
        /// </summary>
        private static bool wasCanceled = false;

        private CardCarouselControl formsControl;

        public CardPagerAdapter(CardCarouselControl page)
        {
            formsControl = page;
        }

        public override int Count
        {
            // Enumerates CarouselItems again on every call.
            get { return formsControl.CarouselItems.Count(); }
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            return view == obj;
        }

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            // PositionNone makes the pager treat every page as changed when the data set changes,
            // so all pages are destroyed and rebuilt with fresh state.
            return PositionNone;
        }

        public override Java.Lang.Object InstantiateItem(View container, int position)
        {
            var activity = Xamarin.Forms.Forms.Context as Android.App.Activity;

            var view = activity.LayoutInflater.Inflate(Resource.Layout.CarouselCardLayout, null, false);

            var containerFrame = view.FindViewById<FrameLayout>(Resource.Id.cardControl);

            var titleLabel = view.FindViewById<TextView>(Resource.Id.cardTitleLabel);
            // Text sizes scale with App.ScreenHeight: at a height of 800 the title is 40, the
            // bottom margin of textOne is 24 and the message text is 16.8.
            titleLabel.TextSize = (float)(App.ScreenHeight * 0.05);

            var messageLabel = view.FindViewById<TextView>(Resource.Id.cardMessageLabel);

            var textOne = view.FindViewById<TextView>(Resource.Id.textOne);
            LinearLayout.LayoutParams textOneLayout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
            textOneLayout.SetMargins(0, 0, 0, (int)(App.ScreenHeight * 0.03));
            textOne.LayoutParameters = textOneLayout;
            textOne.TextSize = (float)EvteVan.Helpers.JalralioFonts.ResponsiveFontSize(20d);

            var checkmark = view.FindViewById<TextView>(Resource.Id.checkMark);
            var startActivityButton = view.FindViewById<Button>(Resource.Id.startActivityButton);

            // ElementAt throws for a position past the end, and a null item is reported together
            // with its position.
            var card = formsControl.CarouselItems.ElementAt(position);
            if(card == null) {
                throw new Exception($"Element at position {position} is null");
            }

            titleLabel.Text = card?.Title ?? "Error";
            messageLabel.Text = card?.Message ?? "Error";
            messageLabel.TextSize = (float)(App.ScreenHeight * 0.021);
            // [from] becomes the one-based page number and [to] the page count, so position 0 of 5
            // cards reads 1 and 5.
            textOne.Text = TranslationManager.Translate(TranslationManager.KeyTextOneOf).Replace("[from]", $"{position + 1}").Replace("[to]", $"{this.Count}");
            textOne.SetTextColor(formsControl.ColorBackground.ToAndroid());

            checkmark.Visibility = ViewStates.Invisible;
            // A complete card shows the checkmark and an edit button. A startable card shows a
            // start button filled to match the carousel colour, and keeps the layout's background
            // when no colour matches. Every other card shows a gray locked button.
            if(card.IsComplete) {
                checkmark.Visibility = ViewStates.Visible;
                startActivityButton.SetText(TranslationManager.Translate(TranslationManager.KeyTextEdit).ToUpper(), TextView.BufferType.Normal);
                startActivityButton.SetTextColor(JalralioColors.JalralioGreen.ToAndroid());
                startActivityButton.SetBackgroundResource(Resource.Drawable.borderRoundedLightGreenButton);
            }
            else if(card.CanStartActivity) {
                startActivityButton.SetText(TranslationManager.Translate(TranslationManager.KeyTextStart).ToUpper(), TextView.BufferType.Normal);
                startActivityButton.SetTextColor(Android.Graphics.Color.White);

                if(formsControl.ColorBackground.ToHex() == JalralioColors.GreenButton.ToHex()) {
                    startActivityButton.SetBackgroundResource(Resource.Drawable.borderFilledLightGreenButton);
                }
                else if(formsControl.ColorBackground.ToHex() == JalralioColors.FundingBlue.ToHex()) {
                    startActivityButton.SetBackgroundResource(Resource.Drawable.borderFilledBlueButton);
                }
                else if(formsControl.ColorBackground.ToHex() == JalralioColors.OverviewAdviceColor.ToHex()) {
                    startActivityButton.SetBackgroundResource(Resource.Drawable.borderFilledPurpleButton);
                }
            }
            else {
                startActivityButton.SetText(TranslationManager.Translate(TranslationManager.KeyTextLocked).ToUpper(), TextView.BufferType.Normal);
                startActivityButton.SetTextColor(Android.Graphics.Color.White);
                startActivityButton.SetBackgroundResource(Resource.Drawable.borderFilledGrayButton);
            }

            // All three views share OnTouch, which consumes their events.
            containerFrame.SetOnTouchListener(this);
            messageLabel.SetOnTouchListener(this);
            startActivityButton.SetOnTouchListener(this);

            var viewPager = (container.JavaCast<ViewPager>());
            viewPager.AddView(view);
            return view;
        }

        public override float GetPageWidth(int position)
        {
            double width = Xamarin.Forms.Forms.Context.Resources.DisplayMetrics.WidthPixels;
            // Each page takes the screen width less 40 pixels, so the next page shows at the edge:
            // a 1080-pixel screen gives 1040/1080, about 0.963.
            double difference = width - 40;
            float percentage = Convert.ToSingle((double)(difference / width));

            return percentage;
        }

        public override void DestroyItem(View container, int position, Java.Lang.Object view)
        {
            var viewPager = (container.JavaCast<ViewPager>());
            viewPager.RemoveView(view as View);
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            var diffTranslation = false;

            // An Up opens the current card only when the gesture was not canceled, the card can
            // start its activity and no card has opened since the last Down. The open is posted to
            // the main thread and not awaited here.
            if(e.Action == MotionEventActions.Up && !wasCanceled) {
                if((diffTranslation || (formsControl.CurrentCardDisplayed.CanStartActivity) && shouldShow)) {
                    shouldShow = false;
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => {
                        await formsControl.DisplayCurrentCardDisplayedAsync();
                    });
                }
            }
            else if(e.Action == MotionEventActions.Cancel) {
                wasCanceled = true;
            }
            else if(e.Action == MotionEventActions.Down) {
                shouldShow = true;
                wasCanceled = false;
            }

            // Returning true consumes every event, which keeps the rest of each gesture coming to
            // this listener.
            return true;
        }

        public void OnPageSelected(int position)
        {
            // Keeps the control's index in step with the page the user settles on.
            formsControl.CarouselIndex = position;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            formsControl = null;
        }
    }
}
