/*
 * Holds an ordered list of item/value string pairs and converts it to and from XML, delimited
 * strings and arrays. Lookups scan the list in order and act on the first matching item. Add
 * replaces the value of an existing item, while AddNoCheck, Add(name) and fromString append even
 * when the item is already present.
 */
using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;

namespace Common {
	public class itemVal
	{

		#region TO_XML

		public string ToXMLLanguage() {
			XmlDocument xd = new XmlDocument();
			xd.PreserveWhitespace = true;
			XmlNode node = xd.CreateNode(XmlNodeType.XmlDeclaration, "?xml version='1.0'?", "");
			xd.AppendChild(node);
			XmlNode nodeRoot = xd.CreateNode(XmlNodeType.Element, "itemVal", "");
			xd.AppendChild(nodeRoot);
			foreach(itemval iv in list) {
				// Spaces are turned into the literal text 0x20, so an item such as "File name"
				// becomes the element FileNamex20-style name "File0x20name"; FromXMLLanguage turns
				// it back.
				XmlNode nodeIV = xd.CreateNode(XmlNodeType.Element, iv.item.Replace(" ","0x20"), "");
				nodeIV.InnerText = iv.val;
				nodeRoot.AppendChild(nodeIV);
			}
			return xd.OuterXml;
		}

		public string ToXML() {
			XmlDocument xd = new XmlDocument();
			xd.PreserveWhitespace = true;
			XmlNode node = xd.CreateNode(XmlNodeType.XmlDeclaration, "?xml version='1.0'?", "");
			xd.AppendChild(node);
			XmlNode nodeRoot = xd.CreateNode(XmlNodeType.Element, "itemVal", "");
			xd.AppendChild(nodeRoot);
			foreach(itemval iv in list) {
				// The "s" prefix keeps element names valid when items are numbers (such as those
				// from Add(int)), since XML names cannot start with a digit; FromXML strips the
				// first character again.
				XmlNode nodeIV = xd.CreateNode(XmlNodeType.Element, "s" + iv.item, "");
				nodeIV.InnerText = iv.val;
				nodeRoot.AppendChild(nodeIV);
			}
			return xd.OuterXml;
		}

		#endregion

		#region FROM_XML

		public void FromXMLLanguage(XmlNode _xn) {
			// Existing pairs are discarded, and every child node becomes one pair, with no
			// duplicate check.
			list.Clear();

			foreach(XmlNode node in _xn.ChildNodes) 
				list.Add(new itemVal.itemval(node.Name.Replace("0x20", " "), node.InnerText));
		}

		public void FromXML(XmlNode _xn) {
			list.Clear();

			foreach(XmlNode node in _xn.ChildNodes) 
				list.Add(new itemVal.itemval(node.Name.Substring(1), node.InnerText));

		}

		#endregion

		// Record keys of the TalveRio ids: the system item ids of ID (0), ObjectType (1) and Parent (9).
		public enum TALVERIO { ID = 0, TP = 1, PID = 9 }

		#region ITEMVAL_PAIR
		public class itemval {
			public string item = "";
			public string val = "";

			public itemval(string _item, string _val) {
				this.item = _item;
				this.val = _val;
			}
		}

		public ArrayList list = new ArrayList();

		public itemVal() {
		}

		public void Clear() {
			this.list.Clear();
		}

		public itemval Get(string item) {
			foreach(itemval iv in list) {
				if(iv.item == item)
					return iv;
			}
			return null;
		}

		public bool Exists(string item) {
			foreach(itemval iv in list) {
				if(iv.item == item)
					return true;
			}
			return false;
		}

		public string GetItem(int index) {
			if(index < list.Count) {
				itemval iv = (itemval) list[index];
				return iv.item;
			}
			return "";
		}

		public string GetVal(int index) {
			if(index < list.Count) {
				itemval iv = (itemval) list[index];
				return iv.val;
			}
			return "";
		}

		public string GetVal(string item) {
			foreach(itemval iv in list) {
				if(iv.item == item)
					return iv.val;
			}
			return "";
		}

		/// <summary>
		/// Only int and DateTime are converted, and any other type gives null. If parsing fails,
		/// the scan goes on to later pairs with the same item, and null is returned when none of
		/// them parses.
		/// </summary>
		public object GetVal(string item, Type type) {
			foreach(itemval iv in list) {
				if(iv.item == item) {
					try {
						if(type == typeof(int))
							return int.Parse(iv.val);
						
						if(type == typeof(DateTime))
							return DateTime.Parse(iv.val);

					} catch(Exception) {}
				}
			}
			return null;
		}
		
