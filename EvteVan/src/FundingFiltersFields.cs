/*
 * Builds a single-column Grid of lender filter rows, each a BaseFilterFieldLayout that pairs a
 * title and popup question with a popup input field whose FieldName names a filter key. The
 * constructor defines the rows and places the fields, and each private factory method builds one
 * field in the shared FundingBlue color. SetFieldsValuesFromAppViewModel is not called by the
 * constructor and must run afterwards to push saved values into those fields. It reads
 * App.ViewModel.LendersFilters by each field's FieldName, except that the zip code and
 * undocumented fields take their values from App.ViewModel.AppUserSettings, and then copies each
 * field's resulting value into its FilterValue.
 */
using System.Collections.Generic;
using EvteVan.Helpers;
using EvteVan.Localization;
using EvteVan.UI.Layouts.Filters;
using Xamarin.Forms;

namespace EvteVan
{
    public class FundingFiltersFields:Grid
    {
        public FundingFiltersFields()
        {

            // An empty column collection leaves the grid with one column, so every child is added
            // at column 0.
            ColumnDefinitions = new ColumnDefinitionCollection();

            // Nine rows, each sized to its content with GridLength.Auto.
            RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
 
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                },
                new RowDefinition
                {
                    Height = GridLength.Auto
                }
            };

            //Add our fields to the layout

