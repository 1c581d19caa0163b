using System;
using System.ComponentModel;
using System.Xml;
using Neodynamic.WinControls.BarcodeProfessional;

namespace ObjectCollections
{
	/// <summary>
	/// Code 39 settings: the shared linear settings plus the optional check character.
	/// </summary>
	public class BarcodeCode39 : Barcode1D
	{
		/// <summary>
		/// XML element name; renaming it stops saved settings from loading.
		/// </summary>
		public const string ITEM_ADD_CHECKSUM = "AddChecksum";

		[Category("Code39")]
		public bool AddChecksum
		{
			get { return bp.AddChecksum; }
			set { bp.AddChecksum = value; }
		}

		/// <summary>
		/// Sets the symbology first, then defaults: no check character, ratio 2, height 0.2, width
		/// 0.01, no human-readable text.
		/// </summary>
		public BarcodeCode39()
		{
			bp.Symbology = Symbology.Code39;
			AddChecksum = false;
			BarHeight = 0.2F;
			BarRatio = 2;
			BarWidth = 0.01F;
			DisplayCode = false;
		}

		public override void ToXML(ref XmlDocument xd, ref XmlNode itemNode)
		{
			base.ToXML(ref xd, ref itemNode);
			XmlNode propNode = xd.CreateNode(XmlNodeType.Element, ITEM_ADD_CHECKSUM, "");
			propNode.InnerText = AddChecksum.ToString();
			itemNode.AppendChild(propNode);
		}

		public override void FromXML(XmlNode itemNode)
		{
			base.FromXML(itemNode);
			foreach (XmlNode node in itemNode.ChildNodes)
			{
				switch (node.Name)
				{
					case ITEM_ADD_CHECKSUM:
						// A bad value keeps the current setting.
						try { AddChecksum = bool.Parse(node.InnerText); }
						catch { }
						break;
				}
			}
		}
	}
}
