using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// This class represents an Arb & SA with M9420A-specific information
	/// </summary>
	public class Source_M9420A_HwSystem : Source_Arb_SA_HwSystem 
	{
		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		public Source_M9420A_HwSystem() 
			: base()
		{
		}
		/// <summary>
		/// Instance of this class that takes source PSG VISA resource name as parameter to its constructor
		/// </summary>
		/// <param name="name">Name of HW system</param>
		/// <param name="sourceVisaResourceName">source PSG VISA resource name that serves also as unique ID</param>
		public Source_M9420A_HwSystem(string name, string sourceVisaResourceName) 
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
		public Source_M9420A_HwSystem(string name, Visa.VisaDeviceResource source)
			: base(name)
		{
			SourceVisaResource = source;
		}
		#endregion
	
		#region *** Base_Hw_System Interface Imlementation ***

		#region Abstract properties to override
		/// <summary>
		/// The transceiver is one instrument, so no separate Tek Arb or analyzer is reported.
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
		/// These are display strings only; [XmlIgnore] keeps them out of the saved system because
		/// they come from the type.
		/// </summary>
		[XmlIgnore]
		public override string SystemDescription
		{
			get
			{
				return "M9420A/M9421A PXIe Vector Signal Transceiver";
			}
		}
		[XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get
			{
				return "M9420A/M9421A";
			}
		}
		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get
			{
				return "M9420A/M9421A";
			}
		}
		#endregion
		
		#region Diagram
		[XmlIgnore]
		public override string SystemDiagram
		{
			get
			{
				// This is an embedded image resource name. It must match the image's
				// namespace-qualified name exactly.
				return "Agilent.BasebandStudio.HwSystem.Source_M9420A_HwSystem.jpg";
			}
		}
		/// <summary>
		/// There is no connection diagram, so ConnectionDiagram is not overridden.
		/// </summary>
		[XmlIgnore]
		public override bool SupportsConnectionDiagram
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
