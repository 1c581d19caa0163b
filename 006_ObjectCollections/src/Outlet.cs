using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace ObjectCollections
{
	/// <summary>
	/// One output (outlet) of a device (PrintMate, LaserWriter), where printed slides or cassettes
	/// are delivered. The colour marks the outlet; outlets of one colour are used as one, and it
	/// colours the outlet column of the queue grid.
	/// </summary>
	public class Outlet : myObjectBase
	{
		private Color color = Color.White;

		[Description("Colour that marks this outlet.")]
		public Color Color
		{
			get{return color;}
			set{color = value;}
		}

		public Outlet()
		{
		}

		/// <summary>
		/// Writes name and id, then the colour as an HTML colour name or #RRGGBB.
		/// </summary>
		public override void ToXML(ref XmlDocument xd, ref XmlNode outletNode)
		{
			base.ToXML(ref xd, ref outletNode);

			XmlNode n = xd.CreateNode(XmlNodeType.Element, "color", "");
			n.InnerText = ColorTranslator.ToHtml(Color);
			outletNode.AppendChild(n);
		}

		/// <summary>
		/// A colour that does not parse keeps the current one.
		/// </summary>
		public override void FromXML(XmlNode outletNode)
		{
			base.FromXML(outletNode);

			foreach(XmlNode n in outletNode.ChildNodes)
			{
				switch(n.Name)
				{
					case "color":
						try
						{
							Color = ColorTranslator.FromHtml(n.InnerText);
						}
						catch {}
						break;
				}
			}
		}
	}
}
