using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// Represents an N5101A system that uses a vector signal generator
    /// as a data source.
	/// Also provides supporting self-tests functions.
	/// This system uses VISA over the GPIB interface for the signal generator.
	/// </summary>
	public class N5101A_SigGen_HwSystem : N5101A_Visa_HwSystem
    {
        #region Use Skip DRAM Test Flag
        /// <summary>
        /// This flag is passed to the add, verify and self-tests forms. The connection-test form
        /// always gets false instead.
        /// </summary>
        private const bool SkipDramTests = true; // Set to false to enable DRAM tests.
        #endregion Use Skip DRAM Test Flag
        
        #region Member Properties

		/// <summary>
		/// Gets a new <see cref="Base_AddWizard" /> for adding a signal
		/// generator based system.
		/// </summary>
		[XmlIgnore()]
		public override Base_AddWizard AddWizard
		{
            // Every read builds a new wizard, so callers must not expect the same instance back.
            get
			{                
                // Shared Visa Resource
                return new N5101A_Visa_HwSystem_AddWizard( this, SkipDramTests );
	        }
		}

		/// <summary>
		/// Gets a new <see cref="Base_Wizard" /> for verifying a signal
		/// generator based system.
		/// </summary>
		[XmlIgnore()]
		public override Base_Wizard VerifyWizard
		{
			get
			{
                // Shared Visa Resource
                return new N5101A_Visa_HwSystem_VerifyWizard(this, SkipDramTests);
			}
		}

		protected override Form SelfTestsForm
		{
			get
			{
                // Shared Visa Resource
                return new N5101A_Visa_HwSystem_SelfTestsForm(this, SkipDramTests, true );
			}
		}

        protected override Form TestIOConnectionsForm
        {
            get
            {
                // Connection testing always passes false for the DRAM flag, whatever SkipDramTests
                // holds.
                return new N5101A_Visa_HwSystem_SelfTestsForm( this, false, true );
            }
        }

		/// <summary>
		/// Gets a short description that identifies the system:
		/// "N5101A PCI card + ESG/PSG Signal Generator".
		/// </summary>
		[XmlIgnore()]
		public override string SystemDescription
		{
			get
			{
				return "N5101A PCI card + ESG/PSG Signal Generator";
			}
		}

		/// <summary>
		/// Gets the vector signal generator resource.
		/// </summary>
		/// <remarks>
		/// This value contains the <see cref="Visa.VisaDeviceResource" /> instance
		/// provided when the system was initialized (by the constructor or
		/// the <see cref="Attach" /> method).
		/// </remarks>
        [XmlIgnore()]
		public VisaDeviceResource SigGen
		{
            // This is an alias for the base VisaResource, so both names return the same resource.
            get { return this.VisaResource; }
		}

        /// <summary>
        /// Gets and sets vector signal generator Visa Resource Name.
        /// This is an alias to N5101A_Visa_HwSystem.VisaResourceName.
        /// </summary>
        public string SigGenVisaResourceName
        {
            get { return this.VisaResourceName;  }
            set { this.VisaResourceName = value;  }
        }

		/// <summary>
		/// Gets a description of the Visa resource:
		/// "ESG/PSG Signal Generator".
		/// For this system this property is overridden to hard code the description.
		/// </summary>
		[XmlIgnore]
		public override string VisaResourceDescription
		{
			get
			{
				// The text is fixed, so every test description and instruction names "ESG/PSG
				// Signal Generator" whatever instrument is attached.
				return "ESG/PSG Signal Generator";
			}
		}

		/// <summary>
		/// Gets the vector signal generator diagram. This diagram is used as a background  
		/// of the LbNavatteControl that is displayed on the info panel when
		/// the form displays system status information.
		/// </summary>
		[XmlIgnore()]
		public override string SystemDiagram
		{
			get { return "Agilent.BasebandStudio.Fading.HwSystem.N5101A_SigGen_HwSystem.bmp"; }
		}

		/// <summary>
		/// Gets a .BMP that illustrates how the signal generator and the N5101A PCI card
		/// must be connected so that <see cref="TestIOConnections" /> passes.
		/// </summary>
		[XmlIgnore()]
		protected override string ConnectionDiagram
		{
			get
			{
				return "Agilent.BasebandStudio.Fading.HwSystem.N5101A_SigGen_HwSystem_ConnectionDiagram.bmp";
			}
		}

		/// <summary>
		/// Gets a value indicating whether the LbSourceHwSystem supports a connection diagram.
		/// </summary>
		[XmlIgnore()]
		public override bool SupportsConnectionDiagram
		{
			get { return true; }
		}

		/// <summary>
		/// Gets the TroubleshootingWizard.
		/// </summary>
		[XmlIgnore()]
		public override Base_Wizard TroubleshootingWizard
		{
			get
			{
				// The cast succeeds because GetSelfTestsEngine below always returns an
				// N5101A_SigGen_HwSystem_SelfTestsEngine.
				N5101A_HwSystem_SelfTestsEngine engine = ( N5101A_HwSystem_SelfTestsEngine ) GetSelfTestsEngine();
				return new N5101A_HwSystem_TroubleshootingWizard( engine );
			}
		}

		#endregion

		#region construction

		/// <summary>
		/// Constructs a new instance of this class.
		/// </summary>
        public N5101A_SigGen_HwSystem()
        {

        }

		/// <summary>
		/// Constructs a new instance of this class with all three functionality blocks.
		/// </summary>
		/// <param name="name">The user-editable name of this system.</param>
		/// <param name="n5101AName">The name of the <see cref="N5101A.N5101AResource" /> that this system uses.</param>
		/// <param name="sourceVisaResourceName">The VISA resource name of the signal generator that this system uses.</param>
        /// <exception cref="ArgumentException">If <paramref name="sourceVisaResourceName"/> is null.</exception>
        public N5101A_SigGen_HwSystem( string name, string n5101AName, string sourceVisaResourceName )
			: base( name, n5101AName, sourceVisaResourceName ) 
		{

		}

		/// <summary>
		/// Constructs a new instance of this class with all three functionality blocks.
		/// </summary>
		/// <param name="name">The user-editable name of this system.</param>
		/// <param name="n5101A">The <see cref="N5101A.N5101AResource" /> that this system uses.</param>
		/// <param name="source">The vector signal generator that is this system's source of I/Q data.</param>
		public N5101A_SigGen_HwSystem( string name, N5101AResource n5101A, VisaDeviceResource source )
            : base( name, n5101A, source )
		{

		}

        #endregion

        #region methods
        /// <summary>
        /// Gets the engine used to run tests on this system type.
        /// </summary>
        /// <returns>The engine to run self-tests.</returns>
        public override Base_SelfTestsEngine GetSelfTestsEngine()
        {
            // A new engine is built on every call, and it captures the current resource and
            // description in its constructor.
            return new N5101A_SigGen_HwSystem_SelfTestsEngine( this );
        }

        #endregion
    }
}
