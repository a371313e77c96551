using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// This class represents M8190 AWG with M8190-specific information
	/// </summary>
	public class Source_M8190A_Live_HwSystem : Source_Arb_SA_HwSystem 
	{
		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
        public Source_M8190A_Live_HwSystem() : base()
		{
		}
		/// <summary>
		/// Instance of this class that takes source PSG VISA resource name as parameter to its constructor
		/// </summary>
		/// <param name="name">Name of HW system</param>
		/// <param name="sourceVisaResourceName">source PSG VISA resource name that serves also as unique ID</param>
		public Source_M8190A_Live_HwSystem(string name, string sourceVisaResourceName) 
			: base(name)
		{
			// Either overload fills the same source slot; the default constructor leaves it for
			// XML deserialization.
			SourceVisaResourceName = sourceVisaResourceName;
		}
		/// <summary>
		/// Instance of this class that takes source PSG VISA resource name as parameter to its constructor
		/// </summary>
		/// <param name="name">Name of HW system</param>
		/// <param name="source">Source PSG VISA Resource</param>
        public Source_M8190A_Live_HwSystem(string name, Visa.VisaDeviceResource source)
			: base(name)
		{
			SourceVisaResource = source;
		}
		#endregion
	
		#region *** Base_Hw_System Interface Imlementation ***

        #region Abstract properties to override
        /// <summary>
        /// The AWG stands alone here: no Tek Arb and no analyzer are reported.
        /// </summary>
        [XmlIgnore]
        internal override bool HasTekArb
        {
            get
            {
                return false;
            }
        }
        [XmlIgnore]
        internal override bool HasSA
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Both the short resource description and the system description read as the full
        /// instrument name. The detailed description is the bare model number.
        /// </summary>
        [XmlIgnore]
        internal override string SourceVisaResourceDescription
        {
            get
            {
                return "M8190A Arbitrary Waveform Generator";
            }
        }
        public override string SystemDescription
        {
            get
            {
                return "M8190A Arbitrary Waveform Generator";
            }
        }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription
        {
            get
            {
                return "M8190A";
            }
        }
        #endregion
		
		#region Diagram
		[XmlIgnore]
		public override string SystemDiagram
		{
			get
			{
                // This image name does not follow the class name, so renaming the class does not
                // require renaming the image resource.
                return "Agilent.BasebandStudio.HwSystem.Source_NoLive_M8190A_HwSystem.jpg";
			}
		}
		[XmlIgnore]
		public override bool SupportsConnectionDiagram
		{
			get
			{
				return false;
			}
		}
		#endregion

        #region Connection
        /// <summary>
        /// Reports that this source cannot be addressed over GPIB.
        /// </summary>
        [XmlIgnore]
        public override bool SupportsGPIB 
        { 
            get 
            { 
                return false; 
            } 
        }
        #endregion
	    #endregion
	}
}
