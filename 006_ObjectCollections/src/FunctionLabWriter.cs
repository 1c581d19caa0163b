/*
 * Extends Function with an auto-print flag and a list of group names, each held as a GroupName in
 * a GroupNameCollection that a property grid expands into one row per group. ToXML writes an
 * autoPrint element and one group element per entry after the base content. FromXML appends a
 * GroupName for each group element and does not clear groups first, so reading into an object that
 * already has groups adds to them.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms.Design;

using Common;

namespace ObjectCollections
{
	public class FunctionLabWriter:Function
	{
		#region Properties
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public GroupNameCollection Groups
		{
			get{return groups;}
		}
		
		public bool AutoPrint
		{
			get{return autoPrint;}
			set{autoPrint=value;}
		}

		private GroupNameCollection groups=new GroupNameCollection();
		private bool autoPrint=false;
		#endregion
		#region XML read/write

		public override void ToXML(ref XmlDocument xd,ref XmlNode itemNode)
		{
			base.ToXML(ref xd,ref itemNode);
			XmlNode tmpNode;
			tmpNode=xd.CreateNode(XmlNodeType.Element,"autoPrint","");
			tmpNode.InnerText=autoPrint.ToString();
			itemNode.AppendChild(tmpNode);
			if(groups!=null)
			{
				foreach(GroupName gn in groups)
				{
					tmpNode=xd.CreateNode(XmlNodeType.Element,"group","");
					tmpNode.InnerText=gn.Name;
					itemNode.AppendChild(tmpNode);
				}
			}
		}

		public override void FromXML(XmlNode itemNode)
		{
			base.FromXML(itemNode);
			GroupName gn;
			foreach(XmlNode node in itemNode.ChildNodes)
			{
				switch(node.Name)
				{
					case "group":
						// Each group element becomes its own entry, so repeated names are kept as
						// separate groups.
						gn=new GroupName();
						groups.Add(gn);
						gn.Name=node.InnerText;
						break;
					case "autoPrint":
						try
						{
							autoPrint=bool.Parse(node.InnerText);
						}
						catch{}
						break;
				}
			}
		}
		#endregion
	}
	#region GroupNameCollection
	[TypeConverter(typeof(ExpandableObjectConverter)),RefreshProperties(RefreshProperties.All)]
	public class GroupNameCollection :myCollectionBase
	{
		/// <summary>
		/// One descriptor per index gives each group its own grid row; an empty collection shows no
		/// rows.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties()
		{
			PropertyDescriptorCollection pdc=new PropertyDescriptorCollection(null);

			for(int i=0;i<(List.Count);i++)
			{
				GroupNameCollectionPropertyDescriptor pd=new GroupNameCollectionPropertyDescriptor(this,i);
				pdc.Add(pd);
			}
			return pdc;
		}
		public GroupName this[int index]
		{
			get
			{
				// An index at or beyond Count returns a new GroupName that is not in the
				// collection, so changes made to it are not kept.
				if(index<List.Count)
				{
					return(GroupName)List[index];
				}
				else
				{
					return new GroupName();
				}
			}
		}
		public override string ToString()
		{
			return "Functions groups.";
		}
	}
	
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class GroupName:myObjectBase
	{
		[TypeConverter(typeof(GroupNameConverter))]
		public override string Name 
		{
			get{return base.Name;}
			set{base.Name=value;}
		}

		public override string ToString()
		{
			// An empty name is shown in the grid as "Group".
			if(Name!="") return Name;
			else return "Group";
		}
	}
	#endregion
}
