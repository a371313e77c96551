/*
 * A hardware system for a digital-output setup. It differs from the input variant only in its
 * connection diagram, its lack of signal attributes and its data direction. Each constructor runs
 * the base constructor, which creates the N5102 control, and then Initialize, which sets the
 * control to output.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using Agilent.BasebandStudio.Framework;

using Agilent.BasebandStudio.IOConfig.Runtime;
using Agilent.BasebandStudio.N5102;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	public class DigitalOutput_SigGen_HwSystem : DualN5101A_SigGen_N5102A_HwSystem
	{
		[XmlIgnore]
		protected override string ConnectionDiagram
		{ 
			get	{ return "Agilent.BasebandStudio.Fading.HwSystem.DigitalOutput_SigGen_HwSystem_ConnectionDiagram.bmp";}
		}

		[XmlIgnore]
		public override bool SupportsConnectionDiagram
		{
			get {	return true; }
		}
		
		public DigitalOutput_SigGen_HwSystem()
		{
			Initialize();
		}

		public DigitalOutput_SigGen_HwSystem(string name, string n5101AName, string secondN5101AName, string visaResourceName) : 
			base(name, n5101AName, secondN5101AName, visaResourceName)
		{
			Initialize();
		}

		public DigitalOutput_SigGen_HwSystem(string name, N5101AResource n5101A, N5101AResource secondN5101A, VisaDeviceResource visaResource) : 
			base(name, n5101A, secondN5101A, visaResource)
		{
			Initialize();
		}

		private void Initialize()
		{
			// The base constructor has already created the control, so this only changes its data
			// direction.
			N5102Control.DataDirection = N5102DataDirection.Out;
		}
	}
}
