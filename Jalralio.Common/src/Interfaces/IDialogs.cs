/*
 * An awaitable alert whose cancel text may be left out, and a status bar colour set from red,
 * green and blue.
 */
using System.Threading.Tasks;

namespace Jalralio.Common
{
    public interface IDialogs
    {
        Task AlertAsync(string message, string title, string okText, string cancelText = null);

        void UpdateStatusBarColor(int red, int green, int blue);
    }
}
