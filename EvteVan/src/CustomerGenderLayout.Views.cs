using System;
using System.Collections.Generic;

using Xamarin.Forms;
using Jalralio.Common;

using Jalralio.Azure.Api;
using Mixpanel;

namespace EvteVan
{
	public partial class CustomerGenderLayout : Grid
	{
		Grid graphGrid;
		BoxView horizontalAxis;
		BoxView verticalAxis;
		BoxView maleBar;
		BoxView femaleBar;
		BoxView otherBar;
		Button maleDisplayBackground;
		Label maleDisplay;
		Button femaleBackground;
		Label femaleDisplay;
		Button otherBackground;
		Label otherDisplay;
		Button minusMale;
		Button plusMale;
		Button minusFemale;
		Button plusFemale;
		Button minusOther;
		Button plusOther;
		Label labelMale;
		Label labelFemale;
		Label labelOther;
		Frame allocationBackground;
		Label allocationWarning;

		// The older variant of this layout (its own constructor, allocation steps and handlers)
		// repeats members of CustomerGenderLayout.xaml.cs and stays out of the build.
#if CUSTOMER_GENDER_LAYOUT_OLD_VARIANT
		/// <summary>
		/// Index 0 is male, 1 female and 2 other; each share starts at 20 and moves in steps of 5.
		/// </summary>
		List<int> gender_allocations = new List<int>();
		int number_of_allocations = 5;
		public CustomerGenderLayout ()
		{
			// Builds every view this constructor touches, so it must run before the button images
			// are assigned.
			InitializeComponent ();
 
			for (int i = 0; i < number_of_allocations; i++)
				gender_allocations.Add (20);
 
			minusMale.Image = "Minus.svg";
			plusMale.Image = "Plus.svg";
			minusFemale.Image = "Minus.svg";
			plusFemale.Image = "Plus.svg";
			minusOther.Image = "Minus.svg";
			plusOther.Image = "Plus.svg";
			updateGraph ();

			shouldShow ();

             
    	}

#endif

