// Stands in for the Android host (Mono.Android): colours, typefaces, paints, paths, canvases, drawables and
// styled text. Nothing is drawn: each object keeps what it is given.
using System.Collections.Generic;
using Android.Content.Res;
using Android.Graphics;
using Java.Lang;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static Color White => new Color(255, 255, 255, 255);

        public static Color Rgb(int red, int green, int blue) => new Color((byte)red, (byte)green, (byte)blue, 255);

        public override string ToString() => $"#{A:X2}{R:X2}{G:X2}{B:X2}";
    }

    public enum TypefaceStyle
    {
        Normal = 0,
    }

    public class Typeface : Object
    {
        public string Asset { get; private set; }

        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface { Asset = path };
    }

    public class Paint : Object
    {
        public enum Style
        {
            Fill,
            Stroke,
        }

        public enum Align
        {
            Left,
            Center,
            Right,
        }

        Style style;
        Typeface typeface;

        public Color Color { get; set; }
        public float TextSize { get; set; } = 14;
        public Align TextAlign { get; set; }

        public void SetStyle(Style style) => this.style = style;

        public Typeface SetTypeface(Typeface typeface) => this.typeface = typeface;

        // About half an em per character.
        public float MeasureText(ICharSequence text, int start, int end) => (end - start) * TextSize * 0.5f;
    }

    public class Path : Object
    {
        public List<(float X, float Y)> Points { get; } = new List<(float, float)>();

        public void LineTo(float x, float y) => Points.Add((x, y));
    }

    public class Canvas : Object
    {
        public List<object> Drawn { get; } = new List<object>();

        public void DrawPath(Path path, Paint paint) => Drawn.Add((path, paint));

        public void DrawText(ICharSequence text, int start, int end, float x, float y, Paint paint) => Drawn.Add((text.ToString().Substring(start, end - start), x, y, paint));
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Object
    {
        public Drawable(int resourceId)
        {
            ResourceId = resourceId;
        }

        public int ResourceId { get; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) : base(0)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}

namespace Android.Text
{
    public enum SpanTypes
    {
        None = 0,
    }

    public class SpannableString : Object, ICharSequence
    {
        readonly string text;

        public SpannableString(string text)
        {
            this.text = text;
        }

        public List<(Object What, int Start, int End)> Spans { get; } = new List<(Object, int, int)>();

        /// <summary>
        /// The flags are dropped here; on Android they set the span's priority and how it treats
        /// text inserted at its edges.
        /// </summary>
        public void SetSpan(Object what, int start, int end, SpanTypes flags) => Spans.Add((what, start, end));

        public override string ToString() => text;
    }

    public class TextPaint : Paint
    {
        public int BaselineShift { get; set; }

        /// <summary>
        /// A fixed 0.8 of the text size above the baseline, so size 14 gives -11.2, where Android
        /// reads the ascent from the typeface's font metrics and it varies by font.
        /// </summary>
        public float Ascent() => -TextSize * 0.8f;
    }

    public abstract class Layout : Object
    {
        public enum Alignment
        {
            AlignNormal,
            AlignOpposite,
            AlignCenter,
        }
    }
}

namespace Android.Text.Style
{
    using Android.Text;

    public class TextAppearanceSpan : Object
    {
        /// <summary>
        /// Only family and size are kept; the style and both colour lists are ignored, while
        /// Android applies them to the text.
        /// </summary>
        public TextAppearanceSpan(string family, TypefaceStyle style, int size, ColorStateList color, ColorStateList linkColor)
        {
            Family = family;
            TextSize = size;
        }

        public string Family { get; }
        public int TextSize { get; }
    }

    public class RelativeSizeSpan : Object
    {
        public RelativeSizeSpan(float proportion)
        {
            SizeChange = proportion;
        }

        public float SizeChange { get; }
    }

    public class ForegroundColorSpan : Object
    {
        public ForegroundColorSpan(Color color)
        {
            ForegroundColor = color;
        }

        public Color ForegroundColor { get; }
    }

    public class AlignmentSpanStandard : Object
    {
        public AlignmentSpanStandard(Layout.Alignment align)
        {
            Alignment = align;
        }

        public Layout.Alignment Alignment { get; }
    }

    public class SuperscriptSpan : Object
    {
        public virtual void UpdateDrawState(TextPaint tp) => tp.BaselineShift += (int)(tp.Ascent() / 2);

        public virtual void UpdateMeasureState(TextPaint tp) => tp.BaselineShift += (int)(tp.Ascent() / 2);
    }
}
