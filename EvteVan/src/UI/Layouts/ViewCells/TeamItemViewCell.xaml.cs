/*
 * Displays one employee as an expandable list row with edit and delete icons. Label text is filled
 * in OnBindingContextChanged from the Employee bindable property, and tapping the header swaps a
 * one-line summary for a detail grid. The edit and delete handlers raise events carrying the
 * BindingContext cast to an employee.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Localization;
using EvteVan.Helpers;

namespace EvteVan.UI.Layouts.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamItemViewCell : ViewCell
    {
        /// <summary>
        /// One-way bindable property with a null default. The labels are filled from this property,
        /// not from BindingContext.
        /// </summary>
        public static readonly BindableProperty EmployeeProperty = BindableProperty.Create("Employee", typeof(Jalralio.Common.Models.Employee), typeof(TeamItemViewCell), null, BindingMode.OneWay);
        public Jalralio.Common.Models.Employee Employee
        {
            get => (Jalralio.Common.Models.Employee)GetValue(EmployeeProperty);
            set => SetValue(EmployeeProperty, value);
        }

        /// <summary>
        /// Subscribers receive the BindingContext employee, so nothing is raised unless the context
        /// is an Employee.
        /// </summary>
        public event Action<Jalralio.Common.Models.Employee> OnItemEdit;
        public event Action<Jalralio.Common.Models.Employee> OnItemRemove;

        public TeamItemViewCell()
        {
            InitializeComponent();

            LblEducationLevel.Text = AppResources.TeamEducationLevel;
            LblProfessionalExp.Text = AppResources.TeamExperience;
            LblManagementResponsibilities.Text = AppResources.TeamManagementResponsibility + ":";

            EditLabel.Text = FontAwesomeIcons.Pencil;
            DeleteLabel.Text = FontAwesomeIcons.Trash;

            SetChevronText();
        }

        /// <summary>
        /// Rows start collapsed, and the constructor's SetChevronText shows the down chevron to
        /// match.
        /// </summary>
        private bool displayDetails = false;
        private async void HandleHeaderTapped(object sender, EventArgs e)
        {
            displayDetails = !displayDetails;
            SetChevronText();

            // The summary and the detail grid are always shown opposite to each other.
            DetailGrid.IsVisible = displayDetails;
            CollapsedSummary.IsVisible = !displayDetails;
            // Asks the containing list to re-measure the row, because its visible content changed
            // height.
            ForceUpdateSize();
        }

        private void SetChevronText()
        {
            Chevron.Text = displayDetails ? FontAwesomeIcons.UpChevron : FontAwesomeIcons.DownChevron;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Both must be set; otherwise the labels keep whatever text they already had.
            if (BindingContext == null || Employee == null)
            {
                return;
            }

            Name.Text = Employee.Name;

            var ed = LocalizationLists.GetEducationLevel(Employee.EducationLevel);
            var pe = LocalizationLists.GetYearExperience(Employee.YearsOfExperience);
            var mr = Employee.HasManagementResponsibilities ? AppResources.ActionYes : AppResources.ActionNo;

            // The summary takes the form "<education>, <experience>, <short label>: <yes/no>".
            CollapsedSummary.Text = ed + ", " + pe + ", " + AppResources.TeamEmployeeManagementResponsibilitiesShort + ": " + mr;

            EducationLevel.Text = ed;
            ProfessionalExperience.Text = pe;
            ManagementResponsibilities.Text = mr;
        }

        private void EditHandler(object sender, EventArgs e)
        {
            Jalralio.Common.Models.Employee employee = this.BindingContext as Jalralio.Common.Models.Employee;
            if (employee != null)
                OnItemEdit?.Invoke(employee);
        }

        private void RemoveHandler(object sender, EventArgs e)
        {
            Jalralio.Common.Models.Employee employee = this.BindingContext as Jalralio.Common.Models.Employee;
            if (employee != null)
                OnItemRemove?.Invoke(employee);
        }
    }
}
