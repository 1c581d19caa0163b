namespace ObjectCollections
{
	/// <summary>
	/// Summary description for FunctionView.
	/// </summary>
	///

	//FunctionView
	class FunctionView : Function
	{
	}
}
