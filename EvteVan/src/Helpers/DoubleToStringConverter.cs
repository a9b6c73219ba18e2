/*
 * Turns a nullable double into text and back for a two-way binding, and keeps state per instance,
 * so a converter instance should not be shared between bindings. ConvertBack notes whether the
 * typed text ends in a point or comma. The next Convert adds that character back, because the
 * parsed double cannot hold a trailing separator.
 */
using Xamarin.Forms;
using System;
using System.Globalization;
using EvteVan;

namespace EvteVan.Helpers
{
	internal class DoubleToStringConverter:IValueConverter
	{
		private bool firstTime = true;
		private bool wasPoint = false;
		private bool wasComma = false;
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			double? val = (double?)value;
			string returnable = "";
			if (val.HasValue) {
				// Only the first Convert shows zero as empty text, and a null value always gives
				// empty text.
				if (val != 0 || !firstTime) {
					returnable = JalralioUtils.DoubleToString(val.Value);
				}
			}

			if (wasPoint) {
				returnable += ".";
			}
			if (wasComma) {
				returnable += ",";
			}

			firstTime = false;
			return returnable;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
			string val = (string)value;

			if (val.EndsWith(".")) {
				wasPoint = true;
			} else {
				wasPoint = false;
			}
			if (val.EndsWith(",")) {
				wasComma = true;
			} else {
				wasComma = false;
			}
			double? returnable = null;
			double dbl;
			if (double.TryParse(val, out dbl)) {
				returnable = dbl;
			}

			return returnable;
		}
	}
}
