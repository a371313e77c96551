using System.Xml.Serialization;
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Visa;


namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// This class encapsulates a basic, minimal analog I/Q modulation hardware system consisting
	/// of an AWG Arb, a Signal Generator and a SA.
	/// </summary>
    public class SourceWbIQ_TekArb_SA_HwSystem : Source_Arb_SA_HwSystem
    {
        /// <summary>
        /// Parameterless constructor required for reflection-based creation by the wizards and for
        /// XML deserialization.
        /// </summary>
        public SourceWbIQ_TekArb_SA_HwSystem()
        {
        }

        /// <summary>
        /// Construct a SourceWbIQ_TekArb_SA_HwSystem object using the specified names and VISA resource names.
        /// </summary>
        /// <param name="name">Name of the SourceWbIQ_TekArb_SA_HwSystem.</param>
        /// <param name="sourceVisaResourceName">VISA resource name used to create the signal generator VisaDevice resource in the SourceWbIQ_TekArb_SA_HwSystem.</param>
        /// <param name="tekArbVisaResourceName">VISA resource name used to create the Tek Arb VisaDevice resource in the SourceWbIQ_TekArb_SA_HwSystem.</param>
        /// <param name="saVisaResourceName">VISA resource name used to create the analyzer VisaDevice resource in the SourceWbIQ_TekArb_SA_HwSystem.</param>
        public SourceWbIQ_TekArb_SA_HwSystem(string name, string sourceVisaResourceName, string tekArbVisaResourceName, string saVisaResourceName)
            : base(name)
        {
            // Order matches the constructor parameters; each setter hands the name to the base
            // class, which owns the resources.
            SourceVisaResourceName = sourceVisaResourceName;
            TekArbVisaResourceName = tekArbVisaResourceName;
            SAVisaResourceName = saVisaResourceName;
        }

        /// <summary>
        /// Construct a SourceWbIQ_TekArb_SA_HwSystem object using the specified names and VISA resources.
        /// </summary>
        /// <param name="name">Name of the SourceWbIQ_TekArb_SA_HwSystem.</param>
        /// <param name="source">VISA resource that is added to the SourceWbIQ_TekArb_SA_HwSystem as a Source.</param>
        /// <param name="tekArb">VISA resource that is added to the SourceWbIQ_TekArb_SA_HwSystem as an Arb.</param>
        /// <param name="sa">VISA resource that is added to the SourceWbIQ_TekArb_SA_HwSystem as an SA.</param>
        public SourceWbIQ_TekArb_SA_HwSystem(string name, VisaDeviceResource source, VisaDeviceResource tekArb, VisaDeviceResource sa)
            : base(name)
        {
            // The three resources are stored as given; a null here leaves that instrument unset.
            SourceVisaResource = source;
            TekArbVisaResource = tekArb;
            SAVisaResource = sa;
        }

		/// <summary>
		/// Return a value indicating if the hardware configuration includes a TekArb.
		/// </summary>
        [XmlIgnore]
        internal override bool HasTekArb
        {
	        get
	        {
		        // Always true for this type, regardless of which resources were supplied.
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
		        // Always true: unlike SourceWbIQ_TekArb_HwSystem, this configuration includes the
		        // analyzer.
		        return true;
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
                // Differs from the two-instrument variant only by the added analyzer, so the
                // selection list can tell them apart.
                return "PSG (WB I/Q, Rear Panel) + AWG520 Arb + PSA";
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
                // Serialized as a name; the TekArb resource property is XmlIgnore.
                return GetTekArbVisaResourceName();
            }
            set
            {
                SetTekArbVisaResourceName(value);
            }
        }
        
        /// <summary>
        /// Return a reference to the analyzer VISA resource.
        /// </summary>
		[XmlIgnore]
		public VisaDeviceResource SA
		{
			get
			{
				// Read-only access to the base class analyzer resource; it is not serialized
				// directly.
				return SAVisaResource;
			}
		}
		
		/// <summary>
		/// Get/Set the VISA resource name being used by the analyzer.
		/// </summary>
		/// <value>The VISA resource name being used by the analyzer.</value>
		public string SAVisaResourceName
		{
			get
			{
				// The analyzer is persisted through this name property, which the base class turns
				// into a resource.
				return GetSAVisaResourceName();
			}
			set
			{
				SetSAVisaResourceName(value);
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
                // Full manifest resource name of the embedded diagram; renaming the namespace or
                // file breaks the lookup.
                return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_TekArb_SA_HwSystem.jpg";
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
                // Must match the embedded connection diagram's qualified resource name.
                return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_TekArb_SA_HwSystem_ConnectionDiagram.jpg";
            }
        }
    }
}
