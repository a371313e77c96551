/*
 * Extends the N5101A system with a second instrument reached over VISA. The system is a simulation
 * unless both the card and the VISA resource are present. Connection testing requires both links
 * to respond. The license-provider check identifies the instrument with *idn?, accepts only
 * certain models and firmware levels, and then probes a license list query.
 */
using System;
using System.Windows.Forms;

using Agilent.BasebandStudio.Licensing;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	public abstract class N5101A_Visa_HwSystem : N5101A_HwSystem
	{
		[XmlIgnore]
		public abstract string VisaResourceDescription
		{
			get;
		}

		private VisaDeviceResource  m_visaResource = null;
		//////////////////////////////////////////////////////////////
		public N5101A_Visa_HwSystem() : base()
		{
		}
		public N5101A_Visa_HwSystem(string name,
									 string n5101AName,
									 string visaResourceName) : base(name, n5101AName)
        {
			VisaResourceName = visaResourceName;
        }
		public N5101A_Visa_HwSystem(string name,
									N5101AResource n5101A,
									VisaDeviceResource visaResource) : base(name, n5101A)
        {
			m_visaResource = visaResource;
        }

		//////////////////////////////////////////////////////////////
		[XmlIgnore]
		public VisaDeviceResource VisaResource
		{
			get { return m_visaResource; }
		}
		[XmlIgnore]
        public string VisaResourceName
		{
			get
			{
				if(m_visaResource != null)
					return(m_visaResource.Address.VisaResourceName);
				else
					return("");
			}
			set
			{
				// Assigning a name creates a new VisaDeviceResource from it each time; null or
				// empty clears the resource, so the getter then returns an empty string.
				m_visaResource = ((value == "" || value == null) ? null : new VisaDeviceResource(value));
			}
		}

		/////////////////////////////////////////////////////////////
		// Base_HwSystem implementation ///////////////////////////////
		[XmlIgnore]
        public override bool IsSimulation
		{
			get
			{
				// Either missing piece, the card or the VISA instrument, switches the system to
				// simulation.
				return(N5101A == null || VisaResource == null);
			}
		}
		[XmlIgnore]
        public override string[] ConnectionDetails
		{
			get
			{
				return(new string[] { 
					 "- N5101A: "          + N5101AName,
					 "- " + VisaResourceDescription + ": " + VisaResourceName });
			}
		}
		public bool TestVisaResourceConnection()
		{
			bool result = false;
			if(VisaResource != null)
			{
				result = VisaResource.TestConnection();
			}
			return(result);			
		}
		public override bool TestIOConnections()
		{
			// Short-circuits, so the VISA instrument is not probed when the N5101A test fails.
			return(TestN5101AConnection() && TestVisaResourceConnection());
		}
		public override bool SupportsLicenseProvider2_lic2()
		{
			if (VisaResource == null)
			{
				return false;
			}
			bool result = false;
			string Resource = "";
			string[] RspTokens;
			string Model, version;
			double version_number;
            try
			{
				Resource = this.VisaResource.SendQuery("*idn?");
				RspTokens = Resource.Split(',');
				// The *idn? reply is split on commas: token 0 must contain the manufacturer text,
				// token 1 is the model, and token 3 holds the firmware version.
				if (RspTokens[0].IndexOf("Agilent") < 0)
				{
					return false;
				}
				Model = RspTokens[1].Trim();
				if (Model.IndexOf("N5182") >= 0 || Model.IndexOf("E4438") >= 0 || Model.IndexOf("E8267") >= 0)
				{
					// Takes five characters from index 2. For example, a version token "C.04.70"
					// gives "04.70", which parses as 4.7 under invariant culture.
					version = RspTokens[3].Trim().Substring(2, 5);
					version_number = Convert.ToDouble(version, System.Globalization.NumberFormatInfo.InvariantInfo);
					// Only models without an "N" need the version check. For example, an E4438 at
					// 4.7 is rejected, at 4.85 it passes, and an N5182 passes at any version.
					if (Model.IndexOf("N") == -1 && version_number < 4.8)
					{
						return false;
					}
				}
				else
				{
					return false;
				}
                
			}
			catch(Exception e)
			{
                // Any parse or query error in the identification step is rethrown as a new
                // Exception carrying the original message after a fixed prefix.
                throw(new Exception("caught an exception in SupportsLicenseProvider2 " + e.Message));
			}

            // check the license2 query.
            try
            {
                Resource = this.VisaResource.SendQuery("SYST:LIC:EXT:LIST?");
            }
            finally
            {
                // Succeeds only on a non-empty reply without "-113". Otherwise one SYST:ERR? query
                // reads an entry from the instrument's error queue, and the result stays false.
                if (!Resource.Equals("") && Resource.IndexOf("-113") == -1)
                {
                    result = true;
                }
                else
                {
                    Resource = this.VisaResource.SendQuery("SYST:ERR?");
                }
            }

			return(result);
		}
	}
}
