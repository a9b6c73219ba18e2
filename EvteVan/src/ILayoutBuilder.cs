/*
 * A contract that builds a Xamarin.Forms View from a given BaseViewModel.
 */
using EvteVan.ViewModels;
using Xamarin.Forms;
namespace EvteVan
{
	public interface ILayoutBuilder {
		View build(BaseViewModel viewModel);
	}
}
