namespace ObjectCollections
{
	/// <summary>
	/// Summary description for FunctionManual.
	/// </summary>
	internal class FunctionManual:Function
	{
		public FunctionManual()
		{
		}
	}
}
