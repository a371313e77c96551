/*
 * Describes an E6650A test-set system made of a single VISA source device, with no Tek arb, no
 * spectrum analyzer and no connection diagram. Each descriptive string it supplies is fixed. Only
 * the constructors vary, taking the source either by resource name or as a ready
 * VisaDeviceResource.
 */
using System.Xml.Serialization;

using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for Source_E6650A_HwSystem.
	/// </summary>
	public class Source_E6650A_HwSystem : Source_Arb_SA_HwSystem
	{
		#region Constructors
		/// <summary>
		/// Parameterless so that XmlSerializer can create it when a saved system is loaded.
		/// </summary>
		public Source_E6650A_HwSystem()
		{}

		public Source_E6650A_HwSystem(string name, 
			string sourceVisaResourceName)
			: base(name) 
		{
			SourceVisaResourceName = sourceVisaResourceName;
		}

		public Source_E6650A_HwSystem(string name, 
			VisaDeviceResource source)
			: base(name) 
		{
			SourceVisaResource = source;
		}
		#endregion

		#region Abstract Implementation
		[XmlIgnore]
		internal override bool HasTekArb { get { return false; } }
		[XmlIgnore]
		internal override bool HasSA { get { return false; } }

		[XmlIgnore]
		public override string SystemDescription
		{
			get { return "E6650A EXF Wireless Test Set"; }
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get { return "E6650A"; }
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get { return "E6650A"; }
		}

		[XmlIgnore]
		public override string SystemDiagram
		{
			get 
			{ 
				return "Agilent.BasebandStudio.HwSystem.Source_E6650A_HwSystem.jpg"; 
			}
		}

		/// <summary>
		/// Gets a value that specifies whether the system supports
		/// a connection diagram form.
		/// </summary>
		[XmlIgnore]
		public override bool SupportsConnectionDiagram { get { return false; } }
		#endregion
	}
}
