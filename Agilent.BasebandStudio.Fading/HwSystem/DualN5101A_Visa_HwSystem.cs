/*
 * An abstract dual-card system that adds one instrument addressed by a VISA resource name. The
 * name property turns an address string into a VisaDeviceResource and back. The simulation check
 * also requires that resource, and TestIOConnections combines the tests for both cards and the
 * instrument.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using C = System.ComponentModel;

using Agilent.BasebandStudio.IOConfig.Runtime;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5102;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	public abstract class DualN5101A_Visa_HwSystem : DualN5101A_HwSystem
	{
		private VisaDeviceResource visaDeviceResource = null;
		//=====================================================================
		// Constructor
		//=====================================================================
		public DualN5101A_Visa_HwSystem()
		{}

		public DualN5101A_Visa_HwSystem(string name, string n5101AName, string secondN5101AName, string visaResourceName) : base(name, n5101AName, secondN5101AName)
		{
			// Set through the property so that the string becomes a resource.
			VisaResourceName = visaResourceName;
		}

		public DualN5101A_Visa_HwSystem(string name, N5101AResource n5101A, N5101AResource secondN5101A, VisaDeviceResource visaResource) : base(name, n5101A, secondN5101A)
		{
			visaDeviceResource = visaResource;
		}

		//=====================================================================
		// Public properties
		//=====================================================================	
		[XmlIgnore]
		public VisaDeviceResource VisaResource
		{
			get { return visaDeviceResource; }
		}

		public virtual string VisaResourceName
		{
			get 
			{
				if (visaDeviceResource != null)
					return visaDeviceResource.Address.VisaResourceName;

				return ""; 
			}

			set 
			{
				// Null or empty clears the resource. Any other string creates a new
				// VisaDeviceResource directly, without the lookup used for the second card.
				if ((value == null) || (value == ""))
					visaDeviceResource = null;
				else
					visaDeviceResource = new VisaDeviceResource(value);
			}					
		}

		[XmlIgnore]
		public abstract string VisaResourceDescription { get; }

		public override bool IsSimulation
		{
			get
			{
				// The system is a simulation if either card is missing or no VISA resource is set.
				if (base.IsSimulation || (VisaResource == null))
					return true;
				return false;
			}
		}

		public override string[] ConnectionDetails
		{
			get	
			{
				return new string[] 
					{
						"- N5101A: " + N5101AName,
						"- Second N5101A: " + SecondN5101AName,
						"- " + VisaResourceDescription + ": " + VisaResourceName 
					};
			}
		}

        public bool TestVisaResourceConnection()
		{
			bool success = false;
			if (VisaResource != null)
			{
				success = VisaResource.TestConnection();
			}
			return success;
		}

		public override bool TestIOConnections()
		{
			// &= does not short-circuit, so all three tests run even after a failure: results of
			// false, true, true give false. An exception from any test stops the tests after it.
			bool success = TestN5101AConnection();
			success &= TestSecondN5101AConnection();
			success &= TestVisaResourceConnection();
			return success;
		}		
	}
}
