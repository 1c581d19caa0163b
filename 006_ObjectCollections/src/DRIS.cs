using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObjectCollections
{
	/// <summary>
	/// Request/answer block of the dongle check DDProtCheck (dpwin32.dll), passed by reference.
	/// The caller fills size, function and flags; the check answers in ret_code, ext_err and sdsn.
	/// Sequential layout, six 32-bit integers in this order: size, function, flags, ret_code,
	/// ext_err, sdsn.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public class DRIS
	{
		public int size = 0;		// byte size of this block, set before the call
		public int function = 0;	// requested check, e.g. DeviceSlidemate.PROTECTION_CHECK
		public int flags = 0;		// option bits of the request
		public int ret_code = 0;	// 0 when the protected program may run
		public int ext_err = 0;		// extended error code of a failed call
		public int sdsn = 0;		// serial of the dongle's owner, compared with MY_SDSN

		/// <summary>
		/// Tells the user that the dongle check failed, with the call's result and extended error.
		/// </summary>
		public void DisplayError(int r, int extErr)
		{
			string m = string.Format("The dongle check failed (error {0}, extended error {1}).", r, extErr);
			MessageBox.Show(m, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
