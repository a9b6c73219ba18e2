/*
 * Grid-based control that shows one KeyPartnershipRow per partnership type inside
 * partnershipStack, along with a title, an empty-state label and add and done buttons defined in
 * XAML. Assigning Partnerships runs the static change handler. The handler rebuilds the
 * keyPartnershipsToBeLoaded dictionary, keyed by Type, and then replaces the stack's children with
 * the rows it holds. The constructor must call InitializeComponent before it touches the named
 * elements. AddButton, SaveButton and PartnershipStack expose those elements so callers can attach
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Localization;
using EvteVan.Helpers;
using FFImageLoading.Forms;

namespace EvteVan
{
	public partial class KeyPartnershipsLayout : Grid
	{
		//************************
		#region Bindable Properties
		//************************

		public static readonly BindableProperty PartnershipsProperty = BindableProperty.Create(propertyName: "Partnerships",
														returnType: typeof(IEnumerable<TypePartnershipWithPartnerships>),
														declaringType: typeof(IEnumerable<TypePartnershipWithPartnerships>),
														defaultValue: new List<TypePartnershipWithPartnerships>(),
														defaultBindingMode: BindingMode.OneWay,
														propertyChanged: HandleBindingPropertyChangedDelegate);

		public IEnumerable<TypePartnershipWithPartnerships> Partnerships
		{
			get
			{
				return (IEnumerable<TypePartnershipWithPartnerships>)GetValue(PartnershipsProperty);
			}
			set
			{
				SetValue(PartnershipsProperty, value);
			}
		}

		/// <summary>
		/// Runs on every Partnerships change. The dictionary is cleared first, so the rows that end
		/// up displayed come only from newValue.
		/// </summary>
		static void HandleBindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
		{
			var dataControl = (KeyPartnershipsLayout)bindable;
			dataControl.keyPartnershipsToBeLoaded.Clear();
			var openTypes = dataControl?.PartnershipStack;
			if (openTypes == null)
				return;

			// A null value returns after the dictionary was cleared but before the stack is
			// touched, so the rows already on screen remain.
			if (newValue == null) return;

			var newPartnershipsList = newValue as IEnumerable<TypePartnershipWithPartnerships>;
			var oldPartnershipsList = oldValue as IEnumerable<TypePartnershipWithPartnerships> ?? Enumerable.Empty<TypePartnershipWithPartnerships>();

			foreach (var oldTypePartnership in oldPartnershipsList)
			{
				if (newPartnershipsList.FirstOrDefault(par => par.Type == oldTypePartnership.Type) == null)
				{
					dataControl.keyPartnershipsToBeLoaded.Remove(oldTypePartnership.Type);
				}
			}

			foreach (var newTypePartnershipWithPartnerships in newPartnershipsList)
			{
				// The dictionary was emptied above, so a key is found here only when the new list
				// repeats a Type. The later item then replaces the earlier row, taking IsExpanded
				// from the old list's group with that Type if one exists.
				if (dataControl.keyPartnershipsToBeLoaded.ContainsKey(newTypePartnershipWithPartnerships.Type))
				{
					var oldkeyPartnershipGroup = oldPartnershipsList.FirstOrDefault(par => par.Type == newTypePartnershipWithPartnerships.Type);
					if (oldkeyPartnershipGroup != null)
						newTypePartnershipWithPartnerships.IsExpanded = oldkeyPartnershipGroup.IsExpanded;

					var keyPartnershipRow = new KeyPartnershipRow();
					keyPartnershipRow.SetTypePartnerships(newTypePartnershipWithPartnerships);
					dataControl.keyPartnershipsToBeLoaded[newTypePartnershipWithPartnerships.Type] = keyPartnershipRow;
				}
				else
				{
					var keyPartnerRow = new KeyPartnershipRow();
					keyPartnerRow.SetTypePartnerships(newTypePartnershipWithPartnerships);
					dataControl.keyPartnershipsToBeLoaded.Add(newTypePartnershipWithPartnerships.Type, keyPartnerRow);
				}
			}

			// The stack is refilled with one row per distinct Type. For example, types A, B, A in
			// the new list give two rows.
			if (openTypes.Children.Count > 0)
			{
				openTypes.Children.Clear();
			}

			if (dataControl.keyPartnershipsToBeLoaded.Count > 0)
			{
				foreach (var keyPartner in dataControl.keyPartnershipsToBeLoaded)
				{
					openTypes.Children.Add(keyPartner.Value);
				}
			}
		}

		#endregion

		//*****************
		#region Constructors
		//*****************

		Dictionary<string, KeyPartnershipRow> keyPartnershipsToBeLoaded = new Dictionary<string, KeyPartnershipRow>();

		public KeyPartnershipsLayout()
		{
			InitializeComponent();

			// Reads App.ViewModel.CompanyName, so the view model must be set before this control
			// is constructed.
			pageTitle.Text = JalralioUtils.replaceCompanyName(AppResources.CompanyKeyPartnersTitle, App.ViewModel.CompanyName);
			pageTitle.TextColor = Color.Black;
			emptyPartnershipLabel.FormattedText = AppResources.EmptyKeyPartnershipsPlaceholder;

			saveButton.Text = AppResources.ActionDone;
			// Width is 55% of the screen width. For example, a 400-unit screen gives a 220-unit
			// button.
			saveButton.WidthRequest = App.ScreenWidth * 0.55;
		}
		#endregion

		//*****************
		#region UI Elements
		//*****************

		public Button AddButton
		{
			get
			{
				return this.plusButton;
			}
		}

		public Button SaveButton
		{
			get
			{
				return this.saveButton;
			}
		}

		public StackLayout PartnershipStack
		{
			get
			{
				return this.partnershipStack;
			}
		}
		#endregion
	}
}
