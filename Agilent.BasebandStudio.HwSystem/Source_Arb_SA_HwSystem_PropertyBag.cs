/*
 * Supplies property-grid entries for a Source_Arb_SA_HwSystem. AddHwSystemProperties registers one
 * numbered group of device properties per instrument the system has. GetHwSystemPropertyValue
 * answers each property by matching it to an instrument's description and reading that
 * instrument's resource. N6030A values come from a local helper, while VISA instruments use the
 * base class helpers.
 */
using System;

using System.Windows.Forms;

using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Implementation for Source_Arb_SA_HwSystem_PropertyBag
	/// </summary>
	public class Source_Arb_SA_HwSystem_PropertyBag : HwSystemPropertyBag
	{
		#region constructors
		public Source_Arb_SA_HwSystem_PropertyBag(Source_Arb_SA_HwSystem hwSystem, bool showConnectionOnly) : base(hwSystem, showConnectionOnly)
		{

		}
		#endregion

		#region private properties

		/// <summary>
		/// Typed view of the base field m_hwSystem; the as cast yields null if that field holds
		/// another type.
		/// </summary>
		private Source_Arb_SA_HwSystem HwSystem
		{
			get	
			{
				return m_hwSystem as Source_Arb_SA_HwSystem;
			}
		}


		#endregion

		#region protected overridden methods
		protected override void Initialize()
		{
			
		}

		protected override void AddHwSystemProperties()
		{
			// Group numbers start at 2 with no gaps: the source always takes 2, and each optional
			// instrument present takes the next number. A system with only an analyzer therefore
			// puts it at 3.
			int index = 2;
			this.AddVisaDeviceProperties(index, this.HwSystem.SourceVisaResourceDescription, this.HwSystem.SourceVisaResource);
			if(this.HwSystem.HasTekArb) this.AddVisaDeviceProperties(++index,  this.HwSystem.TekArbVisaResourceDescription, this.HwSystem.SourceVisaResource);
			if(this.HwSystem.HasQArb) this.AddVisaDeviceProperties(++index,  this.HwSystem.QArbResourceDescription, this.HwSystem.SourceVisaResource);
			if(this.HwSystem.HasSA) this.AddVisaDeviceProperties(++index, this.HwSystem.SAVisaResourceDescription, this.HwSystem.SourceVisaResource);
		}

		protected override string GetHwSystemPropertyValue(PropertySpec property)
		{
			string value = "N/A";
			// A property whose category contains "Options" first gets the source's option
			// description; a description match below then overwrites that value.
			if (property.Category.IndexOf("Options") > -1)
			{
				value = this.GetVisaDeviceOptionDescr(property.Name,this.HwSystem.SourceVisaResource);
			}
			// Descriptions are tested in the order source, Tek arb, QArb, SA, and only the first
			// match is used. A property matching none keeps its earlier value, which is "N/A" or
			// the options text.
			if(IsPropertyOfType(property, this.HwSystem.SourceVisaResourceDescription)	)
			{
				value = this.GetVisaDevicePropertyValue(property.Name, this.HwSystem.SourceVisaResource, this.HwSystem.SourceVisaResourceDescription);
			}
			else
				if(IsPropertyOfType(property, this.HwSystem.TekArbVisaResourceDescription)	)
			{
				value = this.GetVisaDevicePropertyValue(property.Name, this.HwSystem.TekArbVisaResource, this.HwSystem.TekArbVisaResourceDescription);
			}
            else
                if (IsPropertyOfType(property, this.HwSystem.QArbResourceDescription))
			{
                value = this.GetN6030aDevicePropertyValue(property.Name, this.HwSystem.QArbResource, this.HwSystem.QArbResourceDescription	);
			}

            else
                if (IsPropertyOfType(property, this.HwSystem.SAVisaResourceDescription))
                {
                    value = this.GetVisaDevicePropertyValue(property.Name, this.HwSystem.SAVisaResource, this.HwSystem.SAVisaResourceDescription);
                }

            return value;
		}
		#endregion

		#region private methods

		/// <summary>
		/// Maps a property name to a field of the N6030A resource. A null resource is shown as
		/// simulated: "Connection" gives "&lt;Simulated …&gt;" and every other field gives "N/A".
		/// An unknown property name also gives "N/A".
		/// </summary>
		private string GetN6030aDevicePropertyValue(string propertyName, N6030aResource res, string deviceDescription	)
		{			
			string value = "N/A";
			if(IsPropertyName(propertyName,"Connection"))
			{
				value = res == null? "<Simulated "+deviceDescription+">" : res.Address.ToString(); 
			}
			else if(IsPropertyName(propertyName,"Model Number"))
			{
				value = res == null? "N/A" : res.ModelNumber;
			}
			else if(IsPropertyName(propertyName,"Serial Number"))
			{
				value = res == null? "N/A" : res.SerialNumber; 
			}
			else if(IsPropertyName(propertyName,"Firmware Revision"))
			{
				value = res == null? "N/A" : res.FirmwareRevision;   
			}
			else if(IsPropertyName(propertyName,"Options"))
			{
                value = res == null ? "N/A" : res.OptionsList;    
			}			
			return value;
		}
		#endregion
	}
}
