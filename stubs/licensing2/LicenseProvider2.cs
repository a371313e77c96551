// Stand-in for the instrument licensing library Licensing2 (LicenseProvider2, ILicenseProvider2) that the framework and HwSystem
// call. It lists an instrument's options by asking the instrument itself through VISA: the options the
// instrument reports for its model (VisaDeviceResource.OptionsList) and the licences of SYST:LIC:EXT:LIST?.
using System.Collections;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.Licensing2
{
	/// <summary>
	/// Lists the options installed on an instrument.
	/// </summary>
	public interface ILicenseProvider2
	{
		/// <summary>The options of the instrument, as "001, 050, 062".</summary>
		string GetInstrumentOptionList(string visaName);

		/// <summary>The options of the instrument, each with its description.</summary>
		Hashtable GetInstrumentOptionHash(string visaName);
	}

	/// <summary>
	/// Creates the provider.
	/// </summary>
	public class LicenseProvider2 : ILicenseProvider2
	{
		private const string HardwareOption = "Hardware option";
		private const string ExternalLicense = "External license";

		private LicenseProvider2()
		{
		}

		public static ILicenseProvider2 CreateInstance()
		{
			return new LicenseProvider2();
		}

		public string GetInstrumentOptionList(string visaName)
		{
			ArrayList names = new ArrayList();
			ReadOptions(visaName, names, new Hashtable());
			return string.Join(", ", (string[])names.ToArray(typeof(string)));
		}

		public Hashtable GetInstrumentOptionHash(string visaName)
		{
			Hashtable options = new Hashtable();
			ReadOptions(visaName, new ArrayList(), options);
			return options;
		}

		private static void ReadOptions(string visaName, ArrayList names, Hashtable options)
		{
			VisaDeviceResource instrument = new VisaDeviceResource(visaName);
			if (!instrument.TestConnection())
			{
				return;
			}
			if (instrument.OptionsList != "Not available")
			{
				AddOptions(instrument.OptionsList, HardwareOption, names, options);
			}
			string licenses = instrument.SendQuery("SYST:LIC:EXT:LIST?");
			// An instrument without the query answers with an error (-113 "Undefined header").
			if (licenses.IndexOf("-113") < 0)
			{
				AddOptions(licenses, ExternalLicense, names, options);
			}
		}

		// The reply is a comma separated list, its items maybe quoted.
		private static void AddOptions(string reply, string description, ArrayList names, Hashtable options)
		{
			foreach (string item in reply.Split(','))
			{
				string option = item.Trim().Trim('"').Trim();
				if (option != "" && !options.ContainsKey(option))
				{
					names.Add(option);
					options.Add(option, description);
				}
			}
		}
	}
}
