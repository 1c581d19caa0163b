/*
 * Models a contact record and shows it in a property grid. ContactCollection holds Contact items
 * and, from GetProperties, returns one ContactCollectionPropertyDescriptor per item. Each
 * descriptor keeps only the collection and a position, so it rereads the live list on every call.
 * Contact carries eighteen string fields grouped by Category. It writes them as child elements in
 * ToXML after the base writer runs, and reads them back by element name in FromXML. GetVal and
 * GetAllItemNames give name-based access to the same fields, and ContactTypeConverter supplies the
 * suggested values for Contact.Type.
 */
using System;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;



namespace ObjectCollections
{
	[RefreshProperties(RefreshProperties.All)]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class ContactCollection : myCollectionBase
	{
		/// <summary>
		/// Read-only access by position. An index at or beyond List.Count returns a new default
		/// Contact, whose Type is Delivery, instead of throwing, and that Contact is not stored in
		/// the list.
		/// </summary>
		public Contact this[int index] 
		{ 
			get 
			{ 
				// A negative index is not caught here and goes straight to List[index].
				if (index < this.List.Count)
					return ((ObjectCollections.Contact)(this.List[index])); 
				else
				{
					Contact op = new Contact();
					return op;
				}
			} 
		}

		#region PropertyGridCollectionStuff
		/// <summary>
		/// Provide array of property descriptors
		/// for each item in collection.
		/// </summary>
		public override PropertyDescriptorCollection GetProperties()
		{
			// Create a new collection object PropertyDescriptorCollection
			PropertyDescriptorCollection pdc = new 
				PropertyDescriptorCollection(null);

			// Iterate the list of contacts
			for (int i=0; i < this.List.Count; i++)
			{
				// For each contact create a custom
				// property descriptor.
				ContactCollectionPropertyDescriptor pd = new
					ContactCollectionPropertyDescriptor(this, i);

				// Add to the collection
				pdc.Add(pd);
			}
			// Entries are named #0, #1 and so on in list order, so an empty collection yields an
			// empty descriptor collection.
			return pdc;
		}
		/// <summary>
		/// Returns fixed text whatever the item count.
		/// </summary>
		public override string ToString()
		{
			return "Contacts.";  
		}
		#endregion

	}

