using ObjectCollections;

namespace melroTia
{
	/// <summary>
	/// PrintMate models, numbered as PrintMate.Version and PrintMate.GetDateVersion report them from
	/// the last two digits of a firmware stamp, read as minutes: 00-29 give VERSION_PM2, the earlier
	/// Colorflex, whose files installStep3 takes from its group 0; 30-59 give VERSION_PM1, the later
	/// Platinum.
	/// </summary>
	public enum MachineVersion
	{
		Colorflex = PrintMate.VERSION_PM2,
		Platinum = PrintMate.VERSION_PM1
	}
}
