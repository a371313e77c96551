/*
 * Specialises the N5101A source system for an ESG signal generator. The constructors pass straight
 * to the base class, and the overrides only change the description texts and the embedded diagram
 * resource name. Those overrides are XmlIgnore, so they are not serialized.
 */
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_SourceESG_HwSystem.
	/// </summary>
	public class N5101A_SourceESG_HwSystem : N5101A_Source_HwSystem
	{
		/// <summary>
		/// XmlSerializer needs this parameterless constructor to deserialize.
		/// </summary>
		public N5101A_SourceESG_HwSystem()
		{
		}

		public N5101A_SourceESG_HwSystem(string name, string n5101AName, string sourceVisaResourceName)
			: base( name, n5101AName, sourceVisaResourceName )
		{
		}

		public N5101A_SourceESG_HwSystem(string name, N5101AResource n5101A, VisaDeviceResource source)
			: base( name, n5101A, source )
		{
		}

		[XmlIgnore]
		public override string SystemDescription
		{
			get
			{
				return "N5101A PCI card + ESG Signal Generator";
			}
		}

		[XmlIgnoreAttribute]
		public override string VisaResourceDescription
		{
			get
			{
				return "ESG Signal Generator";
			}
		}

		[XmlIgnore]
		public override string SystemDiagram
		{
			get
			{
				return "Agilent.BasebandStudio.HwSystem.N5101A_SourceESG_HwSystem.jpg";
			}
		}
	}
}
