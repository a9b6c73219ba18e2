/*
 * Saves one business-plan section for a student by casting the untyped payload to the type that
 * section expects and writing it through ActivitiesUpdater or a JSON PUT. Most list sections share
 * one merge pattern: load the full stored list, copy values from the submitted item with the same
 * code onto each stored item, reset stored items that were not submitted to defaults, then send
 * the whole stored list back. A payload of the wrong type gives false, or null for the analysis
 * variant, instead of throwing. Only JsonException is caught and turned into a failure result, so
 * other exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Jalralio.Common;
using Jalralio.Common.enums;
using Jalralio.Common.Models;
using Newtonsoft.Json;

namespace Jalralio.Azure.Api.BusinessPlanOperations
{
	internal static class Updater
	{
		/// <summary>
		/// Sections with no case here fall out of the switch and return true without saving
		/// anything. In the CustomerAnalysis, Team and KeyActivities branches some updater results
		/// are not checked, so true there reflects only the calls whose result is returned.
		/// </summary>
		internal static async Task<bool> UpdateSection<T>(int studentId, T companyInfo, BpSection section)
		{
			try
			{
				switch (section)
				{
					case BpSection.ActivityInfo:
						// The as-cast gives null when the payload is not of the type the section
						// expects, so a mismatched section and payload returns false rather than
						// throwing InvalidCastException.
						Activity activity = companyInfo as Activity;
						if (activity != null)
							return await UpdateActivity(activity);
						return false;
					case BpSection.CompanyInfo:
					{
						CompanyInfo info = companyInfo as CompanyInfo;
						if (info != null)
							return await ActivitiesUpdater.UpdateCompanyInfo(info);
						return false;
					}
					case BpSection.PersonalValues:
					case BpSection.CompanyValues:
					{
						// Personal and company values use one stored list, loaded by
						// GetPersonalValues and saved by UpdatePersonalValues, so a save for
						// either section rewrites both ranks of every value.
						List<Values> selectedValues = companyInfo as List<Values>;
						if (selectedValues == null)
							return false;
						List<Values> values = await ActivitiesLoader.GetPersonalValues(studentId, true);
						foreach (Values v in values)
						{
							Values selected = selectedValues.Find(sValue => sValue.ValueCode.Equals(v.ValueCode));
							// A stored value whose code is missing from the submission gets -100
							// for both ranks. For example, codes A, B and C stored with only A
							// submitted leave B and C at -100.
							v.PersonalRank = selected?.PersonalRank ?? -100d;
							v.CompanyRank = selected?.CompanyRank ?? -100d;
							// Both saves send the whole list the app holds, so each rewrites the flag
							// from the value sent, and the last to land keeps the user's choice.
							v.SelectedAsCompanyValue = selected?.SelectedAsCompanyValue ?? false;
						}
						return await ActivitiesUpdater.UpdatePersonalValues(values);
					}
					case BpSection.Vision:
					{
						Vision vision = companyInfo as Vision;
						if (vision == null)
							return false;
						return await ActivitiesUpdater.UpdateVision(vision);
					}
					case BpSection.Mission:
					{
						Mission mission = companyInfo as Mission;
						if (mission == null)
							return false;
						return await ActivitiesUpdater.UpdateMission(mission);
					}
					case BpSection.PersonalCosts:
					case BpSection.CompanyCosts:
					{
						List<Cost> selectedCosts = companyInfo as List<Cost>;
						if (selectedCosts == null)
							return false;
						// The section only chooses which stored list is loaded; both cost sections
						// share the merge loop and UpdateCosts.
						List<Cost> costs = section == BpSection.CompanyCosts
							? await ActivitiesLoader.GetCompanyCosts(studentId, true)
							: await ActivitiesLoader.GetPersonalCosts(studentId, true);
						foreach (Cost currentCost in costs)
						{
							// If the submission repeats a code, Find takes the first match.
							// Submitted costs whose code is not in the stored list are dropped,
							// because only stored items are sent back.
							Cost selected = selectedCosts.Find(c => c.Code == currentCost.Code);
							currentCost.Amount = selected?.Amount ?? 0d;
							currentCost.Frequency = selected?.Frequency ?? 0;
							// Selection comes from the item being present in the submission, not
							// from a flag in the payload, so a submitted cost with Amount 0 is
							// still marked as incurred.
							currentCost.SelectedAsIncurredCost = selected != null;
						}
						return await ActivitiesUpdater.UpdateCosts(costs);
					}
					case BpSection.PersonalIncomes:
					{
						List<Income> selectedIncomes = companyInfo as List<Income>;
						if (selectedIncomes == null)
							return false;
						// Incomes have only a personal list, and they follow the same merge by
						// code as costs.
						List<Income> incomes = await ActivitiesLoader.GetPersonalIncomes(studentId, true);
						foreach (Income currentIncome in incomes)
						{
							Income selected = selectedIncomes.Find(c => c.Code == currentIncome.Code);
							currentIncome.Amount = selected?.Amount ?? 0d;
							currentIncome.Frequency = selected?.Frequency ?? 0;
							currentIncome.SelectedAsSourceIncome = selected != null;
						}
						return await ActivitiesUpdater.UpdatePersonalIncomes(incomes);
					}
					case BpSection.PersonalAssets:
					case BpSection.CompanyAssets:
					{
						List<Asset> selectedAssets = companyInfo as List<Asset>;
						if (selectedAssets == null)
							return false;
						// As with costs, the section chooses the stored list, and unmatched assets
						// get Amount 0 and are unselected.
						List<Asset> assets = section == BpSection.CompanyAssets
							? await ActivitiesLoader.GetCompanyAssets(studentId, true)
							: await ActivitiesLoader.GetPersonalAssets(studentId, true);
						foreach (Asset currentAsset in assets)
						{
							Asset selected = selectedAssets.Find(c => c.Code == currentAsset.Code);
							currentAsset.Amount = selected?.Amount ?? 0d;
							currentAsset.SelectedAsAsset = selected != null;
						}
						return await ActivitiesUpdater.UpdateAssets(assets);
					}
					case BpSection.PersonalDebts:
					case BpSection.CompanyDebts:
					{
						List<Debt> selectedDebts = companyInfo as List<Debt>;
						if (selectedDebts == null)
							return false;
						// Debts merge the same way: an unmatched stored debt gets Amount 0 and
						// SelectedAsDebt false.
						List<Debt> debts = section == BpSection.CompanyDebts
							? await ActivitiesLoader.GetCompanyDebts(studentId, true)
							: await ActivitiesLoader.GetPersonalDebts(studentId, true);
						foreach (Debt currentDebt in debts)
						{
							Debt selected = selectedDebts.Find(c => c.Code == currentDebt.Code);
							currentDebt.Amount = selected?.Amount ?? 0d;
							currentDebt.SelectedAsDebt = selected != null;
						}
						return await ActivitiesUpdater.UpdateDebts(debts);
					}
					case BpSection.MarketAnalysis:
					{
						Industry industry = companyInfo as Industry;
						if (industry == null)
							return false;
						return await ActivitiesUpdater.UpdateMarketAnalysis(industry);
					}
					case BpSection.CustomerAnalysis:
					{
						CustomerAnalysis customerAnalysis = companyInfo as CustomerAnalysis;
						if (customerAnalysis == null)
							return false;
						// The analysis record is saved first. If that save fails, none of the
						// child lists below are touched. The child lists are loaded by the
						// analysis Id, not by studentId.
						if (!await ActivitiesUpdater.UpdateCustomerAnalysis(customerAnalysis))
							return false;

						List<CustomerEducation> educations = await ActivitiesLoader.GetCustomerEducation(customerAnalysis.Id, true);
						foreach (CustomerEducation currentEducation in educations)
						{
							// Educations, Interests, Occupations, BuyingFactors and
							// SampleCustomers must be non-null here. A null list throws
							// NullReferenceException, which is not caught.
							CustomerEducation selected = customerAnalysis.Educations.Find(e => e.Code == currentEducation.Code);
							currentEducation.SelectedAsCustomerEducation = selected != null;
						}
						await ActivitiesUpdater.UpdateCustomerEducations(educations);

						List<CustomerInterest> interests = await ActivitiesLoader.GetCustomerInterests(customerAnalysis.Id, true);
						foreach (CustomerInterest currentInterest in interests)
						{
							CustomerInterest selected = customerAnalysis.Interests.Find(e => e.Code == currentInterest.Code);
							currentInterest.SelectedAsCustomerInterest = selected != null;
						}
						await ActivitiesUpdater.UpdateCustomerInterests(interests);

						List<CustomerOccupation> occupations = await ActivitiesLoader.GetCustomerOccupations(customerAnalysis.Id, true);
						foreach (CustomerOccupation currentOccupation in occupations)
						{
							CustomerOccupation selected = customerAnalysis.Occupations.Find(e => e.Code == currentOccupation.Code);
							currentOccupation.SelectedAsCustomerOccupation = selected != null;
						}
						await ActivitiesUpdater.UpdateCustomerOccupations(occupations);

						List<CustomerPreference> priorities = await ActivitiesLoader.GetCustomerPreferences(customerAnalysis.Id, true);
						foreach (CustomerPreference currentPriority in priorities)
						{
							CustomerPreference selected = customerAnalysis.BuyingFactors.Find(e => e.ValueCode == currentPriority.ValueCode);
							// Buying factors are matched on ValueCode. A stored preference with no
							// submitted match gets rank -100.
							currentPriority.Rank = selected?.Rank ?? -100d;
						}
						await ActivitiesUpdater.UpdateCustomerPriorities(priorities);

						int index = 0;
						// Sample customers are matched by position, not code: submitted sample i
						// overwrites stored profile i. With 3 stored and 5 submitted, the last 2
						// are ignored. With 5 stored and 3 submitted, profiles 4 and 5 keep their
						// old data. A null stored list ends with true after the child lists are
						// saved.
						List<CustomerProfile> profiles = await ActivitiesLoader.GetSampleCustomers(studentId);
						if (profiles == null)
							return true;
						foreach (CustomerProfile sample in customerAnalysis.SampleCustomers)
						{
							CustomerProfile profile = index < profiles.Count ? profiles[index] : null;
							if (profile != null)
							{
								profile.Age = sample.Age;
								profile.Name = sample.Name;
								profile.Income = sample.Income;
								profile.EducationCode = sample.EducationCode;
								profile.IncomeFrequency = sample.IncomeFrequency;
								profile.InterestCode = sample.InterestCode;
								profile.LocationCode = sample.LocationCode;
								profile.ProfessionCode = sample.ProfessionCode;
							}
							index++;
						}
						await ActivitiesUpdater.UpdateSampleCustomers(profiles);
						return true;
					}
					case BpSection.CompetitiveAnalysis:
					case BpSection.CompetitorsAttributes:
					{
						CompetitiveAnalysis competitiveAnalysis = companyInfo as CompetitiveAnalysis;
						if (competitiveAnalysis == null)
							return false;
						// Both sections take the same payload type but write through different
						// updater calls.
						return section == BpSection.CompetitiveAnalysis
							? await ActivitiesUpdater.UpdateCompetitiveAnalysis(competitiveAnalysis)
							: await ActivitiesUpdater.UpdateCompetitorsAttributes(competitiveAnalysis);
					}
					case BpSection.Products:
					case BpSection.SalesAndSpendForecastProducts:
					{
						// Product lists are passed through as submitted, with no merge against
						// stored rows.
						List<Product> products = companyInfo as List<Product>;
						if (products == null)
							return false;
						return await ActivitiesUpdater.UpdateProducts(studentId, products);
					}
					case BpSection.ValuePropositions:
					{
						List<ValueProposition> selectedPropositions = companyInfo as List<ValueProposition>;
						if (selectedPropositions == null)
							return false;
						List<ValueProposition> propositions = await ActivitiesLoader.GetValuePropositions(studentId, true);
						foreach (ValueProposition v in propositions)
						{
							ValueProposition selected = selectedPropositions.Find(sValue => sValue.Code.Equals(v.Code));
							// Propositions missing from the submission get rank -100, matched on
							// Code.
							v.Rank = selected?.Rank ?? -100;
						}
						return await ActivitiesUpdater.UpdateValuePropositions(propositions);
					}
					case BpSection.RaiseAwareness:
					case BpSection.Educate:
					case BpSection.StayInTouch:
					{
						List<MarketingChannel> selectedChannels = companyInfo as List<MarketingChannel>;
						if (selectedChannels == null)
							return false;
						// The three marketing sections share one stored channel list, and all four
						// selection flags are copied from the submission. A save for one section
						// must therefore carry the other sections' flags, or they are cleared. For
						// example, a channel submitted for Educate with SelectedAsDistribution
						// false loses its distribution selection.
						List<MarketingChannel> channels = await ActivitiesLoader.GetMarketingChannels(studentId, true);
						foreach (MarketingChannel channel in channels)
						{
							MarketingChannel selected = selectedChannels.Find(c => c.ValueCode.Equals(channel.ValueCode));
							// Channels not submitted get OrderList -100 and all four flags false.
							channel.OrderList = selected?.OrderList ?? -100;
							channel.SelectedAsRaiseAwareness = selected?.SelectedAsRaiseAwareness ?? false;
							channel.SelectedAsEducate = selected?.SelectedAsEducate ?? false;
							channel.SelectedAsStayInTouch = selected?.SelectedAsStayInTouch ?? false;
							channel.SelectedAsDistribution = selected?.SelectedAsDistribution ?? false;
						}
						return await ActivitiesUpdater.UpdateMarketingChannels(channels);
					}
					case BpSection.Team:
					{
						List<Employee> employees = companyInfo as List<Employee>;
						if (employees == null)
							return false;
						// A submitted employee whose Id is not stored takes the Id of a free
						// stored slot. A free slot has a null Name, is not already claimed by a
						// submitted Id, and has not been handed out earlier in this loop;
						// employeesEndIds tracks the Ids handed out. For example, stored Ids 1, 2,
						// 3 with slot 3 unnamed and submitted Ids 1 and 0 turn the 0 into 3.
						List<EmployeeEducation> educations = new List<EmployeeEducation>();
						List<Employee> team = new List<Employee>();
						List<Employee> allEmployees = await JalralioBusinessPlan.GetAllEmployees(studentId);
						List<int> employeesIds = employees.Select(e => e.Id).ToList();
						List<int> allEmployeesIds = allEmployees.Select(e => e.Id).ToList();
						List<int> employeesEndIds = new List<int>();
						foreach (Employee employee in employees)
						{
							Employee freeEmployee = allEmployees.FirstOrDefault(e => e.Name == null && !employeesIds.Contains(e.Id) && !employeesEndIds.Contains(e.Id));
							if (!allEmployeesIds.Contains(employee.Id))
							{
								// Returning false here happens before any save. However, employees
								// earlier in the loop already carry their reassigned Ids in the
								// caller's objects.
								if (freeEmployee == null)
									return false;
								employee.Id = freeEmployee.Id;
								employeesEndIds.Add(employee.Id);
							}
							// Each employee's education rows are loaded, and only the row whose
							// EducationCode equals the employee's EducationLevel is marked
							// Selected.
							List<EmployeeEducation> employeeEducations = await ActivitiesLoader.GetEmployeeEducation(employee);
							foreach (EmployeeEducation education in employeeEducations)
								education.Selected = education.EducationCode == employee.EducationLevel;
							educations.AddRange(employeeEducations);
							team.Add(employee);
						}
						// Educations are saved before the team, and that save's result is not
						// checked. Stored employees absent from the submission are not sent, so
						// they are left as stored.
						await ActivitiesUpdater.UpdateEmployeesEducation(educations);
						return await ActivitiesUpdater.UpdateTeam(team);
					}
					case BpSection.KeyPartnerships:
					{
						List<KeyPartnership> partnerships = companyInfo as List<KeyPartnership>;
						if (partnerships == null)
							return false;
						// Partnerships are sent as submitted, along with studentId.
						return await ActivitiesUpdater.UpdatePartnerships(studentId, partnerships);
					}
					case BpSection.KeyActivities:
					case BpSection.EmployeesResponsibilities:
					{
						List<KeyActivity> selectedActivities = companyInfo as List<KeyActivity>;
						if (selectedActivities == null)
							return false;
						// Key activities are matched by position: stored activity i takes the name
						// and development flag of submitted item i. Its responsibility rows are
						// found by ResponsibilityId equal to the activity Id. For example, 5
						// stored and 2 submitted leave activities 3 to 5 unselected with empty
						// names.
						List<KeyActivity> keyActivities = await ActivitiesLoader.GetKeyActivities(studentId, true);
						List<EmployeeResponsibility> responsibilities = await ActivitiesLoader.GetEmployeesResponsibilities(studentId, true);
						int index = 0;
						foreach (KeyActivity keyActivity in keyActivities)
						{
							// Only the responsibility row whose EmployeeId matches the submitted
							// item is selected; the others for that activity are cleared.
							List<EmployeeResponsibility> activityResponsibilities = responsibilities.FindAll(e => e.ResponsibilityId == keyActivity.Id);
							if (index < selectedActivities.Count)
							{
								keyActivity.Selected = true;
								keyActivity.Name = selectedActivities[index].Name;
								keyActivity.IsDevelopmentArea = selectedActivities[index].IsDevelopmentArea;
								foreach (EmployeeResponsibility responsibility in activityResponsibilities)
									responsibility.SelectedAsResponsibility = responsibility.EmployeeId == selectedActivities[index].EmployeeId;
							}
							else
							{
								keyActivity.Selected = false;
								keyActivity.Name = string.Empty;
								keyActivity.IsDevelopmentArea = false;
								foreach (EmployeeResponsibility responsibility in activityResponsibilities)
									responsibility.SelectedAsResponsibility = false;
							}
							index++;
						}
						// Neither save result is checked, so this branch returns true whenever no
						// exception occurs.
						await ActivitiesUpdater.UpdateKeyActivities(keyActivities);
						await ActivitiesUpdater.UpdateEmployeesActivities(responsibilities);
						return true;
					}
				}
			}
			catch(JsonException)
			{ return false; }
			// Reached only for sections that have no case in the switch.
			return true;
		}

		/// <summary>
		/// Handles only ActivityInfo and returns the raw HTTP response. It returns null for any
		/// other section, a payload that is not an Activity, or a JsonException, so callers must
		/// check for null.
		/// </summary>
		internal static async Task<HttpResponseMessage> UpdateSectionAnalysis<T>(int studentId, T companyInfo, BpSection section)
		{
			try
			{
				if (section == BpSection.ActivityInfo)
				{
					Activity activity = companyInfo as Activity;
					if (activity != null)
						return await  UpdateActivityAnalysis(activity);
					return null;
				}
			}
			catch (JsonException)
			{ return null; }

			return null;
		}

		/// <summary>
		/// Serializes the whole activity and PUTs it to a path built from its Id. For example, Id
		/// 42 becomes activities/42.json. The bool comes from Http.PutJsonAsync.
		/// </summary>
		internal static async Task<bool> UpdateActivity(Activity activity)
		{
			return await Http.PutJsonAsync(string.Format("activities/{0}.json", activity.Id), JsonConvert.SerializeObject(activity));
		}

		/// <summary>
		/// Uses the same path and body as UpdateActivity but goes through PutJsonAsyncAnalysis,
		/// which returns the response itself instead of a bool.
		/// </summary>
		private static async Task<HttpResponseMessage> UpdateActivityAnalysis(Activity activity)
		{
			return await Http.PutJsonAsyncAnalysis(string.Format("activities/{0}.json", activity.Id), JsonConvert.SerializeObject(activity));
		}
	}
}
