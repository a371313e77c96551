/*
 * Models an N5101A card paired with a signal generator reached over VISA, built on
 * N5101A_Visa_HwSystem. Source and SourceVisaResourceName are aliases for the base VisaResource
 * and VisaResourceName. The remaining members supply description text, a diagram resource name, a
 * self-tests engine and a troubleshooting wizard.
 */
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_Source_HwSystem.
	/// </summary>
	public class N5101A_Source_HwSystem : N5101A_Visa_HwSystem
	{
		public N5101A_Source_HwSystem()
		{
		}

		public N5101A_Source_HwSystem(string name, string n5101AName, string sourceVisaResourceName)
			: base( name, n5101AName, sourceVisaResourceName )
		{
		}

		public N5101A_Source_HwSystem(string name, N5101AResource n5101A, VisaDeviceResource source)
			: base( name, n5101A, source )
		{
		}

		[XmlIgnore]
		public override string SystemDescription
		{
			get
			{
				return "N5101A PCI card + ESG/PSG Signal Generator";
			}
		}

		[XmlIgnore]
		public VisaDeviceResource Source
		{
			get
			{
				return VisaResource;
			}
		}

		/// <summary>
		/// This property has a setter and no XmlIgnore, so it is the form of the generator name
		/// that XmlSerializer writes and reads.
		/// </summary>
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

		[XmlIgnoreAttribute]
		public override string VisaResourceDescription
		{
			get
			{
				return "ESG/PSG/MXG Signal Generator";
			}
		}

		[XmlIgnore]
		public override string SystemDiagram
		{
			get
			{
				return "Agilent.BasebandStudio.HwSystem.N5101A_Source_HwSystem.jpg";
			}
		}

		public override Base_SelfTestsEngine GetSelfTestsEngine()
		{
			return new N5101A_Source_HwSystem_SelfTestsEngine( this );
		}

		[XmlIgnore]
		public override Base_Wizard TroubleshootingWizard
		{
			get
			{
				// Each get builds a new wizard around a new self-tests engine.
				return new N5101A_HwSystem_TroubleshootingWizard( GetSelfTestsEngine() as N5101A_HwSystem_SelfTestsEngine );
			}
		}
	}
}
