/*
 * Supplies the carousel pages, one per category, each with a title, an answered-of-total counter
 * and arrows toward neighbouring pages. Pages are inflated fresh in InstantiateItem, and because
 * GetItemPosition returns PositionNone, any data change recreates all of them. A page's list is a
 * QuestionCellAdapter filtered by the segment selection (0 shows only unanswered questions); when
 * that leaves nothing, a completion message replaces the list. Page selections are written back to
 * the control's CarouselIndex.
 */
using Android.Content;
using Android.Net;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;
using EvteVan.Helpers;
using EvteVan.Localization;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;
using ListView = Android.Widget.ListView;

namespace EvteVan.Droid
{
    public class QuestionCardPagerAdapter : PagerAdapter, View.IOnTouchListener, ViewPager.IOnPageChangeListener
	{
        static bool shouldShow = true;

        static bool wasCanceled = false;
        /// <summary>
        /// Holds only the cell adapter of the most recently built page; each page's ListView keeps
        /// its own.
        /// </summary>
        private QuestionCellAdapter tableSource;
        private QuestionCardCarouselControl formsControl;

        /// <summary>
        /// A value of 0 filters page lists to unanswered questions; any other value shows all.
        /// </summary>
        public int QuestionSegmentControlSelection { get; set; }

        public QuestionCardPagerAdapter(QuestionCardCarouselControl page)
		{
            formsControl = page;
            QuestionSegmentControlSelection = page.QuestionSegmentControlSelection;
        }

        public override int Count
        {
            get { return formsControl.CarouselItems.Count(); }
        }

        /// <summary>
        /// InstantiateItem returns the page view itself as the key object, so identity comparison
        /// is enough.
        /// </summary>
        public override bool IsViewFromObject(View view, Java.Lang.Object obj)
        {
            return view == obj;
        }

        public override int GetItemPosition(Java.Lang.Object @object)
        {
            // Makes NotifyDataSetChanged destroy and rebuild every page, so counters and filters
            // reflect the current data.
            return PositionNone;
        }

