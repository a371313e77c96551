using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;
using sd = System.Drawing;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Adds to base an M8190A AWG  
	/// </summary>
	public class Source_NoLive_M8190A_HwSystem : Source_Arb_SA_HwSystem
	{
		/// <summary>
		/// Parameterless constructor for the XML serializer; the source is rebuilt from
		/// SourceVisaResourceName.
		/// </summary>
		public Source_NoLive_M8190A_HwSystem () : base() {}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		/// <param name="name">Virtual name used to identify system</param>
		/// <param name="sourceVisaResourceName">Full VISA address of the source</param>
		public Source_NoLive_M8190A_HwSystem (string name, string sourceVisaResourceName) : base(name)
		{
			// Only a source address is taken; this set-up has no separate Arb or analyzer.
			SourceVisaResourceName = sourceVisaResourceName;
		}

		/// <summary>
		/// Constructor with parameters
		/// </summary>
		/// <param name="name">Virtual name used to identify system</param>
		/// <param name="source">Source VisaDevice has to be created with full VISA address of the source</param>
		public Source_NoLive_M8190A_HwSystem (string name, VisaDeviceResource source) : base (name)
		{
			SourceVisaResource = source;
		}

		[XmlIgnore]
		internal override bool HasTekArb
		{
			get { return false; }
		}

		/// <summary>
		/// Allows intermediate export, as the simulation set-up does.
		/// </summary>
		public override bool ExportEnabled
		{
			get { return true; }
		}

		[XmlIgnore]
		internal override bool HasSA
		{
			get { return false; }
		}

		[XmlIgnore]
		public override string SystemDescription
		{
			get { return "M8190A Arbitrary Waveform Generator"; }
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get { return "M8190A Arbitrary Waveform Generator";}
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get { return "M8190A Arbitrary Waveform Generator"; }
		}

		[XmlIgnore]
		public override string SystemDiagram
		{
 			get { return "Agilent.BasebandStudio.HwSystem.Source_NoLive_M8190A_HwSystem.jpg"; }
		}

		/// <summary>
		/// Only the system diagram is available; no connection diagram is given for this set-up.
		/// </summary>
		[XmlIgnore]
		public override bool SupportsConnectionDiagram
		{
			get { return false; }
		}
	}
}
