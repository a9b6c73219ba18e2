/*
 * Popup view model whose SaveAsync reports a saved flag and an error message; by default it
 * reports saved with an empty message.
 */
using System.Threading.Tasks;
using EvteVan.Helpers;
using EvteVan.Localization;

namespace EvteVan
{
    public class BasePopupViewModel : ViewModels.BaseViewModel
    {
        public virtual Task<(bool isSaved, string errorMessage)> SaveAsync()
        {
            return Task.FromResult((true, string.Empty));
        }
    }
}
