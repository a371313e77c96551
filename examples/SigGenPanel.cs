// Opens the ESG/PSG settings panel (SG_Control) on a SigGenConfig that talks to a signal generator
// at the VISA address given, e.g. the instrument stand-in (from the repository root):
//   mono bin/InstrumentStandIn.exe 5025 "Agilent Technologies,E4438C,MY45090000,C.05.00" &
//   mcs -r:bin/Agilent.BasebandStudio.SigGen.dll -r:System.Windows.Forms -out:bin/SigGenPanel.exe examples/SigGenPanel.cs
//   cd bin && MONO_IOMAP=all mono SigGenPanel.exe TCPIP0::127.0.0.1::5025::SOCKET
using System;
using System.Windows.Forms;
using Agilent.BasebandStudio.SigGen.API.Param;
using Agilent.BasebandStudio.SigGen.GUI;

static class SigGenPanel
{
	[STAThread]
	static void Main(string[] args)
	{
		SigGenConfig config = SigGenConfig.GetSigGenConfig();
		config.VisaResourceName = args[0];

		Form form = new Form();
		form.Text = "Signal generator " + args[0];
		form.Width = 520;
		form.Height = 500;
		SG_Control panel = new SG_Control(config);
		panel.Dock = DockStyle.Fill;
		form.Controls.Add(panel);
		Application.Run(form);
	}
}
