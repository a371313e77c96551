using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// This class represents an Arb & SA with ExtIQ_QArb-specific information
	/// </summary>
	public class SourceExtIQ_QArb_SA_HwSystem : Source_Arb_SA_HwSystem 
	{
		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		public SourceExtIQ_QArb_SA_HwSystem() 
			: base()
		{
		}
		/// <summary>
		/// Instance of this class that takes source PSG VISA resource name as parameter to its constructor
		/// </summary>
		/// <param name="name">Name of HW system</param>
		/// <param name="sourceVisaResourceName">source PSG VISA resource name that serves also as unique ID</param>
		public SourceExtIQ_QArb_SA_HwSystem(string name, string sourceVisaResourceName, 
			string qArbResourceName, string saVisaResourceName) 
			: base(name)
		{
			// Each name goes through the same setters XML deserialization uses, so both
			// construction paths end in the same state.
			SourceVisaResourceName = sourceVisaResourceName;
			QArbResourceName = qArbResourceName;
			SAVisaResourceName = saVisaResourceName;
		}
		/// <summary>
		/// Instance of this class that takes source PSG VISA resource name as parameter to its constructor
		/// </summary>
		/// <param name="name">Name of HW system</param>
		/// <param name="source">Source PSG VISA Resource</param>
		public SourceExtIQ_QArb_SA_HwSystem(string name, Visa.VisaDeviceResource source,  
			N6030aResource qArb, Visa.VisaDeviceResource sa)
			: base(name)
		{
			SourceVisaResource = source;
			QArbResource = qArb;
			SAVisaResource = sa;
		}
		#endregion
		
		#region ExtIQ-QArb-specific
		/// <summary>
		/// This setup always includes the N6030A Arb and an analyzer, so both flags are fixed true.
		/// </summary>
		[XmlIgnore]
		internal override bool HasQArb
		{
			get
			{
				return true;
			}
		}
		#endregion

		#region *** SA-Specific ***
		[XmlIgnore]
		internal override bool HasSA
		{
			get
			{
				return true;
			}
		}
		#endregion
		#region *** Base_Hw_System Interface Imlementation ***

		#region Abstract properties to override
		[XmlIgnore]
		public override string SystemDescription
		{
			get
			{
				return "ESG/PSG (Ext I/Q, Front Panel) + N6030A Arb + PSA";
			}
		}

		/// <summary>
		/// Only the detailed text is overridden here. The short source description comes from the
		/// base class.
		/// </summary>
		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get
			{
				return "ESG/PSG Signal Generator (External I/Q, Front Panel)";
			}
		}
		#endregion

		#region QArb
		/// <summary>
		/// QArb is the read-only view and is not serialized. QArbResourceName is what XML
		/// serialization saves and restores, through the base-class storage.
		/// </summary>
		[XmlIgnore]
		public N6030aResource QArb
		{
			get
			{
				return QArbResource;
			}
		}
		public string QArbResourceName
		{
			set
			{
				SetQArbResourceName(value);
			}
			get
			{
				return GetQArbResourceName();
			}
		}
		#endregion

		#region SA
		/// <summary>
		/// SA is the read-only view. SAVisaResourceName is the serialized form kept by the base
		/// class.
		/// </summary>
		[XmlIgnore]
		public Visa.VisaDeviceResource SA
		{
			get
			{
				return SAVisaResource;
			}
		}
		public string SAVisaResourceName
		{
			set
			{
				SetSAVisaResourceName(value);
			}
			get
			{
				return GetSAVisaResourceName();
			}
		}
		#endregion
		
		#region Diagram
		/// <summary>
		/// These are namespace-qualified embedded image names and must match the image files
		/// exactly.
		/// </summary>
		[XmlIgnore]
		public override string SystemDiagram
		{
			get
			{
				return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_QArb_SA_HwSystem.jpg";
			}
		}
		[XmlIgnore]
		protected override string ConnectionDiagram
		{
			get
			{
				return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_QArb_SA_HwSystem_ConnectionDiagram.jpg";
			}
		}
		#endregion

		#endregion
	}
}
