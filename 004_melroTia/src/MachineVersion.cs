using ObjectCollections;

namespace melroTia
{
	/// <summary>
	/// PrintMate models, numbered as PrintMate.Version and PrintMate.GetDateVersion report them:
	/// the earlier Colorflex is VERSION_PM1, the later Platinum VERSION_PM2.
	/// </summary>
	public enum MachineVersion
	{
		Colorflex = PrintMate.VERSION_PM1,
		Platinum = PrintMate.VERSION_PM2
	}
}
