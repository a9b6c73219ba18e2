/*
 * Splits a string marked with bracketed tags into Xamarin.Forms spans: text after an opening [em]
 * tag is bold and JalralioGreen, and other text is plain. Add builds a throwaway instance whose
 * fields carry the parse position and pending text between readStrings, readTag and storeString.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace EvteVan.Localization
{
	public class LocalizationSpans
	{
		public static void Add(IList<Span> spans, string str)
		{
			LocalizationSpans localization = new LocalizationSpans ();
			localization.read (spans, str);
		}
			
		private void read(IList<Span> spans, string str)
		{
			this.str = str.ToCharArray ();

			currentStr = "";
			tagName = "";

			index = 0;

			strings.Clear ();
			tags.Clear ();

			readStrings ();

			for(int i = 0; i < strings.Count; i++)
			{
				string s = strings[i];

				// Only the exact tag name em is styled; text after any other tag name stays plain.
				// Example: "a [em]b[/em]" gives "a " plain, then "b" bold.
				if (!tags[i].Equals("em"))
				{					
					spans.Add (new Span(){Text = s});
				} else
				{
					spans.Add (new Span(){Text = s, FontAttributes = FontAttributes.Bold, ForegroundColor = Helpers.JalralioColors.JalralioGreen});
				}
			}
		}
			
		private void readStrings()
		{
			while (index < str.Length)
			{
				char c = str [index]; 
				index++;

				if (c == '[')
				{
					storeString ();
					readTag ();

				} else
				{
					currentStr += c.ToString ();
				}
			}

			storeString ();
		}

		private void readTag()
		{
			string result = "";

			bool isOpenTag = true;

			while (index < str.Length)
			{
				char c = str [index]; 
				index++;

				// A slash anywhere inside the brackets makes it a closing tag, which resets the
				// tag to none; tags therefore do not nest.
				if (c == '/')
				{
					isOpenTag = false;
				}

				if (c == ']')
				{
					break;
				}
				result += c.ToString ();
			}

			if (isOpenTag)
			{
				tagName = result;
			} else
			{
				tagName = "";
			}
		}

		private void storeString()
		{
			// Empty runs are skipped, which keeps strings and tags the same length for the loop in
			// read.
			if (!currentStr.Length.Equals (0)) {
				
				strings.Add (currentStr);
				currentStr = "";
				tags.Add (tagName);
			}
		}

		char[] str;

		string currentStr;
		string tagName;

		int index;

		List<string> strings = new List<string> ();
		List<string> tags = new List<string> ();
	}
}
