using System;

namespace Agilent.BasebandStudio.Visa
{
	/// <summary>
	/// Creates the I/O session that fits a VISA resource name: LAN resources talk over a TCP
	/// socket, every other resource goes through the VISA library.
	/// </summary>
	public class InstrumentIOManager
	{
		/// <summary>
		/// Create a new session for the resource; it is not connected yet.
		/// </summary>
		public static InstrumentIOSession CreateSession(string visaResourceName)
		{
			if (VisaServices.IsLanVisaResource(visaResourceName))
			{
				string hostnameOrIp;
				int port;
				VisaServices.GetLanConnectionInfo(visaResourceName, out hostnameOrIp, out port);
				return new LanIOSession(hostnameOrIp, port);
			}
			return new GpibIOSession(visaResourceName);
		}
	}
}
