/*
 * Filter view model that adds no members to BaseViewModel.
 */
using Xamarin.Forms;

namespace EvteVan.ViewModels
{
    public class BaseFilterViewModel : BaseViewModel
    {
        public BaseFilterViewModel()
        {
        }
    }
}