        public override Java.Lang.Object InstantiateItem(View container, int position)
        {
            var context = Forms.Context as Android.App.Activity;

            // With no activity or inflater the method returns null without adding a view.
            var view = context?.LayoutInflater?.Inflate(Resource.Layout.CarouselItem, null, false);

            if (view == null)
            {
                return null;
            }

            var carouselItem = view.FindViewById<FrameLayout>(Resource.Id.carouselItem);
            var pagerFrame = view.FindViewById<TextView>(Resource.Id.pagerFrame);
            var pageCounter = view.FindViewById<TextView>(Resource.Id.page);
            var leftArrow = view.FindViewById<ImageView>(Resource.Id.leftArrow);
            var rightArrow = view.FindViewById<ImageView>(Resource.Id.rightArrow);

            if (leftArrow != null)
            {
                // The first page hides its left arrow and the last its right; a single page hides
                // both.
                leftArrow.Visibility = (position == 0) ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible;
            }
            if (rightArrow != null)
            {
                rightArrow.Visibility = (position == Count - 1) ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible;
            }

            var obj = formsControl.CarouselItems.ElementAt(position);

            if (obj == null)
            {
                throw new Exception($"Element at position {position} is null");
            }

            // Example: 5 questions with 2 answered give unanswered 3 and answered 2, so the
            // counter fills [from] with 2 and [to] with 5.
            int unanswered = obj.Questions.Count(question => !question.Answered);
            int answered = obj.Questions.Count - unanswered;


            if (pagerFrame != null)
            {
                pagerFrame.Text = obj?.CategoryName ?? "Error";
            }


            if (pageCounter != null)
            {
                //USAR LAS TRADUCIONES
                pageCounter.Text = TranslationManager.Translate(TranslationManager.KeyTextOneOfQuestions).Replace("[from]", $"{answered}").Replace("[to]", $"{obj.Questions.Count}");

                // Under the unanswered filter the counter hides when none or all are answered;
                // with the full list, only when none are.
                if (QuestionSegmentControlSelection == 0) {
                    pageCounter.Visibility = unanswered == 0 || answered == 0 ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible;
                } else {
                    pageCounter.Visibility = answered == 0 ? Android.Views.ViewStates.Invisible : Android.Views.ViewStates.Visible;
                }

                //CON ESTO CONSEGUIMOS LA ANIMACION DEL PAGE COUNTER QUITANDOLO CUANDO ESTA INVISIBLE Y PONIENDOLO CUANDO ES VISIBLE AJUSTANDO EL RESTO DE ELEMENTOS AL NUEVO TAMAÑO
                var layoutParams = new LinearLayout.LayoutParams(
                        LinearLayout.LayoutParams.MatchParent,
                        (pageCounter.Visibility.ToString() == "Invisible") ? 0 : LinearLayout.LayoutParams.WrapContent);

                // Margins are 4.4% of the dp height used as pixels: at 640 dp, (int)28.16 gives 28
                // above and below. A hidden counter gets zero height and margins.
                layoutParams.SetMargins(0, (int)((pageCounter.Visibility.ToString() == "Invisible") ? 0 : App.ScreenHeight * 0.044), 0, (int)((pageCounter.Visibility.ToString() == "Invisible") ? 0 : App.ScreenHeight * 0.044));
                pageCounter.LayoutParameters = layoutParams;

                var questions = view.FindViewById<ListView>(Resource.Id.questionsList);
                var questionsDone = view.FindViewById<LinearLayout>(Resource.Id.questionsDone);

                //SI LA LISTA ESTA FILTRADA POR NO HECHAS Y NO TIENE PREGUNTAS
                if (unanswered == 0 && QuestionSegmentControlSelection == 0)
                {
                    if (questions != null)
                    {
                        questions.Visibility = ViewStates.Gone;
                    }
                    if (questionsDone != null)
                    {
                        questionsDone.Visibility = ViewStates.Visible;

                        var textNextCheckList = questionsDone.FindViewById<TextView>(Resource.Id.textNextCheckList);
                        var textNextCheckListButton = questionsDone.FindViewById<TextView>(Resource.Id.textNextCheckListButton);

                        if (textNextCheckList != null)
                        {
                            textNextCheckList.SetTextColor(JalralioColors.SegmentedControlQuestions.ToAndroid());
                            textNextCheckList.Text = TranslationManager.Translate(TranslationManager.KeyTextCongratulations);
                        }
                        if (textNextCheckListButton != null)
                        {
                            textNextCheckListButton.SetTextColor(JalralioColors.SegmentedControlQuestions.ToAndroid());
                            textNextCheckListButton.Text = TranslationManager.Translate(TranslationManager.KeyTextCompleteListQuestions);
                        }
                    }
                }
                else
                {
                    if (questions != null)
                    {
                        questions.Visibility = ViewStates.Visible;
                        if (questionsDone != null)
                        {
                            questionsDone.Visibility = ViewStates.Gone;
                        }

                        // The page counter is passed in, so toggling a row updates this page's
                        // counter directly.
                        tableSource = new QuestionCellAdapter(context, obj.Questions, QuestionSegmentControlSelection, pageCounter);
                        // One fresh Answer per page; every row on the page reuses and overwrites
                        // it before saving.
                        tableSource.SetAnswerObject(new Jalralio.Azure.Api.Answer());
                        questions.Adapter = tableSource;
                    }
                }
            }

            if (carouselItem != null)
            {
                carouselItem.SetOnTouchListener(this);
            }

            // The container arrives as a plain View, so it is cast to add the page; the same view
            // is returned as the key.
            var pager = container.JavaCast<ViewPager>();
            pager.AddView(view);

            return view;
        }

        public override float GetPageWidth(int position)
        {
            // Example: a 1080 px wide screen gives (1080 - 40) / 1080 ≈ 0.963 of the pager width;
            // position is ignored.
            double screenWidthPixels = Forms.Context.Resources.DisplayMetrics.WidthPixels;
            double cardWidthPixels = screenWidthPixels - 40;
            float pageWidth = Convert.ToSingle(cardWidthPixels / screenWidthPixels);

            return pageWidth;
        }

        public override void DestroyItem(View container, int position, Java.Lang.Object view)
        {
            var pager = container.JavaCast<ViewPager>();
            pager.RemoveView(view as View);
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        /// <summary>
        /// Returning true consumes touches on the card frame, where this listener is attached.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            return true;
        }

        public void OnPageSelected(int position)
        {
            // Reports the visible card back to the Forms control.
            formsControl.CarouselIndex = position;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Drops the control reference so the disposed adapter no longer holds the Forms
            // element.
            formsControl = null;
        }
    }
}
