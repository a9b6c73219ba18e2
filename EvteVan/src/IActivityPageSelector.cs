/*
 * An internal contract that produces a Xamarin.Forms Page asynchronously.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
namespace EvteVan
{
	internal interface IActivityPageSelector{
		Task<Page> select();
	}

}
