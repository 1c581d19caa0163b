/*
 * Wraps a function reference kept as an integer ID, turning it into a display name and back
 * through the shared FunctionBase list on every Name read or write.
 */
using System.ComponentModel;

using Common;
using newDB;

namespace ObjectCollections
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FunctionName : myObjectBase
	{
		[TypeConverter(typeof(FunctionNameConverter))]
		public override string Name
		{
			get
			{
                return FunctionBase.list.GetName(functionID);
			}
			set
			{
                functionID = FunctionBase.list.GetID(value);
			}
		}
		
		/// <summary>
		/// Starts at -1 until a name is assigned.
		/// </summary>
		public int functionID = -1;

        public FunctionName() {}

		public override string ToString()
		{
			// An empty name falls back to the fixed label "Function".
			if(Name != "") return Name;
			else return "Function";
		}
	}
}
