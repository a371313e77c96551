using System;
using System.Xml.Serialization;

using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem 
{ 
	/// <summary>
	/// The XmlIgnore properties are computed and stay out of the XML. SAVisaResourceName is
	/// serialized, and SA is derived from it.
	/// </summary>
	[Serializable]
	public class Source_IntArb_SA_HwSystem : Source_Arb_SA_HwSystem
	{
		/// <summary>
		/// Initializes a new instance of this object.
		/// </summary>
		public Source_IntArb_SA_HwSystem()
		{
		}

		/// <summary>
		/// Creates a new instance of this object with the given name and VISA resources.
		/// </summary>
		public Source_IntArb_SA_HwSystem(string name, string sourceVisaResourceName,
			string saVisaResourceName) :
			base(name)
		{
			// The source and analyzer are stored by address string.
			SourceVisaResourceName = sourceVisaResourceName;
			SAVisaResourceName = saVisaResourceName;
		}

		/// <summary>
		/// Creates a new instance of this object with the given name and VISA resources.
		/// </summary>
		public Source_IntArb_SA_HwSystem(
			string name,
			VisaDeviceResource source,
			VisaDeviceResource sa) :
			base(name)
		{
			SourceVisaResource = source;
			SAVisaResource = sa;
		}

		#region Properties:

		/// <summary>
		/// This configuration never includes the Tek arb and always includes a spectrum analyzer.
		/// </summary>
		[XmlIgnore]
		internal override bool HasTekArb
		{
			get { return false; }
		}

		[XmlIgnore]
		internal override bool HasSA
		{
			get { return true; }
		}

		/// <summary>
		/// To be overridden in deriving classes to provide a type description indicating what
		/// this system configuration contains.  For example, this could return:
		/// "N1452 Arbitrary Waveform Generator Verification Card"
		/// </summary>
		[XmlIgnore]
		public override string SystemDescription
		{
			get { return "MXG/EXG/ESG/PSG Signal Generator + PSA"; }
		}

		/// <summary>
		/// Gets the VISA resource for a spectrum analyzer.
		/// </summary>
		[XmlIgnore]
		public VisaDeviceResource SA
		{
			get { return SAVisaResource; }
		}

		/// <summary>Gets or sets the VISA resource name that defines the Spectrum Analyzer
		/// to use in conjunction with the arbitrary waveform player and/or digitizing unit.
		/// The VisaResourceName is a unique address for the VISA resource.  For example,
		/// "PXI1::2-0::INSTR".</summary>
		public string SAVisaResourceName
		{
			get { return GetSAVisaResourceName(); }
			set { SetSAVisaResourceName(value); }
		}


 		#endregion

		#region Overrides:

		/// <summary>
		/// Gets the embedded diagram name that ilustrates the system operation.
		/// </summary>
		[XmlIgnore]
		public override string SystemDiagram
		{
			// This string must match the embedded resource's manifest name exactly, namespace
			// prefix included. Renaming the image or namespace breaks the lookup.
			get { return "Agilent.BasebandStudio.HwSystem.Source_IntArb_SA_HwSystem3.jpg"; }
		}

		[XmlIgnore]
		protected override string ConnectionDiagram
		{
			// The same manifest-name rule applies here.
			get { return "Agilent.BasebandStudio.HwSystem.Source_IntArb_SA_HwSystem_ConnectionDiagram.jpg"; }
		}

		#endregion
	}
}
