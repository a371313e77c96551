using System.Xml.Serialization;
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// This class encapsulates a basic, minimal analog I/Q modulation hardware system consisting
	/// of an AWG Arb and a Signal Generator.
	/// </summary>
    public class SourceWbIQ_TekArb_HwSystem : Source_Arb_SA_HwSystem
    {
        /// <summary>
        /// Parameterless constructor used when instances are built by reflection (the wizards call
        /// Assembly.CreateInstance) and when deserializing; name and resources stay unset.
        /// </summary>
        public SourceWbIQ_TekArb_HwSystem()
        {
        }

        /// <summary>
        /// Construct a SourceWbIQ_TekArb_HwSystem object using the specified names and VISA resource names.
        /// </summary>
        /// <param name="name">Name of the SourceWbIQ_TekArb_HwSystem.</param>
        /// <param name="sourceVisaResourceName">VISA resource name used to create the signal generator VisaDevice resource in the SourceWbIQ_TekArb_HwSystem.</param>
        /// <param name="tekArbVisaResourceName">VISA resource name used to create the Tek Arb VisaDevice resource in the SourceWbIQ_TekArb_HwSystem.</param>
        public SourceWbIQ_TekArb_HwSystem(string name, string sourceVisaResourceName, string tekArbVisaResourceName)
            : base(name)
        {
            // Goes through the property setters, so the base class builds the device resources
            // from the names rather than this class holding them.
            SourceVisaResourceName = sourceVisaResourceName;
            TekArbVisaResourceName = tekArbVisaResourceName;
        }

        /// <summary>
        /// Construct a SourceWbIQ_TekArb_HwSystem object using the specified names and VISA resources.
        /// </summary>
        /// <param name="name">Name of the SourceWbIQ_TekArb_HwSystem.</param>
        /// <param name="source">VISA resource that is added to the SourceWbIQ_TekArb_HwSystem as a Source.</param>
        /// <param name="tekArb">VISA resource that is added to the SourceWbIQ_TekArb_HwSystem as an Arb.</param>
        public SourceWbIQ_TekArb_HwSystem(string name, VisaDeviceResource source, VisaDeviceResource tekArb)
            : base(name)
        {
            // Resources passed here are stored as given; no VISA resource names are set
            // separately.
            SourceVisaResource = source;
            TekArbVisaResource = tekArb;
        }

		/// <summary>
		/// Return a value indicating if the hardware configuration includes a TekArb.
		/// </summary>
        [XmlIgnore]
        internal override bool HasTekArb
        {
            get
            {
                // Always true: every system of this type includes a TekArb, whatever resources
                // were supplied.
                return true;
            }
        }

		/// <summary>
		/// Return a value indicating if the hardware configuration includes an SA.
		/// </summary>
        [XmlIgnore]
        internal override bool HasSA
        {
            get
            {
                // Always false: this configuration never has an analyzer, even though the base
                // class is Source_Arb_SA_HwSystem.
                return false;
            }
        }
        
        /// <summary>
        /// Return a string containing a detailed description of the hardware system configuration.
        /// </summary>
        [XmlIgnore]
        public override string SystemDescription
        {
            get
            {
                // Shown to the user when choosing a configuration; keep it distinct from the SA
                // variant's text so the two can be told apart.
                return "PSG (WB I/Q, Rear Panel) + AWG520 Arb";
            }
        }
        
        /// <summary>
        /// Return a string containing a description of the SignalGenerator VisaResource.
        /// </summary>
        [XmlIgnore]
        internal override string SourceVisaResourceDescription
        {
	        get
	        {
                return "PSG Signal Generator";
	        }
        }
        
        /// <summary>
        /// Return a detailed string containing a description of the SignalGenerator VisaResource.
        /// </summary>
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription
        {
	        get
	        {
                return "PSG Signal Generator (Wideband I/Q, Rear Panel)";
	        }
        }
        
        /// <summary>
		/// Return a reference to the TekArb VISA resource.
		/// </summary>
		[XmlIgnore]
		public VisaDeviceResource TekArb
		{
			get
			{
				// Read-only view of the base class resource; it is marked XmlIgnore, so only the
				// resource name is serialized.
				return TekArbVisaResource;
			}
		}
		
		/// <summary>
        /// Get/Set the VISA resource name being used by the TekArb.
        /// </summary>
        /// <value>The VISA resource name being used by the TekArb.</value>
        public string TekArbVisaResourceName
        {
            get
            {
                // This is the serialized form of the TekArb; the resource object itself is not
                // written to XML.
                return GetTekArbVisaResourceName();
            }
            set
            {
                SetTekArbVisaResourceName(value);
            }
        }
        
		/// <summary>
		/// Name of the hardware system diagram.
		/// </summary>
        [XmlIgnore]
        public override string SystemDiagram
        {
            get
            {
                // Manifest resource name of the embedded image; it must match the embedded file's
                // namespace-qualified name exactly or the diagram lookup fails.
                return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_TekArb_HwSystem.jpg";
            }
        }
        
		/// <summary>
		/// Name of the hardware system connection diagram.
		/// </summary>
        [XmlIgnore]
        protected override string ConnectionDiagram
        {
            get
            {
                // Same naming rule as SystemDiagram: the full embedded resource name, including
                // the namespace prefix.
                return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_TekArb_HwSystem_ConnectionDiagram.jpg";
            }
        }
    }
}
