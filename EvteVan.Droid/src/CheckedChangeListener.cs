/*
 * Handles one question row's checkbox toggle. It first reports the row position through the
 * callback, then restyles the status label as complete or to-do, and finally fills the shared
 * answer object with the new state and question version id and saves it asynchronously.
 */
using System;
using Android.Widget;
using Jalralio.Azure.Api;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms.Platform.Android;

namespace EvteVan.Droid
{
    public class CheckedChangeListener : Java.Lang.Object, CompoundButton.IOnCheckedChangeListener
    {
        Answer answerToSave;
        int questionVersionId;
        int position;
        TextView complete;
        public delegate void SeletedAnswer(int position);
        SeletedAnswer seletedAnswer;
        public CheckedChangeListener(int position, Answer answerToSave, int questionVersionId, TextView complete, SeletedAnswer seletedAnswer)
        {
            this.answerToSave = answerToSave;
            this.questionVersionId = questionVersionId;
            this.complete = complete;
            this.position = position;
            this.seletedAnswer = seletedAnswer;
        }


        public async void OnCheckedChanged(CompoundButton buttonView, bool isChecked)
        {
            // Runs before the restyle, so the adapter flips the question's Answered flag and
            // refreshes the page counter first.
            seletedAnswer(position);

            complete.Text = isChecked ? TranslationManager.Translate(TranslationManager.KeyTextComplete) : TranslationManager.Translate(TranslationManager.KeyTextToDo);
            complete.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(isChecked ? JalralioColors.GreenButton.ToAndroid() : JalralioColors.YellowQuestions.ToAndroid());

            // bool.ToString gives "True" or "False", so the saved name is "true" or "false".
            answerToSave.AnswerName = buttonView.Checked.ToString().ToLower();
            answerToSave.QuestionVersionId = questionVersionId;

            await JalralioQuestions.SaveQuestion(answerToSave);
        }
    }
}
