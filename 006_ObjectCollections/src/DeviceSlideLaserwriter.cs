using System;
using System.Collections;
using System.Drawing;
using System.Xml;

namespace ObjectCollections
{
	/// <summary>
	/// Slide laser writer. Records go to it through the laser library (LaserWriter.cs), which takes
	/// every hopper and outlet of the chosen colour, so a run can continue from a like hopper.
	/// Settings are saved as maxQuantity, one "outlet" element per outlet and one "hopper" element
	/// per hopper.
	/// </summary>
	public class DeviceSlideLaserwriter : DeviceMicrowriter
	{
		public const int HOPPER_COUNT = 4;
		public const int OUTLET_COUNT = 2;

		/// <summary>
		/// Ids start at 0 and names at 1: id 0 is "Hopper1", id 0 of the outlets is "Outlet1".
		/// </summary>
		public override void Create()
		{
			for (int i = 0; i < HOPPER_COUNT; i++)
			{
				Hopper hopper = new Hopper();
				Hoppers.Add(hopper);
				hopper.id = i;
				hopper.Name = "Hopper" + (i + 1).ToString();
			}
			for (int i = 0; i < OUTLET_COUNT; i++)
			{
				Outlet outlet = new Outlet();
				Outlets.Add(outlet);
				outlet.id = i;
				outlet.Name = "Outlet" + (i + 1).ToString();
			}
		}

		/// <summary>
		/// Zero-based positions, in list order, of every hopper whose colour equals c (compared as
		/// ARGB). Empty when none matches.
		/// </summary>
		public int[] GetAllHopperIndexesWithSameColor(Color c)
		{
			ArrayList indexes = new ArrayList();
			int index = 0;
			foreach (Hopper hopper in Hoppers)
			{
				if (hopper.Color.ToArgb() == c.ToArgb())
					indexes.Add(index);
				index++;
			}
			return (int[])indexes.ToArray(typeof(int));
		}

		/// <summary>
		/// Zero-based positions, in list order, of every outlet whose colour equals c.
		/// </summary>
		public int[] GetAllOutletIndexesWithSameColor(Color c)
		{
			ArrayList indexes = new ArrayList();
			int index = 0;
			foreach (Outlet outlet in Outlets)
			{
				if (outlet.Color.ToArgb() == c.ToArgb())
					indexes.Add(index);
				index++;
			}
			return (int[])indexes.ToArray(typeof(int));
		}

		public override string[] GetOutlets()
		{
			return Outlets.GetAllNames();
		}

		/// <summary>
		/// Elements are appended to the existing lists; unknown names are skipped.
		/// </summary>
		public override void fromXML(XmlNode deviceNode)
		{
			foreach (XmlNode node in deviceNode.ChildNodes)
			{
				switch (node.Name)
				{
					case "maxQuantity":
						// An unparsable value leaves MaxQuantity as it was.
						try { MaxQuantity = int.Parse(node.InnerText); }
						catch { }
						break;
					case "outlet":
						Outlet outlet = new Outlet();
						Outlets.Add(outlet);
						outlet.FromXML(node);
						break;
					case "hopper":
						Hopper hopper = new Hopper();
						Hoppers.Add(hopper);
						hopper.FromXML(node);
						break;
				}
			}
		}

		public override void toXML(ref XmlDocument xd, ref XmlNode xe)
		{
			XmlNode node = xd.CreateNode(XmlNodeType.Element, "maxQuantity", "");
			node.InnerText = MaxQuantity.ToString();
			xe.AppendChild(node);

			foreach (Outlet outlet in Outlets)
			{
				node = xd.CreateNode(XmlNodeType.Element, "outlet", "");
				outlet.ToXML(ref xd, ref node);
				xe.AppendChild(node);
			}

			foreach (Hopper hopper in Hoppers)
			{
				node = xd.CreateNode(XmlNodeType.Element, "hopper", "");
				hopper.ToXML(ref xd, ref node);
				xe.AppendChild(node);
			}
		}
	}
}