            Children.Add(LoanAmountFilterField(), 0, 1);
            // Children.Add(view, column, row) places each field at column 0 and the given row, and
            // rows 0, 2 and 5 get no child. The order of these calls is also the order in which
            // SetFieldsValuesFromAppViewModel visits the fields.
            Children.Add(BusinessAgeFilterField(), 0, 3);
            Children.Add(IndustryExperienceFilterField(), 0, 4);
            Children.Add(BusinessPlanFilterField(), 0, 6);
            Children.Add(FinancialChallengesFilterField(), 0, 7);
            Children.Add(ZipCodeFilterField(), 0, 8);
            Children.Add(UndocumentedFilterField(), 0, 9);
        }

        #region Filter Fields

        /// <summary>
        /// Returns a BaseFilterFieldLayout with a CurrencyFieldLayout Popup Field for the Loan Amount
        /// </summary>
        /// <returns></returns>
        private BaseFilterFieldLayout LoanAmountFilterField()
        {
            // The popup field's FieldName ("loan_amount") is the key
            // SetFieldsValuesFromAppViewModel looks up in App.ViewModel.LendersFilters, so
            // changing it stops a saved loan amount from being restored into this field.
            var filter = new BaseFilterFieldLayout
            {
                Title = AppResources.LoanAmount,
                Color = JalralioColors.FundingBlue,
                PopupQuestion = AppResources.LoanAmountFilterQuestion,
                PopupField = new CurrencyFieldLayout(JalralioColors.FundingBlue)
                {
                    FieldName = "loan_amount",
                }
            };

            return filter;
        }

        /// <summary>
        /// NOT USED ON LENDERS
        /// </summary>
        /// <returns></returns>
        private BaseFilterFieldLayout ProcessingTimeFilterField()
        {
            var filter = new BaseFilterFieldLayout
            {
                Title = AppResources.ProcessingTime,
                Color = JalralioColors.FundingBlue,
                PopupQuestion = AppResources.ProcessingTimeFilterQuestion,
                PopupField = new EntryFieldLayout(JalralioColors.FundingBlue)
                {
                    Prefix = AppResources.Within,
                    Suffix = AppResources.Days,
                    FieldName = "processing_time"
                }
            };

            return filter;
        }

        /// <summary>
        /// Returns a BaseFilterFieldLayout  with a MonthYearFieldLayout Popup Field for the Business Age
        /// </summary>
        /// <returns></returns>
        private BaseFilterFieldLayout BusinessAgeFilterField()
        {
            // The placeholder only hints at the month/year input format, and a saved value is
            // restored under the "business_age" key.
            var filter = new BaseFilterFieldLayout
            {
                Title = AppResources.BusinessAge,
                Color = JalralioColors.FundingBlue,
                PopupQuestion = AppResources.BusinessAgeFilterQuestion,
                PopupField = new MonthYearFieldLayout(JalralioColors.FundingBlue) {Placeholder = "mm/yyyy", FieldName = "business_age"}
            };

            return filter;
        }

       
        /// <summary>
        /// Returns a BaseFilterFieldLayout with a SingleSelectLayout Popup Field for the (Customer) Industry Experience
        /// </summary>
        /// <returns></returns>
        private BaseFilterFieldLayout IndustryExperienceFilterField()
        {
            // The key "industry_experience_required" decides which LendersFilters entry this field
            // shows, and LocalizationConstants.YesNoOptions() supplies the choices it offers.
            var filter = new BaseFilterFieldLayout
            {
                Title = AppResources.IndustryExperience,
                Color = JalralioColors.FundingBlue,
                PopupQuestion = AppResources.IndustryExperienceFilterQuestion,
                PopupField = new SingleSelectLayout(JalralioColors.FundingBlue){FieldName = "industry_experience_required", Options = LocalizationConstants.YesNoOptions()}
            };

            return filter;
        } 

        /// <summary>
        /// Returns a BaseFilterFieldLayout with SingleSelectLayout Popup Field for (Customer/Borrower) Undocumented status
        /// </summary>
        /// <returns></returns>
        private BaseFilterFieldLayout UndocumentedFilterField()
        {
            // DefaultFieldValue starts this field at the user's UndocumentedCode setting.
            // SetFieldsValuesFromAppViewModel also takes this field's value from that setting and
            // ignores any "undocumented" entry in LendersFilters.
            var filter = new BaseFilterFieldLayout
            {
                Title = AppResources.UndocumentedQuestion,
                Color = JalralioColors.FundingBlue,
                PopupQuestion = AppResources.UndocumentedQuestion,
                PopupField = new SingleSelectLayout(JalralioColors.FundingBlue){FieldName = "undocumented", Options = LocalizationConstants.YesNoOptions(), DefaultFieldValue = App.ViewModel.AppUserSettings.UndocumentedCode}
            };

            return filter;
        }

        /// <summary>
        /// NOT USED ON LENDERS
        /// </summary>
        /// <returns></returns>
        private BaseFilterFieldLayout BusinessSupportFilterField()
        {
            var filter = new BaseFilterFieldLayout
            {
                Title = AppResources.BusinessSupport,
                Color = JalralioColors.FundingBlue,
                PopupQuestion = AppResources.BusinessSupportFilterQuestion,
                PopupField = new SingleSelectLayout(JalralioColors.FundingBlue) { FieldName = "business_support", Options = LocalizationConstants.YesNoOptions()}
            };

            return filter;
        }

        /// <summary>
        /// Returns a BaseFilterFieldLayout with SingleSelectLayout Popup Field For the (Customer's) Business Plan
        /// </summary>
        /// <returns></returns>
        private BaseFilterFieldLayout BusinessPlanFilterField()
        {

            // As with the other Yes/No filters, the key "business_plan_required" must match the
            // LendersFilters entry that is to be restored here.
            var filter = new BaseFilterFieldLayout
            {
                Title = AppResources.BusinessPlan,
                Color = JalralioColors.FundingBlue,
                PopupQuestion = AppResources.BusinessPlanFilterQuestion,
                PopupField = new SingleSelectLayout(JalralioColors.FundingBlue) { FieldName = "business_plan_required", Options = LocalizationConstants.YesNoOptions() }
            };

            return filter;

        }

        /// <summary>
        /// Returns a BaseFilterFieldLayout with SingleSelectLayout Popup Field for Financial Challenge acceptance
        /// </summary>
        /// <returns></returns>
        private BaseFilterFieldLayout FinancialChallengesFilterField()
        {
            // The key "financial_challenge_accepted" links this Yes/No field to its saved entry in
            // LendersFilters.
            var filter = new BaseFilterFieldLayout
            {
                Title = AppResources.FinancialChallenges,
                Color = JalralioColors.FundingBlue,
                PopupQuestion = AppResources.FinancialChallengesFilterQuestion,
                PopupField = new SingleSelectLayout(JalralioColors.FundingBlue){FieldName = "financial_challenge_accepted", Options = LocalizationConstants.YesNoOptions()}
            };

            return filter;
        } 

        /// <summary>
        /// Returns a BaseFilterFieldLayout with EntryFieldLayout Popup Field for (Customer's) location
        /// </summary>
        /// <returns></returns>
        private BaseFilterFieldLayout ZipCodeFilterField()
        {
            // Like the undocumented field, this field defaults to AppUserSettings.LocationCode,
            // and SetFieldsValuesFromAppViewModel keeps reading it from there rather than from
            // LendersFilters.
            var filter = new BaseFilterFieldLayout
            {
                Title = AppResources.ZipCode,
                Color = JalralioColors.FundingBlue,
                PopupQuestion = AppResources.TemporarilyLookUpInputPlaceholder,
                PopupField = new EntryFieldLayout(JalralioColors.FundingBlue)
                {
                    FieldName = "zip_code",
                    DefaultFieldValue = App.ViewModel.AppUserSettings.LocationCode,
                }
            };

            return filter;
        } 

        /// <summary>
        /// NOT USED ON LENDERS
        /// </summary>
        /// <returns></returns>
        private BaseFilterFieldLayout SpecialConsiderationFilterField()
        {
            var filter = new BaseFilterFieldLayout
            {
                Title = AppResources.SpecialConsiderations,
                Color = JalralioColors.FundingBlue,
                PopupQuestion = AppResources.SpecialConsiderationsFilterQuestion,
                PopupField = new MultiSelectLayout(JalralioColors.FundingBlue)
                {
                    FieldName = "special_consideration",
                    Options = LocalizationConstants.EthnicityOptions()
                }
            };

            return filter;
        }

        #endregion



        /// <summary>
        /// Refreshes each filter field from saved state. For example, with
        /// LendersFilters["loan_amount"] = "5000" the loan amount field is set to "5000", and with
        /// no entry or an empty one it is set to "". Fields whose popup field is null or has an
        /// empty FieldName are left untouched.
        /// </summary>
        public void SetFieldsValuesFromAppViewModel()
        {

            //Set the value of each field on the panel
            var fields = Children;

            // An empty grid makes the method do nothing.
            if (fields != null && fields.Count > 0)
            {
                // Children that are not a BaseFilterFieldLayout are skipped.
                foreach (var field in fields)
                {
                    //Look for Filter Fields
                    if (field is BaseFilterFieldLayout layout)
                    {
                        //See if there is a value for the corresponding key in the 'LendersFilters' Dictionary
                        var key = layout.PopupField != null ? layout.PopupField.FieldName : "";

                        //Default Value
                        string filterValue = "";

                        // Two SetFieldValue calls follow, and the second one sets the final value.
                        // It passes UndocumentedCode for "undocumented", LocationCode for
                        // "zip_code" and filterValue for any other key, and uses "" when
                        // AppUserSettings or the setting is null. FilterValue then takes whatever
                        // PopupField.GetFieldValue(false) returns after those calls.
                        if (!string.IsNullOrEmpty(key))
                        {
                            // ContainsKey is checked before the indexer, so a key that was never
                            // saved is read as "". An empty stored string is treated the same as a
                            // missing one, leaving filterValue at "".
                            if (App.ViewModel.LendersFilters.ContainsKey(key) &&
                                !string.IsNullOrEmpty(App.ViewModel.LendersFilters[key]))
                            {
                                filterValue = App.ViewModel.LendersFilters[key];
                            }

                            (field as BaseFilterFieldLayout)?.PopupField?.SetFieldValue(key == "zip_code"
                                ? App.ViewModel.AppUserSettings?.LocationCode ?? ""
                                : filterValue);

                            (field as BaseFilterFieldLayout)?.PopupField?.SetFieldValue(key == "undocumented"
                                ? App.ViewModel.AppUserSettings?.UndocumentedCode ?? ""
                                : key == "zip_code"
                                    ? App.ViewModel.AppUserSettings?.LocationCode ?? ""
                                    : filterValue);

                            (field as BaseFilterFieldLayout).FilterValue = (field as BaseFilterFieldLayout).PopupField?.GetFieldValue(false);


                        }
                    }
                }
            }
        }
    }
}
