/*
 * Common page base that times each visible period, reports it to AnalyticsService, and can add an
 * iOS close button. OnAppearing restarts the stopwatch, subscribes to connectivity changes and
 * logs the page start. OnDisappearing stops the stopwatch, unsubscribes and logs the elapsed
 * seconds, so the two overrides must stay paired.
 */
using Jalralio.Common;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using System;
using System.Diagnostics;
using Xamarin.Forms;

namespace EvteVan
{
	public class BasePage:ContentPage
    {
        public IDialogs Dialogs => ServiceContainer.Resolve<IDialogs>();

        readonly Stopwatch stopWatch = new Stopwatch();

        protected override void OnAppearing()
        {
            stopWatch.Reset();
            stopWatch.Start();
            
            var connected = CrossConnectivity.Current.IsConnected;
            CrossConnectivity.Current.ConnectivityChanged += OnConnectivityChange;

			AnalyticsService.LogStartPageView(GetType());
        }

		protected override void OnDisappearing()
        {
			stopWatch.Stop();

			// This undoes the += in OnAppearing. Without it, the shared CrossConnectivity.Current
			// would keep a reference to this page and gain another handler on each appearance.
			CrossConnectivity.Current.ConnectivityChanged -= OnConnectivityChange;

            
            AnalyticsService.LogEndPageView(GetType(), stopWatch.Elapsed.TotalSeconds);
            stopWatch.Reset();
        }

		void OnConnectivityChange(object sender, ConnectivityChangedEventArgs e)
		{
            var online = e.IsConnected;
        }

		public void AddCancelButtonPopModalAsync()
		{
			AddCancelButton(this);
		}

		public void AddCancelButton(Action action)
        {
			AddCancelButton(this, action);
        }

		/// <summary>
		/// Only iOS gets the button; on other platforms the method adds nothing. When no action is
		/// given, the button pops the page's modal stack without awaiting the returned task.
		/// </summary>
		public static void AddCancelButton(ContentPage page, Action action = null)
		{
			switch (Device.RuntimePlatform)
			{
				case "iOS":
                    if (action == null)
                    {
                        action = () =>
                        {
                            page.Navigation.PopModalAsync();
                        };
                    }

                    
                    page.ToolbarItems.Add(new ToolbarItem("X", null, action, ToolbarItemOrder.Default, 0) {
                        Priority = -1
                    });
                    break;
			}
		}
    }
}
