/*
 * An empty subclass of Function that adds no members.
 */
using System.Windows.Forms.Design;

using Common;
namespace ObjectCollections
{
	public class FunctionGroup:Function
	{
		public FunctionGroup()
		{
		}
	}
}
