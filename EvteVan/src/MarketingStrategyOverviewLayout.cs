/*
 * Shows three customer profiles stacked vertically in a scrolling view, each bound by property
 * name to the BindingContext the layout inherits. The constructor creates three transparent,
 * unpadded CustomerView controls, places them in a padded StackLayout set as Content, then binds
 * each view's SampleCustomerProperty.
 */
using Xamarin.Forms;
namespace EvteVan
{
    public class MarketingStrategyOverviewLayout : ScrollView
    {
        /// <summary>
        /// Kept as fields so the constructor can bind them after placing them in the stack.
        /// </summary>
        CustomerView firstProfileView, secondProfileView, thirdProfileView;
        public MarketingStrategyOverviewLayout()
        {
            firstProfileView = new CustomerView {
                BackgroundColor = Xamarin.Forms.Color.Transparent,
                Padding = 0,
                Margin = 0
            };
            secondProfileView = new CustomerView
            {
                BackgroundColor = Xamarin.Forms.Color.Transparent,
                Padding = 0,
                Margin = 0
            };
            thirdProfileView = new CustomerView
            {
                BackgroundColor = Xamarin.Forms.Color.Transparent,
                Padding = 0,
                Margin = 0
            };


            // The scroll view pads 5 vertically, while the inner stack pads 10 horizontally.
            Padding = new Xamarin.Forms.Thickness(0, 5, 0,5);
            StackLayout content = new StackLayout()
            {
                Padding = new Xamarin.Forms.Thickness(10,0,10,0),
                Spacing = 2,
                Children =
                {
                    firstProfileView,
                    secondProfileView,
                    thirdProfileView
                }
            };
            
           
            Content = content;
            // Binding paths are strings, so renaming the source property is not caught at compile
            // time.
            firstProfileView.SetBinding(CustomerView.SampleCustomerProperty, "FirstProfile");
            secondProfileView.SetBinding(CustomerView.SampleCustomerProperty, "SecondProfile");
            thirdProfileView.SetBinding(CustomerView.SampleCustomerProperty, "ThirdProfile");
        }
    }
}