		void InitializeComponent() {
			Padding = new Thickness (20, widthOfIndicator, 20, 5);
			BackgroundColor = (Color) Application.Current.Resources ["BackgroundGray"];
			RowDefinitions.Add (new RowDefinition { Height = GridLength.Star });
			RowDefinitions.Add (new RowDefinition { Height = new GridLength (40) });

			graphGrid = new Grid ();

			for (int step = 0; step < 6; step++) {
				var scaleLabel = new Label {
					Text = (step * 20) + "%",
					Margin = new Thickness (5, 0, 0, 0),
					FontSize = Device.GetNamedSize (NamedSize.Micro, typeof(Label)),
					LineBreakMode = LineBreakMode.NoWrap
				};
				graphGrid.Children.Add (scaleLabel, 3 + step * 4, 7 + step * 4, 0, 1);
			}

			horizontalAxis = new BoxView {
				BackgroundColor = (Color) Application.Current.Resources ["AxisGray"],
				HeightRequest = 1
			};
			graphGrid.Children.Add (horizontalAxis, 2, 24, 2, 3);

			verticalAxis = new BoxView {
				BackgroundColor = (Color) Application.Current.Resources ["AxisGray"],
				WidthRequest = 1
			};
			graphGrid.Children.Add (verticalAxis, 2, 3, 2, 15);

			var maleIcon = new SvgImage { WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
			maleIcon.SetValue (SvgImage.SourceProperty, "Male.svg");
			graphGrid.Children.Add (maleIcon, 0, 4);

			var femaleIcon = new SvgImage { WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
			femaleIcon.SetValue (SvgImage.SourceProperty, "Female.svg");
			graphGrid.Children.Add (femaleIcon, 0, 8);

			var otherIcon = new SvgImage { WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Center };
			otherIcon.SetValue (SvgImage.SourceProperty, "nonbinary.svg");
			graphGrid.Children.Add (otherIcon, 0, 12);

			maleBar = new BoxView {
				BackgroundColor = (Color) Application.Current.Resources ["GenderMale"],
				HeightRequest = widthOfIndicator,
				WidthRequest = 1,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			graphGrid.Children.Add (maleBar, 3, 24, 4, 5);

			femaleBar = new BoxView {
				BackgroundColor = (Color) Application.Current.Resources ["GenderFemale"],
				HeightRequest = widthOfIndicator,
				WidthRequest = 1,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			graphGrid.Children.Add (femaleBar, 3, 24, 8, 9);

			otherBar = new BoxView {
				BackgroundColor = (Color) Application.Current.Resources ["BinaryRed"],
				HeightRequest = widthOfIndicator,
				WidthRequest = 1,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			graphGrid.Children.Add (otherBar, 3, 24, 12, 13);

			maleDisplayBackground = new Button {
				TranslationX = 0,
				HeightRequest = widthOfIndicator,
				WidthRequest = widthOfIndicator,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.White,
				CornerRadius = 15,
				BorderColor = (Color) Application.Current.Resources ["GenderMale"],
				BorderWidth = 2
			};
			graphGrid.Children.Add (maleDisplayBackground, 3, 8, 4, 5);

			maleDisplay = new Label {
				TranslationX = 0,
				Text = "0%",
				FontSize = 9,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			graphGrid.Children.Add (maleDisplay, 3, 8, 4, 5);

			femaleBackground = new Button {
				TranslationX = 0,
				HeightRequest = widthOfIndicator,
				WidthRequest = widthOfIndicator,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.White,
				CornerRadius = 15,
				BorderColor = (Color) Application.Current.Resources ["GenderFemale"],
				BorderWidth = 2
			};
			graphGrid.Children.Add (femaleBackground, 3, 8, 8, 9);

			femaleDisplay = new Label {
				TranslationX = 0,
				Text = "0%",
				FontSize = 9,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			graphGrid.Children.Add (femaleDisplay, 3, 8, 8, 9);

			otherBackground = new Button {
				TranslationX = 0,
				HeightRequest = widthOfIndicator,
				WidthRequest = widthOfIndicator,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				BackgroundColor = Color.White,
				CornerRadius = 15,
				BorderColor = (Color) Application.Current.Resources ["BinaryRed"],
				BorderWidth = 2
			};
			graphGrid.Children.Add (otherBackground, 3, 8, 12, 13);

			otherDisplay = new Label {
				TranslationX = 0,
				Text = "0%",
				FontSize = 9,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			graphGrid.Children.Add (otherDisplay, 3, 8, 12, 13);

			minusMale = new Button {
				Text = "-",
				BorderColor = (Color) Application.Current.Resources ["GenderMale"],
				TextColor = (Color) Application.Current.Resources ["GenderMale"],
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = widthOfIndicator,
				WidthRequest = widthOfIndicator,
				BorderWidth = 2,
				FontAttributes = FontAttributes.Bold,
				CornerRadius = 15
			};
			minusMale.Clicked += subtractMale;
			graphGrid.Children.Add (minusMale, 24, 4);

			plusMale = new Button {
				Text = "＋",
				BorderColor = (Color) Application.Current.Resources ["GenderMale"],
				TextColor = (Color) Application.Current.Resources ["GenderMale"],
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = widthOfIndicator,
				WidthRequest = widthOfIndicator,
				BorderWidth = 2,
				FontAttributes = FontAttributes.Bold,
				CornerRadius = 15
			};
			plusMale.Clicked += addMale;
			graphGrid.Children.Add (plusMale, 26, 4);

			minusFemale = new Button {
				Text = "-",
				BorderColor = (Color) Application.Current.Resources ["GenderFemale"],
				TextColor = (Color) Application.Current.Resources ["GenderFemale"],
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = widthOfIndicator,
				WidthRequest = widthOfIndicator,
				BorderWidth = 2,
				FontAttributes = FontAttributes.Bold,
				CornerRadius = 15
			};
			minusFemale.Clicked += subtractFemale;
			graphGrid.Children.Add (minusFemale, 24, 8);

			plusFemale = new Button {
				Text = "＋",
				BorderColor = (Color) Application.Current.Resources ["GenderFemale"],
				TextColor = (Color) Application.Current.Resources ["GenderFemale"],
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = widthOfIndicator,
				WidthRequest = widthOfIndicator,
				BorderWidth = 2,
				FontAttributes = FontAttributes.Bold,
				CornerRadius = 15
			};
			plusFemale.Clicked += addFemale;
			graphGrid.Children.Add (plusFemale, 26, 8);

			minusOther = new Button {
				Text = "-",
				BorderColor = (Color) Application.Current.Resources ["BinaryRed"],
				TextColor = (Color) Application.Current.Resources ["BinaryRed"],
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = widthOfIndicator,
				WidthRequest = widthOfIndicator,
				BorderWidth = 2,
				FontAttributes = FontAttributes.Bold,
				CornerRadius = 15
			};
			minusOther.Clicked += subtractOther;
			graphGrid.Children.Add (minusOther, 24, 12);

			plusOther = new Button {
				Text = "＋",
				BorderColor = (Color) Application.Current.Resources ["BinaryRed"],
				TextColor = (Color) Application.Current.Resources ["BinaryRed"],
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				HeightRequest = widthOfIndicator,
				WidthRequest = widthOfIndicator,
				BorderWidth = 2,
				FontAttributes = FontAttributes.Bold,
				CornerRadius = 15
			};
			plusOther.Clicked += addOther;
			graphGrid.Children.Add (plusOther, 26, 12);

			labelMale = new Label {
				Text = (string) new TranslateExtension { Text = "ProfileGender1" }.ProvideValue (null),
				FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label)),
				FontAttributes = FontAttributes.Bold,
				BackgroundColor = (Color) Application.Current.Resources ["BackgroundGray"],
				TextColor = (Color) Application.Current.Resources ["GenderMale"]
			};
			graphGrid.Children.Add (labelMale, 0, 20, 6, 7);

			labelFemale = new Label {
				Text = (string) new TranslateExtension { Text = "ProfileGender2" }.ProvideValue (null),
				FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label)),
				FontAttributes = FontAttributes.Bold,
				BackgroundColor = (Color) Application.Current.Resources ["BackgroundGray"],
				TextColor = (Color) Application.Current.Resources ["GenderFemale"]
			};
			graphGrid.Children.Add (labelFemale, 0, 20, 10, 11);

			labelOther = new Label {
				Text = (string) new TranslateExtension { Text = "ProfileGender3" }.ProvideValue (null),
				FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label)),
				FontAttributes = FontAttributes.Bold,
				BackgroundColor = (Color) Application.Current.Resources ["BackgroundGray"],
				TextColor = (Color) Application.Current.Resources ["BinaryRed"]
			};
			graphGrid.Children.Add (labelOther, 0, 20, 14, 15);

			var scrollView = new ScrollView { Content = graphGrid };
			Children.Add (scrollView, 0, 0);

			allocationWarning = new Label {
				HorizontalOptions = LayoutOptions.Center,
				TextColor = Color.Black,
				FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label)),
				Text = (string) new TranslateExtension { Text = "ZeroAllocate" }.ProvideValue (null)
			};

			allocationBackground = new Frame {
				HasShadow = false,
				Padding = new Thickness (10),
				BackgroundColor = (Color) Application.Current.Resources ["MoreToAllocateBackground"],
				OutlineColor = (Color) Application.Current.Resources ["MoreToAllocateOutline"],
				CornerRadius = 5,
				HorizontalOptions = LayoutOptions.End,
				VerticalOptions = LayoutOptions.Center,
				Content = allocationWarning
			};
			Children.Add (allocationBackground, 0, 1);
		}


