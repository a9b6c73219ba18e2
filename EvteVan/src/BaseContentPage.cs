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

            // Each assignment rebinds the page and posts Init to the main thread, so it starts once
            // the page is built, without awaiting it. Loading can therefore finish after the page
            // has appeared.
            set
            {
                viewModel = value;
                BindingContext = viewModel;

                Device.BeginInvokeOnMainThread(async () => await Init());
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
