/*
 * The single-input dialog's view model. Title and input text start as empty strings and raise
 * change notifications.
 */
using System.Threading.Tasks;

namespace EvteVan
{
    public class SingleInputViewModel : BaseDialogViewModel<string>
    {
        private string title = string.Empty;
        private string inputText = string.Empty;
        public SingleInputViewModel()
        {
        }

        public string Title
        {
            get => title;
            set => this.RaiseAndUpdate(ref title, value);
        }

        public string InputText
        {
            get => inputText;
            set => this.RaiseAndUpdate(ref inputText, value);
        }

        /// <summary>
        /// Returns the input as it stands, already completed, with no checks, so empty input saves
        /// as an empty string.
        /// </summary>
        public override Task<string> SaveAsync()
        {
            return Task.FromResult(InputText);
        }
    }
}