		//===============================================================
		public void Add(int itemID, string val) {
			this.Add(itemID.ToString(), val);
		}

		/// <summary>
		/// This updates the first pair with a matching item in place, so the item keeps its
		/// position in the list.
		/// </summary>
		public void Add(string item, string val) {
			itemval iv = this.Get(item);
			if(iv == null) {
				iv = new itemval(item, val);
				this.list.Add(iv);
			} else {
				iv.val = val;
			}
		}

		/// <summary>
		/// Appends even if the item already exists; Get and GetVal will still find only the first
		/// copy.
		/// </summary>
		public void AddNoCheck(string item, string val) {
			itemval iv = new itemval(item, val);
			this.list.Add(iv);
		}

		public void Add(string name) {
			itemval iv = new itemval(name, "");
			this.list.Add(iv);
		}

		public void AddItem(string s) {
			// The text is split at the first "=", so "a=b=c" gives item "a" and value "b=c". Text
			// with no "=" adds the item with an empty value.
			int i = s.IndexOf("=");
			if(i > -1) {
				string item = s.Substring(0, i);
				string val = s.Substring(i + 1);
				Add(item, val);
			} else
				Add(s);
		}
		//---------------------------------------------------------------
		public void SetVal(string name, string val) {
			foreach(itemval iv in list) {
				if(iv.item == name) {
					iv.val = val;
					break;
				}
			}
		}

		//===============================================================
		public string toString() {
			return toString("~","=");
		}
		public string toString(string delim, string equals) {
			string s = "";
			foreach(itemval iv in list) {
				if(s != "") s+= delim;
				s += iv.item + equals + iv.val;
			}
			return s;
		}
		//---------------------------------------------------------------
		public string valsToString(string delim) {
			string s = "";
			// A delimiter is added only once s is non-empty, so leading empty values leave no
			// trace: the values "", "x" give "x".
			foreach(itemval iv in list) {
				if(s != "") s+= delim;
				s += iv.val;
			}
			return s;
		}


		//===============================================================
		public void fromString(string s) {
			fromString(s,"~","=");
		}
		public void fromString(string s, string delim, string equals) {
			this.list.Clear();
			// For example, "a=1~b=2" splits into "a=1" and "b=2", and then into two pairs. A piece
			// such as "a=1=2" splits into three parts and is dropped, while "a=" gives item "a"
			// with an empty value. An empty input string gives an empty list.
			ArrayList pairs = textParser.ToArray(s, delim);
			foreach(string pair in pairs) {
				ArrayList alPair = textParser.ToArray(pair, equals);
				if(alPair.Count == 2) {
					itemval iv = new itemval(alPair[0].ToString(), alPair[1].ToString());
					if(iv != null) list.Add(iv);
				}
			}
		}
		public int Count() {
			return list.Count;
		}
		//---------------------------------------------------------------
		public string GetName(int index) {
			if(index < list.Count) {
				itemval iv = (itemval)list[index];
				return iv.item;
			}
			return "";
		}
		public bool ItemExists(string name) {
			if(this.IndexOf(name) == -1) return false;
			return true;
		}

		public int IndexOf(string name) {
			int i = 0;
			while(i < this.list.Count) {
				itemval iv = (itemval) list[i];
				if(iv.item == name) return i;
				i++;
			}
			return -1;
		}

		//---------------------------------------------------------------
		public ArrayList GetNamesArray() {
			ArrayList aList = new ArrayList();
			foreach(itemval iv in list) {
				aList.Add(iv.item);
			}
			return aList;
		}

		//---------------------------------------------------------------
		public ArrayList GetValsArray() {
			ArrayList aList = new ArrayList();
			foreach(itemval iv in list) {
				aList.Add(iv.val);
			}
			return aList;
		}

		public void Remove(string name) {
			int i = 0;
			// The index advances only when nothing is removed, so every pair with that item is
			// deleted, including adjacent duplicates.
			while(i < this.list.Count) {
				itemval iv = (itemval) list[i];
				if(iv.item == name) 
					this.list.RemoveAt(i);
				else
					i++;
			}
		}

		public string ConvertIDsToValues(string s) {
			// Each "{item}" is replaced by its value in list order. With "5"="abc", the string
			// "x{5}y" becomes "xabcy", and a value that itself contains "{other}" is expanded by
			// later pairs.
			foreach(itemval iv in list) {
				string name = "{" + iv.item + "}";
				string val = iv.val;
				s = s.Replace(name, val);
			}
			return s;
		}


		#endregion
	}
}
