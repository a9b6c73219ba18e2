using EvteVan.ViewModels;

namespace EvteVan
{
    /// <summary>
    /// View model of BaseFiltersPopupPage. The popup's work is done by its field: each
    /// BaseFieldLayout carries its own field view model (ViewModels/Filters), whose IsValid
    /// enables the save button, and the select fields load their options from
    /// JalralioOptionTypes themselves.
    /// </summary>
    public class BaseFiltersPopupViewModel : BaseViewModel
    {
    }
}
