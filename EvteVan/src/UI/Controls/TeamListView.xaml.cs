/*
 * A ListView subclass that shows team members and hands per-row edit and remove requests to
 * bindable commands supplied by its host. TeamMembers holds the employees through a two-way
 * binding. EditEmployee and RemoveEmployee pass the chosen Employee to EditCommand or
 * RemoveCommand. Each request is skipped when its command is unset or its CanExecute returns
 * false.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Jalralio.Common.Models;

using EvteVan.UI.Layouts.ViewCells;

namespace EvteVan.UI.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeamListView : ListView
    {
        /// <summary>
        /// The default is an empty list, so reading TeamMembers before any binding is set yields an
        /// empty sequence rather than null.
        /// </summary>
        public static readonly BindableProperty TeamMembersProperty = BindableProperty.Create(
            nameof(TeamMembers),
            typeof(IEnumerable<Employee>),
            typeof(IEnumerable<Employee>),
            new List<Employee>(),
            BindingMode.TwoWay);

        public IEnumerable<Employee> TeamMembers
        {
            get => (IEnumerable<Employee>)GetValue(TeamMembersProperty);
            set => SetValue(TeamMembersProperty, value);
        }

        public static readonly BindableProperty EditCommandProperty = BindableProperty.Create(
            nameof(EditCommand),
            typeof(ICommand),
            typeof(TeamListView),
            null,
            BindingMode.OneWay);

        public Command EditCommand
        {
            get => (Command)GetValue(EditCommandProperty);
            set => SetValue(EditCommandProperty, value);
        }

        public static readonly BindableProperty RemoveCommandProperty = BindableProperty.Create(
            nameof(RemoveCommand),
            typeof(ICommand),
            typeof(TeamListView),
            null,
            BindingMode.OneWay);

        public Command RemoveCommand
        {
            get => (Command)GetValue(RemoveCommandProperty);
            set => SetValue(RemoveCommandProperty, value);
        }

        public TeamListView()
        {
            InitializeComponent();
        }

        private void EditEmployee(Employee obj)
        {
            // The bound value is read as ICommand here, not through the Command-typed property,
            // and it is read at call time so a rebound command takes effect on the next edit.
            var editCommand = (ICommand)GetValue(EditCommandProperty);

            if (editCommand != null && editCommand.CanExecute(obj))
            {
                editCommand.Execute(obj);
            }
        }

        private void RemoveEmployee(Employee obj)
        {
            var removeCommand = (ICommand)GetValue(RemoveCommandProperty);

            if (removeCommand != null && removeCommand.CanExecute(obj))
            {
                removeCommand.Execute(obj);
            }
        }
    }
}
