/*
 * Presents a PrintMate device's collection-system and clamp settings for a property grid, stored
 * as strings in PrintMate.properties keyed by the decimal text of a Command byte code. Only the
 * CollectionPresent setter also sends its value to the device through PrintMate.SetProperty. The
 * rack offsets and clamp mode change only the stored strings. ClampModeTypeConverter gives the
 * grid the two clamp mode names as its dropdown list.
 */
using System.ComponentModel;
using Common;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for CollectionPrintMate.
	/// </summary>
	public class CollectionPrintMate
	{
		#region Collection scanner
		[Category("Collection system"),DisplayName("Present")]
		public bool CollectionPresent
		{
			get
			{
				// Any nonzero number reads as present, so "2" gives true as well as "1"; text that
				// is not a number makes short.Parse throw.
				if(short.Parse(PrintMate.properties.GetVal(((byte)Command.PROP_COLLECTION_PRESENT).ToString()))==0) return false;
				else return true;
			}
			set
			{
				// The value is stored and also sent as 1 or 0, so the stored copy matches what the
				// device was told.
				if(value)
				{
					PrintMate.properties.SetVal(((byte)Command.PROP_COLLECTION_PRESENT).ToString(),"1");
					PrintMate.SetProperty((byte)Command.PROP_COLLECTION_PRESENT,1);
				}
				else
				{
					PrintMate.properties.SetVal(((byte)Command.PROP_COLLECTION_PRESENT).ToString(),"0");
					PrintMate.SetProperty((byte)Command.PROP_COLLECTION_PRESENT,0);
				}
				

			}
		}
		[DisplayName("Rack1 Offset")]
		[Editor(typeof(UIEditProperty),typeof(System.Drawing.Design.UITypeEditor)),Category("Collection system")]
		public short Rack1Offset
		{
			get
			{
				// Parsed as a short, so stored text outside -32768 to 32767 throws instead of
				// being clipped.
				return short.Parse(PrintMate.properties.GetVal(((byte)Command.PROP_RACK1_OFFSET).ToString()));
			}
			set
			{
				// Only the stored string changes here; nothing is sent to the device.
				PrintMate.properties.SetVal(((byte)Command.PROP_RACK1_OFFSET).ToString(),value.ToString());
			}
		}
		[DisplayName("Rack2 Offset")]
		[Editor(typeof(UIEditProperty),typeof(System.Drawing.Design.UITypeEditor)),Category("Collection system")]
		public short Rack2Offset
		{
			get
			{
				return short.Parse(PrintMate.properties.GetVal(((byte)Command.PROP_RACK2_OFFSET).ToString()));
			}
			set
			{
				PrintMate.properties.SetVal(((byte)Command.PROP_RACK2_OFFSET).ToString(),value.ToString());
			}
		}
		#endregion

		#region Clamp
		public const string PROP_CLAMP_MODE_NORMAL="Normal";
		public const string PROP_CLAMP_MODE_SECURESETTE="SecureSette";
		[Category("Clamp"),TypeConverter(typeof(ClampModeTypeConverter))]
		public string ClampMode
		{
			get
			{
				string val=PrintMate.properties.GetVal(((byte)Command.PROP_CLAMP_MODE).ToString());
				// A stored value other than "0" or "1" reads as an empty string.
				switch(val)
				{
					case "0":
						return PROP_CLAMP_MODE_NORMAL;
					case "1":
						return PROP_CLAMP_MODE_SECURESETTE;
				}
				return "";
			}
			set
			{
				// A name other than the two constants is ignored, leaving the stored value
				// unchanged.
				switch(value)
				{
					case PROP_CLAMP_MODE_NORMAL:
						PrintMate.properties.SetVal(((byte)Command.PROP_CLAMP_MODE).ToString(),"0");
						break;
					case PROP_CLAMP_MODE_SECURESETTE:
						PrintMate.properties.SetVal(((byte)Command.PROP_CLAMP_MODE).ToString(),"1");
						break;
				}
			}
		}
		#endregion
	}

	internal class ClampModeTypeConverter:StringConverter
	{
		/// <summary>
		/// Built once in the static constructor and returned to every caller.
		/// </summary>
		private static StandardValuesCollection defaultVal;
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}
		
		static ClampModeTypeConverter()
		{
			defaultVal=new StandardValuesCollection(new string[]{CollectionPrintMate.PROP_CLAMP_MODE_NORMAL,CollectionPrintMate.PROP_CLAMP_MODE_SECURESETTE});
		}
		
		
		/// <summary>
		/// Returning false lets the grid accept typed text outside the list, which the ClampMode
		/// setter then ignores.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context){return false;}
		
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context){return defaultVal;}
	}
}
