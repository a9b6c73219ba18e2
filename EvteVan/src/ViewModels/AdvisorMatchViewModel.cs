/*
 * Backs a yes/no choice shown as two buttons, with one highlighted at a time. The flag starts
 * false, so No is first filled green with white text and Yes is transparent with green text. Each
 * command flips the flag only when that would change it, then refreshes all four colours.
 */
using System.Windows.Input;
using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan.ViewModels
{
    public class AdvisorMatchViewModel : BaseViewModel
    {
        bool areYouOneOfTheEntrepeneurs;

        public AdvisorMatchViewModel()
        {
            ToggleYesCommand = new Command(ToggleYes);
            ToggleNoCommand = new Command(ToggleNo);
        }

        public Color YesButtonBackgroundColor => areYouOneOfTheEntrepeneurs ? JalralioColors.GreenButton : Color.Transparent;

        public Color YesButtonTextColor => areYouOneOfTheEntrepeneurs ? Color.White : JalralioColors.GreenButton;

        public Color NoButtonBackgroundColor => areYouOneOfTheEntrepeneurs ? Color.Transparent : JalralioColors.GreenButton;

        public Color NoButtonTextColor => areYouOneOfTheEntrepeneurs ? JalralioColors.GreenButton : Color.White;

        public ICommand ToggleYesCommand { get; private set; }

        public ICommand ToggleNoCommand { get; private set; }

        void ToggleYes()
        {
            if (!areYouOneOfTheEntrepeneurs)
            {
                areYouOneOfTheEntrepeneurs = !areYouOneOfTheEntrepeneurs;
                RefreshButtons();
            }
        }

        void ToggleNo()
        {
            if (areYouOneOfTheEntrepeneurs)
            {
                areYouOneOfTheEntrepeneurs = !areYouOneOfTheEntrepeneurs;
                RefreshButtons();
            }
        }

        /// <summary>
        /// The colour properties are computed from the flag and have no backing fields, so each
        /// must be raised by name for bindings to read it again.
        /// </summary>
        void RefreshButtons()
        {
            OnPropertyChanged(nameof(YesButtonBackgroundColor));
            OnPropertyChanged(nameof(YesButtonTextColor));
            OnPropertyChanged(nameof(NoButtonBackgroundColor));
            OnPropertyChanged(nameof(NoButtonTextColor));
        }
    }
}
