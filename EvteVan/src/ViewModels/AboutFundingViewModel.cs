/*
 * Swappable-content view model that titles a two-step funding description flow and passes student
 * connection profiles to and from JalralioAuth.
 */
using System.Threading.Tasks;
using Jalralio.Azure.Api;
using Jalralio.Common.Models;
using EvteVan.Localization;
using Xamarin.Forms;

namespace EvteVan.ViewModels
{
    public class AboutFundingViewModel : SwappableContentViewModel
    {
        string description;

        public string Description
        {
            get { return description; }
            set { RaiseAndUpdate (ref description, value); }
        }

        /// <summary>
        /// After the base loads the question, index 0 shows Description as the title and hides the
        /// back button. Index 1 shows the business description text and shows the back button. Any
        /// other index keeps what the base set.
        /// </summary>
        public override void LoadCurrentQuestion ()
        {
            base.LoadCurrentQuestion ();

            switch (CurrentIndex) {
            case 0:
                Title = Description;
                IsBackButtonEnabled = false;
                IsBackButtonVisible = false;
                break;
            case 1:
                Title = AppResources.ProfileEditBusinessDesc;
                IsBackButtonEnabled = true;
                IsBackButtonVisible = true;
                break;
            }
        }

        public async Task<ConnectionProfile> LoadStudentConnectionProfile (string targetType, string targetIid)
        {
            // Exceptions from the load are rethrown unchanged to the caller.
            try {
                return await JalralioAuth.LoadStudentConnectionProfile (targetType, targetIid);
            } catch {
                throw;
            }
        }

        public async Task<bool> SendStudentConnectionProfile (ConnectionProfile connectionProfile, string targetType, string targetIid)
        {
            // Any exception from the send is caught and reported as false, so false covers both a
            // refusal and a failure.
            try {
                return await JalralioAuth.SendStudentConnectionProfile (connectionProfile, targetType, targetIid);
            } catch {
            }
            return false;
        }
    }
}
