/*
 * Popup view model for sharing contact details with a funding view. SetParentViewModel fills
 * email, name and phone from a saved connection profile or from the signed-in student and sets
 * three tick boxes; SaveAsync then builds a new profile from those values and passes it to the
 * parent's SendStudentConnectionProfile. Each tick box is a pair of properties, a FontAwesome
 * glyph shown to the user and a ClassId string, and SaveAsync reads the ClassId rather than the
 * glyph, so the two must be kept in step. SetParentViewModel must run before SaveAsync, which uses
 * the parent it stores.
 */
using System;
using System.Runtime.CompilerServices;
using Jalralio.Common.Models;
using EvteVan.Models;
using EvteVan.Helpers;
using System.Threading.Tasks;
using Mixpanel;
using Jalralio.Azure.Api;


namespace EvteVan.ViewModels.Funding
{
    public class IncludeEmailViewModel : BasePopupViewModel
    {
        private string email = string.Empty;
        private string name = string.Empty;
        private string phone = string.Empty;
        /// <summary>
        /// Initial box states before SetParentViewModel runs: name and phone ticked, business plan
        /// unticked.
        /// </summary>
        private string check2 = FontAwesomeIcons.CheckMark;
        private string check3 = FontAwesomeIcons.CheckMark;
        private string check4 = FontAwesomeIcons.OpenBox;
        /// <summary>
        /// SaveAsync compares these ClassId values by exact text, so changing one here requires the
        /// same change there and in SetParentViewModel.
        /// </summary>
        private string check2ClassId = "Check2CheckMark";
        private string check3ClassId = "Check3CheckMark";
        private string check4ClassId = "Check4OpenBox";
        /// <summary>
        /// Label and edit visibility pairs for the three fields; each starts with the label shown
        /// and the editor hidden.
        /// </summary>
        private bool labelEmailIsVisible = true;
        private bool editEmailIsVisible = false;
        private bool labelNameIsVisible = true;
        private bool editNameIsVisible = false;
        private bool labelPhoneIsVisible = true;
        private bool editPhoneIsVisible = false;
        /// <summary>
        /// Receives the built profile in SaveAsync; it is null until SetParentViewModel is called.
        /// </summary>
        private AboutFundingViewModel parentViewModel;

        public string Email
        {
            get { return this.email; }
            set { this.RaiseAndUpdate(ref this.email, value); }
        }

        public string Name
        {
            get { return this.name; }
            set { this.RaiseAndUpdate(ref this.name, value); }
        }

        public string Phone
        {
            get { return this.phone; }
            set { this.RaiseAndUpdate(ref this.phone, value); }
        }

        public string Check2
        {
            get { return this.check2; }
            set { this.RaiseAndUpdate(ref this.check2, value); }
        }

        public string Check2ClassId
        {
            get { return this.check2ClassId; }
            set { this.RaiseAndUpdate(ref this.check2ClassId, value); }
        }

        public string Check3
        {
            get { return this.check3; }
            set { this.RaiseAndUpdate(ref this.check3, value); }
        }

        public string Check3ClassId
        {
            get { return this.check3ClassId; }
            set { this.RaiseAndUpdate(ref this.check3ClassId, value); }
        }

        public string Check4
        {
            get { return this.check4; }
            set { this.RaiseAndUpdate(ref this.check4, value); }
        }

        public string Check4ClassId
        {
            get { return this.check4ClassId; }
            set { this.RaiseAndUpdate(ref this.check4ClassId, value); }
        }

        public bool LabelEmailIsVisible
        {
            get { return this.labelEmailIsVisible; }
            set { this.RaiseAndUpdate(ref this.labelEmailIsVisible, value); }
        }

        public bool EditEmailIsVisible
        {
            get { return this.editEmailIsVisible; }
            set { this.RaiseAndUpdate(ref this.editEmailIsVisible, value); }
        }

        public bool LabelNameIsVisible
        {
            get { return this.labelNameIsVisible; }
            set { this.RaiseAndUpdate(ref this.labelNameIsVisible, value); }
        }

        public bool EditNameIsVisible
        {
            get { return this.editNameIsVisible; }
            set { this.RaiseAndUpdate(ref this.editNameIsVisible, value); }
        }

