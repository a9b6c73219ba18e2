/*
 * Custom TextView that draws a filled ribbon with a V-shaped notch in its bottom edge and a white
 * check icon centred on it. Initialize derives every size from the screen width and fixes the
 * view's width and height. OnDraw paints the shape and the icon from those values after the base
 * text drawing.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using EvteVan.Droid;
using EvteVan.Helpers;
using Android.Widget;
using Android.Text.Style;
using Android.Text;

namespace EvteVan.Droid
{
    public class CompleteFlag : TextView
    {
        int checkMarkWidth;
        int checkMarkHeight;
        int checkPaddingVertical;
        int checkPaddingHorizontal;

        public CompleteFlag(Context context) : base(context)
        {
            Initialize();
        }

        public CompleteFlag(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public CompleteFlag(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        void Initialize()
        {
            // On a 1080-pixel-wide screen this gives width 108, height 133, vertical padding 13
            // and horizontal padding 11.
            int width = Resources.DisplayMetrics.WidthPixels;
            var actualCheckMarkWidth = width * 0.1;
            checkMarkWidth = Convert.ToInt32(Math.Round(actualCheckMarkWidth));
            // The extra 25 pixels are the depth of the notch, whose point sits at a y equal to the
            // width.
            checkMarkHeight = Convert.ToInt32(Math.Round(actualCheckMarkWidth) + 25);
            checkPaddingVertical = Convert.ToInt32(Math.Round((double)(checkMarkHeight * 0.1)));
            checkPaddingHorizontal = Convert.ToInt32(Math.Round((double)(checkMarkWidth * 0.1)));

            SetWidth(checkMarkWidth);
            SetHeight(checkMarkHeight);


        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);

            Paint paint = new Paint();
            paint.SetStyle(Android.Graphics.Paint.Style.Fill);
            paint.Color = Color.Rgb(246, 221, 0);
            Paint paint2 = new Paint();
            paint2.Color = Color.White;
            paint2.TextSize = (float)(checkMarkHeight / 2);
            paint2.TextAlign = Android.Graphics.Paint.Align.Center;
            paint2.SetStyle(Android.Graphics.Paint.Style.Fill);

            Typeface font = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.ApplicationContext.Assets, "iconize-fontawesome.ttf");
            paint2.SetTypeface(font);

            Path path = new Path();
            path.LineTo(0, 0);
            // Traces down the left edge, up to the notch point at (width/2, width), down to the
            // bottom right corner and back along the top.
            path.LineTo(0, checkMarkHeight);
            path.LineTo(checkMarkWidth / 2, checkMarkWidth);
            path.LineTo(checkMarkWidth, checkMarkHeight);
            path.LineTo(checkMarkWidth, 0);
            path.LineTo(0, 0);

            var checkmark = new SpannableString(FontAwesomeIcons.CheckMarkNoBackground);

            checkmark.SetSpan(new TextAppearanceSpan("fontawesome", TypefaceStyle.Normal, checkMarkHeight / 2, null, null), 0, 1, 0);
            float textWidth = Paint.MeasureText(checkmark, 0, 1);

            canvas.DrawPath(path, paint);
            // The icon is centred horizontally at width/2, with its baseline at half the height
            // plus the vertical padding; integer halving gives 66 + 13 = 79 for a height of 133.
            canvas.DrawText(checkmark, 0, 1, checkMarkWidth / 2, (checkMarkHeight / 2) + checkPaddingVertical, paint2);
        }
    }
}
