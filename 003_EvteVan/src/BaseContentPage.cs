using System;
using System.Threading.Tasks;
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    public class BaseContentPage<T> : BasePage where T : BaseViewModel, new()
    {
        private T viewModel;

        public T ViewModel
        {
            get { return viewModel; }

            // Each assignment rebinds the page and starts Init on a thread-pool thread without
            // awaiting it. Loading can therefore finish after the page has appeared.
            set
            {
                viewModel = value;
                BindingContext = viewModel;

                Task.Run(async () => await Init());
            }
        }

		protected BaseContentPage()
        {
            ViewModel = new T();
        }

        public virtual async Task Init()
        {
            await this.ViewModel.InitAsync();
            OnPropertyChanged(nameof(Title));
        }
    }
}
