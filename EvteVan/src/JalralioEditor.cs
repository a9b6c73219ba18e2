using EvteVan.Helpers;
using Xamarin.Forms;

namespace EvteVan
{
    /// <summary>
    /// Editor whose extras are applied natively by the platform's JalralioEditorEffect: the
    /// placeholder as hint, long-press-to-edit, a green rounded border, line limits, and a
    /// selection mode in which a tap toggles IsSelected instead of editing.
    /// </summary>
    public class JalralioEditor : Editor
    {
        /// <summary>
        /// Two-way, so a long press that switches editing on reaches the bound view model.
        /// </summary>
        public static readonly BindableProperty CanEditProperty =
            BindableProperty.Create(nameof(CanEdit), typeof(bool), typeof(JalralioEditor), true, BindingMode.TwoWay);

        /// <summary>
        /// Two-way, so a tap that toggles the selection reaches the bound view model.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(JalralioEditor), false, BindingMode.TwoWay);

        public JalralioEditor()
        {
            // The name must match the effect group and name the platform registers.
            Effects.Add(Effect.Resolve("JalralioCommunity.JalralioEditorEffect"));
        }

        public bool CanEdit
        {
            get => (bool)GetValue(CanEditProperty);
            set => SetValue(CanEditProperty, value);
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        // Read once, when the effect attaches.
        public bool LongPressEditEnabled { get; set; }
        public bool HasGreenRoundedBorder { get; set; }
        public bool SelectionIsEnabled { get; set; }
        public int NumberOfLines { get; set; } = 1;

        /// <summary>
        /// int.MaxValue means no limit.
        /// </summary>
        public int MaxLines { get; set; } = int.MaxValue;

        public Color SelectedTextColor { get; set; } = Color.White;
        public Color SelectedBackgroundColor { get; set; } = JalralioColors.JalralioGreen;

        /// <summary>
        /// Whether the box grows with its text instead of keeping its height.
        /// </summary>
        public bool CanGrowVertically
        {
            get => AutoSize == EditorAutoSizeOption.TextChanges;
            set => AutoSize = value ? EditorAutoSizeOption.TextChanges : EditorAutoSizeOption.Disabled;
        }
    }
}
