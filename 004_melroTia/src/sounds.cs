using System.Media;

namespace melroTia
{
	/// <summary>
	/// Plays the operator's feedback sounds: 3 when a scan passes, 4 when it fails, any other
	/// number the plain beep.
	/// </summary>
	public static class sounds
	{
		public const int SOUND_PASS = 3;
		public const int SOUND_FAIL = 4;

		public static void DoSound(int n)
		{
			switch (n)
			{
				case SOUND_PASS:
					SystemSounds.Asterisk.Play();
					break;
				case SOUND_FAIL:
					SystemSounds.Hand.Play();
					break;
				default:
					SystemSounds.Beep.Play();
					break;
			}
		}
	}
}
