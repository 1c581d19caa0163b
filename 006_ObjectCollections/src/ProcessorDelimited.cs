/*
 * Splits a string on any of a list of delimiters and keeps one zero-based field, showing the
 * result, or a salmon-coloured empty box on failure. The XML constructor and ToXML round-trip
 * fieldIndex, one delimiter element per entry, and type.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Collections;

namespace ObjectCollections
{
	/// <summary>
	/// ProcessorDelimited class gets the field 'FieldIndex'.
	/// </summary>
	public class ProcessorDelimited : Processor
	{
		private string[] delimiter = null;
		private int fieldIndex = 0;

		public ProcessorDelimited() : base (200, 45)
		{
			type = "Delimited";
			FieldIndex = 0;
		}

		public ProcessorDelimited(XmlNode processor) : base (200, 45, processor)
		{
			type = "Delimited";
			
			foreach(XmlNode child in processor.ChildNodes)
			{
				switch(child.Name)
				{
					case "delimiter":
						// Each delimiter element grows the array by one, keeping earlier entries
						// in order; two elements give a two-entry array.
						int newLen = 1;
						if(Delimiter != null) newLen += Delimiter.Length;
						string[] newArray = new string[newLen];
						
						int idx = 0;
						if(Delimiter != null)
						{
							foreach(string s in Delimiter)
							{
								newArray[idx] = s;
								idx++;
							}
						}
						newArray[idx] = child.InnerText;
						Delimiter = newArray;
						break;
					case "fieldIndex":
						if(child.InnerText != "")
						{
							try
							{
								// A non-numeric index is ignored, leaving the previous value.
								FieldIndex = int.Parse(child.InnerText);
							}
							catch{}
						}
						break;
				}
			}
		}


		public override void ToXML(ref XmlDocument xd, ref XmlNode _xn)
		{
			XmlNode xn = xd.CreateNode(XmlNodeType.Element, "processor", "");
			_xn.AppendChild(xn);

			XmlNode fixed_xn = xd.CreateNode(XmlNodeType.Element, "fieldIndex", "");
			fixed_xn.InnerText = FieldIndex.ToString();
			xn.AppendChild(fixed_xn);

			if(Delimiter != null)
			{
				foreach(string s in Delimiter)
				{
					fixed_xn = xd.CreateNode(XmlNodeType.Element, "delimiter", "");
					fixed_xn.InnerText = s;
					xn.AppendChild(fixed_xn);
				}
			}

			fixed_xn = xd.CreateNode(XmlNodeType.Element, "type", "");
			fixed_xn.InnerText = type;
			xn.AppendChild(fixed_xn);

			base.ToXML(ref xd, ref xn);
		}
		
		public override bool Process(ref string s)
		{
			bool ret = false;
			// Empty input fails; a null or empty delimiter list passes s through unchanged.
			if(s != "")
			{
				if(delimiter != null)
				{
					if(delimiter.Length == 0)
					{
						ret = true;
					}
					else
					{
						// Every delimiter is rewritten to one marker so a single split handles
						// them all; with "," and ";", "a,b;c" becomes "a~#~b~#~c".
						foreach(string split in delimiter) {s = s.Replace(split, "~#~");}
						
						ArrayList a = Common.textParser.ToArray(s, "~#~");
						// An index past the last field fails.
						if(fieldIndex < a.Count)
						{
							s = a[fieldIndex].ToString();
							ret = true;
						}
					}
				}
				else ret = true;
			}

			if(ret)
			{
				if(created)
				{
					txtValue.Text = s;
					txtValue.BackColor = System.Drawing.Color.DarkGray;
				}
				return true;
			}
			else
			{
				// On failure s is cleared, so later processors in the chain receive an empty
				// string.
				s = "";
				if(created)
				{
					txtValue.Text = s;
					txtValue.BackColor = System.Drawing.Color.Salmon;
				}
				return false;
			}	
		}
		
		[Description("List of Character or string values used to delimit fields.")]
		public string[] Delimiter
		{
			get{ return delimiter; }
			set{ delimiter = value; }
		}
		
		[Description("Index of field (zero based).")]
		public int FieldIndex
		{
			get{ return fieldIndex; }
			set{ fieldIndex = value; }
		}
	}
}
