/*
 * Shows a business plan's key activities as a stack of rows in a Grid, with a bindable
 * KeyActivities list. When that list changes, a static handler matches it against a cache of
 * KeyActivityRow views keyed by activity name. It refreshes rows it finds, creates rows for new
 * names, and rebuilds activityStack from the cache. The constructor fills texts from AppResources,
 * and the two button properties let a hosting page attach its own handlers.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalralio.Common.Models;
using EvteVan.Helpers;
using EvteVan.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace EvteVan
{
	public partial class KeyActivitiesLayout : Grid
	{
        /// <summary>
        /// Keeps rows alive across list changes so a row whose name survives is updated rather than
        /// recreated; the stack shows rows in the dictionary's enumeration order, which need not
        /// match the incoming list's order.
        /// </summary>
        private Dictionary<string, KeyActivityRow> keyActivitiesToBeLoaded = new Dictionary<string, KeyActivityRow>();
        public static readonly BindableProperty KeyActivitiesProperty =
            BindableProperty.Create("KeyActivities", typeof(IEnumerable<KeyActivity>), typeof(IEnumerable<KeyActivity>), new List<KeyActivity>(), BindingMode.TwoWay, propertyChanged: HandleBindingPropertyChangedDelegate);

		public KeyActivitiesLayout()
		{
			InitializeComponent ();
            // Reads CompanyName from App.ViewModel, so that view model must exist before this
            // layout is constructed.
            pageTitle.Text = JalralioUtils.replaceCompanyName(AppResources.CompanyKeyActivitiesTitle, App.ViewModel.CompanyName);
            pageTitle.TextColor = Color.Black;

            emptyTeamLabel.FormattedText = AppResources.EmptyKeyActivitiesPlaceholder;
            saveButton.Text = AppResources.ActionDone;
            // Sizes the button to 55% of screen width, e.g. 400 gives 220.
            saveButton.WidthRequest = App.ScreenWidth * 0.55;
        }

        public Button AddButton
        {
            get
            {
                return plusButton;
            }
        }

        public Button SaveButton
        {
            get
            {
                return saveButton;
            }
        }

        public IEnumerable<KeyActivity> KeyActivities
        {
            get { return (IEnumerable<KeyActivity>)GetValue(KeyActivitiesProperty); }
            set { SetValue(KeyActivitiesProperty, value); }
        }

        static void HandleBindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as KeyActivitiesLayout;
            var stack = view?.activityStack;
            // A null new value leaves the current rows on screen unchanged.
            if (stack == null) return;
            if (newValue == null) return;

            var adding = newValue as IEnumerable<KeyActivity>;

            // Read once per change and passed to every row, so BusinessPlan must already be
            // loaded.
            var employees = BusinessPlanService.Instance.BusinessPlan.Team;

            // Drops cached rows whose activity name no longer appears in the new list. Matching is
            // by Name only, so a renamed activity loses its old row and gets a new one. The cached
            // names are the ones checked, as an edit renames the shared activity before the change.
            foreach (var cachedName in view.keyActivitiesToBeLoaded.Keys.ToList())
            {
                var toRemove = adding?.FirstOrDefault(act => { return act.Name == cachedName; });
                if (toRemove == null)
                {
                    view.keyActivitiesToBeLoaded.Remove(cachedName);
                }
            }

            foreach (var keyElement in adding)
            {
                if (!string.IsNullOrWhiteSpace(keyElement.Name)){
                if (view.keyActivitiesToBeLoaded.ContainsKey(keyElement.Name))
                {
                    view.keyActivitiesToBeLoaded[keyElement.Name].SetKeyActivities(keyElement, employees);
                }
                else
                {
                    var element = new KeyActivityRow();
                    element.SetKeyActivities(keyElement, employees);
                    view.keyActivitiesToBeLoaded.Add(keyElement.Name, element);
                }
                }
                else
                {
                    // Null names map to the empty key and share one slot, so of two unnamed
                    // activities only the last gets a row; a whitespace name such as " " keeps its
                    // own key.
                    var element = new KeyActivityRow();
                    element.SetKeyActivities(keyElement, employees);
                    view.keyActivitiesToBeLoaded[keyElement.Name ?? string.Empty] = element;
                }
            }

            // Clearing before refilling removes dropped rows from the screen and re-adds reused
            // rows as the same instances.
            stack.Children.Clear();
            foreach (KeyValuePair<string, KeyActivityRow> entry in view.keyActivitiesToBeLoaded)
            {
                stack.Children.Add(entry.Value);
            }
        }
    }
}
