using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace ObjectCollections
{
	/// <summary>
	/// One input hopper of a device (PrintMate, Microwriter, LaserWriter). Hoppers loaded with the
	/// same colour of slide or cassette stand in for each other when one runs empty, and the
	/// colour is the background of the label preview.
	/// </summary>
	public class Hopper : myObjectBase
	{
		private Color color = Color.White;

		/// <summary>
		/// Set while printing when the device reports the hopper empty; not saved. Refill clears
		/// it.
		/// </summary>
		[Browsable(false)]
		public bool empty = false;

		[Description("Colour of the slides or cassettes loaded in this hopper.")]
		public Color Color
		{
			get{return color;}
			set{color = value;}
		}

		public Hopper()
		{
		}

		/// <summary>
		/// Writes name and id, then the colour as an HTML colour name or #RRGGBB.
		/// </summary>
		public override void ToXML(ref XmlDocument xd, ref XmlNode hopperNode)
		{
			base.ToXML(ref xd, ref hopperNode);

			XmlNode n = xd.CreateNode(XmlNodeType.Element, "color", "");
			n.InnerText = ColorTranslator.ToHtml(Color);
			hopperNode.AppendChild(n);
		}

		/// <summary>
		/// A colour that does not parse keeps the current one.
		/// </summary>
		public override void FromXML(XmlNode hopperNode)
		{
			base.FromXML(hopperNode);

			foreach(XmlNode n in hopperNode.ChildNodes)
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
