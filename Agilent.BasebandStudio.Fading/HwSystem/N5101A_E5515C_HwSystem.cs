using System.Xml.Serialization;
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// A hardware system that is composed of one N5101A PCI card installed in this system's PC's
	/// backplane and an E5515C mainframe.
	/// </summary>
	public class N5101A_E5515C_HwSystem : N5101A_Visa_HwSystem
	{
		#region Constructors

		/// <summary>
		/// Constructs a new, unnamed hardware system.
		/// </summary>
		public N5101A_E5515C_HwSystem() : base()
		{
		}

		/// <summary>
		/// Constructs a new hardware system from resource names.
		/// </summary>
		public N5101A_E5515C_HwSystem( string name, string n5101AName, string sourceVisaResourceName )
			: base( name, n5101AName, sourceVisaResourceName )
		{
		}

		/// <summary>
		/// Constructs a new hardware system from resources.
		/// </summary>
		public N5101A_E5515C_HwSystem( string name, N5101AResource n5101A, VisaDeviceResource source )
			: base( name, n5101A, source )
		{
		}

		#endregion Constructors

		#region Public Methods

		/// <summary>
		/// The self-tests engine comes from this mainframe-specific type. TroubleshootingWizard
		/// casts it to N5101A_HwSystem_SelfTestsEngine, and that cast yields null if the engine
		/// does not derive from that type.
		/// </summary>
		public override Base_SelfTestsEngine GetSelfTestsEngine()
		{
			return new N5101A_E5515C_HwSystem_SelfTestsEngine( this );
		}

		#endregion // Public Methods

		#region Properties

		/// <summary>
		/// Each get builds a new wizard, so callers should keep the instance they receive. The true
		/// flag is passed to the shared VISA wizards, which vary their behaviour by it.
		/// </summary>
		[XmlIgnore]
		public override Agilent.BasebandStudio.HwSystem.Base_AddWizard AddWizard
		{
			get
			{
				return new N5101A_Visa_HwSystem_AddWizard( this, SkipDramTests );
			}
		}

		[XmlIgnore]
		public override Base_Wizard VerifyWizard
		{
			get
			{
				return new N5101A_Visa_HwSystem_VerifyWizard( this, SkipDramTests );
			}
		}

		protected override System.Windows.Forms.Form SelfTestsForm
		{
			get
			{
				// The arguments are runSelfTests = true plus the same true flag passed to the
				// wizards. TestIOConnectionsForm differs only in passing false for runSelfTests.
				return new N5101A_Visa_HwSystem_SelfTestsForm( this, true, true );
			}
		}

		protected override System.Windows.Forms.Form TestIOConnectionsForm
		{
			get
			{
				return new N5101A_Visa_HwSystem_SelfTestsForm( this, false, true );
			}
		}

		// From Base_HwSystem: 
		[XmlIgnore]
		public override string SystemDescription
		{
			get
			{
				return "N5101A PCI card + E5515C mainframe";
			}
		}

		// From N5101A_Visa_HwSystem:
		/// <summary>
		/// Returns the VisaResource for the E5515C mainframe.
		/// </summary>
		[XmlIgnore]
		public VisaDeviceResource E5515C
		{
			// E5515C is another name for the inherited VISA resource; the mainframe is the
			// system's only VISA device.
			get
			{
				return this.VisaResource;
			}
		}
		
		/// <summary>
		/// Gets or sets the VisaResource name to the E5515C.
		/// </summary>
		public string E5515CVisaResourceName
		{
			// This property is not marked XmlIgnore, so the mainframe address is serialized under
			// this name, alongside whatever the base class saves.
			get
			{
				return this.VisaResourceName;
			}
			set
			{
				this.VisaResourceName = value;
			}
		}
		
		[XmlIgnore]
		public override string VisaResourceDescription
		{
			get
			{
				return "E5515C mainframe";
			}
		}

		[XmlIgnore]
		public override string SystemDiagram
		{
			get
			{
				// These are names of embedded resources, so they must match the namespace and file
				// name of each bitmap.
				return "Agilent.BasebandStudio.Fading.HwSystem.N5101A_E5515C_HwSystem.bmp";
			}
		}

		[XmlIgnore]
		protected override string ConnectionDiagram
		{
			get
			{
				return "Agilent.BasebandStudio.Fading.HwSystem.N5101A_E5515C_HwSystem_ConnectionDiagram.bmp";
			}
		}

		[XmlIgnore]
		public override bool SupportsConnectionDiagram
		{
			get
			{
				return true;
			}
		}

		[XmlIgnore]
		public override Base_Wizard TroubleshootingWizard
		{
			get
			{
				return new N5101A_HwSystem_TroubleshootingWizard( GetSelfTestsEngine() as N5101A_HwSystem_SelfTestsEngine );
			}
		}

		#endregion Properties

		#region Member Variables
		/// <summary>
		/// Indicates whether to check the DRAM before running the self-tests procedures.
		/// Once it is checked once for the entire session we won't keep checking it.
		/// </summary>
		private const bool SkipDramTests = true;
		#endregion Member Variables
	}
}
