using System.Xml.Serialization;
using System.Windows.Forms;
using Agilent.BasebandStudio.Licensing2;





using Agilent.BasebandStudio.Visa;


namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for Source_NoLive_E6607A_HwSystem.
	/// </summary>
	public class Source_NoLive_E6607A_HwSystem : Source_Arb_SA_HwSystem
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public Source_NoLive_E6607A_HwSystem()
		{
		}

		/// <summary>
		/// Construct with parameters
		/// </summary>
		public Source_NoLive_E6607A_HwSystem(string name, string sourceVisaResourceName)
			: base(name)
		{
			// Sets the source by its VISA resource name. The other constructor takes a resource
			// that is already built.
			SourceVisaResourceName = sourceVisaResourceName;
		}

		/// <summary>
		/// Construct with parameters
		/// </summary>
		public Source_NoLive_E6607A_HwSystem(string name, VisaDeviceResource source)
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
		public override bool ExportEnabled { get { return true; } }
		[XmlIgnore]
		internal override bool HasSA { get { return false; } }

		/// <summary>
		/// The system and its source share the short label EXT in every description shown to the
		/// user.
		/// </summary>
		[XmlIgnore]
		public override string SystemDescription
		{
			get { return "EXT"; }
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get { return "EXT"; }
		}

		[XmlIgnore]
		internal override string SourceVisaResourceDetailedDescription
		{
			get { return "EXT"; }
		}

        [XmlIgnore]
        public override string SystemDiagram
        {
            // Embedded resource name. It must stay equal to the namespace-qualified name of the
            // bundled image.
            get { return "Agilent.BasebandStudio.HwSystem.Source_NoLive_E6607A_HwSystem.jpg"; }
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
