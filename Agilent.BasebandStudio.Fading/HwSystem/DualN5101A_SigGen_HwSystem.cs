/*
 * A concrete dual-card system that adds an ESG/PSG signal generator reached through VISA, and
 * supplies its description, diagram names and a troubleshooting wizard. The generator's address is
 * exposed as both VisaResourceName and SourceVisaResourceName, and the two read and write the same
 * value.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using Agilent.BasebandStudio.Framework;

using Agilent.BasebandStudio.IOConfig.Runtime;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	public class DualN5101A_SigGen_HwSystem : DualN5101A_Visa_HwSystem
	{
		public DualN5101A_SigGen_HwSystem()
		{}
		
		public DualN5101A_SigGen_HwSystem(string name, string n5101AName, string secondN5101AName, string visaResourceName) :
			base(name, n5101AName, secondN5101AName, visaResourceName)
		{
		}

		public DualN5101A_SigGen_HwSystem(string name, N5101AResource n5101A, N5101AResource secondN5101A, VisaDeviceResource visaResource) :
			base(name, n5101A, secondN5101A, visaResource)
		{}

		public override string SystemDescription
		{
			get { return "Dual N5101A PCI cards + ESG/PSG Signal Generator"; }
		}

		/// <summary>
		/// An alias for VisaResource, left out of XML serialization.
		/// </summary>
		[XmlIgnore]
		public VisaDeviceResource Source
		{
			get { return VisaResource; }
		}

		/// <summary>
		/// Forwards to the base but is marked XmlIgnore, so XML serialization stores the address
		/// only through SourceVisaResourceName.
		/// </summary>
		[XmlIgnore]
		public override string VisaResourceName
		{
			get
			{
				return base.VisaResourceName;
			}
			set
			{
				base.VisaResourceName = value;
			}
		}

		public string SourceVisaResourceName
		{
			get
			{
				return VisaResourceName;
			}
			set
			{
				VisaResourceName = value;
			}
		}

		public override string VisaResourceDescription
		{
			get { return "ESG/PSG Signal Generator"; }
		}
        
		public override string SystemDiagram
		{ 
			get	{ return "Agilent.BasebandStudio.Fading.HwSystem.DualN5101A_SigGen_HwSystem.bmp";}
		}

        [XmlIgnore]
		protected override string ConnectionDiagram
		{ 
			get	{ return "Agilent.BasebandStudio.Fading.HwSystem.DualN5101A_SigGen_HwSystem_ConnectionDiagram.bmp";}
		}

        [XmlIgnore]
		public override bool SupportsConnectionDiagram
		{
			get {	return true; }
		}

		public override Base_Wizard TroubleshootingWizard
		{
			get 
			{ 
				// Here GetSelfTestsEngine returns the engine of a temporary single-card system.
				// The as cast gives null when the engine is of another type, and the wizard then
				// receives null.
				N5101A_HwSystem_SelfTestsEngine selfTestsEngine = this.GetSelfTestsEngine() as N5101A_HwSystem_SelfTestsEngine;
				return new N5101A_HwSystem_TroubleshootingWizard(selfTestsEngine); 
			} 
		}
	}
}