		// The older variant of this layout (its own constructor, allocation steps and handlers)
		// repeats members of CustomerGenderLayout.xaml.cs and stays out of the build.
#if CUSTOMER_GENDER_LAYOUT_OLD_VARIANT
		/// <summary>
		/// Greys each minus button whose share is zero. The labels are then overwritten from
		/// GenderCategories, replacing the translated text set when the views were built.
		/// </summary>
		void shouldShow() {
			if (gender_allocations [0] == 0)
				disableMale ();
			else
				enableMale ();

			if (gender_allocations [1] == 0)
				disableFemale ();
			else
				enableFemale ();

			if (gender_allocations [2] == 0)
				disableOther ();
			else
				enableOther ();
			

			labelMale.Text = ProfileDataRetriever.GenderCategories [0];
			labelFemale.Text = ProfileDataRetriever.GenderCategories [1];
			labelOther.Text = ProfileDataRetriever.GenderCategories [2];
		} 


		/// <summary>
		/// Shares begin at 20 and change by 5, so this guard stops them at 0 and never lets them go
		/// negative.
		/// </summary>
		void subtractMale(object sender, EventArgs e) {
			if (gender_allocations [0] <= 0)
				return;
			gender_allocations [0] -= 5;
			if (gender_allocations [0] > 0)
				enableMale ();
			else
				disableMale ();
			updateGraph ();
		}
		void addMale(object sender, EventArgs e) {
			// A share above zero can always be lowered again, so the minus button is re-enabled.
			gender_allocations [0] += 5;
			updateGraph ();
			enableMale ();

		}
		void subtractFemale(object sender, EventArgs e) {
			if (gender_allocations [1] <= 0)
				return;
			gender_allocations [1] -= 5;
			if (gender_allocations [1] > 0)
				enableFemale ();
			else
				disableFemale ();
			updateGraph ();

		}

