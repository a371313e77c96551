/*
 * Describes a hardware system of an N5101A PCI card plus an N5102A interface module. It extends
 * N5101A_HwSystem with its own description and diagram resource, and adds an N5102A connection
 * check to the I/O test. Self-test, self-test form and troubleshooting wizard are all built from a
 * new N5101A_N5102A_HwSystem_SelfTestsEngine.
 */
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.N5101A;
using System.Windows.Forms;
using System.Reflection;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	public class N5101A_N5102A_HwSystem : N5101A_HwSystem
	{		
		#region HwSystem Defining Properties & Methods

		public N5101A_N5102A_HwSystem() : base() {}
		public N5101A_N5102A_HwSystem( string name, string n5101AName ) : base(name, n5101AName) {}
		public N5101A_N5102A_HwSystem( string name, N5101AResource n5101A ) : base(name, n5101A) {}
		
		[XmlIgnore]
		public override string SystemDescription {
			get {return "N5101A PCI card + " + N5102ADescription;}
		}
		[XmlIgnore]
		internal string N5102ADescription {get {return "N5102A Signal Interface Module";}}

		[XmlIgnore]
		public override string SystemDiagram { get{return @"Agilent.BasebandStudio.HwSystem.N5101A_N5102A_HwSystem.jpg";} }

		/// <summary>
		/// Returns a new engine on every call, so callers do not share engine state.
		/// </summary>
		public override Base_SelfTestsEngine GetSelfTestsEngine() 
		{
			return new N5101A_N5102A_HwSystem_SelfTestsEngine( this );
		}

		public override bool TestIOConnections() 
		{
			// Short-circuits, so the N5102A is checked only after the N5101A connection passes.
			return TestN5101AConnection() && TestN5102AConnection();		
		}

		/// <summary>
		/// The actual check lives in the self-tests engine; this overload lets callers test a card
		/// resource without a system object.
		/// </summary>
		public static bool TestN5102AConnection( N5101AResource n5101A )
		{
			return N5101A_N5102A_HwSystem_SelfTestsEngine.TestN5102AConnection( n5101A );
		}

		public bool TestN5102AConnection()
		{
			return TestN5102AConnection( N5101A );
		}

		#endregion

		#region Syscon Defining Properties & Methods

		[XmlIgnore]
		protected override Form SelfTestsForm { get {return new WizardMainForm( new N5101A_HwSystem_SelfTestsWizard(this) );} }

		[XmlIgnore]
		public override Base_Wizard TroubleshootingWizard 
		{
			get 
			{
				// The as cast yields null when the engine is not an
				// N5101A_HwSystem_SelfTestsEngine, and the wizard then builds no test tabs.
				return new N5101A_HwSystem_TroubleshootingWizard( GetSelfTestsEngine() as N5101A_HwSystem_SelfTestsEngine );
			}
		}

		#endregion
	}
}
