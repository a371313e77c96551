/*
 * Describes a hardware system made of an N5101A card plus an 8960 mainframe reached over VISA. It
 * passes its names or resources to the VISA-based base class and only supplies fixed description
 * strings and a self-tests engine. M8960 and M8960VisaResourceName just re-expose the base class's
 * VISA resource and its name.
 */
using System.Windows.Forms;

using Agilent.BasebandStudio.Licensing;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
	public class N5101A_8960_HwSystem : N5101A_Visa_HwSystem
	{
		public N5101A_8960_HwSystem() : base()
		{
		}
		public N5101A_8960_HwSystem(string name,
									string n5101AName,
									string m8960VisaResourceName) : base(name, n5101AName, m8960VisaResourceName)
        {
        }
		public N5101A_8960_HwSystem(string name,
									N5101AResource n5101A,
									VisaDeviceResource m8960) : base(name, n5101A, m8960)
        {
        }
		[System.Xml.Serialization.XmlIgnore]
        public override string SystemDescription
        {
			get { return("N5101A PCI card + 8960 Mainframe"); }
        }
		/////////////////////////////////////////////////////////////
		/////////////////////////////////////////////////////////////
		[System.Xml.Serialization.XmlIgnore]
        public VisaDeviceResource M8960
		{
			get { return(VisaResource); }
		}
		/// <summary>
		/// The base VisaResourceName is marked XmlIgnore, so XML serialization stores and restores
		/// the VISA address through this public read/write alias instead.
		/// </summary>
		public string M8960VisaResourceName
		{
			set { VisaResourceName = value; }
			get { return(VisaResourceName); }
		}
		[System.Xml.Serialization.XmlIgnore]
		public override string VisaResourceDescription
		{
			get { return("8960 Mainframe"); }
		}
		[System.Xml.Serialization.XmlIgnore]
		public override string SystemDiagram
        {
			// Returns a resource path string rather than an image, so the caller has to load the
			// diagram itself.
			get { return("Agilent.BasebandStudio.HwSystem.N5101A_8960_HwSystem.jpg"); }
        }
		public override Base_SelfTestsEngine GetSelfTestsEngine()
		{
			// Each call makes a new engine bound to this system, so no test state carries over
			// between calls.
			return(new N5101A_8960_HwSystem_SelfTestsEngine(this));
		}
	}
}
