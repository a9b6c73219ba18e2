/*
 * Native TextView that shows a row of page dots as icon-font glyphs separated by spaces. One dot
 * is enlarged in the selected colour, and the rest are smaller, in the unselected colour and
 * raised by MiddleAlignSuperscriptSpan. The TotalDots and CurrentIndex setters keep the index in
 * range and redraw through UpdateDots, while the colour properties only take effect at the next
 * UpdateDots.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Text;
using Android.Text.Style;
using Java.Lang;
using EvteVan.Helpers;

namespace EvteVan.Droid
{
    public class DotsControl : TextView
    {
        int currentIndex;

        int totalDots = 1;
        public int TotalDots 
        {
            get {
                return totalDots;
            }
            set {
                // Zero is stored as 1, and the index is pulled down to the new total, so the index
                // never exceeds the total.
                if(value == 0) {
                    totalDots = 1;
                }
                else {
                    totalDots = value;
                }

                if(totalDots < currentIndex) {
                    currentIndex = totalDots;
                }

                UpdateDots();
            }
        }

        public int CurrentIndex
        {
            get {
                return currentIndex;
            }
            set {
                // Out-of-range values are ignored silently. An index equal to TotalDots is
                // accepted and highlights the last dot.
                if(value > TotalDots || value < 0) {
                    return;
                }

                currentIndex = value;
                UpdateDots();
            }
        }

        public Color SelectedDotsColor { get; set; }
        public Color UnselectedDotsColor { get; set; }

        public DotsControl(Context context) : base(context)
        {
            Typeface font = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.ApplicationContext.Assets, "iconize-fontawesome.ttf");
            this.Typeface = font;
            this.TextAlignment = TextAlignment.Center;
            this.Gravity = GravityFlags.Center;
        }

        public void UpdateDots()
        {
            // A single dot is always drawn selected and enlarged, whatever the index.
            if(this.TotalDots == 1) {
                var spannableString = new SpannableString(FontAwesomeIcons.ClosedCircle ?? "");
                spannableString.SetSpan(new RelativeSizeSpan(1.5f), 0, 1, 0);
                spannableString.SetSpan(new ForegroundColorSpan(SelectedDotsColor), 0, 1, 0);
                this.TextFormatted = spannableString;

                return;
            }

            var botones = string.Empty;

            for(int i = 0; i < this.TotalDots; i++) {
                botones = botones + FontAwesomeIcons.ClosedCircle + " ";
            }

            // Dropping the trailing space puts dot i at index 2*i, assuming each icon is one
            // character: three dots give a five-character string with dots at 0, 2 and 4.
            botones = botones.Substring(0, botones.Length - 1);

            var spannableString2 = new SpannableString(botones);

            // Set size and color spans

            if(this.CurrentIndex == 0) {
                // With 3 dots and index 0, dot [0,1) is selected and [2,5) takes the unselected
                // spans; their end, (TotalDots - 1) * 2 + 1, is the string length.
                spannableString2.SetSpan(new RelativeSizeSpan(1.5f), 0, 1, 0);
                spannableString2.SetSpan(new ForegroundColorSpan(SelectedDotsColor), 0, 1, 0);
                spannableString2.SetSpan(new RelativeSizeSpan(1f), 2, (this.TotalDots - 1) * 2 + 1, 0);
                spannableString2.SetSpan(new ForegroundColorSpan(UnselectedDotsColor), 2, (this.TotalDots - 1) * 2 + 1, 0);
                spannableString2.SetSpan(new MiddleAlignSuperscriptSpan(), 2, (this.TotalDots - 1) * 2 + 1, 0);
            }
            else if(this.CurrentIndex == this.TotalDots) {
                // With 3 dots and index 3, the last dot [4,5) is selected and everything before
                // it, [0,4), is unselected.
                spannableString2.SetSpan(new RelativeSizeSpan(1.5f), this.TotalDots * 2 - 2, this.TotalDots * 2 - 1, 0);
                spannableString2.SetSpan(new ForegroundColorSpan(SelectedDotsColor), this.TotalDots * 2 - 2, this.TotalDots * 2 - 1, 0);
                spannableString2.SetSpan(new RelativeSizeSpan(1f), 0, this.TotalDots * 2 - 2, 0);
                spannableString2.SetSpan(new ForegroundColorSpan(UnselectedDotsColor), 0, this.TotalDots * 2 - 2, 0);
                spannableString2.SetSpan(new MiddleAlignSuperscriptSpan(), 0, this.TotalDots * 2 - 2, 0);
            }
            else {
                // With 3 dots and index 1, dot [2,3) is selected, with unselected spans on [0,1)
                // before it and [3,5) after it.
                spannableString2.SetSpan(new RelativeSizeSpan(1.5f), this.CurrentIndex * 2, this.CurrentIndex * 2 + 1, 0);
                spannableString2.SetSpan(new ForegroundColorSpan(SelectedDotsColor), this.CurrentIndex * 2, this.CurrentIndex * 2 + 1, 0);
                spannableString2.SetSpan(new RelativeSizeSpan(1), 0, this.CurrentIndex * 2 - 1, 0);
                spannableString2.SetSpan(new ForegroundColorSpan(UnselectedDotsColor), 0, this.CurrentIndex * 2 - 1, 0);
                spannableString2.SetSpan(new MiddleAlignSuperscriptSpan(), 0, this.CurrentIndex * 2 - 1, 0);
                spannableString2.SetSpan(new RelativeSizeSpan(1), this.CurrentIndex * 2 + 1, (this.TotalDots - 1) * 2 + 1, 0);
                spannableString2.SetSpan(new ForegroundColorSpan(UnselectedDotsColor), this.CurrentIndex * 2 + 1, (this.TotalDots - 1) * 2 + 1, 0);
                spannableString2.SetSpan(new MiddleAlignSuperscriptSpan(), this.CurrentIndex * 2 + 1, (this.TotalDots - 1) * 2 + 1, 0);
            }

            // Centres the whole string across the view.
            spannableString2.SetSpan(new AlignmentSpanStandard(Android.Text.Layout.Alignment.AlignCenter), 0, (this.TotalDots - 1) * 2 + 1, 0);
            this.TextFormatted = spannableString2;
        }
    }

    /// <summary>
    /// Superscript span that replaces the base shift with one that lifts the small dots toward the
    /// vertical middle of the enlarged one.
    /// </summary>
    public class MiddleAlignSuperscriptSpan : SuperscriptSpan
    {
        public override void UpdateDrawState(TextPaint tp)
        {
            base.UpdateDrawState(tp);

            var ascent = tp.Ascent();
            var textSize = tp.TextSize;
            // Ascent is negative, so the shift is upward: text size 40 with ascent -37 gives
            // (int)(-17) / 2 = -8, a rise of 8 pixels.
            tp.BaselineShift = (int)(ascent + textSize / 2f) / 2;
        }

        public override void UpdateMeasureState(TextPaint tp)
        {
            base.UpdateMeasureState(tp);
            // Applies the same shift while measuring, so layout and drawing agree.
            UpdateDrawState(tp);
        }
    }
}
