namespace ObjectCollections
{
	/// <summary>
	/// The edition the program runs as. Main sets Vers at start-up ("basic", "developer" or
	/// "full"); until then it is "unknown", which Main refuses to run with. Talverio-only paths
	/// compare Vers with VERSION_TALVERIO.
	/// </summary>
	public static class Version
	{
		public const string VERSION_TALVERIO	= "talverio";

		public static string Vers = "unknown";

		/// <summary>
		/// Name of the default user, set by Main together with Vers.
		/// </summary>
		public static string user = "";
	}
}
