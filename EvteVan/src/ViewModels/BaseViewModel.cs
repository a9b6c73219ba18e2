using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalralio.Common;
using Jalralio.Common.Models;
using Xamarin.Forms;

namespace EvteVan.ViewModels
{
    /// <summary>
    /// Base of every view model: change notification, the busy flag, the shared plan, dialogs and
    /// navigation, and the offline-sync icon shown in TitleOffline.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        private bool isBusy;
        private string iconOffline = "offline_ok.png";

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsBusy
        {
            get => isBusy;
            set => RaiseAndUpdate(ref isBusy, value);
        }

        /// <summary>
        /// Image source of the sync icon. BusinessPlanService switches it to "FailSync.png" when
        /// sections are still waiting for upload after a sync, and SyncOffline switches it back.
        /// </summary>
        public string IconOffline
        {
            get => iconOffline;
            set => RaiseAndUpdate(ref iconOffline, value);
        }

        /// <summary>
        /// The plan held by BusinessPlanService, read fresh each time, so it is null until a sync
        /// or sign-in has loaded one.
        /// </summary>
        public BusinessPlan BusinessPlan => BusinessPlanService.Instance.BusinessPlan;

        public IDialogs Dialogs => ServiceContainer.Resolve<IDialogs>();

        /// <summary>
        /// The navigation the current screen lives in: the detail page's once signed in, the
        /// sign-in flow's navigation page before that.
        /// </summary>
        public INavigation Navigation
        {
            get
            {
                var mainPage = Application.Current.MainPage;
                return mainPage is MasterDetailPage master ? master.Detail.Navigation : mainPage.Navigation;
            }
        }

        public virtual Task InitAsync() => Task.CompletedTask;

        /// <summary>
        /// Uploads the sections queued in SecureStorageService. The callers check
        /// SectionsToUpload afterwards and tell the user how it went.
        /// </summary>
        public async Task SyncOffline()
        {
            await BusinessPlanService.Instance.SyncBusinessPlan();

            if (string.IsNullOrEmpty(SecureStorageService.Instance.SectionsToUpload))
            {
                IconOffline = "offline_ok.png";
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged, only when it differs from the current one.
        /// </summary>
        protected void RaiseAndUpdate<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }

            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
