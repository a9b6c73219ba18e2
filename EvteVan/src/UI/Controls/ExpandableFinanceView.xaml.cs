/*
 * Shows a total as a title and a value, with a detail list that opens and closes when tapped. Each
 * of the three bindable properties hands its new value straight to a named child from the XAML:
 * Title, Value or DetailList. The displayDetails flag is the only state kept here. It decides both
 * the chevron glyph and whether the list is visible, and the tap handler updates the two together.
 */
using System;
using System.Collections;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using EvteVan.Helpers;
using EvteVan.UI.Layouts.ViewCells;

namespace EvteVan.UI.Controls
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExpandableFinanceView : Grid
	{
		public static readonly BindableProperty TotalTitleProperty = BindableProperty.Create(
			nameof(TotalTitle),
			typeof(string),
			typeof(ExpandableFinanceView),
			string.Empty,
			BindingMode.OneWay,
			validateValue: TotalTitlePropertyChanged);

		public static readonly BindableProperty TotalValueProperty = BindableProperty.Create(
			nameof(TotalValue),
			typeof(string),
			typeof(ExpandableFinanceView),
			string.Empty,
			BindingMode.OneWay,
			validateValue: TotalValuePropertyChanged);

		public static readonly BindableProperty DetailItemsSourceProperty = BindableProperty.Create(
			nameof(DetailItemsSource),
			typeof(IEnumerable),
			typeof(ExpandableFinanceView),
			null,
			BindingMode.OneWay,
			validateValue: DetailItemsSourcePropertyChanged);

		public string TotalTitle
		{
			get
			{
				return (string)GetValue(TotalTitleProperty);
			}
			set
			{
				SetValue(TotalTitleProperty, value);
			}
		}

		public string TotalValue
		{
			get
			{
				return (string)GetValue(TotalValueProperty);
			}
			set
			{
				SetValue(TotalValueProperty, value);
			}
		}

		public IEnumerable DetailItemsSource
		{
			get
			{
				return (IEnumerable)GetValue(DetailItemsSourceProperty);
			}
			set
			{
				SetValue(DetailItemsSourceProperty, value);
			}
		}

		/// <summary>
		/// These run as validateValue callbacks, so they fire before the property stores the value.
		/// They return true to accept every value, which makes them work as change handlers that
		/// copy the value into the child control.
		/// </summary>
		static bool TotalTitlePropertyChanged(BindableObject bindable, object value)
		{
			((ExpandableFinanceView)bindable).Title.Text = (string)value;
			return true;
		}

		static bool TotalValuePropertyChanged(BindableObject bindable, object value)
		{
			((ExpandableFinanceView)bindable).Value.Text = (string)value;
			return true;
		}

		static bool DetailItemsSourcePropertyChanged(BindableObject bindable, object value)
		{
			((ExpandableFinanceView)bindable).DetailList.ItemsSource = (IEnumerable)value;
			return true;
		}

		/// <summary>
		/// Starts false, so the chevron starts pointing down. Only HandleTapped changes it.
		/// </summary>
		bool displayDetails;
		public ExpandableFinanceView()
		{
			InitializeComponent();
			// ToggleDetailList is not called here, so the list's starting visibility comes from
			// the XAML rather than from displayDetails.
			SetChevronText();
		}

		void SetChevronText()
		{
			Chevron.Text = displayDetails ? FontAwesomeIcons.UpChevron : FontAwesomeIcons.DownChevron;
		}

		void ToggleDetailList()
		{
			DetailList.IsVisible = displayDetails;
		}

		/// <summary>
		/// Flips the flag first, then updates the chevron and the list from it, so the glyph and
		/// the visibility always match. For example, one tap from the start state shows the list
		/// with an up chevron.
		/// </summary>
		void HandleTapped(object sender, EventArgs e)
		{
			displayDetails = !displayDetails;
			SetChevronText();
			ToggleDetailList();
		}
	}
}
