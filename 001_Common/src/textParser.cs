using System;
using System.Collections;

namespace Common {

	/// <summary>
	/// Each pair in vals is an original text followed by its replacement.
	/// </summary>
	public class textParser {

		//===========================================================================
		// A series of methods to turn strings into arrays of strings and back.
		//===========================================================================

		//===========================================================================
		// These "vals" are rows of text-translation pairs used by Encode and Decode.
		public static string[] vals = new string[] {	"\"", "<34>", 
														"'", "<44>"};
		//===========================================================================

		public const string delimField = "|";
		public const string delimRecord= "~";
		public const string delimComma="," ;




		//---------------------------------------------------------------------------
		public textParser() { }
		//---------------------------------------------------------------------------
		public static string Encode(string s) {
			// Pairs are applied in order, so Decode reverses Encode only when the input does not
			// already contain the replacement text.
			for(int i=0; i < vals.Length; i+=2)
				s = s.Replace(vals[i], vals[i+1]);
			return s;
		}
		//---------------------------------------------------------------------------
		public static string Decode(string s) {
			for(int i=0; i < vals.Length; i+=2)
				s = s.Replace(vals[i+1], vals[i]);
			return s;
		}
		//---------------------------------------------------------------------------
		public static ArrayList ToArray(string s, string delim) {
			// Empty input gives an empty list, not one empty element. "a~~b" with "~" gives "a",
			// "", "b", and a trailing delimiter adds a final empty element.
			int skip = delim.Length;
			ArrayList returnThis = new ArrayList();

			// An empty delim would make IndexOf return 0 forever, so the loop would never end.
			if(s != "") {
				int i = s.IndexOf(delim);
				while(i != -1) {
					// Add chunk up to delim char.
					returnThis.Add(s.Substring(0, i));
					// s = snip chunk, plus delim char, from s.
					s = s.Substring(i+skip);
					i = s.IndexOf(delim);
				}
				// We probably wind up with a partial chunk at the end.
				returnThis.Add(s);
			}


			return returnThis;
		}
		//---------------------------------------------------------------------------
		public static ArrayList ToArrayCSV (string s) {
			ArrayList returnThis = new ArrayList();

			// Expects the whole line to be wrapped in quotes, with fields separated by "," between
			// quotes. Strings of two characters or fewer return an empty list, and escaped quotes
			// inside a field are not handled.
			if(s.Length > 2) {
				s = s.Substring(1, s.Length - 2);
				string sDelim = "\",\"";
				int iSkip = sDelim.Length;
				int i = s.IndexOf(sDelim);
				while(i != -1) {
					// Add chunk up to delim char.
					returnThis.Add(s.Substring(0, i));
					// s = snip chunk, plus delim char, from s.
					s = s.Substring(i+iSkip);
					i = s.IndexOf(sDelim);
				}
				// We probably wind up with a partial chunk at the end.
				returnThis.Add(s);
			}
			return returnThis;
		}
		//---------------------------------------------------------------------------
		public static string FromArray(ArrayList array, string delim) {
			string s = "";
			if(array != null) {
				bool first = true;
				foreach(string s0 in array) {
					if(!first) s+= delim;
					first = false;
					s += s0;
				}
			}
			return s;
		}

	}
}
