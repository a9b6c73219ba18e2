/*
 * Business-plan API that the app calls by student id. Six of its methods forward straight to the
 * BatchLoader, Updater and Loader members of BusinessPlanOperations. SendBusinessPlan and
 * DeleteProfile instead build a url and call Http directly.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Jalralio.Common.Models;

namespace Jalralio.Azure.Api
{
	public static class JalralioBusinessPlan
	{
		public static async Task<BusinessPlan> GetBusinessPlan(int studentId, int companyId)
		{
			return await BusinessPlanOperations.BatchLoader.GetBusinessPlan(studentId, companyId);
		}

		public static async Task<bool> SendBusinessPlan(int studentId, string email)
		{
			try
			{
				// A null email is sent as an empty value. The rest is escaped, so student 7 with
				// "a b" requests "api/v2/business_plan/7.json?email=a%20b", and the auth token is
				// then joined with "&".
				return await Http.PutJsonAsync(string.Format("api/v2/business_plan/{0}.json?email={1}", studentId, Uri.EscapeDataString(email ?? String.Empty)), String.Empty);
			}
			catch(UpdateException uex)
			{
				// As with PutJsonAsync, UpdateException is the only failure passed on, and all
				// others give false.
				throw new UpdateException();
			}
			catch (Exception ex)
			{
				return false;
			}
		}

		public static async Task<bool> UpdateSection<T>(int studentId, T companyInfo, Common.enums.BpSection section)
		{
			return await BusinessPlanOperations.Updater.UpdateSection(studentId, companyInfo, section);
		}

		public static async Task<HttpResponseMessage> UpdateSectionAnalysis<T>(int studentId, T companyInfo, Common.enums.BpSection section)
		{
			return await BusinessPlanOperations.Updater.UpdateSectionAnalysis(studentId, companyInfo, section);
		}

		public static async Task<bool> UpdateActivity(Activity activity)
		{
			return await BusinessPlanOperations.Updater.UpdateActivity(activity);
		}

		public static async Task<List<Activity>> GetActivities(int studentId)
		{
			return await BusinessPlanOperations.Loader.GetActivities(studentId);
		}

		public static async Task<List<Employee>> GetAllEmployees(int studentId)
		{
			return await BusinessPlanOperations.Loader.GetAllEmployees(studentId);
		}

		public static async Task<bool> DeleteProfile(int studentId)
		{
			// Only the auth token is added, with no api version. There is no try block, so a
			// network exception reaches the caller rather than returning false.
			var url = Http.AppendAuthToken($"{Http.BaseUrl}students/{studentId}");
			var response = await Http.Instance.DeleteAsync(url);
			return response.IsSuccessStatusCode;
		}
    }
}
