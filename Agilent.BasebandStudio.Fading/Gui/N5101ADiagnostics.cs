/*
 * A diagnostics panel for one channel's N5101A hardware. It finds the channel by indexing
 * Project.Resources with ChannelIndex, then hands that resource to an etherCommunications link or
 * to a SimonConsole window. Connect must succeed first, because it sets the connected flag that
 * the version, read, write and ping handlers check before they use the link. Read and write take
 * hex addresses that must be multiples of 4. They report results and errors in their own label or
 * text box rather than in dialogs, and ping results add up across clicks into a running count.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Agilent.BasebandStudio.Fading.Hardware;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// A user interface to the N5101A resource (and channel number in the
	/// Fading Simulation)
	/// </summary>
	internal class N5101ADiagnostics : System.Windows.Forms.UserControl
	{
		#region Private fields
		private System.ComponentModel.Container components = null;

		private System.Windows.Forms.TextBox textBoxWriteValue;
		private System.Windows.Forms.TextBox textBoxWriteAddr;
		private System.Windows.Forms.Label versionLabel;

		private FadingSimulationProject project;

		/// <summary>
		/// -1 means no channel is chosen, so N5101AResource yields null until a valid index is set.
		/// </summary>
		private int channelIndex = -1;

		// test hardware interface
		private etherCommunications etherCom = null;

		private System.Windows.Forms.Button connectButton;
		private System.Windows.Forms.Label connectionStatusLabel;
		private System.Windows.Forms.Button versionRequestButton;
		private System.Windows.Forms.Button readButton;
		private System.Windows.Forms.TextBox readAddressTextBox;
		private System.Windows.Forms.Label readValueLabel;
		private System.Windows.Forms.Button writeButton;
		private System.Windows.Forms.Button simonConsoleButton;
		private System.Windows.Forms.Button pingButton;
		private System.Windows.Forms.Label pingStatusLabel;
		/// <summary>
		/// Set only by connectButton_Click, from whether the text returned by open starts with
		/// "OK". It gates every hardware action except the Ctrl-click version path and the console
		/// button.
		/// </summary>
		bool connected = false;
		/// <summary>
		/// Running total of successful pings over all clicks of the ping button on this control; a
		/// failed run adds nothing.
		/// </summary>
		private int pingCnt = 0;
		#endregion

		#region Public properties

		/// <summary>
		/// Get or sets the value of the FadingSimulationProject property containing the current Fading Simulation.
		/// </summary>
		public FadingSimulationProject Project
		{
			get { return project; }
			set { project = value; }
		}

		public int ChannelIndex
		{
		  get { return channelIndex; }
		  set { channelIndex = value; }
		}
		#endregion

		#region Private properties
		private N5101AResource N5101AResource
		{
			get
			{
				// Stays null when no project is set or ChannelIndex lies outside Resources, as
				// with the default -1; callers pass this value on without checking it.
				N5101AResource n5101AResource = null;
				if ( Project != null && ChannelIndex >= 0
					&& ChannelIndex < Project.Resources.Count )
				{
				  n5101AResource = Project.Resources[ChannelIndex].N5101AResource;
				}
				return n5101AResource;
			}
		}
		#endregion

		#region Construction
		/// <summary>
		/// Initializes a new instance of the N5101ADiagnostics class.
		/// </summary>
		public N5101ADiagnostics ()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Overrides
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pingStatusLabel = new System.Windows.Forms.Label();
			this.pingButton = new System.Windows.Forms.Button();
			this.simonConsoleButton = new System.Windows.Forms.Button();
			this.textBoxWriteValue = new System.Windows.Forms.TextBox();
			this.textBoxWriteAddr = new System.Windows.Forms.TextBox();
			this.writeButton = new System.Windows.Forms.Button();
			this.readValueLabel = new System.Windows.Forms.Label();
			this.readAddressTextBox = new System.Windows.Forms.TextBox();
			this.readButton = new System.Windows.Forms.Button();
			this.versionLabel = new System.Windows.Forms.Label();
			this.versionRequestButton = new System.Windows.Forms.Button();
			this.connectionStatusLabel = new System.Windows.Forms.Label();
			this.connectButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// pingStatusLabel
			// 
			this.pingStatusLabel.Location = new System.Drawing.Point(120, 168);
			this.pingStatusLabel.Name = "pingStatusLabel";
			this.pingStatusLabel.Size = new System.Drawing.Size(160, 24);
			this.pingStatusLabel.TabIndex = 13;
			this.pingStatusLabel.Text = "Status:";
			// 
			// pingButton
			// 
			this.pingButton.Location = new System.Drawing.Point(8, 168);
			this.pingButton.Name = "pingButton";
			this.pingButton.Size = new System.Drawing.Size(104, 24);
			this.pingButton.TabIndex = 12;
			this.pingButton.Text = "Ping 1000x";
			this.pingButton.Click += new System.EventHandler(this.pingButton_Click);
			// 
			// simonConsoleButton
			// 
			this.simonConsoleButton.Location = new System.Drawing.Point(8, 136);
			this.simonConsoleButton.Name = "simonConsoleButton";
			this.simonConsoleButton.Size = new System.Drawing.Size(104, 24);
			this.simonConsoleButton.TabIndex = 11;
			this.simonConsoleButton.Text = "Simon Console ...";
			this.simonConsoleButton.Click += new System.EventHandler(this.simonConsoleButton_Click);
			// 
			// textBoxWriteValue
			// 
			this.textBoxWriteValue.Location = new System.Drawing.Point(216, 104);
			this.textBoxWriteValue.Name = "textBoxWriteValue";
			this.textBoxWriteValue.Size = new System.Drawing.Size(96, 20);
			this.textBoxWriteValue.TabIndex = 10;
			this.textBoxWriteValue.Text = "0";
			// 
			// textBoxWriteAddr
			// 
			this.textBoxWriteAddr.Location = new System.Drawing.Point(120, 104);
			this.textBoxWriteAddr.Name = "textBoxWriteAddr";
			this.textBoxWriteAddr.Size = new System.Drawing.Size(88, 20);
			this.textBoxWriteAddr.TabIndex = 9;
			this.textBoxWriteAddr.Text = "FFF14000";
			// 
			// writeButton
			// 
			this.writeButton.Location = new System.Drawing.Point(8, 104);
			this.writeButton.Name = "writeButton";
			this.writeButton.Size = new System.Drawing.Size(104, 24);
			this.writeButton.TabIndex = 8;
			this.writeButton.Text = "Write";
			this.writeButton.Click += new System.EventHandler(this.writeButton_Click);
			// 
			// readValueLabel
			// 
			this.readValueLabel.Location = new System.Drawing.Point(216, 72);
			this.readValueLabel.Name = "readValueLabel";
			this.readValueLabel.Size = new System.Drawing.Size(96, 20);
			this.readValueLabel.TabIndex = 7;
			this.readValueLabel.Text = "**";
			// 
			// readAddressTextBox
			// 
			this.readAddressTextBox.Location = new System.Drawing.Point(120, 72);
			this.readAddressTextBox.Name = "readAddressTextBox";
			this.readAddressTextBox.Size = new System.Drawing.Size(88, 20);
			this.readAddressTextBox.TabIndex = 6;
			this.readAddressTextBox.Text = "FFF14000";
			// 
			// readButton
			// 
			this.readButton.Location = new System.Drawing.Point(8, 72);
			this.readButton.Name = "readButton";
			this.readButton.Size = new System.Drawing.Size(104, 24);
			this.readButton.TabIndex = 5;
			this.readButton.Text = "Read";
			this.readButton.Click += new System.EventHandler(this.readButton_Click);
			// 
			// versionLabel
			// 
			this.versionLabel.Location = new System.Drawing.Point(120, 40);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.TabIndex = 18;
			this.versionLabel.Text = "**";
			// 
			// versionRequestButton
			// 
			this.versionRequestButton.Location = new System.Drawing.Point(8, 40);
			this.versionRequestButton.Name = "versionRequestButton";
			this.versionRequestButton.Size = new System.Drawing.Size(104, 24);
			this.versionRequestButton.TabIndex = 3;
			this.versionRequestButton.Text = "Version Req";
			this.versionRequestButton.Click += new System.EventHandler(this.versionRequestButton_Click);
			// 
			// connectionStatusLabel
			// 
			this.connectionStatusLabel.Location = new System.Drawing.Point(120, 16);
			this.connectionStatusLabel.Name = "connectionStatusLabel";
			this.connectionStatusLabel.Size = new System.Drawing.Size(200, 16);
			this.connectionStatusLabel.TabIndex = 2;
			this.connectionStatusLabel.Text = "Not connected";
			// 
			// connectButton
			// 
			this.connectButton.Location = new System.Drawing.Point(8, 8);
			this.connectButton.Name = "connectButton";
			this.connectButton.Size = new System.Drawing.Size(104, 24);
			this.connectButton.TabIndex = 1;
			this.connectButton.Text = "Connect";
			this.connectButton.Click += new System.EventHandler(this.connectButton_Click);
			// 
			// N5101ADiagnostics
			// 
			this.Controls.Add(this.pingStatusLabel);
			this.Controls.Add(this.pingButton);
			this.Controls.Add(this.simonConsoleButton);
			this.Controls.Add(this.textBoxWriteValue);
			this.Controls.Add(this.textBoxWriteAddr);
			this.Controls.Add(this.writeButton);
			this.Controls.Add(this.readValueLabel);
			this.Controls.Add(this.readAddressTextBox);
			this.Controls.Add(this.readButton);
			this.Controls.Add(this.versionLabel);
			this.Controls.Add(this.versionRequestButton);
			this.Controls.Add(this.connectionStatusLabel);
			this.Controls.Add(this.connectButton);
			this.Name = "N5101ADiagnostics";
			this.Size = new System.Drawing.Size(350, 344);
			this.ResumeLayout(false);

		}
		#endregion

		#region UI Events
		private void connectButton_Click(object sender, System.EventArgs e)
		{
		  try
		  {
			// connect
			etherCom = new etherCommunications(N5101AResource);
			// Each click builds a fresh link that replaces any earlier one. The text open returns
			// is both the success test and the failure reason shown in the status label.
			string result = etherCom.open();

			if(result.StartsWith("OK"))
				connected = true;
			else
				connected = false;

			if(connected)
			  connectionStatusLabel.Text = "Connected";
			else
			  connectionStatusLabel.Text = "Not connected: " + result;
		  }
		  catch(Exception err)
		  {
			// If building or opening the link throws, the error appears in a dialog and the status
			// label and connected flag keep their earlier values.
			MessageBox.Show(this, err.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		  }
		}

		private void versionRequestButton_Click(object sender, System.EventArgs e)
		{
		  // Holding Ctrl asks the project's hardware orchestrator instead of the direct link, so
		  // this path works without Connect and shows its answer in a message box.
		  if((Control.ModifierKeys & Keys.Control) != 0)
		  {
			string result = Project.HardwareOrchestrator.GetFpgaVersion(null);
			MessageBox.Show(this, result, "FPGA Version");
	  }
	else
	{
			if(connected == false){
			  versionLabel.Text = "Not connected...";
			  return;
			}

			int fpgaVer;
			fpgaVer = etherCom.getRevisionNo();
			// The revision is shown as lowercase hex, so 26 becomes "FPGA Version: 0x1a".
			versionLabel.Text = "FPGA Version: 0x" + String.Format("{0:x}", fpgaVer);
	}
  }

		private void readButton_Click(object sender, System.EventArgs e)
		{
			String addrText = readAddressTextBox.Text;
			// The address is parsed as hex before the connection check, so malformed text is
			// reported here even when not connected.
			uint addr;
			if(!ParseHex(addrText, out addr)){
				readValueLabel.Text = "Invalid address";
				return;
			}

			if(connected == false){
				readValueLabel.Text = "Not connected...";
				return;
			}

			// Only word-aligned addresses are accepted: FFF14000 passes, while FFF14002 has low
			// bits 10 and is rejected.
			if((addr & 0x3) != 0){
				readValueLabel.Text = "Invalid address (not mod 4)";
				return;
			}

			int statusWord, successStatus=0;
			uint readValue;

			readValue = etherCom.readWord(addr, out statusWord);
			string doneStage = "**ERROR**";
			// A status word of zero is the only success; any other status hides the returned value
			// behind the error marker.
			if(statusWord == successStatus)
				doneStage = String.Format("{0:x}", readValue);

			readValueLabel.Text = doneStage;
		}

		private void writeButton_Click(object sender, System.EventArgs e)
		{
			// Every failure in a write is reported by overwriting the value box, so the user must
			// retype the value afterwards. The value itself is parsed only after the address,
			// connection and alignment checks.
			String addrText = textBoxWriteAddr.Text;
			uint addr;
			if(!ParseHex(addrText, out addr)){
				textBoxWriteValue.Text = "Invalid address";
				return;
			}

			if(connected == false){
				textBoxWriteValue.Text = "Not connected...";
				return;
			}

			if((addr & 0x3) != 0){
				textBoxWriteValue.Text = "Invalid address (not mod 4)";
				return;
			}

			String valText = textBoxWriteValue.Text;
			uint writeVal;
			if(!ParseHex(valText, out writeVal)){
				textBoxWriteValue.Text = "Invalid value";
				return;
			}

			int statusWord;
			statusWord = etherCom.writeWord(addr, writeVal);

			// A zero status means success and leaves the value box showing the value just written.
			if(statusWord != 0)
				textBoxWriteValue.Text = "Error writing value";

		}

		/// <summary>
		/// Parses hex text as the address and value boxes take it; false on malformed text.
		/// </summary>
		private static bool ParseHex(string text, out uint value)
		{
			// Accepts hex digits without a 0x prefix, so "FFF14000" gives 4294000640.
			try{
				value = uint.Parse(text, System.Globalization.NumberStyles.HexNumber);
				return true;
			}
			catch(FormatException){
				value = 0;
				return false;
			}
		}

		private void simonConsoleButton_Click(object sender, System.EventArgs e)
		{
			// Each click opens another modeless console on the same resource, whether or not
			// Connect has succeeded.
			SimonConsole simonConsole = new SimonConsole(N5101AResource);
			simonConsole.Show();
		}

		private void pingButton_Click(object sender, System.EventArgs e)
		{
			int cnt = 1000;

			if(connected == false){
				pingStatusLabel.Text = "Not connected...";
				return;
			}

			pingStatusLabel.Text = "Working...";

			int statusWord=0;
			String doneStage = "Successful.";
			for(int i=0; i<cnt; i++){
				// The loop index is the payload, and the reply must be its bitwise complement:
				// sending 5 expects 0xFFFFFFFA. A mismatch or a non-zero status stops the run.
				uint response = etherCom.pingTest(Convert.ToUInt32(i), 1000, out statusWord);

				if(i != ~response){
					doneStage = "Error: incorrect return value";
					// Zeroing cnt keeps a failed run out of the running total.
					cnt = 0;
					break;
				} else if(statusWord != 0){
					doneStage = "Error: error status returned from ping request";
					cnt = 0;
					break;
				}
			}
			pingCnt += cnt;
			// The total follows the message directly, so two clean runs show "Successful.2000".
			pingStatusLabel.Text = doneStage + @pingCnt;
		}
		#endregion
	}
}
