/*
 * Stacks three customer views vertically inside a scroll view. Each view's SampleCustomer is bound
 * to FirstProfile, SecondProfile or ThirdProfile on the binding context it inherits from its
 * parent.
 */
using EvteVan;

using Xamarin.Forms;

namespace EvteVan
{
    public class CustomerProfilesLayout : ScrollView
    {
        /// <summary>
        /// The three profile views are built the same way: transparent, with no padding or margin,
        /// so the stack's padding and spacing alone set the gaps between them.
        /// </summary>
        private CustomerView firstProfileView = new CustomerView()
        {
            BackgroundColor = Color.Transparent,
            Padding = 0,
            Margin = 0,
        };

        private CustomerView secondProfileView = new CustomerView()
        {
            BackgroundColor = Color.Transparent,
            Padding = 0,
            Margin = 0,
        };

        private CustomerView thirdProfileView = new CustomerView()
        {
            BackgroundColor = Color.Transparent,
            Padding = 0,
            Margin = 0,
        };

        public CustomerProfilesLayout()
        {
            // Adds 5 units above and below the whole list. The inner stack adds 10 on each side
            // and 2 between profiles.
            this.Padding = new Thickness(0,5,0,5);

            var backgroundGrid = new StackLayout()
            {
                Padding = new Thickness(10,0,10,0),
                Spacing = 2,
                Children =
                {
                    firstProfileView,
                    secondProfileView,
                    thirdProfileView,
                }
            };

            this.Content = backgroundGrid;

            // These bindings give no source, so each path is resolved against the binding context
            // that flows down to this layout.
            firstProfileView.SetBinding(CustomerView.SampleCustomerProperty, "FirstProfile");
            secondProfileView.SetBinding(CustomerView.SampleCustomerProperty, "SecondProfile");
            thirdProfileView.SetBinding(CustomerView.SampleCustomerProperty, "ThirdProfile");
        }
    }
}
