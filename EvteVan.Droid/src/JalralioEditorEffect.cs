/*
 * Android effect that drives the native EditText of a JalralioEditor from the editor's properties.
 * On attach it keeps the original background and wires the optional long press and click handlers.
 * It then applies placeholder, selection mode, editability, the rounded border and the selected
 * look, in that order. Of later property changes, only Placeholder, IsSelected and CanEdit act.
 * The handlers change CanEdit and IsSelected on the Forms editor, and those changes come back
 * through OnElementPropertyChanged to update the native view.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using EvteVan.Droid;
using EvteVan.Views;
using System.ComponentModel;
using AndroidEditorImeOptions = Android.Views.InputMethods.ImeAction;

[assembly: ExportEffect(typeof(JalralioEditorEffect), "JalralioEditorEffect")]
namespace EvteVan.Droid
{
    /// <summary>
    /// Adds placeholder, long-press-to-edit, selectable toggle and rounded-border styling to a
    /// JalralioEditor.
    /// </summary>
    public class JalralioEditorEffect : PlatformEffect
    {
        EditText nativeTextField;
        JalralioEditor formsEditor;
        /// <summary>
        /// Captured before any styling, so a deselected editor can get its native background back.
        /// </summary>
        Android.Graphics.Drawables.Drawable originalBackground;

        public JalralioEditorEffect()
        {
        }

        protected override void OnAttached()
        {
            nativeTextField = (Control as EditText);
            formsEditor = (Element as JalralioEditor);
            originalBackground = nativeTextField.Background;

            // A long press sets CanEdit to true, which reaches updateCanEdit through the property
            // change.
            if(formsEditor.LongPressEditEnabled) {
                nativeTextField.LongClickable = true;
                nativeTextField.LongClick += handleLongPress;
            }

            updatePlaceholder();
            // Selection mode runs before updateCanEdit, so the CanEdit false it sets is what gets
            // applied.
            initializeSelectionIsEnabled();
            updateCanEdit();
            InitBackground();
            updateIsSelected();
        }

        void InitBackground()
        {
            if(!formsEditor.HasGreenRoundedBorder) {
                return;
            }

            // The Forms background colour is cleared before the rounded drawable is set, and the
            // 30-pixel padding keeps text off the border.
            formsEditor.BackgroundColor = Color.Transparent;
            nativeTextField.SetBackgroundResource(Resource.Drawable.borderRoundedLightGreenButton);
            nativeTextField.SetPadding(30, 30, 30, 30);
        }

        protected override void OnDetached()
        {
            formsEditor = null;
            nativeTextField = null;
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);

            switch(args.PropertyName) {
                case "Placeholder":
                    updatePlaceholder();
                    break;
                case "IsSelected":
                    updateIsSelected();
                    break;
                case "SelectedBackgroundColor":
                    break;
                case "SelectedTextColor":
                    break;
                case "SelectionIsEnabled":
                    break;
                case "FontSizeProperty":
                    break;
                case "FontFamily":
                case "Height":
                case "Text":
                    break;
                case "CanEdit":
                    updateCanEdit();
                    break;
                case "Renderer":
                    break;
            }
        }

        void initializeNumberOfLines()
        {
            // One line means single-line input whose Done action is labelled with the system's OK
            // string. Otherwise the line count is fixed, and MaxLines applies unless it is
            // int.MaxValue.
            if(formsEditor.NumberOfLines == 1) {
                nativeTextField.SetSingleLine(true);

                var doneString = Android.Content.Res.Resources.System.GetString(Android.Resource.String.Ok);
                nativeTextField.SetImeActionLabel(doneString, AndroidEditorImeOptions.Done);
            }
            else {
                nativeTextField.SetLines(formsEditor.NumberOfLines);
                if(formsEditor.MaxLines != int.MaxValue)
                    nativeTextField.SetMaxLines(formsEditor.MaxLines);
            }
        }

        void updatePlaceholder()
        {
            // Copies the placeholder as it is, so an empty value clears the hint.
            nativeTextField.Hint = formsEditor.Placeholder;
        }

        void updateCanEdit()
        {
            // All four flags follow CanEdit, so a non-editable editor cannot take focus or have
            // its text selected.
            nativeTextField.SetTextIsSelectable(formsEditor.CanEdit);
            nativeTextField.Focusable = formsEditor.CanEdit;
            nativeTextField.FocusableInTouchMode = formsEditor.CanEdit;
            nativeTextField.Clickable = formsEditor.CanEdit;

            if(formsEditor.CanEdit) {
                // While the editor is editable, each native focus gain is passed on to the Forms
                // editor's Focus.
                nativeTextField.FocusChange += HandleFieldFocus;
            }
            else {
                nativeTextField.FocusChange -= HandleFieldFocus;
            }
        }

        private void HandleFieldFocus(object sender, Android.Views.View.FocusChangeEventArgs args)
        {
            if(args.HasFocus) {
                formsEditor.Focus();
            }
        }

        void initializeSelectionIsEnabled()
        {
            if(formsEditor.SelectionIsEnabled) {
                // In selection mode the editor starts read-only, and a tap toggles IsSelected
                // instead of editing.
                formsEditor.CanEdit = false;

                nativeTextField.Click += handleClick;
                updateCanEdit();
            }
        }

        void handleClick(object sender, EventArgs e)
        {
            formsEditor.IsSelected = !formsEditor.IsSelected;
        }

        void updateIsSelected()
        {
            if(!formsEditor.SelectionIsEnabled) {
                return;
            }

            // A selected editor takes the selected text colour and the light green border
            // drawable. Deselecting restores the captured background, reapplies the rounded border
            // if it is configured, and restores the normal text colour.
            if(formsEditor.IsSelected) {
                nativeTextField.SetTextColor(formsEditor.SelectedTextColor.ToAndroid());
                nativeTextField.SetBackgroundColor(formsEditor.SelectedBackgroundColor.ToAndroid());
                nativeTextField.SetBackgroundResource(Resource.Drawable.borderLightGreenButton);
            }
            else {
                nativeTextField.Background = originalBackground;
                InitBackground();
                nativeTextField.SetTextColor(formsEditor.TextColor.ToAndroid());
            }
        }

        void handleLongPress(object sender, Android.Views.View.LongClickEventArgs e)
        {
            formsEditor.CanEdit = true;
        }

        static int getHeight(Context context, Java.Lang.ICharSequence text, int deviceWidth)
        {
            // Measures the text's height in a throwaway TextView that is at most deviceWidth wide
            // and has no height limit.
            var textView = new TextView(context);
            textView.TextFormatted = text;

            var widthMeasureSpec = Android.Views.View.MeasureSpec.MakeMeasureSpec(deviceWidth, MeasureSpecMode.AtMost);
            var heightMeasureSpec = Android.Views.View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);

            textView.Measure(widthMeasureSpec, heightMeasureSpec);
            return textView.MeasuredHeight;
        }
    }
}
