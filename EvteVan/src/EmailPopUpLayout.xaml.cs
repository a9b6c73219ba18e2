/*
 * Drives a contact-confirmation popup that shows email, name and phone with edit icons and check
 * boxes, coloured from CardViewModel and sized from the screen dimensions. Tapping an edit icon
 * switches the bound IncludeEmailViewModel from label to entry mode for that field. Tapping a
 * check box flips its icon, and its ClassId records the current state. The first text typed into
 * the phone entry ticks the phone box.
 */
using System;
using EvteVan.Localization;
using EvteVan.ViewModels.Funding;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.ViewModels;

namespace EvteVan
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EmailPopUpLayout : StackLayout
	{
		/// <summary>
		/// Limits the automatic ticking of Check3 to the first non-empty phone text; Edit resets it
		/// when the phone entry is reopened empty.
		/// </summary>
		bool isFirst = true;

		public EmailPopUpLayout()
		{
			InitializeComponent();

			// Properties
			TitleConfirm.Text = AppResources.ConfirmConnectByEmail;
			TitleConfirm.TextColor = Color.Gray;
			// Sizes scale with screen height, e.g. a height of 800 gives a font size of 14.4.
			TitleConfirm.FontSize = App.ScreenHeight * 0.018;
			TitleConfirm.Margin = new Thickness(App.ScreenWidth * 0.012, App.ScreenHeight * 0.04, App.ScreenWidth * 0.012, App.ScreenHeight * 0.01);

			BoxViewTitle.BackgroundColor = CardViewModel.colorBackground;
			Edit1.TextColor = CardViewModel.colorBackground;
			Check2.TextColor = CardViewModel.colorBackground;
			Edit2.TextColor = CardViewModel.colorBackground;
			Check3.TextColor = CardViewModel.colorBackground;
			Edit3.TextColor = CardViewModel.colorBackground;
			EntryEdit3.TextChanged += PhoneTextChanged;
			Check4.TextColor = CardViewModel.colorBackground;

			SendBP.Margin = new Thickness(0, App.ScreenHeight * 0.01, 0, App.ScreenHeight * 0.04);

			Grid1.Margin = new Thickness(0, App.ScreenHeight * 0.01, 0, App.ScreenHeight * 0.01);
			Grid2.Margin = new Thickness(0, App.ScreenHeight * 0.01, 0, App.ScreenHeight * 0.01);
			Grid3.Margin = new Thickness(0, App.ScreenHeight * 0.01, 0, App.ScreenHeight * 0.01);
			Grid4.Margin = new Thickness(0, App.ScreenHeight * 0.01, 0, App.ScreenHeight * 0.01);

			if (CardViewModel.typeCard == "resource")
			{
				// For "resource" cards the fourth row collapses to zero height.
				Grid4.HeightRequest = 0;
			}
		}

		void PhoneTextChanged(object sender, TextChangedEventArgs args)
		{
			string entryText = (sender as Entry).Text;

			// After the first tick, later typing leaves Check3 alone, even if the user has since
			// unticked it.
			if (isFirst && entryText.Length > 0)
			{
				Check3.Text = Helpers.FontAwesomeIcons.CheckMark;
				Check3.ClassId = "Check3CheckMark";
				isFirst = false;
			}
		}

		void Check(object sender, EventArgs e)
		{
			var image = (FontAwesomeLabel)sender;

			// ClassId names both the box and its state; each branch sets the opposite icon and
			// ClassId so the next tap reverses it, and an unmatched ClassId changes nothing.
			if (image.ClassId == "Check2OpenBox")
			{
				Check2.Text = Helpers.FontAwesomeIcons.CheckMark;
				Check2.ClassId = "Check2CheckMark";
			}
			else if (image.ClassId == "Check2CheckMark")
			{
				Check2.Text = Helpers.FontAwesomeIcons.OpenBox;
				Check2.ClassId = "Check2OpenBox";
			}
			else if (image.ClassId == "Check3OpenBox")
			{
				Check3.Text = Helpers.FontAwesomeIcons.CheckMark;
				Check3.ClassId = "Check3CheckMark";
			}
			else if (image.ClassId == "Check3CheckMark")
			{
				Check3.Text = Helpers.FontAwesomeIcons.OpenBox;
				Check3.ClassId = "Check3OpenBox";
			}
			else if (image.ClassId == "Check4OpenBox")
			{
				Check4.Text = Helpers.FontAwesomeIcons.CheckMark;
				Check4.ClassId = "Check4CheckMark";
			}
			else if (image.ClassId == "Check4CheckMark")
			{
				Check4.Text = Helpers.FontAwesomeIcons.OpenBox;
				Check4.ClassId = "Check4OpenBox";
			}
		}

		void Edit(object sender, EventArgs e)
		{
			// The view model is read from the tapped icon's grandparent, so this depends on the
			// XAML nesting.
			var vm = ((sender as View).Parent.Parent as StackLayout).BindingContext as IncludeEmailViewModel;
			var image = (FontAwesomeLabel)sender;

			if (image.ClassId == "Edit1")
			{
				vm.LabelEmailIsVisible = false;
				vm.EditEmailIsVisible = true;
				// The displayed value is copied into the view model before the entry gains focus.
				vm.Email = EmailValue.Text;
				EntryEdit1.Focus();
			}
			else if (image.ClassId == "Edit2")
			{
				vm.LabelNameIsVisible = false;
				vm.EditNameIsVisible = true;
				vm.Name = NameValue.Text;
				EntryEdit2.Focus();
			}
			else if (image.ClassId == "Edit3")
			{
				vm.LabelPhoneIsVisible = false;
				vm.EditPhoneIsVisible = true;
				vm.Phone = PhoneValue.Text;
				EntryEdit3.Focus();

				if (string.IsNullOrEmpty(EntryEdit3.Text))
					isFirst = true;
			}
		}
	}
}