		void addFemale(object sender, EventArgs e) {
			gender_allocations [1] += 5;
			updateGraph ();
			enableFemale ();

		}
		void subtractOther(object sender, EventArgs e) {
			if (gender_allocations [2] <= 0)
				return;
			gender_allocations [2] -= 5;
			if (gender_allocations [2] > 0)
				enableOther ();
			else
				disableOther ();
			updateGraph ();

		}

		void addOther(object sender, EventArgs e) {
			gender_allocations [2] += 5;
			updateGraph ();
			enableOther ();

		}

		void enableOther() {
			minusOther.BackgroundColor = Color.White;
			minusOther.BorderColor = (Color) Application.Current.Resources ["BinaryRed"];
			minusOther.TextColor = (Color)Application.Current.Resources ["BinaryRed"];
		}

		void disableOther() {
			minusOther.BackgroundColor = Color.Gray;
			minusOther.BorderColor = Color.Gray;
			minusOther.TextColor = Color.White;
		}

		void enableMale() {
			minusMale.BackgroundColor = Color.White;
			minusMale.BorderColor = (Color) Application.Current.Resources ["GenderMale"];
			minusMale.TextColor = (Color)Application.Current.Resources ["GenderMale"];
		}

		void disableMale() {
			minusMale.BackgroundColor = Color.Gray;
			minusMale.BorderColor = Color.Gray;
			minusMale.TextColor = Color.White;
		}

		void enableFemale() {
			minusFemale.BackgroundColor = Color.White;
			minusFemale.BorderColor = (Color) Application.Current.Resources ["GenderFemale"];
			minusFemale.TextColor = (Color)Application.Current.Resources ["GenderFemale"];
		}

		void disableFemale() {
			minusFemale.BackgroundColor = Color.Gray;
			minusFemale.BorderColor = Color.Gray;
			minusFemale.TextColor = Color.White;
		}

		/// <summary>
		/// Each percent shifts a bar by 1.5 units, so 20% gives 30 and 100% gives 150.
		/// </summary>
		void updateGraph() {
			maleBar.TranslationX = gender_allocations [0] * 1.5;
			maleDisplayBackground.TranslationX = maleBar.TranslationX;
			maleDisplay.TranslationX = maleBar.TranslationX;
			maleDisplay.Text = gender_allocations [0] + "%";
			femaleBar.TranslationX = gender_allocations [1] * 1.5;
			femaleBackground.TranslationX = femaleBar.TranslationX;
			femaleDisplay.TranslationX = femaleBar.TranslationX;
			femaleDisplay.Text = gender_allocations [1] + "%";

			otherBar.TranslationX = gender_allocations [2] * 1.5;
			otherBackground.TranslationX = otherBar.TranslationX;
			otherDisplay.TranslationX = otherBar.TranslationX;
			otherDisplay.Text = gender_allocations [2] + "%";
		}
#endif
	}
}
