/*
 * A collapsible Frame that shows one partnership type and its partnerships. Assigning
 * TypePartnerships sets the binding context and refreshes the row: the expanded or collapsed
 * layout is chosen from the model's IsExpanded flag, the title comes from the localized type, and
 * the detail line holds the comma-joined names. Tapping the chevron switches the layout and flips
 * that flag, so the open or closed state is kept in the model. The Edit and Delete handlers for
 * list cells walk up the visual tree from the tapped view to reach the cell, the page or row, and
 * the view model.
 */
namespace EvteVan
{
    using Jalralio.Common.Models;
    using EvteVan.Helpers;
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class KeyPartnershipRow : Frame
    {
        public KeyPartnershipRow()
        {
            InitializeComponent();

            // The list gets a quarter of the screen height; a screen height of 800 gives 200.
            this.partnershipsList.HeightRequest = App.ScreenHeight * 0.25;
            if (Device.RuntimePlatform == Device.Android)
            {
                chevron.FontFamily = JalralioFonts.FontAwesomeFontFamilyOnAndroid;
                chevron.FontSize = App.ScreenWidth * 0.097;
            }
        }

        public TypePartnershipWithPartnerships TypePartnerships
        {
            get => this.BindingContext as TypePartnershipWithPartnerships;
            // BindingContext is assigned before UpdateUI because UpdateUI reads the model back
            // through this getter.
            set
            {
                this.BindingContext = value;
                this.UpdateUI(value);
            }
        }

		public void SetTypePartnerships(TypePartnershipWithPartnerships partnership)
		{
            this.TypePartnerships = partnership;
		}

		private void UpdateUI(TypePartnershipWithPartnerships partnership)
        {
            // The layout follows the model's flag, so a row that is bound again shows its saved
            // state.
            if (TypePartnerships.IsExpanded) this.expandView();
            else this.collapseView();

            // Each name is followed by ", ", and the two trims remove the trailing space and then
            // the comma: names A and B give "A, B, ", then "A, B,", then "A, B". With no
            // partnerships the string stays empty and neither trim runs.
            var partnershipNames = string.Empty;
            foreach(var partnership2 in this.TypePartnerships.KeyPartnerships)
            {
                partnershipNames = partnershipNames + partnership2.Name + ", ";
            }

            if (!string.IsNullOrWhiteSpace(partnershipNames) && partnershipNames.Length != 1)
            {
                partnershipNames = partnershipNames.Substring(0, partnershipNames.Length - 1);
            }

            if (TypePartnerships.KeyPartnerships.Count > 0)
            {
                partnershipNames = partnershipNames.Substring(0, partnershipNames.Length - 1);
            }

            // The label text is set through the main thread dispatcher.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.titleLabel.Text = Localization.LocalizationLists.GetTypePartner(partnership.Type);
                this.detailLabel.Text = partnershipNames;
            });
        }

        void ToggleExpand(object sender, EventArgs e)
        {
            chevron.IsEnabled = false;
            // The layout is switched from the current flag before the flag is flipped, so
            // collapseView runs when IsExpanded was true.
            if (TypePartnerships.IsExpanded) this.collapseView();
            else this.expandView();
            TypePartnerships.IsExpanded = !TypePartnerships.IsExpanded;
            chevron.IsEnabled = true;
        }

        void expandView()
        {
            this.titleLabel.SetValue(Grid.RowSpanProperty, 2);
            this.detailLabel.IsVisible = false;
            this.border.IsVisible = true;
            this.partnershipsList.IsVisible = true;
            this.chevron.Text = FontAwesomeIcons.UpChevron;

            if(Device.RuntimePlatform == Device.Android)
            {
                if (this.Content is Grid gridContent)
                {
                    // On Android the fourth grid row is sized at 45 per partnership, so 4
                    // partnerships give 180; collapseView sets it back to Auto.
                    gridContent.RowDefinitions[3].Height = TypePartnerships.KeyPartnerships.Count * 45;
                }
            }
        }

        void collapseView()
        {
            this.titleLabel.SetValue(Grid.RowSpanProperty, 1);
            this.detailLabel.IsVisible = true;
            this.border.IsVisible = false;
            this.partnershipsList.IsVisible = false;
            this.chevron.Text = FontAwesomeIcons.DownChevron;

            if (Device.RuntimePlatform == Device.Android)
            {
                if (this.Content is Grid gridContent)
                {
                    gridContent.RowDefinitions[3].Height = GridLength.Auto;
                }
            }
        }

        void Edit(object sender, EventArgs e)
        {
            // The cell is taken as the grandparent of the tapped view, and the page is found by a
            // type search up the tree.
            var cell = ((View)sender).Parent.Parent as ViewCell;
            var parentView = JalralioUtils.FindViewByType<KeyPartnershipsPage>(((View)sender));
            if (cell != null && parentView != null)
            {
                var partnership = cell.BindingContext as KeyPartnership;
                if (partnership == null)
                    return;

                parentView.EditButton_Clicked(partnership);
            }
        }

        void Delete(object sender, EventArgs e)
        {
            var cell = ((View)sender).Parent.Parent as ViewCell;
            
            // The row is expected five parents above the tapped view. The view model is read from
            // the binding context six parents above the row, and the null-conditional call does
            // nothing when that context is not a KeyPartnershipsViewModel.
            var parentView = ((View)sender).Parent.Parent.Parent.Parent.Parent as KeyPartnershipRow;
            if (cell != null && parentView != null)
            {
                var partnership = cell.BindingContext as KeyPartnership;
                if (partnership == null)
                    return;

                (parentView.Parent.Parent.Parent.Parent.Parent.Parent.BindingContext as KeyPartnershipsViewModel)?.RemovePartnership(partnership);
            }
        }
    }
}
