/*
 * Base for form field view models. It holds a validity flag and an error-message flag, each
 * raising change notification through RaiseAndUpdate, plus empty CommitField and RollBackField
 * hooks that subclasses override to snapshot and restore their value.
 */
using System.Runtime.CompilerServices;
using Jalralio.Common.Models;
using EvteVan.Models;
using Xamarin.Forms;
using EvteVan.Helpers;
using Jalralio.Azure.Api;

namespace EvteVan.ViewModels.Filters
{
    public class BaseFieldViewModel : BaseViewModel
    {
        private bool showErrorMessage;
        private bool isValid = true;

        public BaseFieldViewModel() { }

        public virtual void RollBackField() { }
        public virtual void CommitField() { }

        public bool IsValid
        {
            get { return isValid; }
            set { RaiseAndUpdate(ref isValid, value); }
        }

        public bool ShowErrorMessage
        {
            get { return showErrorMessage; }
            set { RaiseAndUpdate(ref showErrorMessage, value); }
        }

    }
}
