// The framework's quick-setup pane and hardware pane (Agilent.BasebandStudio.Framework) on a minimal FrameworkModel with one
// component and a simulated N5101A + signal generator system (Agilent.BasebandStudio.HwSystem). Build and run from the repository root:
//   mcs examples/FrameworkPanes.cs -r:bin/Agilent.BasebandStudio.Framework.dll -r:bin/Agilent.BasebandStudio.HwSystem.dll -r:System.Windows.Forms -r:System.Drawing -out:bin/FrameworkPanes.exe && cd bin && xvfb-run -a mono FrameworkPanes.exe
using System;
using System.IO;
using System.Windows.Forms;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.HwSystem;

class SignalComponent : ComponentBase
{
	public override Capability[] GetCapabilities()
	{
		return new Capability[] { new Capability("Single Channel", typeof(N5101A_Source_HwSystem)) };
	}

	public override DemoCapability[] GetDemoCapabilities()
	{
		return new DemoCapability[] { new DemoCapability("Single Channel Demo", GetCapabilities()[0]) };
	}
}

class PanesModel : FrameworkModel
{
	public override string ApplicationName { get { return "Framework Panes"; } }
	public override string ApplicationWebSurveyLink { get { return ""; } }
	public override string ModelNumber { get { return "N5106A"; } }
	public override string ApplicationDirectory { get { return Path.Combine(Path.GetTempPath(), "FrameworkPanes"); } }
	protected override ISupportFramework[] CreateComponents() { return new ISupportFramework[] { new SignalComponent() }; }
}

class FrameworkPanes
{
	[STAThread]
	static void Main()
	{
		PanesModel model = new PanesModel();
		// Opens the demo: the simulated system becomes the current one.
		model.Initialize();
		model.SaveAsQuickSetup("My Bench Setup");

		QuickSetupsUserControl quickSetups = new QuickSetupsUserControl(model);
		quickSetups.Dock = DockStyle.Top;
		quickSetups.Height = 260;
		HardwareUserControl hardware = new HardwareUserControl();
		hardware.Dock = DockStyle.Fill;
		hardware.HwSystem = model.GetCurrentHwSystem();

		Form form = new Form();
		form.Text = "Quick Setups and Hardware";
		form.ClientSize = new System.Drawing.Size(640, 520);
		form.Controls.Add(hardware);
		form.Controls.Add(quickSetups);
		Application.Run(form);
	}
}
