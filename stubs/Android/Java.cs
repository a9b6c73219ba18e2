// Stands in for the Android host (Mono.Android): the Java base object, char sequences, files and JavaCast.
namespace Java.Lang
{
    public class Object : System.IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static implicit operator Object(int value) => new Integer(value);
    }

    public sealed class Integer : Object
    {
        public Integer(int value)
        {
            Value = value;
        }

        public int Value { get; }

        public override string ToString() => Value.ToString();
    }

    /// <summary>Text, read through ToString.</summary>
    public interface ICharSequence
    {
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }

        public override string ToString() => AbsolutePath;
    }
}

namespace Java.Util
{
    // The phone's language and country, from the machine's culture (en_US when it has none).
    public class Locale : Java.Lang.Object
    {
        readonly System.Globalization.CultureInfo culture;

        Locale(System.Globalization.CultureInfo culture)
        {
            this.culture = culture;
        }

        public static Locale Default { get; } = new Locale(System.Globalization.CultureInfo.CurrentCulture.Name == "" ? new System.Globalization.CultureInfo("en-US") : System.Globalization.CultureInfo.CurrentCulture);

        public string Language => culture.TwoLetterISOLanguageName;

        public override string ToString() => culture.Name.Replace('-', '_');
    }
}

namespace Java.Util.Regex
{
    public class Pattern : Java.Lang.Object
    {
        System.Text.RegularExpressions.Regex regex;

        /// <summary>
        /// The pattern is compiled by .NET's regular-expression engine, whose syntax differs from
        /// Java's in some constructs; the added anchors make a match cover the whole input.
        /// </summary>
        public static Pattern Compile(string regex) => new Pattern { regex = new System.Text.RegularExpressions.Regex(@"\A(?:" + regex + @")\z") };

        public Matcher Matcher(string input) => new Matcher(regex.IsMatch(input));
    }

    public class Matcher : Java.Lang.Object
    {
        readonly bool matches;

        internal Matcher(bool matches)
        {
            this.matches = matches;
        }

        // Whether the whole input matches the pattern.
        public bool Matches() => matches;
    }
}

namespace Android.Runtime
{
    public static class Extensions
    {
        public static T JavaCast<T>(this Java.Lang.Object instance) where T : class => (T)(object)instance;
    }
}
