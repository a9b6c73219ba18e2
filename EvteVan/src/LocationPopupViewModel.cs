using System.Threading.Tasks;
using Jalralio.Azure.Api;

namespace EvteVan
{
    /// <summary>
    /// Behind LocationPopupPage: SaveAsync hands back the typed ZIP code, which the page stores in
    /// the local user settings, and UpdateZipCode stores it on the student's profile.
    /// </summary>
    public class LocationPopupViewModel : BaseDialogViewModel<string>
    {
        private string locationTitleText;
        private string locationDescriptionText;
        private string lookUpInputPlaceholder;
        private string lookUpButtonText;
        private string lookUpInputText;

        public LocationPopupViewModel()
        {
        }

        public string LocationTitleText
        {
            get => locationTitleText;
            set => RaiseAndUpdate(ref locationTitleText, value);
        }

        public string LocationDescriptionText
        {
            get => locationDescriptionText;
            set => RaiseAndUpdate(ref locationDescriptionText, value);
        }

        public string LookUpInputPlaceholder
        {
            get => lookUpInputPlaceholder;
            set => RaiseAndUpdate(ref lookUpInputPlaceholder, value);
        }

        public string LookUpButtonText
        {
            get => lookUpButtonText;
            set => RaiseAndUpdate(ref lookUpButtonText, value);
        }

        public string LookUpInputText
        {
            get => lookUpInputText;
            set
            {
                RaiseAndUpdate(ref lookUpInputText, value);
                OnPropertyChanged(nameof(LookUpInputTextEmpty));
            }
        }

        /// <summary>
        /// Bound to the save button's IsEnabled, so despite the name it is true when there is a
        /// code to save and false while the field is empty.
        /// </summary>
        public bool LookUpInputTextEmpty => !string.IsNullOrWhiteSpace(LookUpInputText);

        public override Task<string> SaveAsync()
        {
            return Task.FromResult(LookUpInputText?.Trim() ?? string.Empty);
        }

        /// <summary>
        /// An update prompt from the server is shown here rather than thrown, so the popup still
        /// closes.
        /// </summary>
        public async Task<bool> UpdateZipCode(int studentId, string zipCode)
        {
            try
            {
                return await JalralioAuth.UpdateZipCodeInStudent(studentId, zipCode?.Trim());
            }
            catch (UpdateException)
            {
                UpdateAlert.ShowAlert();
                return false;
            }
        }
    }
}
