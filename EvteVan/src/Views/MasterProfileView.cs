/*
 * Shows a profile header with a round picture on the left, spanning all four rows, and the name
 * and an edit-profile action to its right. Tapping either the picture or the edit label opens
 * profile editing through App.ViewModel. Setting the Profile bindable property triggers
 * OnProfileChanged. That method refreshes the name and picture from App.ViewModel.AuthStudent
 * rather than from the bound value, while UpdateNameLabel refreshes only the name from the same
 * source.
 */
using Xamarin.Forms;
using EvteVan.Helpers;
using Jalralio.Common.enums;
using Jalralio.Common;
using EvteVan.Localization;

namespace EvteVan.Views
{
    public class MasterProfileView : Grid
    {
        /// <summary>
        /// Binds two-way by default, and every change of value calls OnProfileChanged.
        /// </summary>
        public static readonly BindableProperty ProfileProperty =
    BindableProperty.Create("Profile", typeof(Student), typeof(Student), null, BindingMode.TwoWay,
          propertyChanged: OnProfileChanged);

        public Student Profile
        {
            get { return (Student)GetValue(ProfileProperty); }
            set { SetValue(ProfileProperty, value); }
        }

        public CircleImage ProfilePicture { get; set; }
        public Label NameLabel { get; set; }


        public MasterProfileView()
        {

            Padding = new Thickness(20, 25, 10, 10);
            BackgroundColor = JalralioColors.ProfileBackground;
            // Column 0 is a fixed 60 wide to fit the 60x60 picture, and column 1 takes the rest of
            // the width.
            ColumnDefinitions = new ColumnDefinitionCollection {
                
                new ColumnDefinition{Width = 60},
                new ColumnDefinition { Width = GridLength.Star},

            };

            // Four rows of 20, 25, 25 and 20, plus three gaps of 3, add up to 99 units of height
            // inside the padding.
            RowDefinitions = new RowDefinitionCollection {

                new RowDefinition { Height = 20 },
                new RowDefinition { Height = 25 },
                new RowDefinition { Height = 25 },
                new RowDefinition { Height = 20 },
                
                
            };

            ColumnSpacing = 20;
            RowSpacing = 3;





            ProfilePicture = new CircleImage
            {

                BorderColor = Color.White,
                BorderThickness = 3,
                WidthRequest = 60,
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFill,
                DownsampleWidth = 60
            };

            NameLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 20
            };

            var EditProfileLabel = new FontAwesomeLabel
            {

                TextColor = Color.White,
                Text = FontAwesomeIcons.Pencil + " " + AppResources.ProfileEditProfileAction,
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Start
            };


            

            // The picture spans column 0 from row 0 up to, but not including, row 4, so all four
            // rows. The name and edit label sit in rows 1 and 2 of column 1, which leaves rows 0
            // and 3 as spacing.
            Children.Add(ProfilePicture, 0, 1, 0, 4);
            Children.Add(NameLabel, 1, 1);
            Children.Add(EditProfileLabel, 1, 2);


            // One recognizer is shared by the picture and the edit label, so both open the same
            // profile editor.
            var tapGestureRecognizer = new TapGestureRecognizer();

            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                App.ViewModel.DisplayEditProfile();
            };

            ProfilePicture.GestureRecognizers.Add(tapGestureRecognizer);
            EditProfileLabel.GestureRecognizers.Add(tapGestureRecognizer);


        }



        public void UpdateNameLabel()
        {
            var student = App.ViewModel.AuthStudent;
            // Null-conditional access yields empty parts for a missing student or name, so the
            // label can end up showing only the separating space.
            NameLabel.Text = student?.FirstName + " " + student?.LastName;
        }





        



        static void OnProfileChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var masterProfileView = bindable as MasterProfileView;
            var student = App.ViewModel.AuthStudent;

            if (masterProfileView != null)
            {
                // The picture is cleared and then set to the placeholder, so each profile change
                // leaves it showing unknownUser.png.
                masterProfileView.ProfilePicture.Source = null;
                // The name is read from App.ViewModel.AuthStudent, not from the new Profile value.
                var name = student?.FirstName + " " + student?.LastName;
                masterProfileView.NameLabel.Text = name ?? student?.Email ?? AppResources.TextUnknownName;
                masterProfileView.ProfilePicture.Source = "unknownUser.png";
            }
        }
    }
}
