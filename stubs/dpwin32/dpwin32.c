/* Stand-in for the dongle library dpwin32.dll (DDProtCheck), called by
 * DeviceSlidemate.ProtCheck and declared in syriRix.cs. A licence check stays in force: there is
 * no dongle here, so every check is refused with a non-zero code and the DRIS block is left as
 * the caller filled it.
 * Build: gcc -shared -fPIC -o libdpwin32.so dpwin32.c
 */

/* Refusal code: no dongle found. */
#define DDPROT_NO_DONGLE 401

int DDProtCheck(void *dris, unsigned char *data)
{
	(void)dris;
	(void)data;
	return DDPROT_NO_DONGLE;
}
