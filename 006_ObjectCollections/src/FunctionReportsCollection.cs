/*
 * Indexes stored FunctionReports; an index at or beyond the count returns a new default
 * FunctionReports that is not added to the list.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace ObjectCollections
{
	public class FunctionReportsCollection : myCollectionBase
	{		

		public FunctionReports this[int index]
		{
			get
			{
				if (index < this.List.Count)
					return ((FunctionReports) List[index]);
				else
					return new FunctionReports();
			}
		}

	}
}
