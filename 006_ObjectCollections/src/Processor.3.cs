/*
 * Supplies property-grid and XML support for several configuration objects. Two collections show
 * their elements in a property grid through one read-only descriptor per index. Each descriptor
 * holds the collection and an index rather than the element, so every read goes through the
 * collection's indexer. That indexer returns a throwaway object when the index is past the end.
 * TCPIP and ProcessorCombine save their fields as child XML elements and read them back by element
 * name, and ProcessorCombine also replaces a processed string with its stored value.
 */
using System;
using System.ComponentModel;
using System.Xml;

using Common;

namespace ObjectCollections
{
	#region ComPortBarcode
	/// <summary>
	/// Summary description for ComPortBarcode.
	/// </summary>
	public class ComPortBarcode : ComPort
	{		
		/// <summary>
		/// Each of these overrides returns an empty string and is hidden from the property grid for
		/// this port type.
		/// </summary>
		[Browsable(false)]
		public override string Code
		{
			get {return "";}
		}

		[Browsable(false)]
		public override string Direction
		{
			get {return "";}
		}

		[Browsable(false)]
		public override string Name
		{
			get {return "";}
		}
	}
	#endregion

	#region TCPIPCollection
	public class TCPIPCollection : InputOutputCollection
	{
		public TCPIP this[int index] 
		{
			get 
			{
				// An index past the end yields a new TCPIP named ***Deleted*** that is not added
				// to the list, so a stale descriptor still has an element to show.
				if (index < List.Count) 
				{
					return (TCPIP) List[index];
				}
				else
				{
					TCPIP ipc = new TCPIP();
					ipc.Name = "***Deleted***";
					return ipc;
				}
			}
		}

		public override PropertyDescriptorCollection GetProperties() 
		{
			PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
			
			// Entries are named #0, #1 and so on, in list order.
			for (int i = 0; i < List.Count; i++) 
			{
				TCPIPCollectionPropertyDescriptor pd = new TCPIPCollectionPropertyDescriptor(this, i);
				pdc.Add(pd);
			}

			return pdc;
		}

		public override string ToString() {
			return "TCPIP.";
		}
	}
	#endregion

	#region TCPIPCollectionPropertyDescriptor
	public class TCPIPCollectionPropertyDescriptor : PropertyDescriptor 
	{
		/// <summary>
		/// Because only the index is kept, removing or reordering elements changes what an existing
		/// descriptor shows.
		/// </summary>
		private TCPIPCollection collection = null;
		private int index = -1;
		
		public TCPIPCollectionPropertyDescriptor(TCPIPCollection cpc, int idx) : base("#" + idx.ToString(), null)
		{
			this.collection = cpc;
			this.index = idx;
		}

		public override AttributeCollection Attributes 
		{
			get 
			{
				return new AttributeCollection(null);
			}
		}
        
		public override bool CanResetValue(object component) 
		{
			return true;
		}

		public override Type ComponentType 
		{
			get 
			{
				return this.collection.GetType();
			}
		}

		public override string DisplayName 
		{
			get 
			{
				// A stale index shows the placeholder name ***Deleted***.
				TCPIP TCPIP = collection[index];
				return TCPIP.Name;
			}
		}

		public override string Description 
		{
			get 
			{
				return "TCPIP.";
			}
		}

		/// <summary>
		/// Ignores component and returns whatever element currently sits at the stored index.
		/// </summary>
		public override object GetValue(object component) 
		{
			return collection[index];
		}

		public override bool IsReadOnly 
		{
			get 
			{
				return true;
			}
		}

		public override string Name 
		{
			get 
			{
				return "#" + index.ToString();
			}
		}

		public override Type PropertyType 
		{
			get 
			{
				// Reports the runtime type of the current element, or TCPIP for the placeholder.
				return collection[index].GetType();
			}
		}

		/// <summary>
		/// ResetValue and SetValue do nothing, so the grid cannot replace an element through this
		/// descriptor.
		/// </summary>
		public override void ResetValue(object component) 
		{
		}

		public override bool ShouldSerializeValue(object component) 
		{
			return true;
		}

		public override void SetValue(object component, object value) 
		{
		}
	}
	#endregion

	#region TCPIP
	public class TCPIP : InputOutput
	{
		[Browsable(false)]
		public override string Direction
		{
			get {return base.Direction;}
			set {base.Direction = value;}
		}
		
		string machineIP = "";
		/// <summary>
		/// Port used until the user or the XML sets another.
		/// </summary>
		int port = 9100;
        
		public TCPIP() {Type = InputOutput.IO_TCPIP;}

		[Description("Enter either the machine name e.g. 'Computer1' or the machine TCP/IP address e.g. '192.168.1.0'.")]
		public string MachineIP {get {return machineIP;} set {machineIP = value;}}

		[Description("This is the particular Port number used to communicate with the device. Please check with the device manual for the port number.")]
		public int Port {get {return port;} set {port = value;}}
        
		#region XML
		public override void fromXML (XmlNode deviceNode)
		{
			// Only port and machineIP are read. Other children are ignored, and a missing one
			// keeps its current value.
			foreach(XmlNode node in deviceNode.ChildNodes)
			{
				switch(node.Name)  
				{
					case "port":
						// Text that is not an integer leaves the previous port in place.
						try {Port = int.Parse(node.InnerText);}
						catch {}
						break;
					case "machineIP":
						machineIP = node.InnerText;
						break;
				}
			}
		}

