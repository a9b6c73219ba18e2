/*
 * Creates a statement view model of type T, binds the page to it and adds the iOS close button; no
 * init method is called on the view model.
 */
using EvteVan.ViewModels;
using Xamarin.Forms;

namespace EvteVan
{
    public class BaseStatementPage<T> : ContentPage  where T : BaseStatementViewModel, new()
	{
		T viewModel;
		protected BaseStatementPage()
		{
			ViewModel = new T();
			BasePage.AddCancelButton(this);
		}

		public T ViewModel
		{
			get { return viewModel; }
			set
			{
				viewModel = value;
				BindingContext = viewModel;
			}
		}
	}


}
