// Stand-in for the licence library (NETLock.Master) and its licence server, which cannot be had
// here. Like a licence server that refuses every request, it never registers: strRegStatus is
// never "Registered", whatever name, version, code, setting, file or date it is given.
namespace NETLock
{
	public class Master
	{
		public string SoftwareName;
		public string SoftwareVersion;
		public string SoftwareCode;
		public string strRegStatus = "Unregistered";

		/// <summary>Asks for the registration status; the answer is always a refusal.</summary>
		public string GetRegistrationStatus()
		{
			strRegStatus = "Unregistered";
			return strRegStatus;
		}
	}
}
