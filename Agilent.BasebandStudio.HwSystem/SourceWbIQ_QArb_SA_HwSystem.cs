using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;
using sd = System.Drawing;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Adds to base a PSG Signal Generator (WB I/Q, Rear Panel), N6030A Waveform Arb and PSA 
	/// </summary>
	public class SourceWbIQ_QArb_SA_HwSystem : Source_Arb_SA_HwSystem
	{
		/// <summary>
		/// Parameterless constructor for the XML serializer; on load the resources are rebuilt from
		/// the ...ResourceName properties.
		/// </summary>
		public SourceWbIQ_QArb_SA_HwSystem () : base() {}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		/// <param name="name">Virtual name used to identify system</param>
		/// <param name="sourceVisaResourceName">Full VISA address of the source</param>
		/// <param name="qArbResourceName">Full VISA address of the Arb</param>
		/// <param name="saVisaResourceName">Full VISA address of the SA</param>
		public SourceWbIQ_QArb_SA_HwSystem (string name, string sourceVisaResourceName, string qArbResourceName, string saVisaResourceName) : base(name)
		{
			// Assigning the addresses goes through the name setters, which build the resources;
			// the other constructor assigns ready-made resources instead.
			SourceVisaResourceName = sourceVisaResourceName;
			QArbResourceName = qArbResourceName;
			SAVisaResourceName = saVisaResourceName;
		}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		/// <param name="name">Virtual name used to identify system</param>
		/// <param name="source">Source VisaDevice has to be created with full VISA address of the source</param>
		/// <param name="qArb">N6030A Arb resource</param>
		/// <param name="sa">SA VisaDevice has to be created with full VISA address of the SA</param>
		public SourceWbIQ_QArb_SA_HwSystem (string name, VisaDeviceResource source, N6030aResource qArb, VisaDeviceResource sa) : base(name)
		{
			SourceVisaResource = source;
			QArbResource = qArb;
			SAVisaResource = sa;
		}

		/// <summary>
		/// Fixed per class, so it is never written to XML; only the ...ResourceName strings are
		/// persisted.
		/// </summary>
		[XmlIgnore]
		internal override bool HasQArb
		{
			get { return true; }
		}

		[XmlIgnore]
		internal override bool HasSA
		{
			get { return true; }
		}

		[XmlIgnore]
		public override string SystemDescription
		{
			get { return "PSG (WB I/Q, Rear Panel) + N6030A Arb + PSA"; }
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get { return "PSG Signal Generator";}
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get { return "PSG Signal Generator (Wideband I/Q, Rear Panel)";}
		}

		/// <summary>
		/// Qarb access
		/// </summary>
		[XmlIgnore]
		public N6030aResource QArb
		{
			get { return QArbResource; }
		}

		/// <summary>
		/// Virtual VISA address for XML serialization, re-construct on load 
		/// </summary>
		public string QArbResourceName
		{
			// Delegates to the base helpers so the Arb resource and its serialized address stay a
			// single value.
			get { return GetQArbResourceName(); }
			set { SetQArbResourceName (value); }
		}

		/// <summary>
		/// VisaDevice for SA Front End
		/// </summary>
		[XmlIgnore]
		public VisaDeviceResource SA
		{
			get { return SAVisaResource; }
		}

		/// <summary>
		/// Virtual VISA address for XML serialization, re-construct on load 
		/// </summary>
		public string SAVisaResourceName
		{
			get { return GetSAVisaResourceName(); }
			set { SetSAVisaResourceName (value); }
		}

		[XmlIgnore]
		public override string SystemDiagram
		{
 			// Fixed string, independent of the class name; renaming the class or the image does
 			// not update it.
 			get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_SA_HwSystem.jpg"; }
		}
		
		[XmlIgnore]
		protected override string ConnectionDiagram
		{
			get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_SA_HwSystem_ConnectionDiagram.jpg"; }
		}
	}
}
