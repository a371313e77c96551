/*
 * A hardware system for a digital-input setup: it sets the N5102A control for incoming data and
 * carries the DigitalInputSignalAttributes that the user control edits. Each constructor first
 * runs the base constructor, which creates the N5102 control, and then runs Initialize, which sets
 * that control's direction.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.N5102;
using Agilent.BasebandStudio.IOConfig.Runtime;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Fading.Hardware;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	public class DigitalInput_SigGen_HwSystem : DualN5101A_SigGen_N5102A_HwSystem
	{
		[XmlIgnore]
		protected override string ConnectionDiagram
		{ 
			get	{ return "Agilent.BasebandStudio.Fading.HwSystem.DigitalInput_SigGen_HwSystem_ConnectionDiagram.bmp";}
		}

		[XmlIgnore]
		public override bool SupportsConnectionDiagram
		{
			get { return true; }
		}

		public DigitalInputSignalAttributes SignalAttributes
		{
			get 
			{ 
				return signalAttributes; 
			}

			set 
			{
				// Null is rejected, so together with the non-null default below, the getter never
				// returns null.
				if(value == null)
				{
					throw new ArgumentNullException("SignalAttributes");
				}

				signalAttributes = value;
			}
		}
		DigitalInputSignalAttributes signalAttributes = new DigitalInputSignalAttributes();
		
		public DigitalInput_SigGen_HwSystem()
		{
			Initialize();
		}

		public DigitalInput_SigGen_HwSystem(string name, string n5101AName, string secondN5101AName, string visaResourceName) : 
			base(name, n5101AName, secondN5101AName, visaResourceName)
		{
			Initialize();
		}

		public DigitalInput_SigGen_HwSystem(string name, N5101AResource n5101A, N5101AResource secondN5101A, VisaDeviceResource visaResource) : 
			base(name, n5101A, secondN5101A, visaResource)
		{
			Initialize();
		}

		private void Initialize()
		{
			// This runs after the base constructor has created N5102Control, so the direction
			// applies to that control.
			N5102Control.DataDirection = N5102DataDirection.In;
		}
	}
}
