/*
 * Generic popup view model that adds a bindable positive-button label, defaulting to the
 * upper-cased localized save text, and a SaveAsync that returns a T.
 */
using System;
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;

namespace EvteVan
{
    public class BaseDialogViewModel<T> : BasePopupViewModel
    {
        private string positiveButtonText = AppResources.ActionSave.ToUpper();

        public string PositiveButtonText
        {
            get => positiveButtonText;
            set => RaiseAndUpdate(ref positiveButtonText, value);
        }

        public virtual Task<T> SaveAsync()
        {
            return Task.FromResult(default(T));
        }
    }
}
