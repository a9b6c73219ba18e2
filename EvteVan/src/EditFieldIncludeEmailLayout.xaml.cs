/*
 * Shows one named, editable value inside a frame. The frame is tinted from the current card color,
 * and the label's spacing and size scale with the screen.
 */
using EvteVan.Helpers;
using Xamarin.Forms;
using EvteVan.ViewModels;

namespace EvteVan
{
	public partial class EditFieldIncludeEmailLayout : StackLayout
	{
		

		public EditFieldIncludeEmailLayout(string name, string value)
		{
			// NameLabel, Frame and valueEntry are created from XAML here, so every later line
			// depends on this call running first.
			InitializeComponent();

			NameLabel.Margin = new Thickness(App.ScreenWidth * 0.012, App.ScreenHeight * 0.01, App.ScreenWidth * 0.012, App.ScreenHeight * 0.01);
			NameLabel.FontSize = App.ScreenHeight * 0.018;

			Frame.OutlineColor = CardViewModel.colorBackground;
			Frame.BackgroundColor = JalralioUtils.GetLightColor(CardViewModel.colorBackground);

			NameLabel.Text = name;

			valueEntry.Text = value;


		}
	}
}