    /// <summary>
    /// Describes one slot of a ContactCollection as a read-only property. It stores the collection
    /// and the index rather than the Contact, so every call reads the current list. If the list has
    /// shrunk below the index, the collection indexer hands back a fresh default Contact.
    /// </summary>
    public class ContactCollectionPropertyDescriptor : 
             PropertyDescriptor
    {
        private ContactCollection collection = null;
        private int index = -1;
        /// <summary>
        /// The base name "#"+idx matches the Name override, e.g. index 2 gives "#2" from both.
        /// </summary>
        public ContactCollectionPropertyDescriptor(
                  ContactCollection fic, 
                  int idx) : base("#"+idx.ToString(), null)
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
			get { return this.collection.GetType();  }
        }
        /// <summary>
        /// Shows the contact's Name rather than the #index name. Contact sets Name to its Type
        /// whenever Type is set, so a contact of type Invoice is listed as "Invoice".
        /// </summary>
        public override string DisplayName
        {
            get
            {
				Contact c = collection[index];
				return c.Name; 
            }
        }
        public override string Description
        {
			get { return "Contact.";  }
        }
        /// <summary>
        /// Ignores component and reads the live list at the stored index.
        /// </summary>
        public override object GetValue(object component)
        {
            return this.collection[index];
        }
        /// <summary>
        /// The item itself cannot be replaced through the grid, and SetValue does nothing.
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {return true; }
        }
        public override string Name
        {
			get { return "#" + index.ToString(); }
        }
        /// <summary>
        /// Runtime type of the current item, which is a Contact or a subclass since the indexer
        /// casts to Contact.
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
            return (true);
        }
        public override void SetValue(object component, object value)
        {
        }
	}



		/// <summary>
		///	Details of someone to contact.
		/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))] 
    public class Contact : myObjectBase
    {
		/// <summary>
		/// Number of field names GetAllItemNames returns. It fills all 17 slots, and Type is not
		/// among them.
		/// </summary>
		public const int MAX_ITEMS = 17;
		/// <summary>
		/// Starts as Delivery, and the constructor copies it into Name.
		/// </summary>
		private string type = TYPE_DELIVERY;
		private string title = "";
		private string firstName = "";
		private string lastName = "";
		private string email1 = "";
		private string email2 = "";
		private string phoneOffice = "";
		private string phoneMobile = "";
		private string fax = "";
		private string address1 = "";
		private string address2 = "";
		private string address3 = "";
		private string cityTown = "";
		private string countyState = "";
		private string postcodeZip = "";
		private string country = "";
		private string  company = "";
		private string position = "";

		public Contact()
		{
			// Keeps Name in step with Type from the start, the same pairing the Type setter
			// maintains.
			Name = Type;
		}
		public override string ToString()
		{
			return "Contact.";  
		}

		/// <summary>
		/// The three suggested Type values offered by ContactTypeConverter; Type itself accepts any
		/// string.
		/// </summary>
		public const string TYPE_POSTAL = "Postal";
		public const string TYPE_INVOICE = "Invoice";
		public const string TYPE_DELIVERY = "Delivery";
		/// <summary>
		/// Setting Type also overwrites Name, so any Name assigned earlier is replaced by the type
		/// text.
		/// </summary>
		[TypeConverter(typeof(ContactTypeConverter))]
		public string Type
		{
			get{ return type; }
			set{ type = value; Name = value; }
		}
		/// <summary>
		/// Category attributes group these properties under headings in a property grid.
		/// </summary>
		[Category("User")]
		public string Title
		{
			get{ return title; }
			set{ title = value; }
		}
		[Category("User")]
		public string FirstName
		{
			get{ return firstName; }
			set{ firstName = value; }
		}
		[Category("User")]
		public string LastName
		{
			get{ return lastName; }
			set{ lastName = value; }
		}
		[Category("Email")]
		public string Email1
		{
			get{ return email1; }
			set{ email1 = value; }
		}
		[Category("Email")]
		public string Email2
		{
			get{ return email2; }
			set{ email2 = value; }
		}
		[Category("Phone Numbers")]
		public string PhoneOffice
		{
			get{ return phoneOffice; }
			set{ phoneOffice = value; }
		}
		[Category("Phone Numbers")]
		public string PhoneMobile
		{
			get{ return phoneMobile; }
			set{ phoneMobile = value; }
		}
		[Category("Phone Numbers")]
		public string Fax
		{
			get{ return fax; }
			set{ fax = value; }
		}
		[Category("Address")]
		public string Address1
		{
			get{ return address1; }
			set{ address1 = value; }
		}
		[Category("Address")]
		public string Address2
		{
			get{ return address2; }
			set{ address2 = value; }
		}
		[Category("Address")]
		public string Address3
		{
			get{ return address3; }
			set{ address3 = value; }
		}
		[Category("Address")]
		public string CityTown
		{
			get{ return cityTown; }
			set{ cityTown = value; }
		}
		[Category("Address")]
		public string CountyState
		{
			get{ return countyState; }
			set{ countyState = value; }
		}
		[Category("Address")]
		public string PostcodeZip
		{
			get{ return postcodeZip; }
			set{ postcodeZip = value; }
		}
		[Category("Address")]
		public string Country
		{
			get{ return country; }
			set{ country = value; }
		}
		[Category("Company")]
		public string Company
		{
			get{ return company; }
			set{ company = value; }
		}
		[Category("Company")]
		public string Position
		{
			get{ return position; }
			set{ position = value; }
		}





		/// <summary>
		/// Calls the base writer first, then appends one child element per field in a fixed order,
		/// from type to position. The camelCase element names must match the cases in FromXML for
		/// values to survive a round trip.
		/// </summary>
		public override void ToXML(ref System.Xml.XmlDocument xd, ref System.Xml.XmlNode itemNode)
		{
			// this adds the standard, and all the object's properties to itemNode.
			// but not the children from any element collection objects.
			// we are the children.
			base.ToXML(ref xd, ref itemNode);

			// The same nn variable is reused for each element, and each one is appended before the
			// next is created.
			XmlNode nn = xd.CreateNode(XmlNodeType.Element, "type", "");
			nn.InnerText = Type;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "title", "");
			nn.InnerText = Title;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "firstName", "");
			nn.InnerText = FirstName;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "lastName", "");
			nn.InnerText = LastName;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "email1", "");
			nn.InnerText = Email1;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "email2", "");
			nn.InnerText = Email2;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "phoneOffice", "");
			nn.InnerText = PhoneOffice;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "phoneMobile", "");
			nn.InnerText = PhoneMobile;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "fax", "");
			nn.InnerText = Fax;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "address1", "");
			nn.InnerText = Address1;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "address2", "");
			nn.InnerText = Address2;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "address3", "");
			nn.InnerText = Address3;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "cityTown", "");
			nn.InnerText = CityTown ;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "countyState", "");
			nn.InnerText = CountyState;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "postcodeZip", "");
			nn.InnerText = PostcodeZip;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "country", "");
			nn.InnerText = Country;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "company", "");
			nn.InnerText = Company;
			itemNode.AppendChild(nn);

			nn = xd.CreateNode(XmlNodeType.Element, "position", "");
			nn.InnerText = Position;
			itemNode.AppendChild(nn);
		}
		/// <summary>
		/// Runs the base reader first, then sets each field whose element name matches exactly,
		/// case-sensitive. Unknown elements are ignored, absent ones keep their current values, and
		/// a repeated element leaves the last value.
		/// </summary>
		public override void FromXML(XmlNode itemNode)
		{
			base.FromXML(itemNode);
			foreach(XmlNode n in itemNode.ChildNodes)
			{
				switch(n.Name)
				{
					case "type":
						// Goes through the Type setter, so Name also becomes this text, after
						// whatever base.FromXML did.
						Type = n.InnerText;
						break;
					case "title":
						Title = n.InnerText;
						break;
					case "firstName":
						FirstName = n.InnerText;
						break;
					case "lastName":
						LastName = n.InnerText;
						break;
					case "email1":
						Email1 = n.InnerText;
						break;
					case "email2":
						Email2 = n.InnerText;
						break;
					case "phoneOffice":
						PhoneOffice = n.InnerText;
						break;
					case "phoneMobile":
						PhoneMobile = n.InnerText;
						break;
					case "fax":
						Fax = n.InnerText;
						break;
					case "address1":
						Address1 = n.InnerText;
						break;
					case "address2":
						Address2 = n.InnerText;
						break;
					case "address3":
						Address3 = n.InnerText;
						break;
					case "cityTown":
						CityTown = n.InnerText;
						break;
					case "countyState":
						CountyState = n.InnerText;
						break;
					case "postcodeZip":
						PostcodeZip = n.InnerText;
						break;
					case "country":
						Country = n.InnerText;
						break;
					case "company":
						Company = n.InnerText;
						break;
					case "position":
						Position = n.InnerText;
						break;
				}
			}
		}






		/// <summary>
		/// Looks up a field by its PascalCase property name, e.g. "Fax", and writes it to val. An
		/// unknown or differently cased name such as "fax" leaves val holding whatever the caller
		/// passed in.
		/// </summary>
		public void GetVal(string item, ref string val)
		{
			switch(item)
			{
				case "Type":
					val = Type;
					break;										
				case "Title":
					val = Title;
					break;
				case "FirstName":
					val = FirstName;
					break;
				case "LastName":
					val = LastName;
					break;
				case "Email1":
					val = Email1;
					break;
				case "Email2":
					val = Email2;
					break;
				case "PhoneOffice":
					val = PhoneOffice;
					break;
				case "PhoneMobile":
					val = PhoneMobile;
					break;
				case "Fax":
					val = Fax;
					break;
				case "Address1":
					val = Address1;
					break;
				case "Address2":
					val = Address2;
					break;
				case "Address3":
					val = Address3;
					break;
				case "CityTown":
					val = CityTown;
					break;
				case "CountyState":
					val = CountyState;
					break;
				case "PostcodeZip":
					val = PostcodeZip;
					break;
				case "Country":
					val = Country;
					break;
				case "Company":
					val = Company;
					break;
				case "Position":
					val = Position;
					break;
			}
		}
		/// <summary>
		/// Returns the 17 PascalCase names accepted by GetVal, excluding Type, in the same order as
		/// the XML elements that follow type.
		/// </summary>
		public static string[] GetAllItemNames()
		{
			// The array is sized by MAX_ITEMS. Adding a name here without raising MAX_ITEMS makes
			// the last write throw IndexOutOfRangeException.
			string[] names = new string[MAX_ITEMS];
			int c = 0;
			names[c] = "Title";
			c++;
			names[c] = "FirstName";
			c++;
			names[c] = "LastName";
			c++;
			names[c] = "Email1";
			c++;
			names[c] = "Email2";
			c++;
			names[c] = "PhoneOffice";
			c++;
			names[c] = "PhoneMobile";
			c++;
			names[c] = "Fax";
			c++;
			names[c] = "Address1";
			c++;
			names[c] = "Address2";
			c++;
			names[c] = "Address3";
			c++;
			names[c] = "CityTown";
			c++;
			names[c] = "CountyState";
			c++;
			names[c] = "PostcodeZip";
			c++;
			names[c] = "Country";
			c++;
			names[c] = "Company";
			c++;
			names[c] = "Position";
			return names;
		}

	}

	/// <summary>
	/// Supplies the dropdown for Contact.Type. Standard values are supported but not exclusive, so
	/// a grid lists Delivery, Invoice and Postal while still accepting typed text.
	/// </summary>
	internal class ContactTypeConverter : System.ComponentModel.StringConverter 
	{
		/// <summary>
		/// One static collection shared by every converter instance and call.
		/// </summary>
		private static TypeConverter.StandardValuesCollection defaultVal = 
			new TypeConverter.StandardValuesCollection(
				new string[] { Contact.TYPE_DELIVERY, Contact.TYPE_INVOICE, Contact.TYPE_POSTAL});


		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
		{
			return true;
		}
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) 
		{
			return false;
		}
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
		{
			return defaultVal;
		}
	}	
}
