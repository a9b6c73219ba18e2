/*
 * A dialog page for entering one line of text, whose result is the string typed. Create builds it
 * around a new SingleInputLayout and puts the title, starting text and button label on the view
 * model.
 */
using Xamarin.Forms;

namespace EvteVan
{
    public class SingleInputPopupPage : DialogPopupPage<SingleInputViewModel, string>
    {
        public SingleInputPopupPage(View view) : base(view)
        {
        }

        public static SingleInputPopupPage Create(string title, string text = null, string buttonText = null)
        {
            var page = new SingleInputPopupPage(new SingleInputLayout());
            page.ViewModel.Title = title;
            // A null argument leaves the view model's existing value in place, such as the empty
            // starting input text.
            if (text != null)
            {
                page.ViewModel.InputText = text;
            }
            if (buttonText != null)
            {
                page.ViewModel.PositiveButtonText = buttonText;
            }

            return page;
        }
    }
}
