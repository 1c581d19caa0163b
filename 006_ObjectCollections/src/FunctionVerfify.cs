/*
 * Holds the settings of a verify step as a Function subclass: an OnFail choice drawn from five
 * fixed strings, a transaction item stored as an id but shown by name, a Moniter text and a
 * collection of verify objects. FromXML and ToXML both let the base Function handle its part
 * first. They then read or write these fields as child elements of the same node.
 */
using System.Xml;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for FunctionVerfify.
	/// </summary>
	public class FunctionVerify:Function
	{
		/// <summary>
		/// These constants are the stored text of OnFail, and FailConverter offers exactly these
		/// five in the property grid.
		/// </summary>
		public const string	FAIL_END					= "EndOnOK";
		public const string	FAIL_END_EVENT				= "EventOnOK";
		public const string	FAIL_RESTART				= "RestartOnOK";
		public const string	FAIL_CONTINUE_ON_OK			= "ContinueOnOK";
		public const string	FAIL_CONTINUE_ON_KEY_SCAN	= "ContinueOnKeyScan";

		private string				onFail					= FAIL_RESTART;
		/// <summary>
		/// -1 means no transaction item is set; TransactionItem converts between this id and an
		/// item name through Item.list.
		/// </summary>
		private int					transactionItemID		= -1;
		private string				moniter					= "";
		private VerifyObjectCollection verifyObjects	= new VerifyObjectCollection();

		[System.ComponentModel.Browsable(false)]
		public override string DefaultParser
		{
			get{return "";}
		}

		[System.ComponentModel.Browsable(false)]
		public override bool ResetAfterAdd
		{
			get{return false;}
		}

		[System.ComponentModel.TypeConverter(typeof(FailConverter))]
		public string OnFail
		{
			get{return onFail;}
			set{onFail = value;}
		}

		[System.ComponentModel.TypeConverter(typeof(ItemConverter))]
		public string TransactionItem
		{
			// Both accessors go through the shared Item.list lookups, so only the id is kept and
			// the shown name follows whatever Item.list returns for it.
			get{return Item.list.GetName(this.transactionItemID);}
			set{this.transactionItemID = Item.list.GetID(value);}
		}

		public string Moniter
		{
			get{return moniter;}
			set{moniter = value;}
		}

		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public VerifyObjectCollection VerifyObjects
		{
			get{return this.verifyObjects;}
		}

		public override void FromXML(System.Xml.XmlNode itemNode)
		{
			// Call base class to do first part.	
			base.FromXML(itemNode);

			VerifyObject	vo;

			foreach(XmlNode xn in itemNode.ChildNodes)
			{
				switch(xn.Name)
				{
					case "onFail":
						OnFail = xn.InnerText;
						break;
					case "transactionItemID":
						// An unparseable number is ignored, which leaves the id as it was: -1 on a
						// fresh object.
						try
						{
							this.transactionItemID = int.Parse(xn.InnerText);
						}
						catch
						{

						}
						break;
					case "moniter":
						this.Moniter = xn.InnerText;
						break;
					case "verifyObject":
						// Each verifyObject element yields a new object, appended in document
						// order.
						vo = new VerifyObject();
						this.VerifyObjects.Add(vo);

						vo.FromXML(xn);
						break;
				}
			}
		}
		
		public override void ToXML(ref XmlDocument xd,ref XmlNode itemNode)
		{
			VerifyObject vo;

			foreach(VerifyObject vo2 in this.verifyObjects)
			{
				// Objects still at -1 get an id from the collection before anything is written, so
				// the ids are in place before each object serializes itself below.
				if(vo2.id == -1)vo2.id = this.verifyObjects.GetNextID(); 
			}

			// Call base class to do first part.	
			base.ToXML(ref xd,ref itemNode);
			
			XmlNode xn;

			xn = xd.CreateNode(XmlNodeType.Element,"onFail","");
			xn.InnerText = this.OnFail;
			itemNode.AppendChild(xn);

			xn = xd.CreateNode(XmlNodeType.Element,"transactionItemID","");
			xn.InnerText = this.transactionItemID.ToString();
			itemNode.AppendChild(xn);

			xn = xd.CreateNode(XmlNodeType.Element,"moniter","");
			xn.InnerText = this.Moniter;
			itemNode.AppendChild(xn);

			foreach(VerifyObject vo2 in this.verifyObjects)
			{
				vo = vo2;
				xn = xd.CreateNode(XmlNodeType.Element,"verifyObject","");
				itemNode.AppendChild(xn);

				vo.ToXML(ref xd,ref xn);
			}
		}
	}

	/// <summary>
	/// The standard values are marked exclusive, so a property grid edits OnFail as a drop-down
	/// limited to the five FunctionVerify strings.
	/// </summary>
	internal class FailConverter : System.ComponentModel.StringConverter  
	{
		private static System.ComponentModel.TypeConverter.StandardValuesCollection defaultVal = new System.ComponentModel.TypeConverter.StandardValuesCollection(new string [] 
		{ FunctionVerify.FAIL_END,
			FunctionVerify.FAIL_END_EVENT,
			FunctionVerify.FAIL_RESTART,
			FunctionVerify.FAIL_CONTINUE_ON_OK,
			FunctionVerify.FAIL_CONTINUE_ON_KEY_SCAN }
			);

		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}
		public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
		{
			return true;
		}
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
			return defaultVal;
		}
	}
}
