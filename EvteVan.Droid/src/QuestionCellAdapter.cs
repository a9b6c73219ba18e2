/*
 * Builds the question rows of one carousel page. Each row shows the question text, a checkbox with
 * a complete or to-do label, and an info icon that opens the description. Two lists are kept: the
 * page's full question list and the rows shown, which are its unanswered questions in Order when
 * the selection is 0, otherwise the full list itself. A toggle flips Answered through
 * SeletedAnswer, refreshes the counter, and saves through the answer object given to
 * SetAnswerObject, which must be called before rows are built.
 */
using Android.App;
using Android.Content.Res;
using Android.Support.V7.View.Menu;
using Android.Views;
using Android.Widget;
using Jalralio.Azure.Api;
using EvteVan.Helpers;
using EvteVan.Localization;
using FFImageLoading.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using static Android.Widget.CompoundButton;

namespace EvteVan.Droid
{
    public class QuestionCellAdapter : BaseAdapter<Question>
    {
        Activity context;
        List<Question> tableItemsFiltered;
        List<Question> tableItemsAll;
        Answer answerToSave;
        TextView pageCounter;

        public QuestionCellAdapter(Activity context, List<Question> items, int questionSegmentControlSelection, TextView pageFromTo)
        {
            this.context = context;
            tableItemsAll = items;
            // The filtered list is a snapshot, so questions answered later stay in it until the
            // page is rebuilt.
            tableItemsFiltered = questionSegmentControlSelection == 0 ? items.Where(question => !question.Answered).OrderBy(q => q.Order).ToList() : items;
            pageCounter = pageFromTo;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public void SetAnswerObject(Answer answer)
        {
            // Every row's listener receives this same instance, so it must be set before the
            // ListView asks for views.
            answerToSave = answer;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            //OPTIMIZACION CELDAS
            if (view == null && context.LayoutInflater != null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.QuestionCell, null);
            }

            if (view != null)
            {
                var pagerFrame = view.FindViewById<TextView>(Resource.Id.text);

                if (pagerFrame != null)
                {
                    pagerFrame.Text = tableItemsFiltered[position].QuestionName;
                }

                var checkb = view.FindViewById<CheckBox>(Resource.Id.checkBox);
                var textCheckable = view.FindViewById<TextView>(Resource.Id.textCheckable);
                var questionInfo = view.FindViewById<ImageView>(Resource.Id.questionInfo);

                if (checkb != null)
                {
                    //OPTIMIZACION CELDAS
                    checkb.SetOnCheckedChangeListener(null);

                    // The old listener was already removed, so setting Checked on a recycled row
                    // fires no toggle and no save.
                    checkb.Checked = tableItemsFiltered[position].Answered;
                    checkb.SetTag(Resource.Id.checkBox, position);

                    if (textCheckable != null)
                    {
                        textCheckable.Text = checkb.Checked ? TranslationManager.Translate(TranslationManager.KeyTextComplete) : TranslationManager.Translate(TranslationManager.KeyTextToDo);
                        textCheckable.BackgroundTintList = ColorStateList.ValueOf(checkb.Checked ? JalralioColors.GreenButton.ToAndroid() : JalralioColors.YellowQuestions.ToAndroid());
                    }
                    
                    // Captures this bind's filtered position and question id; a recycled row gets
                    // a new listener each time.
                    checkb.SetOnCheckedChangeListener(new CheckedChangeListener(position, answerToSave, tableItemsFiltered[position].Id, textCheckable, (p)=>{
                        SeletedAnswer(p);
                    }));
                }

                if (questionInfo != null)
                {
                    //OPTIMIZACION CELDAS
                    questionInfo.SetOnClickListener(null);

                    questionInfo.SetTag(Resource.Id.questionInfo, position);
                    // Invisible rather than Gone when there is neither description nor title, so
                    // the row layout keeps its space.
                    questionInfo.Visibility = (!String.IsNullOrEmpty(tableItemsFiltered[position].Description) || !String.IsNullOrEmpty(tableItemsFiltered[position].DescriptionTitle)) ? ViewStates.Visible : ViewStates.Invisible;
                    questionInfo.SetOnClickListener(new ClickListener(context, tableItemsFiltered[position].DescriptionTitle, tableItemsFiltered[position].Description));
                }
            }
            return view;
        }

        public void SeletedAnswer(int position)
        {
            // Flips rather than sets the flag, so it relies on one call per real toggle; matching
            // questions in the full list get the same value.
            tableItemsFiltered[position].Answered = !tableItemsFiltered[position].Answered;
            tableItemsAll.Where(question => question.Id == tableItemsFiltered[position].Id).ToList().ForEach(val =>
            {
                val.Answered = tableItemsFiltered[position].Answered;
            });

            // The counter uses the full list whatever the filter. For example, 3 of 5 answered
            // fills [from] with 3 and [to] with 5, and the counter hides only when none are
            // answered.
            int unanswered = tableItemsAll.Count(question => !question.Answered);
            int answered = tableItemsAll.Count - unanswered;

            //REPOSICIONAR EL CONTADOR
            pageCounter.Text = TranslationManager.Translate(TranslationManager.KeyTextOneOfQuestions).Replace("[from]", $"{answered}").Replace("[to]", $"{tableItemsAll.Count}");
            pageCounter.Visibility = answered == 0 ? ViewStates.Invisible : ViewStates.Visible;

            //CON ESTO CONSEGUIMOS LA ANIMACION DEL PAGE COUNTER QUITANDOLO CUANDO ESTA INVISIBLE Y PONIENDOLO CUANDO ES VISIBLE AJUSTANDO EL RESTO DE ELEMENTOS AL NUEVO TAMAÑO
            var layoutParams = new LinearLayout.LayoutParams(
                    LinearLayout.LayoutParams.MatchParent,
                    (pageCounter.Visibility.ToString() == "Invisible") ? 0 : LinearLayout.LayoutParams.WrapContent);

            layoutParams.SetMargins(0, (int)((pageCounter.Visibility.ToString() == "Invisible") ? 0 : App.ScreenHeight * 0.044), 0, (int)((pageCounter.Visibility.ToString() == "Invisible") ? 0 : App.ScreenHeight * 0.044));
            pageCounter.LayoutParameters = layoutParams;
        }

        public override int Count
        {
            // Count and the indexer both use the filtered list, so every position refers to it.
            get { return tableItemsFiltered.Count; }
        }

        public override Question this[int position]
        {
            get { return tableItemsFiltered[position]; }
        }
    }
}
