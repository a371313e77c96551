using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;
using sd = System.Drawing;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Adds to base a Tektronix AWG520 Waveform Arb 
	/// </summary>
	public class SourceExtIQ_TekArb_HwSystem : Source_Arb_SA_HwSystem
	{
		/// <summary>
		/// Parameterless constructor for the XML serializer; resources come back through the
		/// ...ResourceName setters.
		/// </summary>
		public SourceExtIQ_TekArb_HwSystem () : base() {}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		/// <param name="name">Virtual name used to identify system</param>
		/// <param name="sourceVisaResourceName">Full VISA address of the source</param>
		/// <param name="tekArbVisaResourceName">Full VISA address of the Arb</param>
		public SourceExtIQ_TekArb_HwSystem (string name, string sourceVisaResourceName, string tekArbVisaResourceName) : base(name)
		{
			// Addresses go through the name setters, which create the resources; the other
			// constructor takes resources directly.
			SourceVisaResourceName = sourceVisaResourceName;
			TekArbVisaResourceName = tekArbVisaResourceName;
		}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		/// <param name="name">Virtual name used to identify system</param>
		/// <param name="source">Source VisaDevice has to be created with full VISA address of the source</param>
		/// <param name="tekArb">TekArb VisaDevice has to be created with full VISA address of the Arb</param>
		public SourceExtIQ_TekArb_HwSystem (string name, VisaDeviceResource source, VisaDeviceResource tekArb) : base(name)
		{
			SourceVisaResource = source;
			TekArbVisaResource = tekArb;
		}

		[XmlIgnore]
		internal override bool HasTekArb
		{
			get { return true; }
		}

		/// <summary>
		/// This set-up has no analyzer, although it derives from the Arb + SA base.
		/// </summary>
		[XmlIgnore]
		internal override bool HasSA
		{
			get { return false; }
		}

		[XmlIgnore]
		public override string SystemDescription
		{
			get { return "ESG/PSG (Ext I/Q, Front Panel) + AWG520 Arb"; }
		}
		
		/// <summary>
		/// Only the detailed description is overridden; the short source description comes from the
		/// base class.
		/// </summary>
		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get { return "ESG/PSG Signal Generator (External I/Q, Front Panel)"; }
		}

		/// <summary>
		/// TekArb access
		/// </summary>
		[XmlIgnore]
		public VisaDeviceResource TekArb
		{
			get { return TekArbVisaResource; }
		}

		/// <summary>
		/// Virtual VISA address for XML serialization, re-construct on load 
		/// </summary>
		public string TekArbVisaResourceName
		{
			// Serialized address of the Arb; the setter rebuilds the Arb resource when a saved
			// system is loaded.
			get { return GetTekArbVisaResourceName(); }
			set { SetTekArbVisaResourceName (value); }
		}

		[XmlIgnore]
		public override string SystemDiagram
		{
 			get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_TekArb_HwSystem.jpg"; }
		}

		[XmlIgnore]
		protected override string ConnectionDiagram
		{
			get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_TekArb_HwSystem_ConnectionDiagram.jpg"; }
		}
	}
}
