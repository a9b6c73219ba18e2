/*
 * Collects icon glyphs as one-character strings, so views can set a label's text to an icon by
 * field name instead of repeating escape codes. Most values are a single character from the
 * Unicode Private Use Area (U+E000 to U+F8FF). That area has no standard glyph, so a value shows
 * an icon only when the control's font maps that code point.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace EvteVan.Helpers
{
    /// <summary>
    /// Fields are static readonly, not const, so the type initializer sets them once, in
    /// declaration order, and they cannot serve as attribute arguments or switch case labels.
    /// </summary>
    public static class FontAwesomeIcons
    {
        public static readonly string User = "\uf007";
        public static readonly string Password = "\uf023";
        public static readonly string Email = "\uf0e0";
        public static readonly string Male = "\uf183";
        public static readonly string Female = "\uf182";
        public static readonly string NonBinary = Convert.ToChar(0xf22d).ToString();
        public static readonly string Calendar = Convert.ToChar(0xf073).ToString();
        public static readonly string Pencil = "\uf040";
        public static readonly string Overview = "\uf015";
        public static readonly string BusinessPlan = "\uf298";
        public static readonly string Funding = "\uf155";
        public static readonly string Resources = "\uf002";
        public static readonly string Glossary = "\uf0eb";
        public static readonly string Settings = "\uf013";
        public static readonly string SignOut = "\uf08b";
        /// <summary>
        /// Unlike its neighbours this is an ordinary character outside the private-use range, so
        /// ordinary text fonts can draw it too.
        /// </summary>
        public static readonly string HamburgerIcon = "☰";
        public static readonly string Compass = "\uf14e";
        public static readonly string Money = "\uf0d6";
        public static readonly string PieChart = "\uf200";
        /// <summary>
        /// Holds the same code point as Settings, so both names give an equal string.
        /// </summary>
        public static readonly string Gear = "\uf013";
        public static readonly string Gift = "\uf06b";
        public static readonly string Lock = "\uf023";
        public static readonly string AngleRight = "\uf105";
        public static readonly string ClosedCircle = "\uf111";
        public static readonly string CheckMark = "\uf14a";
        public static readonly string CheckMarkNoBackground = "\uf00c";
        public static readonly string CloseX = "\uf00d";
        public static readonly string OpenBox = "\uf096";
        public static readonly string DownChevron = "\uf13a";
        public static readonly string UpChevron = "\uf139";
        public static readonly string DotCircle = Convert.ToChar(0xf192).ToString();
        public static readonly string OpenCircle = Convert.ToChar(0xf111).ToString();
        public static readonly string Location = Convert.ToChar(0xf124).ToString();
        public static readonly string AltGender = Convert.ToChar(0xf225).ToString();
        public static readonly string Plus = Convert.ToChar(0xf067).ToString();
        public static readonly string Close = Convert.ToChar(0xf00d).ToString();
        public static readonly string Trash = Convert.ToChar(0xf1f8).ToString();
        public static readonly string Trash_o = Convert.ToChar(0xf014).ToString();
        public static readonly string AngleDown = Convert.ToChar(0xf107).ToString();
        /// <summary>
        /// Shares its code point with Overview; either field yields the same string.
        /// </summary>
        public static readonly string Home = Convert.ToChar(0xf015).ToString();
    }
}
