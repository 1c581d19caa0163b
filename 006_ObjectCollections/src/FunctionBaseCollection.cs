/*
 * A typed list of functions, plus the factory LoadAll uses to turn a stored type string into the
 * matching function subclass.
 */
using System;

namespace ObjectCollections
{
	/// <summary>
	/// Summary description for FunctionBaseCollection.
	/// </summary>
	public class FunctionBaseCollection : myCollectionBase {
		public FunctionBase this[int index]
		{
			get {
				// An index at or past Count returns a new, empty FunctionBase that is not added to
				// the list. A negative index still reaches List and throws.
				if (index < List.Count)
					return (FunctionBase)List[index];
				else
				{
					FunctionBase ret = new FunctionBase();
					return ret;
				}
			}
		}

		/// <summary>
		/// An unmatched or null type string returns null, and LoadAll skips such entries. For
		/// example, "Management" or "Group" give null here.
		/// </summary>
		public static FunctionBase CreateFunctionOfType(string type)
		{
			FunctionBase fb = null;
			switch(type)
			{
				case Function.TYPE_ARCHIVE:
					fb = new FunctionArchive();
					break;
				case Function.TYPE_TRACKING_POINT:
					fb = new FunctionTrackingPoint();
					break;
				case Function.TYPE_PROTOCOL:
					fb = new FunctionProtocol();
					break;
				case Function.TYPE_REPORTS:
					fb = new FunctionReports();
					break;
				case Function.TYPE_VERIFY:
					fb = new FunctionVerify();
					break;
				case Function.TYPE_LABWRITER:
					fb = new FunctionLabWriter();
					break;
			}
			return fb;
		}
	}
}
