/*
 * Builds a new list of localized or code strings on every call, reading each entry from the
 * BaseResources and AppResources accessors, and converts between codes, list positions and labels.
 * Personal values come as parallel lists: codes from BaseResources and labels from AppResources at
 * matching indices, which FindLabelByCode pairs by position. Education levels and partner types go
 * through the LocalizationConstants key/value arrays, where a position selects a key and a key
 * selects its value. Experience labels are chosen by a switch on the YearsExperience enum. No
 * state is kept between calls, so a caller may change a returned list without affecting later
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Jalralio.Common.enums;
using Xamarin.Forms;

namespace EvteVan.Localization
{
	/// <summary>
	/// Holds only static members; nothing is stored on instances, and each member returns a newly
	/// built value.
	/// </summary>
	public class LocalizationLists : object
	{
		/// <summary>
		/// A named subclass of List&lt;string&gt; that adds no members; it lets each group be
		/// written as a collection initializer and lets the groups be returned as
		/// List&lt;Group&gt;.
		/// </summary>
		public class Group : List<string>
		{}
		
		// PERSONAL VALUES
		public static List<string> CodesPersonalValuesAll()
		{
			// Returns 45 codes, indices 0 through 44, in resource-number order.
			// LabelsPersonalValuesAll has the same 45 positions, and FindLabelByCode pairs the two
			// lists by index, so an entry added or removed here must change there too or every
			// later label shifts by one.
			List<string> codes = new List<string>();
			codes.Add (BaseResources.PersonalValueCodesAll0);
			codes.Add (BaseResources.PersonalValueCodesAll1);
			codes.Add (BaseResources.PersonalValueCodesAll2);
			codes.Add (BaseResources.PersonalValueCodesAll3);
			codes.Add (BaseResources.PersonalValueCodesAll4);
			codes.Add (BaseResources.PersonalValueCodesAll5);
			codes.Add (BaseResources.PersonalValueCodesAll6);
			codes.Add (BaseResources.PersonalValueCodesAll7);
			codes.Add (BaseResources.PersonalValueCodesAll8);
			codes.Add (BaseResources.PersonalValueCodesAll9);
			codes.Add (BaseResources.PersonalValueCodesAll10);
			codes.Add (BaseResources.PersonalValueCodesAll11);
			codes.Add (BaseResources.PersonalValueCodesAll12);
			codes.Add (BaseResources.PersonalValueCodesAll13);
			codes.Add (BaseResources.PersonalValueCodesAll14);
			codes.Add (BaseResources.PersonalValueCodesAll15);
			codes.Add (BaseResources.PersonalValueCodesAll16);
			codes.Add (BaseResources.PersonalValueCodesAll17);
			codes.Add (BaseResources.PersonalValueCodesAll18);
			codes.Add (BaseResources.PersonalValueCodesAll19);
			codes.Add (BaseResources.PersonalValueCodesAll20);
			codes.Add (BaseResources.PersonalValueCodesAll21);
			codes.Add (BaseResources.PersonalValueCodesAll22);
			codes.Add (BaseResources.PersonalValueCodesAll23);
			codes.Add (BaseResources.PersonalValueCodesAll24);
			codes.Add (BaseResources.PersonalValueCodesAll25);
			codes.Add (BaseResources.PersonalValueCodesAll26);
			codes.Add (BaseResources.PersonalValueCodesAll27);
			codes.Add (BaseResources.PersonalValueCodesAll28);
			codes.Add (BaseResources.PersonalValueCodesAll29);
			codes.Add (BaseResources.PersonalValueCodesAll30);
			codes.Add (BaseResources.PersonalValueCodesAll31);
			codes.Add (BaseResources.PersonalValueCodesAll32);
			codes.Add (BaseResources.PersonalValueCodesAll33);
			codes.Add (BaseResources.PersonalValueCodesAll34);
			codes.Add (BaseResources.PersonalValueCodesAll35);
			codes.Add (BaseResources.PersonalValueCodesAll36);
			codes.Add (BaseResources.PersonalValueCodesAll37);
			codes.Add (BaseResources.PersonalValueCodesAll38);
			codes.Add (BaseResources.PersonalValueCodesAll39);
			codes.Add (BaseResources.PersonalValueCodesAll40);
			codes.Add (BaseResources.PersonalValueCodesAll41);
			codes.Add (BaseResources.PersonalValueCodesAll42);
			codes.Add (BaseResources.PersonalValueCodesAll43);
			codes.Add (BaseResources.PersonalValueCodesAll44);
			return codes;
		}
		public static List<string> LabelsPersonalValuesAll()
		{
			// Index i here is the label FindLabelByCode returns for code i of
			// CodesPersonalValuesAll, so the two lists must keep the same length and order.
			List<string> labels = new List<string>();
			labels.Add (AppResources.PersonalValuesAll0);
			labels.Add (AppResources.PersonalValuesAll1);
			labels.Add (AppResources.PersonalValuesAll2);
			labels.Add (AppResources.PersonalValuesAll3);
			labels.Add (AppResources.PersonalValuesAll4);
			labels.Add (AppResources.PersonalValuesAll5);
			labels.Add (AppResources.PersonalValuesAll6);
			labels.Add (AppResources.PersonalValuesAll7);
			labels.Add (AppResources.PersonalValuesAll8);
			labels.Add (AppResources.PersonalValuesAll9);
			labels.Add (AppResources.PersonalValuesAll10);
			labels.Add (AppResources.PersonalValuesAll11);
			labels.Add (AppResources.PersonalValuesAll12);
			labels.Add (AppResources.PersonalValuesAll13);
			labels.Add (AppResources.PersonalValuesAll14);
			labels.Add (AppResources.PersonalValuesAll15);
			labels.Add (AppResources.PersonalValuesAll16);
			labels.Add (AppResources.PersonalValuesAll17);
			labels.Add (AppResources.PersonalValuesAll18);
			labels.Add (AppResources.PersonalValuesAll19);
			labels.Add (AppResources.PersonalValuesAll20);
			labels.Add (AppResources.PersonalValuesAll21);
			labels.Add (AppResources.PersonalValuesAll22);
			labels.Add (AppResources.PersonalValuesAll23);
			labels.Add (AppResources.PersonalValuesAll24);
			labels.Add (AppResources.PersonalValuesAll25);
			labels.Add (AppResources.PersonalValuesAll26);
			labels.Add (AppResources.PersonalValuesAll27);
			labels.Add (AppResources.PersonalValuesAll28);
			labels.Add (AppResources.PersonalValuesAll29);
			labels.Add (AppResources.PersonalValuesAll30);
			labels.Add (AppResources.PersonalValuesAll31);
			labels.Add (AppResources.PersonalValuesAll32);
			labels.Add (AppResources.PersonalValuesAll33);
			labels.Add (AppResources.PersonalValuesAll34);
			labels.Add (AppResources.PersonalValuesAll35);
			labels.Add (AppResources.PersonalValuesAll36);
			labels.Add (AppResources.PersonalValuesAll37);
			labels.Add (AppResources.PersonalValuesAll38);
			labels.Add (AppResources.PersonalValuesAll39);
			labels.Add (AppResources.PersonalValuesAll40);
			labels.Add (AppResources.PersonalValuesAll41);
			labels.Add (AppResources.PersonalValuesAll42);
			labels.Add (AppResources.PersonalValuesAll43);
			labels.Add (AppResources.PersonalValuesAll44);
			return labels;
		}

		public static List<string> CodesPersonalValuesCurrent()
		{
		    // A separate list of 24 codes read from their own resource entries. Nothing here ties
		    // them to positions in the 45-entry list, so FindLabelByCode finds a label for one of
		    // these only if the same string also appears in CodesPersonalValuesAll.
		    List<string> personalValues = new List<string>();
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent0);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent1);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent2);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent3);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent4);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent5);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent6);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent7);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent8);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent9);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent10);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent11);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent12);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent13);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent14);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent15);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent16);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent17);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent18);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent19);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent20);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent21);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent22);
		    personalValues.Add(BaseResources.PersonalValueCodesCurrent23);
		    return personalValues;
		}

		public static List<Group> PersonalValuesGroups ()
		{
		    // Seven groups in fixed order holding 19, 5, 4, 3, 3, 4 and 5 codes, 43 in all.
		    // PersonalValuesGroupsNames returns seven names whose resource numbers 0 to 6 match
		    // this order.
		    List<Group> personalValues = new List<Group>();

			personalValues.Add ( new Group() { 
				BaseResources.PersonalValueCodesGroup00,
				BaseResources.PersonalValueCodesGroup01,
				BaseResources.PersonalValueCodesGroup02,
				BaseResources.PersonalValueCodesGroup03, 
				BaseResources.PersonalValueCodesGroup04, 
				BaseResources.PersonalValueCodesGroup05,
				BaseResources.PersonalValueCodesGroup06,
				BaseResources.PersonalValueCodesGroup07,
				BaseResources.PersonalValueCodesGroup08,
				BaseResources.PersonalValueCodesGroup09,
				BaseResources.PersonalValueCodesGroup010, 
				BaseResources.PersonalValueCodesGroup011, 
				BaseResources.PersonalValueCodesGroup012, 
				BaseResources.PersonalValueCodesGroup013, 
				BaseResources.PersonalValueCodesGroup014,
				BaseResources.PersonalValueCodesGroup015, 
				BaseResources.PersonalValueCodesGroup016, 
				BaseResources.PersonalValueCodesGroup017, 
				BaseResources.PersonalValueCodesGroup018 } );

			personalValues.Add ( new Group() { 
				BaseResources.PersonalValueCodesGroup10,
				BaseResources.PersonalValueCodesGroup11,
				BaseResources.PersonalValueCodesGroup12,
				BaseResources.PersonalValueCodesGroup13,
				BaseResources.PersonalValueCodesGroup14} );

			personalValues.Add ( new Group() { 
				BaseResources.PersonalValueCodesGroup20,
				BaseResources.PersonalValueCodesGroup21,
				BaseResources.PersonalValueCodesGroup22,
				BaseResources.PersonalValueCodesGroup23} );

			personalValues.Add ( new Group() { 
				BaseResources.PersonalValueCodesGroup30,
				BaseResources.PersonalValueCodesGroup31,
				BaseResources.PersonalValueCodesGroup32} );

			personalValues.Add ( new Group() { 
				BaseResources.PersonalValueCodesGroup40,
				BaseResources.PersonalValueCodesGroup41, 
				BaseResources.PersonalValueCodesGroup42 , } );

			personalValues.Add ( new Group() { 
				BaseResources.PersonalValueCodesGroup50,
				BaseResources.PersonalValueCodesGroup51,
				BaseResources.PersonalValueCodesGroup52, 
				BaseResources.PersonalValueCodesGroup53 } );

			personalValues.Add ( new Group() { 
				BaseResources.PersonalValueCodesGroup60,
				BaseResources.PersonalValueCodesGroup61, 
				BaseResources.PersonalValueCodesGroup62, 
				BaseResources.PersonalValueCodesGroup63, 
				BaseResources.PersonalValueCodesGroup64, } );

			return personalValues;
		}
		public static List<string> PersonalValuesGroupsNames()
		{
			// Seven names, indices 0 through 6, in the same order as the groups built by
			// PersonalValuesGroups.
			List<string> groupNames = new List<string>();
			groupNames.Add (AppResources.PersonalValueCodesGroupName0);
			groupNames.Add (AppResources.PersonalValueCodesGroupName1);
			groupNames.Add (AppResources.PersonalValueCodesGroupName2);
			groupNames.Add (AppResources.PersonalValueCodesGroupName3);
			groupNames.Add (AppResources.PersonalValueCodesGroupName4);
			groupNames.Add (AppResources.PersonalValueCodesGroupName5);
			groupNames.Add (AppResources.PersonalValueCodesGroupName6);
			return groupNames;
		}
		/// <summary>
		/// Linear scan of two parallel lists. The first index where allCodes equals code gives the
		/// label at that index of allLabels, so a duplicate code resolves to its earliest position.
		/// Example: allCodes {"a","b"} and allLabels {"A","B"} with code "b" stops at i = 1 and
		/// returns "B".
		/// </summary>
		public static string FindLabelByCode(string code, List<string> allCodes, List<string> allLabels)
		{
			// The empty string is the not-found result, so a caller cannot tell a missing code
			// from a code whose label is empty.
			string label = "";
		    for (int i = 0; i < allCodes.Count; i++)
		    {
				// A null code never matches, because string.Equals(null) is false, and yields the
				// empty string. A null element in allCodes throws NullReferenceException, and
				// allLabels must have an entry at every matched index or its indexer throws
				// ArgumentOutOfRangeException.
				if(allCodes[i].Equals(code))
				{
					label = allLabels[i];

					break;
				}
		    }

			return label;
		}

		/// <summary>
		/// Builds a new nine-item list on every get, so edits to a returned list are not seen by
		/// later reads.
		/// </summary>
		public static List<string> EducationLevels
		{
			get { return new List<string> (){
					AppResources.TeamEmployeeEducationList0,
					AppResources.TeamEmployeeEducationList1,
					AppResources.TeamEmployeeEducationList2,
					AppResources.TeamEmployeeEducationList3,
					AppResources.TeamEmployeeEducationList4,
					AppResources.TeamEmployeeEducationList5, 
					AppResources.TeamEmployeeEducationList6,
					AppResources.TeamEmployeeEducationList7, 
					AppResources.TeamEmployeeEducationList8,
				};}
		}

		/// <summary>
		/// Seventeen labels written in an order that is not their resource-number order, for
		/// example resource 0 sits at position 13. The order written here is the order returned, so
		/// moving a line changes the position of each label after it.
		/// </summary>
		public static List<string> TypePartners
		{
			get { return new List<string> (){
					AppResources.TypePartnersList4, 
					AppResources.TypePartnersList9, 
					AppResources.TypePartnersList6, 
					AppResources.TypePartnersList1, 
					AppResources.TypePartnersList13, 
					AppResources.TypePartnersList14, 
					AppResources.TypePartnersList7, 
					AppResources.TypePartnersList8, 
					AppResources.TypePartnersList3, 
					AppResources.TypePartnersList12, 
					AppResources.TypePartnersList2, 
					AppResources.TypePartnersList15, 
					AppResources.TypePartnersList10, 
					AppResources.TypePartnersList0, 
					AppResources.TypePartnersList11, 
					AppResources.TypePartnersList5, 
					AppResources.TypePartnersList16, 
				};}
		}
			
		/// <summary>
		/// Returns the value paired with code in LocalizationConstants.GetEducationLevelCodes. A
		/// null or empty code gives an empty string, but a non-empty code with no matching key
		/// makes First throw InvalidOperationException instead of returning empty.
		/// </summary>
		public static string GetEducationLevel(string code)
		{
			if (!String.IsNullOrEmpty(code)) {
				return LocalizationConstants.GetEducationLevelCodes.First(k => k.Key.Equals(code)).Value;
			} else {
				return string.Empty;
			}
		}

		/// <summary>
		/// Maps a position to the key stored there in LocalizationConstants.GetTypePartnersCodes.
		/// Any position outside 0 to Length - 1 returns an empty string instead of throwing; for an
		/// array of 17 entries, both -1 and 17 give empty.
		/// </summary>
		public static string GetTypePartnersCode(int pos)
		{
			if (pos < 0 || pos >= LocalizationConstants.GetTypePartnersCodes.Length) {
				return string.Empty;
			} else {
				return LocalizationConstants.GetTypePartnersCodes [pos].Key;
			}
		}
			
		/// <summary>
		/// Finds the first entry whose key equals code and returns its value. Null or empty input
		/// and unmatched codes behave as in GetEducationLevel.
		/// </summary>
		public static string GetTypePartner(string code)
		{
			if (!String.IsNullOrEmpty(code)) {
				return LocalizationConstants.GetTypePartnersCodes.First(k => k.Key.Equals(code)).Value;
			} else {
				return string.Empty;
			}
		}
			
		/// <summary>
		/// Applies the same bounds rule as GetTypePartnersCode to the education-level array, so an
		/// out-of-range position yields an empty string.
		/// </summary>
		public static string GetEducationLevelCode(int pos)
		{
			if (pos < 0 || pos >= LocalizationConstants.GetEducationLevelCodes.Length) {
				return string.Empty;
			} else {
				return LocalizationConstants.GetEducationLevelCodes [pos].Key;
			}
		}

		/// <summary>
		/// Seven labels in the same order as the cases in GetYearExperience, with the fallback
		/// label Items0 placed last.
		/// </summary>
		public static List<string> YearsExperience
		{
			get { return new List<string> (){ 
					AppResources.TeamEmployeeExperienceItems1, 
					AppResources.TeamEmployeeExperienceItems2, 
					AppResources.TeamEmployeeExperienceItems3, 
					AppResources.TeamEmployeeExperienceItems4, 
					AppResources.TeamEmployeeExperienceItems5,
					AppResources.TeamEmployeeExperienceMoreThan5Years,
					AppResources.TeamEmployeeExperienceItems0
				};}
		}

		/// <summary>
		/// The parameter type resolves to the Jalralio.Common.enums enum because type lookup
		/// ignores the YearsExperience property. In expressions, though, the bare name means that
		/// property, so each case label spells out the full namespace.
		/// </summary>
		public static string GetYearExperience(YearsExperience year)
		{
			switch (year) {
			case Jalralio.Common.enums.YearsExperience.LessThan3Months:
				return AppResources.TeamEmployeeExperienceItems1;
			case Jalralio.Common.enums.YearsExperience.LessThan6Months:
				return AppResources.TeamEmployeeExperienceItems2;
			case Jalralio.Common.enums.YearsExperience.LessThan12Months:
				return AppResources.TeamEmployeeExperienceItems3;
			case Jalralio.Common.enums.YearsExperience.LessThan24Months:
				return AppResources.TeamEmployeeExperienceItems4;
			case Jalralio.Common.enums.YearsExperience.LessThan5Years:
				return AppResources.TeamEmployeeExperienceItems5;
			case Jalralio.Common.enums.YearsExperience.MoreThan5Years:
				return AppResources.TeamEmployeeExperienceMoreThan5Years;
				// Any value without its own case falls back to TeamEmployeeExperienceItems0,
				// including integers cast to the enum that have no named member.
				default:
				return AppResources.TeamEmployeeExperienceItems0;
			}
		}
	}
}
