/*
 * Wraps a Barcode1D in which bp is set to the Interleaved20f5 symbology, and exposes bearer bar
 * width, bearer bar style and checksum as property-grid properties that read and write bp
 * directly. The constructor sets the defaults. ToXML and FromXML add three child elements to the
 * base serialization, and both call the base method first.
 */
using System;
using Common;
using System.Xml;
using Neodynamic.WinControls.BarcodeProfessional;
using System.ComponentModel;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for BarcodeInterleaved20f5.
	/// </summary>
	internal class BarcodeInterleaved20f5:Barcode1D
	{
		#region XML tags
		public const string ITEM_BEARER_WIDTH="BearerWidth";
		public const string ITEM_BEARER_STYLE="BearerStyle";
		public const string ITEM_ADD_CHECKSUM="AddChecksum";
		#endregion

		#region Properties
		[Category("Bearer")]
		public float BearerWidth
		{
			get{return (float)bp.BearerBarWidth;}
			set{bp.BearerBarWidth=value;}
		}
		[TypeConverter(typeof(BearerBarStyleTypeConverter)),Category("Bearer")]
		public string BearerBarStyle
		{
			// The library enum is exposed as its member name so the grid's converter can offer
			// names; a name that is not a member makes Enum.Parse throw.
			get{return Enum.GetName(typeof(Neodynamic.WinControls.BarcodeProfessional.BearerBarStyle),bp.BearerBarStyle);}
			set{bp.BearerBarStyle=(Neodynamic.WinControls.BarcodeProfessional.BearerBarStyle)Enum.Parse(typeof(Neodynamic.WinControls.BarcodeProfessional.BearerBarStyle),value);}
		}
		[Category("Interleaved20f5")]
		public bool AddChecksum
		{
			get{return bp.AddChecksum;}
			set{bp.AddChecksum=value;}
		}
		#endregion
		public BarcodeInterleaved20f5()
		{
			bp.Symbology=Symbology.Interleaved20f5;
			// The style is set through the string property, so the name of None goes through
			// Enum.Parse like a value typed by the user.
			BearerBarStyle=Enum.GetName(typeof(Neodynamic.WinControls.BarcodeProfessional.BearerBarStyle),Neodynamic.WinControls.BarcodeProfessional.BearerBarStyle.None);
			BearerWidth=0.05f;
			BarHeight=0.2f;
			BarRatio=2;
			BarWidth=0.01f;
			DisplayCode=false;
			AddChecksum=true;
		}
		public override void ToXML(ref XmlDocument xd,ref XmlNode itemNode)
		{
			base.ToXML(ref xd,ref itemNode);
			XmlNode tmpNode;
			tmpNode=xd.CreateNode(XmlNodeType.Element,ITEM_BEARER_WIDTH,"");
			// Written with the current culture's number format, which float.Parse in FromXML also
			// uses when it reads the value back.
			tmpNode.InnerText=BearerWidth.ToString();
			itemNode.AppendChild(tmpNode);
			tmpNode=xd.CreateNode(XmlNodeType.Element,ITEM_BEARER_STYLE,"");
			tmpNode.InnerText=BearerBarStyle;
			itemNode.AppendChild(tmpNode);
			tmpNode=xd.CreateNode(XmlNodeType.Element,ITEM_ADD_CHECKSUM,"");
			tmpNode.InnerText=AddChecksum.ToString();
			itemNode.AppendChild(tmpNode);
		}

		public override void FromXML(XmlNode itemNode)
		{
			base.FromXML(itemNode); // need first
			foreach(XmlNode node in itemNode.ChildNodes)
			{
				// Element names not matched here, including those the base reads, pass through the
				// switch with no effect.
				switch(node.Name)
				{
					case ITEM_BEARER_WIDTH:
						try
						{
							BearerWidth=float.Parse(node.InnerText);
						}
						catch{}
						break;
					case ITEM_BEARER_STYLE:
						// This case has no try, so a style name that is not a member throws out of
						// FromXML, while bad width or checksum text is skipped.
						BearerBarStyle=node.InnerText;
						break;
					case ITEM_ADD_CHECKSUM:
						try
						{
							AddChecksum=bool.Parse(node.InnerText);
						}
						catch{}
						break;
				}
			}
		}
	}
}
