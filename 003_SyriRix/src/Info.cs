using System;

namespace SyriRix
{
	/// <summary>
	/// What the main window currently knows about the logged-on function, the station and its
	/// cache; filled by syriRix.UpdateInfoToControls before a screen is shown.
	/// </summary>
	public static class Info
	{
		public static class Function
		{
			public static string name = "";
			public static string accountid = "";
		}

		public static class Cache
		{
			/// <summary>
			/// Number of polls a cache folder must stay unchanged before its files are read.
			/// </summary>
			public static int counts = 0;
		}

		public static class Moniter
		{
			public static string name = "";
			public static string subAccount = "";
		}
	}
}
