/*
 * Declares a Device subtype with no members of its own, so it behaves exactly like Device.
 */
using System.Net.Sockets;
using System.Windows.Forms.Design;
using Common;

namespace ObjectCollections
{
	public class DevicePDA : Device
	{
	}
}
