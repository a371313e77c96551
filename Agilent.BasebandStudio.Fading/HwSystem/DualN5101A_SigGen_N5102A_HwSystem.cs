/*
 * An abstract base for dual-card signal-generator systems that also drive an N5102A digital signal
 * interface module. Every constructor creates and initializes an N5102Control, and derived classes
 * then set its data direction. The class listens to the control's SettingsChanged and raises it
 * again as its own parameterless SettingsChanged. Subscribers therefore hear about any change
 * inside the control, and about replacement of the control, through one event.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;

using Agilent.BasebandStudio.IOConfig.Runtime;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5102;
using Agilent.BasebandStudio.Framework;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	public abstract class DualN5101A_SigGen_N5102A_HwSystem : DualN5101A_SigGen_HwSystem
	{
		public event EventHandler SettingsChanged;

		N5102.N5102Control n5102Control;

		public N5102.N5102Control N5102Control
		{
			get
			{
				return n5102Control; 
			}

			set
			{
				if(value == null)
				{
					// A null control is refused, so after construction N5102Control is never null.
					throw new ArgumentNullException("N5102Settings");
				}

				// remove the handler for the existing control
				if(n5102Control != null)
				{
					// Unhooking before the swap stops the replaced control from still raising this
					// system's event. Removing with a new delegate works because delegates are
					// equal when their target and method match.
					n5102Control.SettingsChanged -= new N5102SettingsChangedEventHandler(HandleN5102SettingsChanged);
				}

				// set the new control
				n5102Control = value;

				// add the handler to the new control
				if(n5102Control != null)
				{
					n5102Control.SettingsChanged += new N5102SettingsChangedEventHandler(HandleN5102SettingsChanged);
				}

				// Replacing the control counts as a settings change. Inside the constructor no
				// handler can be attached yet, so nothing is notified.
				RaiseSettingsChangedEvent();
			}
		}

		public DualN5101A_SigGen_N5102A_HwSystem()
		{
			Initialize();
		}

		public DualN5101A_SigGen_N5102A_HwSystem(string name, string n5101AName, string secondN5101AName, string visaResourceName) : 
			base(name, n5101AName, secondN5101AName, visaResourceName)
		{
			Initialize();
		}

		public DualN5101A_SigGen_N5102A_HwSystem(string name, N5101AResource n5101A, N5101AResource secondN5101A, VisaDeviceResource visaResource) : 
			base(name, n5101A, secondN5101A, visaResource)
		{
			Initialize();
		}

		private void Initialize()
		{			
			// Assigned before initializeControl runs, so the change handler is already attached to
			// the control.
			N5102Control = new N5102.N5102Control();
			N5102Control.initializeControl();
		}

		public override string SystemDescription
		{
			get { return "Dual N5101A PCI cards + ESG/PSG Signal Generator + N5102A Digital Signal Interface Module"; }
		}
        
		public override string SystemDiagram
		{
			get	{return "Agilent.BasebandStudio.Fading.HwSystem.DualN5101A_SigGen_N5102A_HwSystem.bmp";}
		}

		public override Base_Wizard TroubleshootingWizard
		{
			get 
			{
				N5101A_HwSystem_SelfTestsEngine selfTestsEngine = GetSelfTestsEngine() as N5101A_HwSystem_SelfTestsEngine;
				return new N5101A_HwSystem_TroubleshootingWizard(selfTestsEngine); 
			}
		}

		private void HandleDigitalInputSignalAttributesChanged(object sender, EventArgs e)
		{
			RaiseSettingsChangedEvent();
		}

		private void HandleN5102SettingsChanged(N5102Properties changedProperty)
		{
			RaiseSettingsChangedEvent();
		}

		private void RaiseSettingsChangedEvent()
		{
			if(SettingsChanged != null)
			{
				SettingsChanged(this, EventArgs.Empty);
			}
		}

		public override bool SupportsConnectionDiagram
		{
			get {	return true; }
		}
	}
}
