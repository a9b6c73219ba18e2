/*
 * Shows one key activity's name and its employee's name, with edit and delete buttons.
 * SetKeyActivities stores the activity that both button handlers later use, so it must run before
 * either is tapped. Each handler climbs the visual tree from the tapped button to a
 * KeyActivitiesViewModel binding context and stops if none is there; edit opens a popup page,
 * delete asks the view model to remove the activity.
 */
using System;
using System.Linq;
using EvteVan.Helpers;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace EvteVan
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class KeyActivityRow : Frame
	{
		private Jalralio.Common.Models.KeyActivity keyActivity;
		public KeyActivityRow()
		{
			InitializeComponent();

            // Only on Android do the icon buttons take their font family and size from
            // JalralioFonts.
            if(Device.RuntimePlatform == Device.Android)
            {
                editButton.FontFamily = JalralioFonts.FontAwesomeFontFamilyOnAndroid;
                deleteButton.FontFamily = JalralioFonts.FontAwesomeFontFamilyOnAndroid;

                editButton.FontSize = JalralioFonts.FontAwesomeFontSizeOnAndroid;
                deleteButton.FontSize = JalralioFonts.FontAwesomeFontSizeOnAndroid;
            }
		}

		public void SetKeyActivities(Jalralio.Common.Models.KeyActivity activity, System.Collections.Generic.List<Jalralio.Common.Models.Employee> employees)
		{
			keyActivity = activity;

			// If no employee's Id matches EmployeeId, the detail label is left empty.
			string employeesString = "";
			var emp = employees.FirstOrDefault(p => p.Id == activity.EmployeeId);

			if(emp != null)
			{
				employeesString = emp.Name;
			}

			// Label updates are posted to the main thread, so this method can be called from a
			// background thread.
			Device.BeginInvokeOnMainThread(() => {
				titleLabel.Text = activity.Name;
				detailLabel.Text = employeesString;
			});
		}

		private void Edit(object sender, EventArgs e)
		{
			var parent = (KeyActivityRow)((Xamarin.Forms.View)sender).Parent.Parent;

			if (parent != null)
			{
				// The six Parent hops depend on the surrounding layout; changing that nesting
				// changes where the view model is found.
				var vm = parent.Parent.Parent.Parent.Parent.Parent.Parent.BindingContext as KeyActivitiesViewModel;

				if (vm == null) { return; }

				EditKeyActivityPage page = new EditKeyActivityPage(keyActivity, vm);
				Navigation.PushPopupAsync(page);
			}
		}

		private void Delete(object sender, EventArgs e)
		{
			var parent = (KeyActivityRow)((Xamarin.Forms.View)sender).Parent.Parent;

			if (parent != null)
			{
				var vm = parent.Parent.Parent.Parent.Parent.Parent.Parent.BindingContext as KeyActivitiesViewModel;

				if (vm == null) { return; }

				vm.RemoveActivity(keyActivity);
			}
		}
	}
}
