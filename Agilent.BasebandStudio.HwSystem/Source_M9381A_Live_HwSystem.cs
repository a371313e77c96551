using System.Xml.Serialization;
using System.Windows.Forms;
using Agilent.BasebandStudio.Licensing2;





using Agilent.BasebandStudio.Visa;


namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for Source_M9381A_Live_HwSystem.
	/// </summary>
	public class Source_M9381A_Live_HwSystem : Source_Arb_SA_HwSystem
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public Source_M9381A_Live_HwSystem()
		{
		}

		/// <summary>
		/// Construct with parameters
		/// </summary>
		public Source_M9381A_Live_HwSystem(string name, string sourceVisaResourceName)
			: base(name)
		{
			// Sets the source by its VISA resource name. The other constructor takes a resource
			// that is already built.
			SourceVisaResourceName = sourceVisaResourceName;
		}

		/// <summary>
		/// Construct with parameters
		/// </summary>
		public Source_M9381A_Live_HwSystem(string name, VisaDeviceResource source)
			: base(name)
		{
			SourceVisaResource = source;
		}
		#endregion

		#region Abstract Implementation
		/// <summary>
		/// Neither a Tek arb nor a signal analyzer is part of this system.
		/// </summary>
		[XmlIgnore]
		internal override bool HasTekArb { get { return false; } }
		[XmlIgnore]
		internal override bool HasSA { get { return false; } }

		[XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get { return "M9381A PXIe Vector Signal Generator"; }
		}

		public override string SystemDescription
		{
			get { return "M9381A PXIe Vector Signal Generator"; }
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get { return "M9381A"; }
		}

	    [XmlIgnore]
		public override string SystemDiagram
		{
			// Embedded resource name. It must stay equal to the namespace-qualified name of the
			// bundled image.
			get { return "Agilent.BasebandStudio.HwSystem.Source_M9381A_HwSystem.jpg"; }
		}

		/// <summary>
		/// Gets a value that specifies whether the system supports
		/// a connection diagram form.
		/// </summary>
		[XmlIgnore]
		public override bool SupportsConnectionDiagram { get { return false; } }


		[XmlIgnore]
		public override bool SupportsGPIB { get { return false; } }


		#endregion
	}
}
