// Stand-in for the licence server, which can't be had here: it refuses every request.
namespace licmgr
{
	public static class LicenseServer
	{
		public static bool CheckModule(int moduleId)
		{
			return false;
		}

		public static bool IsServerLicense()
		{
			return false;
		}

		public static void Logout()
		{
		}
	}
}
