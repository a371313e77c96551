using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.SignalStudio.Hardware.Implementation;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.LCR
{
	/// <summary>
	/// The N7612A plug-in object: its main window hosts the signal generator setup of the
	/// Hardware library (address, property grid over the setup proxy, read from / send to the
	/// instrument) and the ARB waveform list.
	/// </summary>
	public class N7612
	{
		public enum ApplicationMode
		{
			Standalone
		}

		private ApplicationMode mode;
		private IInstrumentSetup setup;
		private TextBox textBoxAddress = new TextBox();
		private PropertyGridControl propertyGridControl = new PropertyGridControl();
		private ArbWaveformControl arbWaveformControl = new ArbWaveformControl();

		public N7612(ApplicationMode mode)
		{
			this.mode = mode;
		}

		public Form GetMainWindow()
		{
			Form form = new Form();
			form.Text = "N7612 - " + mode;
			form.Size = new Size(1000, 720);

			FlowLayoutPanel panelTop = new FlowLayoutPanel();
			panelTop.Dock = DockStyle.Top;
			panelTop.Height = 34;
			Label labelAddress = new Label();
			labelAddress.Text = "Instrument address:";
			labelAddress.AutoSize = true;
			labelAddress.Margin = new Padding(3, 8, 3, 3);
			textBoxAddress.Width = 320;
			panelTop.Controls.Add(labelAddress);
			panelTop.Controls.Add(textBoxAddress);
			panelTop.Controls.Add(MakeButton("Connect", delegate { Connect(); }));
			panelTop.Controls.Add(MakeButton("Read from Instrument", delegate { if (setup != null) { setup.UpdateFromInstrument(); ShowSetup(); } }));
			panelTop.Controls.Add(MakeButton("Send to Instrument", delegate { if (setup != null) { setup.UpdateToInstrument(); } }));

			propertyGridControl.Dock = DockStyle.Fill;
			propertyGridControl.Title = "Signal Generator";
			// Mono's grid puts the unwrapped proxy in place of the descriptor and shows it on its next
			// Refresh, which it runs when a message box disables and enables the window.
			propertyGridControl.PropertyGrid.EnabledChanged += delegate { if (setup != null) { ShowSetup(); } };
			arbWaveformControl.Dock = DockStyle.Bottom;
			arbWaveformControl.Height = 240;
			form.Controls.Add(propertyGridControl);
			form.Controls.Add(arbWaveformControl);
			form.Controls.Add(panelTop);

			return form;
		}

		/// <summary>
		/// Builds the setup for the address, reads the instrument into it and lists its waveforms.
		/// The previous setup stays when the instrument can't be read.
		/// </summary>
		private void Connect()
		{
			string address = textBoxAddress.Text.Trim();
			IInstrumentSetup connected = new SignalGeneratorFactory().GetSignalGeneratorSetup(address);
			connected.UpdateFromInstrument();
			setup = connected;
			ShowSetup();
			arbWaveformControl.Address = address;
			arbWaveformControl.UpdateGui();
		}

		private void ShowSetup()
		{
			propertyGridControl.PropertyGrid.SelectedObject = new ProxyTypeDescriptor(setup.Proxy);
		}

		private static Button MakeButton(string text, MethodInvoker action)
		{
			Button button = new Button();
			button.Text = text;
			button.AutoSize = true;
			button.Click += delegate { Run(action); };
			return button;
		}

		/// <summary>
		/// Instrument errors are shown to the user instead of ending the program.
		/// </summary>
		private static void Run(MethodInvoker action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "N7612", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}
	}
}
