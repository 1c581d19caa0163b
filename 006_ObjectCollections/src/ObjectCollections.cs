/*
 * Models devices with their com ports and cache directories, microwriter hoppers and outlets,
 * function items and record filters, and writes each to and reads each from XML nodes.
 * Device.ToXML writes a device element holding the base fields, type and run status, then the
 * subclass hook's nodes, then each com port and cache directory. Device.FromXML reads the type
 * before anything else, because com port handling depends on it, then reads the remaining
 * children, then calls the fromXML hook. Collections derive from myCollectionBase, which finds
 * members by name or numeric id and gives property grids one descriptor per element. Filter
 * combines the enabled filters in its own collection into a SQL condition and order string.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;
using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Base for all device kinds: it owns the com port and cache directory collections that both
	/// IOFromID and XML serialization walk, and a run flag that other threads read and set under a
	/// lock.
	/// </summary>
	[ TypeConverter(typeof(ExpandableObjectConverter)) ]
	public class Device : myObjectBase
	{
		/// <summary>
		/// These strings are stored in the "type" XML element and are the switch keys in
		/// CreateDeviceOfType, so changing one stops saved documents from loading as the same
		/// device kind.
		/// </summary>
		public const string DEVICE_TYPE_BARCODE_READER = "BarcodeReader";
		public const string DEVICE_TYPE_CASSETTE_MICROWRITER = "CassetteMicrowriter";
		public const string DEVICE_TYPE_SLIDE_MICROWRITER = "SlideMicrowriter";
		public const string DEVICE_TYPE_CASSETTE_MICROWRITER_MARKII = "CassetteMicrowriterMarkII";
		public const string DEVICE_TYPE_PRINTMATE = "PrintMate";
		public const string DEVICE_TYPE_SLIDE_LASERWRITER = "SlideLaserwriter";
		public const string DEVICE_TYPE_WINDOWS_PRINTER = "WindowsPrinter";
		public const string DEVICE_TYPE_PDA = "PDA";
		public const string DEVICE_TYPE_SLIDE_ON_DEMAND_LASERWRITER = "SlideOnDemandLaserwriter";
		public const string DEVICE_TYPE_SLIDEMATE = "SlideMate";

		/// <summary>
		/// GetTypes makes an array of this length for DEVICE_TYPE_FILTER_NONE and DEVICE_TYPE_MAX-2
		/// otherwise, and each size must equal the number of entries it writes in that case.
		/// </summary>
		public const int DEVICE_TYPE_MAX = 4;

		public const int DEVICE_TYPE_FILTER_NONE = 1;
		public const int DEVICE_TYPE_FILTER_PRINTERS = 2;

		/// <summary>
		/// Public so that callers can hold the same lock; RunStatus takes it on every read and
		/// write.
		/// </summary>
		public object runStatusLock = new object();
		ComPortCollection comPorts = new ComPortCollection();
		CacheDirectoryCollection cacheDirectorys = new CacheDirectoryCollection();
		public ArrayList outputs = new ArrayList();
		string type = "";
		bool runStatus = false;

		[ Category("Inputs and Outputs") ]
		[ TypeConverter(typeof(ExpandableObjectConverter)) ]

		public virtual ComPortCollection ComPorts
		{
			get { return comPorts; }
		}

		[ Category("Inputs and Outputs") ]
		[ TypeConverter(typeof(ExpandableObjectConverter)) ]

		public virtual CacheDirectoryCollection CacheDirectorys
		{
			get { return cacheDirectorys; }
		}

		[ Browsable(false) ]
		public string Type
		{
			get { return type; }

			set { type = value; }
		}

		/// <summary>
		/// Both accessors lock on runStatusLock, so a read never overlaps a write made through this
		/// property.
		/// </summary>
		public virtual bool RunStatus
		{
			get {
				bool retVal = false;
				lock ( runStatusLock ) {
					retVal = this.runStatus;
				}
				return retVal;
			}

			set {
				lock ( runStatusLock ) {
					this.runStatus = value;
				}
			}
		}

		/// <summary>
		/// With DEVICE_TYPE_FILTER_NONE this returns PrintMate, SlideMate, BarcodeReader and PDA in
		/// that order; any other value, not only DEVICE_TYPE_FILTER_PRINTERS, returns just
		/// PrintMate and SlideMate.
		/// </summary>
		public static string[] GetTypes(int deviceTypeFilter)
		{
			string[] types;

			if (deviceTypeFilter == DEVICE_TYPE_FILTER_NONE)
				types = new string[DEVICE_TYPE_MAX];
			else
				types = new string[DEVICE_TYPE_MAX-2];

			int itdex = 0;

			types[itdex] = Device.DEVICE_TYPE_PRINTMATE;
			itdex++;
			types[itdex] = Device.DEVICE_TYPE_SLIDEMATE;
			itdex++;

			if (deviceTypeFilter == DEVICE_TYPE_FILTER_NONE)
			{
				types[itdex] = Device.DEVICE_TYPE_BARCODE_READER;
				itdex++;
				types[itdex] = Device.DEVICE_TYPE_PDA;
				itdex++;
			}

			return types; 
		}

		/// <summary>
		/// An unknown type string returns null. The MarkII cassette type makes a DevicePrintMate,
		/// the same mapping FromXML applies to a loaded type. This method does not assign the new
		/// device's Type.
		/// </summary>
		public static Device CreateDeviceOfType(string type)
		{
			Device device = null;

			switch (type)
			{
				case Device.DEVICE_TYPE_BARCODE_READER:
					device = new DeviceBarcodeReader();
					break;
				case Device.DEVICE_TYPE_CASSETTE_MICROWRITER:
					device = new DeviceCassetteMicrowriter();
					break;
				case Device.DEVICE_TYPE_WINDOWS_PRINTER:
					device = new DeviceWindowsPrinter();
					break;
				case Device.DEVICE_TYPE_SLIDE_LASERWRITER:
					device = new DeviceSlideLaserwriter();
					break;
				case Device.DEVICE_TYPE_CASSETTE_MICROWRITER_MARKII:
				case Device.DEVICE_TYPE_PRINTMATE:
					device = new DevicePrintMate();
					break;
				case Device.DEVICE_TYPE_PDA:
					device = new DevicePDA();
					break;
				case Device.DEVICE_TYPE_SLIDE_MICROWRITER:
					device = new DeviceSlideMicrowriter();
					break;
				case Device.DEVICE_TYPE_SLIDE_ON_DEMAND_LASERWRITER:
					device = new DeviceSlideOnDemandLaserwriter();
					break;
				case Device.DEVICE_TYPE_SLIDEMATE:
					device = new DeviceSlidemate();
					break;
			}

			return device;
		}

		public static bool IsIONameUnique(string name)
		{
			bool retVal = true;

			return retVal;
		}

		public virtual void Create()
		{
		}

		/// <summary>
		/// Closes every com port; cache directories are left as they are.
		/// </summary>
		public virtual void Close()
		{
			foreach (ComPort port in ComPorts)
				port.Close();
		}

		/// <summary>
		/// An id that is not a valid int makes int.Parse throw, and the catch turns that, or any
		/// exception from the int overload, into a null result.
		/// </summary>
		public InputOutput IOFromID(string id, bool input)
		{
			InputOutput io;

			try 
			{
				io = IOFromID(int.Parse(id), input);	
			}
			catch
			{
				io = null;
			}

			return io;
		}

		/// <summary>
		/// Com ports are searched before cache directories, so if both hold the same id the com
		/// port is returned; null comes back when neither has it.
		/// </summary>
		public InputOutput IOFromID(int id, bool input)
		{
			InputOutput io = (InputOutput) comPorts.FromID(id);

			if (io != null)
				return io;
			else
				return (InputOutput) cacheDirectorys.FromID(id);
		}

		/// <summary>
		/// Hook for subclasses to add their own child nodes inside the device element; ToXML calls
		/// it after type and runStatus and before the ports.
		/// </summary>
		public virtual void toXML(ref XmlDocument xd, ref XmlNode xe)
		{
		}

		/// <summary>
		/// Output order inside the new device element is: base fields, type, runStatus, nodes from
		/// the toXML hook, each com port, then each cache directory.
		/// </summary>
		public override void ToXML(ref XmlDocument xd, ref XmlNode xe)
		{
			XmlNode deviceNode = xd.CreateNode(XmlNodeType.Element, "device", "");
			xe.AppendChild(deviceNode);

			// The new device element, not xe, is passed to the base, so the base fields are
			// written inside this device's element.
			base.ToXML(ref xd, ref deviceNode);

			XmlNode tempNode = xd.CreateNode(XmlNodeType.Element, "type", "");
			tempNode.InnerText = this.Type;
			deviceNode.AppendChild(tempNode);

			tempNode = xd.CreateNode(XmlNodeType.Element, "runStatus", "");
			tempNode.InnerText = this.RunStatus.ToString();
			deviceNode.AppendChild(tempNode);

			// custom stuff
			this.toXML(ref xd, ref deviceNode);

			InputOutput io;

			foreach (object tempIO in comPorts)
			{
				io = (InputOutput) tempIO;
				io.ToXML(ref xd, ref deviceNode);
			}

			foreach (object tempIO in cacheDirectorys)
			{
				io = (InputOutput) tempIO;
				io.ToXML(ref xd, ref deviceNode);
			}
		}

		/// <summary>
		/// Hook for subclass data, called as the last step of FromXML once type, run status and
		/// ports are loaded.
		/// </summary>
		public virtual void fromXML(XmlNode deviceNode)
		{
		}

		/// <summary>
		/// Nothing is cleared first, so loading twice into one device appends a second set of cache
		/// directories and, for types other than BarcodeReader, of com ports.
		/// </summary>
		public override void FromXML(XmlNode deviceNode)
		{
			base.FromXML(deviceNode);
			XmlNode tempNode;

			// First pass: only the first "type" element is read, so that the comPort case below
			// switches on the loaded type wherever that element sits among the children. Example:
			// "CassetteMicrowriterMarkII" is stored as "PrintMate".
			foreach (XmlNode node in deviceNode.ChildNodes)
			{
				tempNode = (XmlNode) node;
				if (tempNode.Name == "type")
				{
					this.Type = tempNode.InnerText;

					if (this.Type == DEVICE_TYPE_CASSETTE_MICROWRITER_MARKII)
						this.Type = DEVICE_TYPE_PRINTMATE;

					break;
				}
			}

			InputOutput inputOutput;

			// Second pass over the same children; the "type" element is ignored here and unknown
			// element names are skipped.
			foreach (object node in deviceNode.ChildNodes)
			{
				tempNode = (XmlNode) node;

				switch (tempNode.Name)
				{
					// Text that bool.Parse rejects leaves RunStatus at its current value.
					case "runStatus":
						try 
						{
							RunStatus = bool.Parse(tempNode.InnerText);
						}
						catch
						{
						}
						break;
					case "comPort":
                                                switch (type)
                                                {
                                                    // A barcode reader keeps one ComPortBarcode: the
                                                    // first comPort element creates it, and every later
                                                    // one reloads that same port instead of adding
                                                    // another.
                                                    case Device.DEVICE_TYPE_BARCODE_READER:
                                                        inputOutput = null;
                                                        
                                                        if (comPorts.Count == 0)
                                                        {
                                                            inputOutput = new ComPortBarcode();
                                                            comPorts.Add(inputOutput);
                                                        }
                                                        else
                                                            inputOutput = comPorts[0];

                                                        ComPort comPort = (ComPort)inputOutput;
                                                        // The mode list is reset to an empty array before
                                                        // FromXML reads the node, so the port starts without
                                                        // modes from any earlier load.
                                                        comPort.Mode = new string[0];
                                                        inputOutput.FromXML(tempNode);
                                                        break;
                                                    default:
                                                        // Other device types add a new ComPort for each
                                                        // comPort element, in document order.
                                                        inputOutput = new ComPort();
                                                        comPorts.Add(inputOutput);
                                                        inputOutput.FromXML(tempNode);
                                                        break;
                                                }
                                                break;
					
					case "cacheDirectory":
						inputOutput = new CacheDirectory();
						cacheDirectorys.Add(inputOutput);
						// Type is assigned before FromXML reads the node.
						inputOutput.Type = "CacheDirectory";
						inputOutput.FromXML(tempNode);
						break;
				}
			}

			fromXML(deviceNode);
		}

	}	 

	/// <summary>
	/// Adds hoppers, outlets and building of a microwriter command line from a record and the
	/// current template.
	/// </summary>
	public class DeviceMicrowriter : Device 
	{
		/// <summary>
		/// GetMWOutput joins these pieces into one command; MW_FONT is followed by a digit from 1
		/// (Biggest) to 4 (Smallest).
		/// </summary>
		public const string MW_COMMAND_START = "$";
		public const string MW_NEW_LINE = "#N";
		public const string MW_INCREMENT = "#I";
		public const string MW_QUANTITY = "#G";
		public const string MW_HOPPER = "#H";
		public const string MW_FONT = "#"; 
		public const string MW_CR = "\r";
		public const string MW_BARCODE = "#M";
		public const string MW_BARCODE_DATA = "^";

		int maxQuantity = 100;
		public int MaxQuantity
		{
			get { return maxQuantity; }
			set { maxQuantity = value; }
		}

		[ Category("Hoppers") ]
		[ TypeConverter(typeof(ExpandableObjectConverter)) ]
		public virtual HopperCollection Hoppers
		{
			get { return hoppers; }
		}

		[ Category("Outlets") ]
		[ TypeConverter(typeof(ExpandableObjectConverter)) ]

		public virtual OutletCollection Outlets
		{
			get { return outlets; }
		}

		HopperCollection hoppers = new HopperCollection();
		OutletCollection outlets = new OutletCollection();

		/// <summary>
		/// These helpers hand the call to the Hoppers or Outlets collection unchanged.
		/// </summary>
		public int GetNextSimilarHopperIndex(int index)
		{
			return Hoppers.GetNextSimilarHopperIndex(index);
		}

		public bool HopperEmpty(int index)
		{
			return Hoppers.HopperEmpty(index);
		}

		public int GetHopperIndex(string hopperName)
		{
			return Hoppers.GetHopperIndex(hopperName);
		}

		public int GetOutletIndex(string outletName)
		{
			return Outlets.GetOutletIndex(outletName);
		}

		/// <summary>
		/// Example, assuming FormatVal returns the value unchanged: a CassetteMicrowriter, a record
		/// whose hopper sits at index 2, field B (order 1, Smallest, value "Y") and field A (order
		/// 2, Big, StartNewLine, value "X") give "$#4Y#N#2X#H3\r".
		/// </summary>
		public string GetMWOutput(itemVal record)
		{
			string retVal = "";
			int hopperIndex;

			// The hopper command is added only for the CassetteMicrowriter type; the index is made
			// 1-based and only values 1 to 6 produce "#H" plus that number.
			if (this.Type == Device.DEVICE_TYPE_CASSETTE_MICROWRITER)
			{
				hopperIndex = GetHopperIndex(record.GetVal("Hopper"));
				hopperIndex++;
				switch (hopperIndex)
				{
					case 1:
					case 2:
					case 3:
					case 4:
					case 5:
					case 6:
						retVal = MW_HOPPER + hopperIndex.ToString();
						break;
				}
			}

			string tempOutput = MW_COMMAND_START;
			string barcodeData = "";
			mwField field;
			// Reads the shared current template; the copy lets fields be removed while ordering
			// without changing the template's own list.
			ArrayList theFields = new ArrayList(Template.currentTemplate.fields);
			ArrayList writeFields = new ArrayList();

			// Selection ordering: each pass moves the field with the smallest fieldOrder into
			// writeFields. The strict less-than keeps, among equal orders, the one earliest in the
			// list, so equal orders keep template order.
			while (theFields.Count > 0)
			{
				field = (mwField) theFields[0];
				int fieldIndex = field.fieldOrder;

				foreach (mwField field2 in theFields)
				{
					if (field2.fieldOrder < fieldIndex)
					{
						field = field2;
						fieldIndex = field2.fieldOrder;
					}
				}

				writeFields.Add(field);
				theFields.Remove(field);
			}

			foreach (mwField field3 in writeFields)
			{
				// A barcode field writes only "#M" in place; its value is held back and written
				// after the hopper command, and if several fields are barcodes the last one's
				// value is used.
				if (field3.Barcode.IsBarcode())
				{
					tempOutput += MW_BARCODE;
					barcodeData = record.GetVal(field3.Name);
				}
				else
				{
					if (field3.Position == "StartNewLine")
						tempOutput += MW_NEW_LINE;

					// A FontSize other than the four names adds no font command, so the printer's
					// current font carries on.
					switch (field3.FontSize)
					{
						case "Smallest":
							tempOutput += MW_FONT + "4";
							break;
						case "Small":
							tempOutput += MW_FONT + "3";
							break;
						case "Big":
							tempOutput += MW_FONT + "2";
							break;
						case "Biggest":
							tempOutput += MW_FONT + "1";
							break;
					}

					string val = field3.FormatVal(record.GetVal(field3.Name));

					tempOutput += val;
				}
			}	

			// The hopper command follows all text fields and precedes the barcode data and the
			// final carriage return.
			if (retVal != "")
				tempOutput += retVal;

			if (barcodeData != "")
				tempOutput += MW_BARCODE_DATA + barcodeData;
				
			tempOutput += MW_CR;

			return tempOutput;
		}

		public string [] GetHoppers(bool sorted)
		{
			return Hoppers.GetAllNames(sorted);
		}
		/// <summary>
		/// Returns null in this class; callers must allow for null unless a subclass overrides it.
		/// </summary>
		public virtual string [] GetOutlets()
		{
			return null;
		}
	}


	/// <summary>
	/// Slide microwriter with a single hopper: Create makes it with id 0 and name "Hopper1".
	/// </summary>
	public class DeviceSlideMicrowriter : DeviceMicrowriter
	{
		public override void Create ()
		{
			// create Hoppers
			Hopper hopper;
			for (int i = 0; i < 1; i++)
			{
				hopper = new Hopper();
				this.Hoppers.Add(hopper);
				hopper.id = i;
				hopper.Name = "Hopper" + (i+1).ToString();
			}
		}

		#region utility method overrides
		/// <summary>
		/// Adds a Hopper for each "hopper" child on top of any that Create already made.
		/// </summary>
		public override void fromXML(XmlNode deviceNode)
		{
			Hopper hopper; // for looping

			foreach (XmlNode node in deviceNode.ChildNodes)
			{
				switch (node.Name)
				{
					case "hopper":
						hopper = new Hopper();
						this.Hoppers.Add(hopper);
						hopper.FromXML(node);
						break;
				}
			}
		}

		/// <summary>
		/// Each hopper is written into its own "hopper" element, the name fromXML looks for,
		/// appended under the device element.
		/// </summary>
		public override void toXML(ref XmlDocument xd, ref XmlNode xe)
		{
			XmlNode item = null;
			foreach(Hopper hopper in this.Hoppers)
			{
				item = xd.CreateNode(XmlNodeType.Element, "hopper", "");

				hopper.ToXML(ref xd, ref item);

				xe.AppendChild(item);
			}
		}
		#endregion
	}

	/// <summary>
	/// Untyped list whose lookups cast every element to myObjectBase, so adding any other type
	/// makes those lookups throw InvalidCastException. It also acts as its own type descriptor so
	/// that property grids can show one entry per element.
	/// </summary>
	public class myCollectionBase : CollectionBase, ICustomTypeDescriptor
	{
		#region collection helper methods
		public void Add(object obj)
		{
			this.List.Add(obj);
		}

		public void Remove(object obj)
		{
			this.List.Remove(obj);
		}

		#endregion custom methods

		/// <summary>
		/// Returns the first element whose Name matches, or null; FromName below gives the same
		/// result.
		/// </summary>
		public myObjectBase Get(string name)
		{
			foreach(myObjectBase obj in this.List)
			{
				if (obj.Name == name)
					return obj;
			}
			return null;
		}

		/// <summary>
		/// A string that int.Parse rejects gives null instead of an exception.
		/// </summary>
		public myObjectBase FromID(string id)
		{
			myObjectBase retVal;

			try 
			{
				retVal = FromID(int.Parse(id));
			}
			catch
			{
				retVal = null;
			}

			return retVal;
		}

		public myObjectBase FromID(int id)
		{
			foreach(myObjectBase obj in this.List)
			{
				if (id == obj.id)
					return obj;
			}
			return null;
		}

		/// <summary>
		/// Returns one more than the highest id, and 0 for an empty list. Example: ids 0, 3 and 1
		/// give 4, so gaps are never reused.
		/// </summary>
		public int GetNextID()
		{
			int maxThingy = -1;
			foreach(myObjectBase obj in this.List)
			{
				if (maxThingy < obj.id)
					maxThingy = obj.id;
			}

			maxThingy++;

			return maxThingy;
		}

		public myObjectBase FromName(string name)
		{
			foreach (myObjectBase thingy in this.List)
			{
				if (name == thingy.Name)
					return thingy;
			}
			return null;
		}

		public bool NameExists(string name)
		{
			foreach (myObjectBase thingy in this.List)
			{
				if (thingy.Name == name)
					return true;
			}

			return false;
		}

		/// <summary>
		/// Always adds a number, even if baseName alone is free. Example: "Hopper" with Hopper1 and
		/// Hopper2 present returns "Hopper3".
		/// </summary>
		public string GetUniqueName(string baseName)
		{
			int inc = 1;
			string retVal = "";

			while (true)
			{
				retVal = baseName + inc.ToString();
				if (!NameExists(retVal))
					return retVal;
				inc++;
			}
		}

		/// <summary>
		/// The parameterless overload always sorts.
		/// </summary>
		public string [] GetAllNames()
		{
			return GetAllNames(true);
		}

		/// <summary>
		/// Names are copied in list order, then, if sorted, bubble-sorted with string.CompareTo
		/// until a full pass makes no swap. With an empty list the inner loop never runs.
		/// </summary>
		public string [] GetAllNames(bool sorted)
		{
			int len = this.Count;
			string [] names = new string[len];
			int inc = 0;

			foreach (myObjectBase thingy in this.List)
			{
				names[inc] = thingy.Name;
				inc++;
			}

			bool swap;
			string temp;

			if (sorted)
			{
				do 
				{
					swap = false;
					for (inc = 0; inc < len-1; inc++)
					{
						if (names[inc].CompareTo(names[inc + 1]) > 0)
						{
							temp = names[inc];
							names[inc] = names[inc+1];
							names[inc+1] = temp;
							swap = true;
						}
					}
				}
				while (swap);
			}

			return names;
		}

		/// <summary>
		/// Returns "" when no element has the id; GetID below returns -1 when no element has the
		/// name.
		/// </summary>
		public string GetName(int id)
		{
			myObjectBase obj = this.FromID(id);

			if (obj != null)
				return obj.Name;
			else
				return "";
		}

		public int GetID(string name)
		{
			myObjectBase obj = this.FromName(name);
			if (obj != null) 
				return obj.id;
			else
				return -1;
		}

		#region custom type descriptor methods
		/// <summary>
		/// Each call passes true so that TypeDescriptor ignores this ICustomTypeDescriptor
		/// implementation and does not call back into it without end.
		/// </summary>
		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(System.Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		/// <summary>
		/// Returns the collection itself, so descriptors get the collection as their component.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		/// <summary>
		/// The attribute filter is not applied; both overloads return the same set.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			return GetProperties();
		}

		/// <summary>
		/// Returns null here; subclasses override it to give one descriptor per element, as
		/// FunctionItemCollection does.
		/// </summary>
		public virtual PropertyDescriptorCollection GetProperties()
		{
			return null;
		}
		#endregion custom type descriptor method overrides

	}

	/// <summary>
	/// Property grid view of function items: each element shows as a read-only row labelled with
	/// its item name.
	/// </summary>
	[	RefreshProperties(RefreshProperties.All),
		TypeConverter(typeof(ExpandableObjectConverter))   ]
	public class FunctionItemCollection : myCollectionBase
	{ 
		public FunctionItem this[int index]
		{
			get
			{
				// An index past the end returns a new FunctionItem that is not added to the list,
				// so descriptors never fail on a shrunk list; a negative index still throws from
				// List.
				if (index < List.Count)
					return (FunctionItem) List[index];
				else
				{
					FunctionItem temp = new FunctionItem();
					return temp;
				}
			}
		}
		#region custom type descriptor method overrides
		/// <summary>
		/// One descriptor per element, named "#0", "#1" and so on by position.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties()
		{
			PropertyDescriptorCollection retVal = new PropertyDescriptorCollection(null);

			for (int inc = 0; inc < this.List.Count; inc++)
			{
				FunctionItemCollectionPropertyDescriptor retThingy = new FunctionItemCollectionPropertyDescriptor(this, inc);
				retVal.Add(retThingy);
			}

			return retVal;
		}

		/// <summary>
		/// Text the grid shows for the collapsed collection.
		/// </summary>
		public override string ToString()
		{
			return "Function items";
		}

		#endregion 
	}

	/// <summary>
	/// Reads through the collection by index on every call, so it shows whatever item is at that
	/// position now. It is read-only: SetValue and ResetValue do nothing.
	/// </summary>
	public class FunctionItemCollectionPropertyDescriptor : PropertyDescriptor
	{
		FunctionItemCollection collection = null;
		int index = -1;

		/// <summary>
		/// The base name "#" plus the index matches the Name override below.
		/// </summary>
		public FunctionItemCollectionPropertyDescriptor (FunctionItemCollection fic, int idx) : base("#" + idx.ToString(), null)
		{
			this.collection = fic;
			this.index = idx;
		}

		public override AttributeCollection Attributes
		{
			get { return new AttributeCollection(null); }
		}

		public override bool CanResetValue(object component)
		{
			return true;
		}

		public override Type ComponentType
		{
			get { return this.collection.GetType(); }
		}

		/// <summary>
		/// Uses the item's Name, which FunctionItem resolves from its itemID through Item.list.
		/// </summary>
		public override string DisplayName
		{
			get
			{
				FunctionItem tempFunc = this.collection[index];
				return tempFunc.Name;
			}
		}

		public override string Description
		{
			get { return "Function item."; }
		}

		public override object GetValue(object component)
		{
			return this.collection[index];
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override string Name
		{
			get { return "#" + index.ToString(); }
		}

		/// <summary>
		/// Reports the runtime type of the element now at the index.
		/// </summary>
		public override Type PropertyType
		{
			get { return this.collection[index].GetType(); }
		}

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

	/// <summary>
	/// Only itemID is stored: reading Name looks that id up in Item.list, and writing Name stores
	/// the id Item.list returns for the given name, so a rename in Item.list shows here without
	/// changes.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FunctionItem : myObjectBase
	{
		
		public const string TYPE_EDIT		= "Edit";
		public const string TYPE_DEFAULT	= "Default";

		public int itemID = -1;

		[ DescriptionAttribute("Item which will be set by this function."),
			TypeConverter(typeof(ItemConverter)) ]
		public override string Name
		{
			get { return Item.list.GetName(this.itemID); }

			set { this.itemID = Item.list.GetID(value); }
		}

		private string	type		= TYPE_DEFAULT;
		[ DescriptionAttribute("Selects how this items value will be set."),
			TypeConverter(typeof(TypeTypeConverter)) ]
		public string Type
		{
			get { return type; }

			set { type = value; }
		}

		private string	defaultVal	= "";
		public string Default
		{
			get { return defaultVal; }

			set { defaultVal = value; }
		}

		#region utility methods
		public FunctionItem() : base()
		{
		}

		/// <summary>
		/// After the base fields it writes itemID, type and default; the item is saved by id, not
		/// by name.
		/// </summary>
		public override void ToXML(ref XmlDocument xd, ref XmlNode functionItemNode)
		{
			base.ToXML (ref xd, ref functionItemNode);

			XmlNode item = xd.CreateNode(XmlNodeType.Element, "itemID", "");
			item.InnerText = this.itemID.ToString();
			functionItemNode.AppendChild(item);

			item = xd.CreateNode(XmlNodeType.Element, "type", "");
			item.InnerText = this.Type;
			functionItemNode.AppendChild(item);

			item = xd.CreateNode(XmlNodeType.Element, "default", "");
			item.InnerText = this.Default;
			functionItemNode.AppendChild(item);

		}

		/// <summary>
		/// Elements that are missing keep their current values, and an itemID that int.Parse
		/// rejects leaves itemID as it was.
		/// </summary>
		public override void FromXML(XmlNode parentNode)
		{
			base.FromXML(parentNode);
		
			foreach (XmlNode childNode in parentNode.ChildNodes)
			{
				switch (childNode.Name)
				{
					case "itemID":
					try 
					{
						this.itemID = int.Parse(childNode.InnerText);
					}
					catch
					{
					}
						break;
				
					case "type":
						this.Type = childNode.InnerText;
						break;

					case "default":
						this.Default = childNode.InnerText;
						break;
				}
			}
		}

		/// <summary>
		/// Example: Name "Qty", Type Default, Default "5" gives "Qty='5'"; Type Edit gives
		/// "Qty=Entered by user"; any other type gives just the name, and an empty name gives "".
		/// </summary>
		public override string ToString()
		{
			string retVal = "";

			if (this.Name != "")
			{
				retVal = this.Name;
				switch (this.Type)
				{
					case FunctionItem.TYPE_DEFAULT:
						retVal += "='" + this.Default + "'";
						break;
					case FunctionItem.TYPE_EDIT:
						retVal += "=Entered by user";
						break;
				}
			}
			return retVal;
		}
		#endregion
	}

	/// <summary>
	/// Gives the grid a drop-down of Item.list names and, being exclusive, accepts no other value.
	/// </summary>
	class ItemConverter : StringConverter
	{
		#region stuff for type converter
		//Indicates whether this object supports a standard set of values
		//that can be picked from a list.
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{   
			return true;
		}

		//Indicates whether the value should be selected from the list, or
		//whether it can be used as any value.     
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true; // allows no others
		}
         
		//When overridden in a derived class, gets a collection of standard values
		//for the data type.
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return new TypeConverter.StandardValuesCollection(Item.list.GetAllNames());
		}
		#endregion
	}

	/// <summary>
	/// Suggests Default and Edit, but being non-exclusive it lets any other text be typed;
	/// FunctionItem.ToString then shows only the name for such a type.
	/// </summary>
	class TypeTypeConverter : StringConverter
	{
		#region stuff for type converter
		//Indicates whether this object supports a standard set of values
		//that can be picked from a list.
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{   
			return true;
		}

		//Indicates whether the value should be selected from the list, or
		//whether it can be used as any value.     
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return false;
		}
         
		//When overridden in a derived class, gets a collection of standard values
		//for the data type.
		static TypeConverter.StandardValuesCollection defaultVal;

		/// <summary>
		/// Built once in the static constructor and shared by all converter instances.
		/// </summary>
		static TypeTypeConverter()
		{
			string[] types = new string[2];
			types[0] = FunctionItem.TYPE_DEFAULT;
			types[1] = FunctionItem.TYPE_EDIT;
			defaultVal = new TypeConverter.StandardValuesCollection(types);
		}

		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			return defaultVal;
		}
		#endregion
	}

	/// <summary>
	/// Serves both as one filter condition, through subclasses overriding getSQL, and as a
	/// container whose filters collection GetSQL combines.
	/// </summary>
	[ TypeConverter(typeof(ExpandableObjectConverter))]
	public class Filter : myObjectBase
	{
		public FilterCollection filters = new FilterCollection();

		// item types
		public const string ITEM_ID = "filterid";
		public const string ITEM_NAME = "filtername";
		public const string ITEM_TYPE = "filtertype";
		public const string ITEM_ITEM = "filteritemid";
		public const string ITEM_HIDDEN = "filterhidden";
		public const string ITEM_DEFAULT = "filterdefault";

		// filter types
		public const string FILTER_TYPE_NOT_EQUAL_TO = "NotEqualTo";
		public const string FILTER_TYPE_LESS_THAN	= "LessThan";
		public const string FILTER_TYPE_EQUAL_TO	= "EqualTo";
		public const string FILTER_TYPE_GREATER_THAN = "GreaterThan";
		public const string FILTER_TYPE_ORDER_BY	= "OrderBy";
		public const string SQL_ALL					= "all";
		public const string SQL_FILTER_ONLY			= "filterOnly";
		public const string SQL_ORDER_ONLY			= "orderOnly";

		/// <summary>
		/// Hidden from the property grid; reads and writes go to the base Name.
		/// </summary>
		[ Browsable(false) ]
		public override string Name
		{
			get{ return base.Name; }
			set{ base.Name = value; }
		}

		private string filterType = FILTER_TYPE_EQUAL_TO;
		
		/// <summary>
		/// Set by CreateFilter and shown as read-only in the grid; GetSQL compares it to tell the
		/// order-by filter from conditions.
		/// </summary>
		[ ReadOnly(true)]
		public string FilterType
		{
			get	{ return filterType; }

			set	{ filterType = value; }
		}
		
		private bool on = true;

		public bool On
		{
			get{ return on; }
			set{ on = value; }
		}
		
		#region utility methods
		public static string[] filterItems = null;
		public static string[] itemValues  = null;

		/// <summary>
		/// The five type names in fixed order; each has a case in CreateFilter.
		/// </summary>
		public static string[] GetAllFilterTypes()
		{
			string[] retVal = new string[5];
			retVal[0] = FILTER_TYPE_NOT_EQUAL_TO;
			retVal[1] = FILTER_TYPE_LESS_THAN;
			retVal[2] = FILTER_TYPE_EQUAL_TO;
			retVal[3] = FILTER_TYPE_GREATER_THAN;
			retVal[4] = FILTER_TYPE_ORDER_BY;

			return retVal;
		}

		/// <summary>
		/// An unknown type returns null. Each new filter gets FilterType equal to the requested
		/// string, which GetSQL and ToXML depend on.
		/// </summary>
		public static Filter CreateFilter(string type)
		{
			switch (type)
			{
				case FILTER_TYPE_LESS_THAN:
					FilterLessThan filterLessThan = new FilterLessThan();
					filterLessThan.FilterType = type;
					return filterLessThan;
				case FILTER_TYPE_EQUAL_TO:
					FilterEqualTo filterEqualTo = new FilterEqualTo();
					filterEqualTo.FilterType = type;
					return filterEqualTo;
				case FILTER_TYPE_GREATER_THAN:
					FilterGreaterThan filterGreaterThan = new FilterGreaterThan();
					filterGreaterThan.FilterType = type;
					return filterGreaterThan;
				case FILTER_TYPE_ORDER_BY:
					FilterOrderBy filterOrderBy = new FilterOrderBy();
					filterOrderBy.FilterType = type;
					return filterOrderBy;
				case FILTER_TYPE_NOT_EQUAL_TO:
					FilterNotEqualTo filterNotEqualTo = new FilterNotEqualTo();
					filterNotEqualTo.FilterType = type;
					return filterNotEqualTo;
			}
			return null;
		}

		/// <summary>
		/// Filters that are off, or whose getSQL is empty, are skipped. Order-by filters replace
		/// the default "TimeStamp DESC", and the last one wins. Every other filter is wrapped in
		/// parentheses and joined with AND, for example "(a = 'x') AND (b = 'y')". SQL_FILTER_ONLY
		/// returns only the conditions, which may be "", and SQL_ORDER_ONLY returns only the order.
		/// </summary>
		public string GetSQL(string mode)
		{
			string retVal = "";
			string order = "TimeStamp DESC";
			string tempSQL;

			foreach (Filter filterThingy in this.filters)
			{
				if (!filterThingy.On)
					continue;

				tempSQL = filterThingy.getSQL();
				if (tempSQL != "")
				{
					if (filterThingy.FilterType == Filter.FILTER_TYPE_ORDER_BY)
					{
						order = tempSQL;
					}
					else
					{
						if (retVal != "")
							retVal += " AND ";
						retVal += "(" + tempSQL + ")";
					}
				}
			}

			if (mode == SQL_FILTER_ONLY)
			{
				return retVal;
			}
			else if (mode == SQL_ORDER_ONLY)
			{
				return order;
			}

			return retVal + order;
		}
		#region xml helper methods
		/// <summary>
		/// Returns "" here, so a plain Filter adds nothing to GetSQL.
		/// </summary>
		public virtual string getSQL()
		{
			string retVal = "";

			return retVal;
		}

		public virtual void toXML(ref XmlDocument xd, ref XmlNode xe)
		{
		}

		public virtual void fromXML(XmlNode deviceNode)
		{
		}

		/// <summary>
		/// Writes into xe directly rather than making its own element, so the caller supplies it,
		/// as Save does with a "filter" element. The order is base fields, filterType, on, then the
		/// subclass's toXML nodes.
		/// </summary>
		public override void ToXML(ref XmlDocument xd, ref XmlNode xe)
		{
			base.ToXML(ref xd, ref xe);

			XmlNode fType = xd.CreateNode(XmlNodeType.Element, "filterType", "");
			fType.InnerText = this.filterType;
			xe.AppendChild(fType);

			XmlNode fOn = xd.CreateNode(XmlNodeType.Element, "on", "");
			fOn.InnerText = on.ToString();
			xe.AppendChild(fOn);

			this.toXML(ref xd, ref xe);
		}

		/// <summary>
		/// Text that bool.Parse rejects leaves On at its current value; subclass fields are read
		/// last through fromXML.
		/// </summary>
		public override void FromXML(XmlNode deviceNode)
		{
			base.FromXML(deviceNode);
			foreach (XmlNode node in deviceNode.ChildNodes)
			{
				switch (node.Name)
				{
					case "filterType":
						this.filterType	= node.InnerText;
						break;

					case "on":
						try 
						{
							this.on = bool.Parse(node.InnerText);
						}
						catch
						{
						}
						break;

				}
			}
			this.fromXML(deviceNode);
		}

		#endregion

		/// <summary>
		/// Writes one "filter" element per child filter under xe, each filled by that child's ToXML
		/// and so by its own toXML override.
		/// </summary>
		public void Save(ref XmlDocument xd, ref XmlNode xe)
		{
			XmlNode filterNode;

			foreach (Filter device in filters)
			{
				filterNode = xd.CreateNode(XmlNodeType.Element, "filter", "");
				xe.AppendChild(filterNode);
				device.ToXML(ref xd, ref filterNode);
			}
		}

		public void Load(XmlNode xn)
		{
			this.FromXML(xn);
		}

		#endregion
	}


	/// <summary>
	/// Equality condition on one column.
	/// </summary>
	public class FilterEqualTo : Filter
	{
		private string item = "";
		[TypeConverter(typeof(TemplateItemsConverter))]
		public string Item
		{ 
			get{ return item; }
			set{ item = value; }
		}

		private string compareVal = "";
		[TypeConverter(typeof(QueueValuesConverter))]
		public string CompareVal
		{ 
			get{ return compareVal; }
			set{ compareVal = value; }
		}

		#region get SQL methods
		/// <summary>
		/// Returns "" while either part is empty, so GetSQL skips it. Single quotes in the value
		/// are doubled: item "Name" and value "O'Brien" give "Name = 'O''Brien'". The item text is
		/// inserted as it is.
		/// </summary>
		public override string getSQL()
		{
			if (item == "" || compareVal == "")
				return "";

			string retVal = item + " = '" + compareVal.Replace("'", "''") + "'";
			return retVal;
		}

		/// <summary>
		/// Writes "item" and "compareVal" elements, the names fromXML reads back.
		/// </summary>
		public override void toXML(ref XmlDocument xd, ref XmlNode xe)
		{
			XmlNode tempItem = xd.CreateNode(XmlNodeType.Element, "item", "");
			tempItem.InnerText = this.item;
			xe.AppendChild(tempItem);

			tempItem = xd.CreateNode(XmlNodeType.Element, "compareVal", "");
			tempItem.InnerText = this.compareVal;
			xe.AppendChild(tempItem);

		}

		public override void fromXML(XmlNode deviceNode)
		{
			foreach (XmlNode node in deviceNode.ChildNodes)
			{
				switch (node.Name)
				{
					case "item":
						this.item	= node.InnerText;
						break;

					case "compareVal":
						this.compareVal	= node.InnerText;
						break;
				}
			}
		}

		#endregion
	}
}
