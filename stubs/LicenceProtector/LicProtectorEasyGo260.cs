// Stand-in for Licence Protector EasyGo 2.6 (COM interop namespace LicenceProtector:
// LicProtectorEasyGo260, LicProtectorEasyGo260Class, LPStatusEasyGo260). The licence check
// stays in force: PrepareAndCheck never answers OK (0) and no key is made or accepted.
namespace LicenceProtector
{
	/// <summary>Result of a check; only OK (0) lets the program run.</summary>
	public enum LPStatusEasyGo260
	{
		OK = 0,
		NoValidLicence = 1
	}

	public interface LicProtectorEasyGo260
	{
		int SecurityLevel { get; set; }
		void SetLanguage(int language);
		void SetRegisterHelp(string a, string b, string c, string d, string e, string f, string g);
		void SetRegisterSettings(string p1, bool p2, bool p3, string p4, string p5, bool p6, bool p7, string p8, bool p9, string p10, bool p11, string p12, string p13, int p14, string p15, string p16, string p17, string p18);
		LPStatusEasyGo260 PrepareAndCheck(string licFile, string accessKey, string productId, string p4, bool p5, bool p6, ref string message);
		string GetErrorMessage(LPStatusEasyGo260 status);
		void Quit();
	}

	public class LicProtectorEasyGo260Class : LicProtectorEasyGo260
	{
		public int SecurityLevel { get; set; }

		public void SetLanguage(int language)
		{
		}

		public void SetRegisterHelp(string a, string b, string c, string d, string e, string f, string g)
		{
		}

		public void SetRegisterSettings(string p1, bool p2, bool p3, string p4, string p5, bool p6, bool p7, string p8, bool p9, string p10, bool p11, string p12, string p13, int p14, string p15, string p16, string p17, string p18)
		{
		}

		/// <summary>Always refuses: there is no licence here.</summary>
		public LPStatusEasyGo260 PrepareAndCheck(string licFile, string accessKey, string productId, string p4, bool p5, bool p6, ref string message)
		{
			message = GetErrorMessage(LPStatusEasyGo260.NoValidLicence);
			return LPStatusEasyGo260.NoValidLicence;
		}

		public string GetErrorMessage(LPStatusEasyGo260 status)
		{
			return status == LPStatusEasyGo260.OK ? "OK" : "No valid licence.";
		}

		public void Quit()
		{
		}
	}
}
