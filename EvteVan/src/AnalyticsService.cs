/*
 * Sends page-open and page-close events to App Center Analytics, named after the page type with
 * every "Page" substring removed. Both methods skip three named pages and any type whose name
 * contains "Card". A start event is sent only when a user profile id is known. A close event is
 * always sent, with the user id (possibly empty), a duration bucket and the saved flag.
 */
using System;
using System.Collections.Generic;
using Jalralio.Common.enums;
using EvteVan.ViewModels;
using Microsoft.AppCenter.Analytics;

namespace EvteVan
{
	public class AnalyticsService
	{
		public static void LogStartPageView(Type pageType)
		{
			var page = pageType.Name;
			if (page == "SignInPage" || page == "SignUpPasswordPage" || page == "BusinessPlanOverviewPage") // ignore
				return;
			if (page.Contains("Card")) // If the page is any of the cards we don't care about it
				return;

			if (page.Contains("Page"))
			{
				// Replace removes every occurrence, so "PersonalAssetsPage" becomes
				// "PersonalAssets".
				page = page.Replace("Page", "");
			}

			// Null when there is no view model or profile; the empty fallback then suppresses the
			// start event.
			var user = App.ViewModel?.UserProfile?.Id.ToString() ?? string.Empty;

			if (!string.IsNullOrWhiteSpace(user))
				Analytics.TrackEvent($"Start Page: {page}", new Dictionary<string, string>
				{
					{ "User", user }
				});
		}

		public static void LogEndPageView(Type pageType, double totalSecondsViewed, bool wasSaved = false)
		{
			var page = pageType.Name;
			if (string.IsNullOrWhiteSpace(page))
				return;

			if (page == "SignInPage" || page == "SignUpPasswordPage" || page == "BusinessPlanOverviewPage") // ignore
				return;
			if (page.Contains("Card")) // If the page is any of the cards we don't care about it
				return;

			if (page.Contains("Page"))
			{
				page = page.Replace("Page", "");
			}

			var user = App.ViewModel?.UserProfile?.Id.ToString() ?? string.Empty;

			var timeTest = string.Empty;
			// Bucket edges by example: 9.9 gives "<10s", 30 and 60 both give "30-60s", 300 gives
			// "1-5min", 300.5 gives "5+min".
			if (totalSecondsViewed < 10)
				timeTest = "<10s";
			else if (totalSecondsViewed < 30)
				timeTest = "10-30s";
			else if (totalSecondsViewed <= 60)
				timeTest = "30-60s";
			else if (totalSecondsViewed <= 300)
				timeTest = "1-5min";
			else
				timeTest = "5+min";

			Analytics.TrackEvent($"Close Page: {page}", new Dictionary<string, string>
			{
				{ "View Duration", timeTest },
				{ "Was saved", wasSaved.ToString() },
				{ "User", user }
			});
		}
	}
}
