using System;

namespace Agilent.BasebandStudio.Visa
{
	/// <summary>
	/// Represents something that, like a race car on a track, is either here or there, and communicates with GPIB or LAN.
	/// </summary>
	public class VisaDeviceResource:AtomicResource
	{
		public		VisaDeviceResource (string visaResourceString)
			:this(new VisaDeviceAddress(visaResourceString))
		{
		}

		// Constructor taking an existing VisaDeviceAddress
		private string m_manufacturer = "";
		private string m_modelNumber = "";
		private string m_serialNumber = "";
		private string m_firmwareRevision = "";
		private string m_optionsList = "";

		public VisaDeviceResource(VisaDeviceAddress address):base(address)
		{

		}

		/// <summary>
		/// Hides the base Address to return it typed. The constructor only accepts a
		/// VisaDeviceAddress, so the cast holds.
		/// </summary>
		public VisaDeviceAddress Address
		{
			get	{ return (VisaDeviceAddress)base.Address; }
		}


		/// <summary>
		/// Create a new disconnected instrument session.
		/// </summary>
		/// <returns></returns>
		public InstrumentIOSession CreateSession()
		{
			return InstrumentIOManager.CreateSession(this.Address.VisaResourceName);
		}


		/// <summary>
		/// Each identity property returns "Not available" until UpdateProperties stores a non-empty
		/// value.
		/// </summary>
		public string Manufacturer 
		{
			get	{  
				if(m_manufacturer!="" && m_manufacturer!=null)
					return m_manufacturer;
				else
					return "Not available";
			}
		}

		public string ModelNumber 
		{
			get	{ 
				if(m_modelNumber!="" && m_modelNumber!=null)
					return m_modelNumber;
				else
					return "Not available";
			}
		}

		public string SerialNumber 
		{
			get	{ 
				if(m_serialNumber!="" && m_serialNumber!=null)
					return m_serialNumber;
				else
					return "Not available";
			}
		}

		public string FirmwareRevision 
		{
			get	{ 
				if(m_firmwareRevision!="" && m_firmwareRevision!=null)
					return m_firmwareRevision;
				else
					return "Not available";
			}
		}


		public string OptionsList 
		{
			get	{ 
				if(m_optionsList!="" && m_optionsList!=null)
				{
					return m_optionsList;
				}
				else
					return "Not available";
			}
		}

		// Sends query command to instrument specified by visa resource name in this instance
		// and returns the result string
		public string SendQuery(string query)
		{
			string queryResult = "";

			InstrumentIOSession session = null;
			try
			{
				// A new session is made for each query and closed in finally. Any failure,
				// including no connection, returns an empty string instead of throwing.
				session = CreateSession();
				if(session.Connect())
				{
					// A fixed 5 s timeout is used, independent of any caller setting.
					session.TimeoutInMs = 5000;
					queryResult = session.Query(query);
				}
			}
			catch { }
			finally { if(session!=null) session.Close();}

			return queryResult;
		}


		// Sends query command to instrument specified by visa resource name in this instance
		// and returns the result string
		public string SendQueryArray(string query)
		{
			string queryResult = "";

			InstrumentIOSession session = null;
			try
			{
				session = CreateSession();
				if(session.Connect())
				{
					session.TimeoutInMs = 5000;
					queryResult = session.QueryArray(query);
				}
			}
			catch(Exception e) { System.Console.WriteLine(e.Message);}
			finally { if(session!=null) session.Close();}

			return queryResult;
		}
		// Send a message to an instrument, requesting an ID.  The instrument MUST respond with its identification.
		public bool TestConnection()
		{
			// True only when *IDN? gets a non-empty reply. As a side effect, every identity
			// property is refreshed.
			return UpdateProperties();
		}

		// Call this method on each refresh to refresh the connection properties and also
		// to keep matching device and resource views synchronized.
		// If a VisaResource has a generic Visa object then this method must be overridden
		public void RefreshProperties() 
		{
			TestConnection();
		}


		// Tests the connection on the visaResourceName specified in this object instance.
		// If so update the publiclly viewable connection information.  
		private bool UpdateProperties()
		{
			// We initially try identify command using a longer timeout (5 s)
			// This should be fine for LX boxes and old instruments.
			m_modelNumber = ""; 
			m_manufacturer = "";
			m_serialNumber = "";
			m_firmwareRevision = "";
			m_optionsList= "";

			// An empty reply means nothing answered. The fields stay cleared, so the properties
			// read "Not available" rather than keeping values from an earlier device.
			string identificationString = SendQuery("*IDN?");
			bool queryResult = identificationString!=null && identificationString!="";

			if (queryResult == true)
			{
				// Save off fields from identification string
				string[] fields = identificationString.Split(new char[]{','});
				// The reply is split on commas and taken in the order manufacturer, model, serial,
				// firmware. At least four fields are expected.
				m_modelNumber = fields[1].Trim();
				m_manufacturer = fields[0].Trim();
				m_serialNumber = fields[2].Trim();
				m_firmwareRevision = fields[3].Trim();
			
				
				// Get Options - different instruments have different options queries.
				string strOptionsQuery = GetOptionsQuery();
				// GetOptionsQuery reads m_modelNumber, so it must run after the model has been
				// parsed.
				if (strOptionsQuery != "")
				{
					m_optionsList = SendQuery(GetOptionsQuery());
				}
			}
			return queryResult;
		}
		//
		// Returns the options query for the particular model
		// This currently supports grabbing the instrument info for ESG instruments announced in 2006
		// Other instruments are expected to use the *OPT? command.
		private string GetOptionsQuery()
		{
			string optionsQuery = "";
			// This is an exact, case-sensitive match on the trimmed model. Any other model gets
			// *OPT?.
			if (m_modelNumber == "E8247C"  ||
				m_modelNumber == "E8257C"  ||
				m_modelNumber == "E8267C"  || 
				m_modelNumber == "E8257D"  ||
				m_modelNumber == "E8267D"  ||
				m_modelNumber == "E4438C"  || 
				m_modelNumber == "N5182A"  ||
				m_modelNumber == "N5162A")

			{
				optionsQuery = "DIAG:INFO:OPT?";
			} 
			else
			{
				optionsQuery = "*OPT?";
			}

			return optionsQuery;
		}

	}
}
