/*
 * Exposes an N5101A hardware system's settings as a property list. Initialize caches the card
 * resource and, for VISA systems, the VISA resource and its description. AddHwSystemProperties
 * registers DRAM (except in connection-only mode), the card properties and, for VISA systems, the
 * instrument properties. The value getters route each property to the matching helper by its type,
 * and answer "N/A" when no case applies.
 */
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class N5101A_HwSystem_PropertyBag : HwSystemPropertyBag
    {
        private N5101AResource m_n5101A = null;
        private VisaDeviceResource m_visa = null;
        private string m_visaDescription = "";

        public N5101A_HwSystem_PropertyBag(N5101A_HwSystem hwSystem, bool showConnectionOnly)
            : base(hwSystem, showConnectionOnly)
        {

        }

        protected override void Initialize()
        {
			if (m_hwSystem != null)
			{
                // The as-cast relies on m_hwSystem being an N5101A_HwSystem, which the
                // constructor's parameter type requires.
                m_n5101A = (m_hwSystem as N5101A_HwSystem).N5101A;

                if (m_hwSystem is N5101A_Visa_HwSystem)
                {
                    m_visa = (m_hwSystem as N5101A_Visa_HwSystem).VisaResource;
                    m_visaDescription = (m_hwSystem as N5101A_Visa_HwSystem).VisaResourceDescription;
                }
            }
		}


		#region Build property list
		protected override void AddHwSystemProperties()
		{
			if (!ShowConnectionOnly)
			{
                AddSystemProperty("DRAM");
			}

            AddN5101AProperties(2);

            if (m_hwSystem is N5101A_Visa_HwSystem)
            {
                AddVisaDeviceProperties(3, m_visaDescription, m_visa);
            }
		}
		#endregion Build property list


		#region Return property value
		protected override string GetHwSystemPropertyValue(PropertySpec property)
		{
			string propertyValue = "N/A";

            // Card properties are checked before instrument properties, so a property that matches
            // both kinds resolves as a card property.
            if (IsPropertyOfType(property, "N5101A"))
            {
                propertyValue = GetN5101APropertyValue(property.Name, m_n5101A);
            }
            else if (IsPropertyOfType(property, m_visaDescription))
            {
                propertyValue = GetVisaDevicePropertyValue(property.Name, m_visa, m_visaDescription);
            }

			return propertyValue;
		}

        protected override string GetSystemPropertyValue(PropertySpec property)
		{
			string propertyValue = "N/A";

            // DRAM is reported only when a card resource was cached; otherwise, and for every
            // other name, the base class supplies the value.
            if (IsPropertyName(property.Name, "DRAM") && m_n5101A != null)
            {
                propertyValue = N5101A_HwSystem.ConvertDramSizeToString((m_hwSystem as N5101A_HwSystem).DRAM);
            }
			else
			{
				propertyValue = base.GetSystemPropertyValue(property);
			}

			return propertyValue;
		}
		#endregion Return property value
    }
}