        public bool LabelPhoneIsVisible
        {
            get { return this.labelPhoneIsVisible; }
            set { this.RaiseAndUpdate(ref this.labelPhoneIsVisible, value); }
        }

        public bool EditPhoneIsVisible
        {
            get { return this.editPhoneIsVisible; }
            set { this.RaiseAndUpdate(ref this.editPhoneIsVisible, value); }
        }

        public void SetParentViewModel(AboutFundingViewModel vm, ConnectionProfile connectionProfile)
        {
            // Missing student values become empty strings, so the fallbacks below never contain
            // null.
            var sEmailFromConection = string.IsNullOrEmpty(App.ViewModel.AuthStudent.Email) ? "" : App.ViewModel.AuthStudent.Email;
            var sNameFromConection = string.IsNullOrEmpty(App.ViewModel.AuthStudent.FirstName) ? "" : App.ViewModel.AuthStudent.FirstName;
            var sLastNameFromConection = string.IsNullOrEmpty(App.ViewModel.AuthStudent.LastName) ? "" : App.ViewModel.AuthStudent.LastName;

            this.parentViewModel = vm;
            // Each profile field is used only when the profile exists and that field is non-empty;
            // otherwise email and name fall back to the student, and phone falls back to an empty
            // string.
            this.Email = connectionProfile != null && !string.IsNullOrEmpty(connectionProfile.Email) ? connectionProfile.Email : sEmailFromConection;
            // The fallback name joins first and last name with one space, so first name A and last
            // name B give "A B".
            this.Name = connectionProfile != null && !string.IsNullOrEmpty(connectionProfile.Name) ? connectionProfile.Name : sNameFromConection + " " + sLastNameFromConection;
            this.Phone = connectionProfile != null && !string.IsNullOrEmpty(connectionProfile.Phone) ? connectionProfile.Phone : "";

            // Name and phone are ticked when they hold text and, if a profile exists, its saved
            // SendName or SendPhone flag is set.
            var sendName = !string.IsNullOrEmpty(this.Name) && (connectionProfile == null || connectionProfile.SendName);
            var sendPhone = !string.IsNullOrEmpty(this.Phone) && (connectionProfile == null || connectionProfile.SendPhone);
            this.Check2 = (sendName ? FontAwesomeIcons.CheckMark : FontAwesomeIcons.OpenBox);
            this.Check2ClassId = (sendName ? "Check2CheckMark" : "Check2OpenBox");

            this.Check3 = (sendPhone ? FontAwesomeIcons.CheckMark : FontAwesomeIcons.OpenBox);
            this.Check3ClassId = (sendPhone ? "Check3CheckMark" : "Check3OpenBox");

            // The business-plan box comes only from its saved flag; with no profile it starts
            // unticked.
            this.Check4 = connectionProfile != null && connectionProfile.SendBp ? FontAwesomeIcons.CheckMark : FontAwesomeIcons.OpenBox;
            this.Check4ClassId = connectionProfile != null && connectionProfile.SendBp ? "Check4CheckMark" : "Check4OpenBox";
        }

        /// <summary>
        /// Returns false without sending when the trimmed email fails IsValidEmail or Name is
        /// empty; otherwise it returns whatever the parent's send call reports.
        /// </summary>
        public async Task<bool> SaveAsync()
        {
            // Only the validity check trims the email; the untrimmed Email is the value that gets
            // saved.
            if (Email.Trim().IsValidEmail() && !string.IsNullOrEmpty(Name))
            {
                // Each Send flag is true only when its ClassId is the CheckMark variant, so Check2
                // maps to SendName, Check3 to SendPhone and Check4 to SendBp.
                var connectionProfile = new ConnectionProfile
                {
                    Email = Email,
                    Name = Name,
                    Phone = Phone,
                    SendBp = Check4ClassId == "Check4CheckMark",
                    SendPhone = Check3ClassId == "Check3CheckMark",
                    SendName = Check2ClassId == "Check2CheckMark",
                };

                // The card type and id come from static CardViewModel calls made at save time.
                return await parentViewModel.SendStudentConnectionProfile(connectionProfile, CardViewModel.TypeCardInCard(), CardViewModel.IdTypeCardInCard());
            }

            return false;
        }
    }
}