		/// <summary>
		/// Appends port and then machineIP under xe; fromXML matches them by name, so their order
		/// is not relied on.
		/// </summary>
		public override void toXML (ref XmlDocument xd, ref XmlNode xe)
		{
			XmlNode xn;

			xn = xd.CreateNode(XmlNodeType.Element, "port", "");
			xn.InnerText = Port.ToString();
			xe.AppendChild(xn);

			xn = xd.CreateNode(XmlNodeType.Element, "machineIP", "");
			xn.InnerText = machineIP;
			xe.AppendChild(xn);
		}

		#endregion

		public override string ToString() {return InputOutput.IO_TCPIP;}
	}
	#endregion

	#region ReportFieldCollection
	[TypeConverter(typeof(ExpandableObjectConverter))]
	[RefreshProperties(RefreshProperties.All)]	// Force property refresh after any change
	public class ReportFieldCollection : myCollectionBase
	{
		public ReportField this[int index] 
		{
			get 
			{
				// An index past the end returns a new, unstored ReportField with width 5.
				if (index < List.Count) return (ReportField) List[index];
				else return new ReportField();
			}	
		}

		public override PropertyDescriptorCollection GetProperties() 
		{
			PropertyDescriptorCollection pdc = new PropertyDescriptorCollection(null);
			
			for (int i = 0; i < List.Count; i++) 
			{
				// One read-only entry per field, named #0, #1 and so on.
				ReportFieldCollectionPropertyDescriptor pd = new ReportFieldCollectionPropertyDescriptor(this, i);
				pdc.Add(pd);
			}

			return pdc;
		}

		public override string ToString() {
			return "Report Fields.";
		}
	}
	#endregion

	#region ReportFieldCollectionPropertyDescriptor
	public class ReportFieldCollectionPropertyDescriptor : PropertyDescriptor 
	{
		private ReportFieldCollection collection = null;
		private int index = -1;
		
		/// <summary>
		/// Like the TCPIP descriptor, reads go through the collection's indexer at idx on every
		/// access.
		/// </summary>
		public ReportFieldCollectionPropertyDescriptor(ReportFieldCollection fic, int idx) : base("#" + idx.ToString(), null)
		{
			this.collection = fic;
			this.index = idx;
		}

		public override AttributeCollection Attributes 
		{
			get 
			{
				return new AttributeCollection(null);
			}
		}
        
		public override bool CanResetValue(object component) 
		{
			return true;
		}

		public override Type ComponentType 
		{
			get 
			{
				return this.collection.GetType();
			}
		}

		public override string DisplayName 
		{
			get 
			{
				// An index past the end shows the name of a fresh ReportField.
				ReportField reportField = collection[index];
				return reportField.Name;
			}
		}

		public override string Description 
		{
			get 
			{
				return "Report Field.";
			}
		}

		public override object GetValue(object component) 
		{
			return collection[index];
		}

		public override bool IsReadOnly 
		{
			get 
			{
				return true;
			}
		}

		public override string Name 
		{
			get 
			{
				return "#" + index.ToString();
			}
		}

		public override Type PropertyType 
		{
			get 
			{
				return collection[index].GetType();
			}
		}

		public override void ResetValue(object component) 
		{
		}

		public override bool ShouldSerializeValue(object component) 
		{
			return true;
		}

		/// <summary>
		/// Empty, and IsReadOnly is true, so grid edits never reach the collection.
		/// </summary>
		public override void SetValue(object component, object value) 
		{      
		}
	}
	#endregion

	#region ReportField Class
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ReportField : myObjectBase
	{
		/// <summary>
		/// Width given to fields that are created without a stored value.
		/// </summary>
		private int width = 5;
		
		public int Width {get {return width;} set {width = value;}}
		
		public ReportField(){}

		/// <summary>
		/// Returns Name, so grids and lists show the field's name.
		/// </summary>
		public override string ToString() {return Name;}
	}
	#endregion

	#region ProcessorCombine
	public class ProcessorCombine : Processor
	{
		string val = "";

		[Editor(typeof(UIEditCombine), typeof(System.Drawing.Design.UITypeEditor)), Description("Current value of this processor.")]
		public string Value {get {return val;} set{val = value;}}
		
		public ProcessorCombine() : base(200, 45)
		{
			// This string is what ToXML writes into the type element.
			type = "Combine";
		}

		public ProcessorCombine (XmlNode processor) : base(200, 45, processor)
		{
			type = "Combine";

			// Only the value child is read here; other children are ignored by this constructor.
			foreach(XmlNode node in processor.ChildNodes)
			{
				switch(node.Name)  
				{
					case "value":
						//NB: Need value to go through Item converter to convert IDs back into names.
						Value = Item.ConvertIDToNames(node.InnerText);
						break;
				}
			}
		}

		public override void ToXML(ref XmlDocument xd, ref XmlNode _xn)
		{
			// A new processor element is appended under _xn, and base.ToXML then writes into that
			// new element rather than into _xn.
			XmlNode xn = xd.CreateNode(XmlNodeType.Element, "processor", "");
			_xn.AppendChild(xn);

			XmlNode xn2;
			xn2 = xd.CreateNode(XmlNodeType.Element, "value", "");
			// Names are converted to IDs on save, the reverse of the constructor's conversion.
			xn2.InnerText = Item.ConvertNamesToID(Value);
			xn.AppendChild(xn2);
			
			// Type
			xn2 = xd.CreateNode(XmlNodeType.Element, "type", "");
			xn2.InnerText = type;
			xn.AppendChild(xn2);

			base.ToXML(ref xd, ref xn);
		}

		public override bool Process(ref string s)
		{
			// Discards the incoming string and replaces it with Value, then always reports
			// success. The text box is updated only once created is set.
			s = Value;
			
			if (created)
			{
				txtValue.Text = s;
			}
			return true;
		}
	}
	#endregion
}
