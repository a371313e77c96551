using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// This class represents an Arb & SA with DiffWbIQ_QArb-specific information
	/// </summary>
	public class SourceDiffWbIQ_QArb_SA_HwSystem : Source_Arb_SA_HwSystem 
	{
		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		public SourceDiffWbIQ_QArb_SA_HwSystem() 
			: base()
		{
		}
		/// <summary>
		/// Instance of this class that takes source PSG VISA resource name as parameter to its constructor
		/// </summary>
		/// <param name="name">Name of HW system</param>
		/// <param name="sourceVisaResourceName">source PSG VISA resource name that serves also as unique ID</param>
		public SourceDiffWbIQ_QArb_SA_HwSystem(string name, string sourceVisaResourceName, 
			string qArbResourceName, string saVisaResourceName) 
			: base(name)
		{
			// Each name goes through the same setters that XML deserialization uses, so both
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
		public SourceDiffWbIQ_QArb_SA_HwSystem(string name, Visa.VisaDeviceResource source,  
			N6030aResource qArb, Visa.VisaDeviceResource sa)
			: base(name)
		{
			SourceVisaResource = source;
			QArbResource = qArb;
			SAVisaResource = sa;
		}
		#endregion
		
		#region DiffWbIQ-Q2-Arb-specific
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
				return "PSG (Diff WB I/Q, Rear Panel) + N6030A Arb + PSA";
			}
		}

		/// <summary>
		/// This class overrides the short source description as well, naming the PSG only. The
		/// ExtIQ variant keeps the inherited one.
		/// </summary>
		[XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get
			{
				return "PSG Signal Generator";
			}
		}
		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get
			{
				return "PSG Signal Generator (Differential Wideband I/Q, Rear Panel)";
			}
		}
		#endregion

		#region QArb
		/// <summary>
		/// QArb is read-only and not serialized. QArbResourceName is the form XML serialization
		/// writes and reads back. Both go through the base-class Q-Arb storage.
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
		/// Same pattern as QArb: SA is the read-only view, and SAVisaResourceName is the serialized
		/// form kept by the base class.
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
        /// These are namespace-qualified embedded image names. They point at the
        /// SourceWbIQ_QArb_SA_HwSystem images, so those files must keep these names.
        /// </summary>
        [XmlIgnore]
		public override string SystemDiagram
		{
			get
			{
				return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_SA_HwSystem.jpg";
			}
		}
		[XmlIgnore]
		protected override string ConnectionDiagram
		{
			get
			{
				return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_SA_HwSystem_ConnectionDiagram.jpg";
			}
		}
		#endregion

		#endregion
	}
}
