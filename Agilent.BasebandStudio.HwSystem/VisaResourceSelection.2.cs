/*
 * A Windows Forms user control lets the user describe one VISA instrument connection, either by
 * typing LAN host and port or GPIB board and address values, or by picking a resource discovered
 * through IO Libraries, and caches a VisaDeviceResource built from that choice. Most UI events
 * (radio button changes, interface switch, leaving an entry panel, list selection) call
 * UpdateVisaDeviceResource, which takes the resource string from whichever radio button is checked
 * and rebuilds the cache, or clears it to null. Callers set the displayed description before the
 * control loads, may preset interface, GPIB values or port, and read the result through
 * GetVisaDeviceResource. View Properties and Test I/O Connection both use the cache, so typed
 * values count only after one of those events has run.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using Agilent.BasebandStudio.Datamodel;
using Agilent.BasebandStudio.FileHandling.StateFileHandling;
using Agilent.BasebandStudio.Visa;


namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for VisaResourceSelection.
	/// </summary>
	public class VisaResourceSelection : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.GroupBox visaResourceGroupBox;
		private System.Windows.Forms.RadioButton ioLibsVisaResourceRadioButton;
		/// <summary>
		/// Its Visible flag, not the interface combo text, is what GetNewVisaResourceString reads
		/// to choose between a LAN and a GPIB string.
		/// </summary>
		private System.Windows.Forms.Panel tcpipPanel;
		private System.Windows.Forms.Label ipAddressLabel;
		private System.Windows.Forms.Label hostnameLabel;
		private System.Windows.Forms.Panel gpibPanel;
		private System.Windows.Forms.RadioButton newVisaResourceRadioButton;
		private System.Windows.Forms.Button testConnectionButton;
		private System.Windows.Forms.Button viewPropertiesButton;
		private System.Windows.Forms.ComboBox ioLibsInterfacesComboBox;
		private System.Windows.Forms.ComboBox visaInterfaceComboBox;
		private System.Windows.Forms.GroupBox visaInterfaceGroupBox;
		private System.Windows.Forms.TextBox portTextBox;
		private System.Windows.Forms.CheckBox portCheckBox;
		private System.Windows.Forms.TextBox hostnameTextBox;
		private System.Windows.Forms.ComboBox secondaryAddressComboBox;
		private System.Windows.Forms.ComboBox primaryAddressComboBox;
		private System.Windows.Forms.ComboBox boardIndexComboBox;
		private System.Windows.Forms.Label secondaryAddressLabel;
		private System.Windows.Forms.Label primaryAddressLabel;
		private System.Windows.Forms.Label boardIndexLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// VisaDeviceResource object - contains VISA resource information
		/// </summary>
		VisaDeviceResource m_currentVisaDeviceResource = null;

		/// <summary>
		/// String used in the labels to reference this VisaResource
		/// </summary>
		string m_displayedDescription = "";


		/// <summary>
		/// Initialize the control
		/// </summary>
		public VisaResourceSelection()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Selecting "LAN" raises visaInterfaceComboBox_SelectedIndexChanged, which shows the
			// TCP/IP panel, hides the GPIB panel and builds the first cached resource.
			visaInterfaceComboBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.headerLabel = new System.Windows.Forms.Label();
			this.visaResourceGroupBox = new System.Windows.Forms.GroupBox();
			this.ioLibsInterfacesComboBox = new System.Windows.Forms.ComboBox();
			this.ioLibsVisaResourceRadioButton = new System.Windows.Forms.RadioButton();
			this.visaInterfaceComboBox = new System.Windows.Forms.ComboBox();
			this.visaInterfaceGroupBox = new System.Windows.Forms.GroupBox();
			this.gpibPanel = new System.Windows.Forms.Panel();
			this.secondaryAddressComboBox = new System.Windows.Forms.ComboBox();
			this.primaryAddressComboBox = new System.Windows.Forms.ComboBox();
			this.boardIndexComboBox = new System.Windows.Forms.ComboBox();
			this.secondaryAddressLabel = new System.Windows.Forms.Label();
			this.primaryAddressLabel = new System.Windows.Forms.Label();
			this.boardIndexLabel = new System.Windows.Forms.Label();
			this.tcpipPanel = new System.Windows.Forms.Panel();
			this.portTextBox = new System.Windows.Forms.TextBox();
			this.portCheckBox = new System.Windows.Forms.CheckBox();
			this.hostnameTextBox = new System.Windows.Forms.TextBox();
			this.ipAddressLabel = new System.Windows.Forms.Label();
			this.hostnameLabel = new System.Windows.Forms.Label();
			this.newVisaResourceRadioButton = new System.Windows.Forms.RadioButton();
			this.testConnectionButton = new System.Windows.Forms.Button();
			this.viewPropertiesButton = new System.Windows.Forms.Button();
			this.visaResourceGroupBox.SuspendLayout();
			this.visaInterfaceGroupBox.SuspendLayout();
			this.gpibPanel.SuspendLayout();
			this.tcpipPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// headerLabel
			// 
			this.headerLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.headerLabel.Location = new System.Drawing.Point(8, 8);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(334, 32);
			this.headerLabel.TabIndex = 108;
			this.headerLabel.Text = "Enter the connection information below for your ESG/PSG Signal Generator:";
			// 
			// visaResourceGroupBox
			// 
			this.visaResourceGroupBox.Controls.Add(this.ioLibsInterfacesComboBox);
			this.visaResourceGroupBox.Controls.Add(this.ioLibsVisaResourceRadioButton);
			this.visaResourceGroupBox.Controls.Add(this.visaInterfaceComboBox);
			this.visaResourceGroupBox.Controls.Add(this.visaInterfaceGroupBox);
			this.visaResourceGroupBox.Controls.Add(this.newVisaResourceRadioButton);
			this.visaResourceGroupBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.visaResourceGroupBox.Location = new System.Drawing.Point(8, 40);
			this.visaResourceGroupBox.Name = "visaResourceGroupBox";
			this.visaResourceGroupBox.Size = new System.Drawing.Size(318, 248);
			this.visaResourceGroupBox.TabIndex = 104;
			this.visaResourceGroupBox.TabStop = false;
			// 
			// ioLibsInterfacesComboBox
			// 
			this.ioLibsInterfacesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ioLibsInterfacesComboBox.Enabled = false;
			this.ioLibsInterfacesComboBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.ioLibsInterfacesComboBox.Location = new System.Drawing.Point(32, 216);
			this.ioLibsInterfacesComboBox.Name = "ioLibsInterfacesComboBox";
			this.ioLibsInterfacesComboBox.Size = new System.Drawing.Size(272, 21);
			this.ioLibsInterfacesComboBox.TabIndex = 103;
			this.ioLibsInterfacesComboBox.SelectedIndexChanged += new System.EventHandler(this.ioLibsInterfacesComboBox_SelectedIndexChanged);
			// 
			// ioLibsVisaResourceRadioButton
			// 
			this.ioLibsVisaResourceRadioButton.Location = new System.Drawing.Point(14, 160);
			this.ioLibsVisaResourceRadioButton.Name = "ioLibsVisaResourceRadioButton";
			this.ioLibsVisaResourceRadioButton.Size = new System.Drawing.Size(296, 48);
			this.ioLibsVisaResourceRadioButton.TabIndex = 102;
			this.ioLibsVisaResourceRadioButton.Text = "Choose an ESG/PSG Signal Generator from the list of configured interfaces in IO L" +
				"ibraries:";
			this.ioLibsVisaResourceRadioButton.CheckedChanged += new System.EventHandler(this.ioLibsVisaResourceRadioButton_CheckedChanged);
			// 
			// visaInterfaceComboBox
			// 
			this.visaInterfaceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.visaInterfaceComboBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.visaInterfaceComboBox.Items.AddRange(new object[] {
																	   "LAN",
																	   "GPIB"});
			this.visaInterfaceComboBox.Location = new System.Drawing.Point(48, 40);
			this.visaInterfaceComboBox.Name = "visaInterfaceComboBox";
			this.visaInterfaceComboBox.Size = new System.Drawing.Size(64, 21);
			this.visaInterfaceComboBox.TabIndex = 101;
			this.visaInterfaceComboBox.SelectedIndexChanged += new System.EventHandler(this.visaInterfaceComboBox_SelectedIndexChanged);
			// 
			// visaInterfaceGroupBox
			// 
			this.visaInterfaceGroupBox.Controls.Add(this.gpibPanel);
			this.visaInterfaceGroupBox.Controls.Add(this.tcpipPanel);
			this.visaInterfaceGroupBox.Location = new System.Drawing.Point(32, 40);
			this.visaInterfaceGroupBox.Name = "visaInterfaceGroupBox";
			this.visaInterfaceGroupBox.Size = new System.Drawing.Size(272, 112);
			this.visaInterfaceGroupBox.TabIndex = 100;
			this.visaInterfaceGroupBox.TabStop = false;
			// 
			// gpibPanel
			// 
			this.gpibPanel.Controls.Add(this.secondaryAddressComboBox);
			this.gpibPanel.Controls.Add(this.primaryAddressComboBox);
			this.gpibPanel.Controls.Add(this.boardIndexComboBox);
			this.gpibPanel.Controls.Add(this.secondaryAddressLabel);
			this.gpibPanel.Controls.Add(this.primaryAddressLabel);
			this.gpibPanel.Controls.Add(this.boardIndexLabel);
			this.gpibPanel.Location = new System.Drawing.Point(16, 19);
			this.gpibPanel.Name = "gpibPanel";
			this.gpibPanel.Size = new System.Drawing.Size(232, 88);
			this.gpibPanel.TabIndex = 92;
			this.gpibPanel.Leave += new System.EventHandler(this.boardIndexComboBox_TextChanged);
			// 
			// secondaryAddressComboBox
			// 
			this.secondaryAddressComboBox.Items.AddRange(new object[] {
																		  "0",
																		  "1",
																		  "2",
																		  "3",
																		  "4",
																		  "5",
																		  "6",
																		  "7",
																		  "8",
																		  "9",
																		  "10",
																		  "11",
																		  "12",
																		  "13",
																		  "14",
																		  "15",
																		  "16",
																		  "17",
																		  "18",
																		  "19",
																		  "20",
																		  "21",
																		  "22",
																		  "23",
																		  "24",
																		  "25",
																		  "26",
																		  "27",
																		  "28",
																		  "29",
																		  "30",
																		  "31"});
			this.secondaryAddressComboBox.Location = new System.Drawing.Point(160, 60);
			this.secondaryAddressComboBox.Name = "secondaryAddressComboBox";
			this.secondaryAddressComboBox.Size = new System.Drawing.Size(48, 21);
			this.secondaryAddressComboBox.TabIndex = 6;
			// 
			// primaryAddressComboBox
			// 
			this.primaryAddressComboBox.Items.AddRange(new object[] {
																		"0",
																		"1",
																		"2",
																		"3",
																		"4",
																		"5",
																		"6",
																		"7",
																		"8",
																		"9",
																		"10",
																		"11",
																		"12",
																		"13",
																		"14",
																		"15",
																		"16",
																		"17",
																		"18",
																		"19",
																		"20",
																		"21",
																		"22",
																		"23",
																		"24",
																		"25",
																		"26",
																		"27",
																		"28",
																		"29",
																		"30",
																		"31"});
			this.primaryAddressComboBox.Location = new System.Drawing.Point(160, 35);
			this.primaryAddressComboBox.Name = "primaryAddressComboBox";
			this.primaryAddressComboBox.Size = new System.Drawing.Size(48, 21);
			this.primaryAddressComboBox.TabIndex = 5;
			// 
			// boardIndexComboBox
			// 
			this.boardIndexComboBox.Items.AddRange(new object[] {
																	"0",
																	"1",
																	"2",
																	"3",
																	"4",
																	"5",
																	"6",
																	"7",
																	"8"});
			this.boardIndexComboBox.Location = new System.Drawing.Point(160, 8);
			this.boardIndexComboBox.Name = "boardIndexComboBox";
			this.boardIndexComboBox.Size = new System.Drawing.Size(48, 21);
			this.boardIndexComboBox.TabIndex = 4;
			// 
			// secondaryAddressLabel
			// 
			this.secondaryAddressLabel.Location = new System.Drawing.Point(24, 62);
			this.secondaryAddressLabel.Name = "secondaryAddressLabel";
			this.secondaryAddressLabel.Size = new System.Drawing.Size(120, 24);
			this.secondaryAddressLabel.TabIndex = 3;
			this.secondaryAddressLabel.Text = "Secondary Address:";
			// 
			// primaryAddressLabel
			// 
			this.primaryAddressLabel.Location = new System.Drawing.Point(24, 37);
			this.primaryAddressLabel.Name = "primaryAddressLabel";
			this.primaryAddressLabel.Size = new System.Drawing.Size(104, 16);
			this.primaryAddressLabel.TabIndex = 2;
			this.primaryAddressLabel.Text = "Primary Address:";
			// 
			// boardIndexLabel
			// 
			this.boardIndexLabel.Location = new System.Drawing.Point(24, 12);
			this.boardIndexLabel.Name = "boardIndexLabel";
			this.boardIndexLabel.Size = new System.Drawing.Size(100, 16);
			this.boardIndexLabel.TabIndex = 1;
			this.boardIndexLabel.Text = "Board Index:";
			// 
			// tcpipPanel
			// 
			this.tcpipPanel.Controls.Add(this.portTextBox);
			this.tcpipPanel.Controls.Add(this.portCheckBox);
			this.tcpipPanel.Controls.Add(this.hostnameTextBox);
			this.tcpipPanel.Controls.Add(this.ipAddressLabel);
			this.tcpipPanel.Controls.Add(this.hostnameLabel);
			this.tcpipPanel.Location = new System.Drawing.Point(16, 16);
			this.tcpipPanel.Name = "tcpipPanel";
			this.tcpipPanel.Size = new System.Drawing.Size(248, 88);
			this.tcpipPanel.TabIndex = 93;
			this.tcpipPanel.VisibleChanged += new System.EventHandler(this.tcpipPanel_VisibleChanged);
			this.tcpipPanel.Leave += new System.EventHandler(this.hostnameTextBox_TextChanged);
			// 
			// portTextBox
			// 
			this.portTextBox.Location = new System.Drawing.Point(160, 56);
			this.portTextBox.Name = "portTextBox";
			this.portTextBox.Size = new System.Drawing.Size(72, 21);
			this.portTextBox.TabIndex = 6;
			this.portTextBox.Text = "";
			this.portTextBox.Visible = false;
			// 
			// portCheckBox
			// 
			this.portCheckBox.Location = new System.Drawing.Point(104, 54);
			this.portCheckBox.Name = "portCheckBox";
			this.portCheckBox.Size = new System.Drawing.Size(48, 24);
			this.portCheckBox.TabIndex = 5;
			this.portCheckBox.Text = "Port";
			this.portCheckBox.Visible = false;
			// 
			// hostnameTextBox
			// 
			this.hostnameTextBox.Location = new System.Drawing.Point(104, 32);
			this.hostnameTextBox.Name = "hostnameTextBox";
			this.hostnameTextBox.Size = new System.Drawing.Size(128, 21);
			this.hostnameTextBox.TabIndex = 0;
			this.hostnameTextBox.Text = "";
			// 
			// ipAddressLabel
			// 
			this.ipAddressLabel.Location = new System.Drawing.Point(22, 42);
			this.ipAddressLabel.Name = "ipAddressLabel";
			this.ipAddressLabel.Size = new System.Drawing.Size(100, 16);
			this.ipAddressLabel.TabIndex = 3;
			this.ipAddressLabel.Text = "IP Address:";
			// 
			// hostnameLabel
			// 
			this.hostnameLabel.Location = new System.Drawing.Point(22, 26);
			this.hostnameLabel.Name = "hostnameLabel";
			this.hostnameLabel.Size = new System.Drawing.Size(100, 16);
			this.hostnameLabel.TabIndex = 1;
			this.hostnameLabel.Text = "Hostname /";
			// 
			// newVisaResourceRadioButton
			// 
			this.newVisaResourceRadioButton.Checked = true;
			this.newVisaResourceRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.newVisaResourceRadioButton.Location = new System.Drawing.Point(14, 16);
			this.newVisaResourceRadioButton.Name = "newVisaResourceRadioButton";
			this.newVisaResourceRadioButton.Size = new System.Drawing.Size(296, 24);
			this.newVisaResourceRadioButton.TabIndex = 101;
			this.newVisaResourceRadioButton.TabStop = true;
			this.newVisaResourceRadioButton.Text = "Enter a new ESG/PSG Signal Generator:";
			this.newVisaResourceRadioButton.CheckedChanged += new System.EventHandler(this.newVisaResourceRadioButton_CheckedChanged);
			// 
			// testConnectionButton
			// 
			this.testConnectionButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.testConnectionButton.Location = new System.Drawing.Point(339, 78);
			this.testConnectionButton.Name = "testConnectionButton";
			this.testConnectionButton.Size = new System.Drawing.Size(85, 32);
			this.testConnectionButton.TabIndex = 106;
			this.testConnectionButton.Text = "Test I/O Connection";
			this.testConnectionButton.Click += new System.EventHandler(this.testConnectionButton_Click);
			// 
			// viewPropertiesButton
			// 
			this.viewPropertiesButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
			this.viewPropertiesButton.Location = new System.Drawing.Point(339, 46);
			this.viewPropertiesButton.Name = "viewPropertiesButton";
			this.viewPropertiesButton.Size = new System.Drawing.Size(85, 32);
			this.viewPropertiesButton.TabIndex = 105;
			this.viewPropertiesButton.Text = "View Properties";
			this.viewPropertiesButton.Click += new System.EventHandler(this.viewPropertiesButton_Click);
			// 
			// VisaResourceSelection
			// 
			this.Controls.Add(this.headerLabel);
			this.Controls.Add(this.visaResourceGroupBox);
			this.Controls.Add(this.testConnectionButton);
			this.Controls.Add(this.viewPropertiesButton);
			this.Name = "VisaResourceSelection";
			this.Size = new System.Drawing.Size(436, 296);
			this.Load += new System.EventHandler(this.VisaResourceSelection_Load);
			this.visaResourceGroupBox.ResumeLayout(false);
			this.visaInterfaceGroupBox.ResumeLayout(false);
			this.gpibPanel.ResumeLayout(false);
			this.tcpipPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}


		/// <summary>
		/// Returns "an" if the following word starts with a vowel, otherwise "a"
		/// </summary>
		private string WriteAOrAn(string followingWord)
		{
			string articleSelection = "a";
			// An empty word keeps "a"; only the lowercased first letter is tested, so "ESG" yields
			// "an" while "PSG" yields "a".
			if (followingWord.Length > 0)
			{
				switch (followingWord.ToLower()[0])
				{
					case 'a':
					case 'e':
					case 'i':
					case 'o':
					case 'u':
						articleSelection = articleSelection + "n";
						break;
				}
			}

			return articleSelection;
		}


		/// <summary>
		/// For VisaResourceSelection control
		/// </summary>
		private void VisaResourceSelection_Load(object sender, System.EventArgs e)
		{

			// The texts are built only on Load, so SetDisplayedResourceDescription must be called
			// before the control is first shown; later calls do not relabel it.
			headerLabel.Text = "Enter the " + m_displayedDescription + " connection information below:";
			newVisaResourceRadioButton.Text = "Enter a new " + m_displayedDescription + ":"; 
			ioLibsVisaResourceRadioButton.Text = "Choose " + WriteAOrAn(m_displayedDescription) + " " + m_displayedDescription + 
									   " from the list of configured interfaces in IO Libraries:";
		
			// Setting Checked raises CheckedChanged only when the value actually changes, so an
			// already checked button does not rebuild the resource here.
			newVisaResourceRadioButton.Checked = true;
		}


		/// <summary>
		/// Create the device resource based on the parameters that have been entered
		/// </summary>
		public void UpdateVisaDeviceResource()
		{
			string visaResourceString;
			if (newVisaResourceRadioButton.Checked)
			{
				visaResourceString = GetNewVisaResourceString();
			}
			else
			{
				visaResourceString = GetIOLibsVisaResourceString();
			}

			// A null or empty string leaves the cache null, which the test button reports as a
			// failure and the properties form receives as is.
			if ((visaResourceString == null) || (visaResourceString == ""))
			{
				m_currentVisaDeviceResource = null;
			}
			else
			{
				m_currentVisaDeviceResource = new VisaDeviceResource(visaResourceString);
			}
		} // UpdateVisaDeviceResource

		/// <summary>
		/// Returns the object containting information about the current Visa resource that
		/// has been selected
		/// </summary>
		/// <returns>Information about current Visa resource</returns>
		public VisaDeviceResource GetVisaDeviceResource()
		{
			return m_currentVisaDeviceResource;
		} // GetVisaDeviceResource



		/// <summary>
		/// Set the way that is is to be referred to in the labels and messageboxes
		/// </summary>
		public void SetDisplayedResourceDescription(string description)
		{
			m_displayedDescription = description;
		}


		/// <summary>
		/// Select the GPIB interface type in the interface combo box
		/// </summary>
		public void SelectGpibVisaInterfaceType()
		{
			int gpibIndex = visaInterfaceComboBox.FindString("GPIB");
			visaInterfaceComboBox.SelectedIndex = gpibIndex;
		}
			

		/// <summary>
		/// Select the LAN interface type in the interface combo box
		/// </summary>
		public void SelectTcpIpVisaInterfaceType()
		{
			int lanIndex = visaInterfaceComboBox.FindString("LAN");
			visaInterfaceComboBox.SelectedIndex = lanIndex;
		}



		/// <summary>
		/// A value of -1 leaves that combo unchanged; any other value is used as an item index, and
		/// because the items are "0", "1", … in order, index equals value (board 0–8, addresses
		/// 0–31). No handler watches these combos, so the cache is rebuilt only at the next event
		/// such as leaving the GPIB panel.
		/// </summary>
		public void SetDefaultGPIB(int boardIndex, int primaryAddress, int secondaryAddress)
		{
			if (boardIndex != -1)
			{
				boardIndexComboBox.SelectedIndex = boardIndex;
			}

			if (primaryAddress != -1)
			{
				primaryAddressComboBox.SelectedIndex = primaryAddress;
			}

			if (secondaryAddress != -1)
			{
				secondaryAddressComboBox.SelectedIndex = secondaryAddress;
			}
		}


		/// <summary>
		/// Sets the default port number
		/// </summary>
		public void SetDefaultPort(int port)
		{
			// The designer hides both port controls and nothing shown makes them visible, so this
			// call is how a port reaches the LAN string built in GetNewVisaResourceString.
			portCheckBox.Checked = true;
			portTextBox.Text = port.ToString();
		}


		/// <summary>
		/// Return an integer clipped between min and max
		/// If something goes wrong then the result is set to 0 
		/// </summary>
		private int ConvertAndClip(string intAsText, int min, int max)
		{
			// Text that Convert.ToInt32 cannot parse becomes 0 before clipping, so with min <= max
			// the result always lies in [min, max]: "40" with 0..31 gives 31, "-3" gives 0, "abc"
			// gives 0.
			int boardIndex = 0;

			try 
			{
				boardIndex = Convert.ToInt32(intAsText);
			}
			catch
			{
				boardIndex = 0;
			}

			if (boardIndex < min)
			{
				boardIndex = min;
			}

			if (boardIndex > max)
			{
				boardIndex = max;
			}

			return boardIndex;
		} // ConvertAndClip



		/// <summary>
		/// Builds the VISA resource string from the LAN or GPIB settings entered
		/// </summary>
		string GetNewVisaResourceString()
		{
			string visaResourceString = "";

			bool isTcpipSelected = tcpipPanel.Visible;

			if (isTcpipSelected)
			{
				if (portCheckBox.Checked)
				{
					// Out-of-range ports are clamped rather than rejected, e.g. "70000" becomes
					// 65535.
					int port = ConvertAndClip(portTextBox.Text, 0, 65535);

					visaResourceString = VisaServices.CreateLanVisaResourceString(hostnameTextBox.Text, port);
				}
				else
				{
					visaResourceString = VisaServices.CreateLanVisaResourceString(hostnameTextBox.Text);
				}

			}
			else
			{
				// The address combos accept free text, so each value is clipped to the range
				// offered by its item list.
				int board     = ConvertAndClip(boardIndexComboBox.Text,       0, 8);
				int primary   = ConvertAndClip(primaryAddressComboBox.Text,   0, 31);
				int secondary = ConvertAndClip(secondaryAddressComboBox.Text, 0, 31);

				// re-jig the combo box contents if there were errors
				if (boardIndexComboBox.Text != "")
				{
					boardIndexComboBox.Text = board.ToString();
				}

				if (primaryAddressComboBox.Text != "")
				{
					primaryAddressComboBox.Text = primary.ToString();
				}

				if (secondaryAddressComboBox.Text != "")
				{
					secondaryAddressComboBox.Text = secondary.ToString();
				}
				


				visaResourceString = VisaServices.CreateGpibVisaResourceString(board, primary, secondary);
			}

			return visaResourceString;
		} // GetNewVisaResourceString



		/// <summary>
		/// Triggered when the user moves focus from the Hostname / IP Address control
		/// </summary>
		private void hostnameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			// Wired to tcpipPanel.Leave, not to the text box, so hostname edits reach the cache
			// only when focus leaves the TCP/IP panel.
			UpdateVisaDeviceResource();
		} // hostnameTextBox_TextChanged

		/// <summary>
		/// Visa Type Combobox has been changed
		/// </summary>
		private void visaInterfaceComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Any text other than "LAN", including no selection, shows the GPIB panel.
			bool showTcpipPanel = (visaInterfaceComboBox.Text == "LAN");
			tcpipPanel.Visible = showTcpipPanel;
			gpibPanel.Visible  = !showTcpipPanel;

			UpdateVisaDeviceResource();
		}

		/// <summary>
		/// Triggered when the user moves focus from the GPIB controls
		/// </summary>
		private void boardIndexComboBox_TextChanged(object sender, System.EventArgs e)
		{
			// Wired to gpibPanel.Leave, so GPIB edits are picked up when focus leaves the panel.
			UpdateVisaDeviceResource();
		} // boardIndexComboBox_TextChanged

		/// <summary>
		/// View button has been pressed
		/// </summary>
		private void viewPropertiesButton_Click(object sender, System.EventArgs e)
		{
			// The cached resource is passed as is and may be null.
			VisaPropertiesForm form = new VisaPropertiesForm(m_displayedDescription, GetVisaDeviceResource()); 
			form.ShowDialog();
		}

		/// <summary>
		/// Triggered when the visibility of the TCP/IP panel changes
		/// Places cursor in Hostname text box
		/// </summary>
		private void tcpipPanel_VisibleChanged(object sender, System.EventArgs e)
		{
			// Runs on every visibility change of the panel, including when it is hidden because
			// GPIB was chosen.
			hostnameTextBox.Select();
		}

		/// <summary>
		/// Triggerd on user press of New VISA Resource radiobutton
		/// </summary>
		private void newVisaResourceRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires on both the newly checked and the unchecked radio button, so
			// each handler acts only when its own button becomes checked.
			if (newVisaResourceRadioButton.Checked)
			{
				visaInterfaceComboBox.Enabled = true;
				tcpipPanel.Enabled = true;
				gpibPanel.Enabled = true;

				ioLibsInterfacesComboBox.Enabled = false;

				// Rebuilding here switches the cache back to the manual entry fields at once.
				UpdateVisaDeviceResource();

				// If we're using TCP/IP the hostname text box gets the focus
				if (tcpipPanel.Visible)
				{
					hostnameTextBox.Select();
				}
			}
		}

		/// <summary>
		/// Triggered when IO Libraries Radio Button is pressed
		/// </summary>
		private void ioLibsVisaResourceRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if (ioLibsVisaResourceRadioButton.Checked)
			{
				visaInterfaceComboBox.Enabled = false;
				tcpipPanel.Enabled = false;
				gpibPanel.Enabled = false;

				ioLibsInterfacesComboBox.Enabled = true;

				// If the combo box is empty then try to discover them
				if (ioLibsInterfacesComboBox.Items.Count == 0)
				{
					// Discovery runs only while the list is empty: once anything is found, later
					// selections reuse the same list, while an empty result makes discovery run
					// again next time. GPIB entries are listed before LAN entries.
					ArrayList gpibList = VisaDeviceExplorer.DiscoverGPIBResources();
					foreach (VisaDeviceResource resource in gpibList)
					{
						ioLibsInterfacesComboBox.Items.Add(resource.Address.VisaResourceName);
					}

					ArrayList lanList = VisaDeviceExplorer.DiscoverLANResources();
					foreach (VisaDeviceResource resource in lanList)
					{
						ioLibsInterfacesComboBox.Items.Add(resource.Address.VisaResourceName);
					}
				}

				// Selecting the first item raises ioLibsInterfacesComboBox_SelectedIndexChanged,
				// which rebuilds the cache; the call after this covers the cases where the
				// selection does not change or the list is empty, leaving the cache null.
				if ((ioLibsInterfacesComboBox.Items.Count > 0) && (ioLibsInterfacesComboBox.SelectedIndex == -1))
				{
					ioLibsInterfacesComboBox.SelectedIndex = 0;
				}
				UpdateVisaDeviceResource();
			}
		}

		/// <summary>
		/// Triggered when an item is selected in the IO Libraries combo box
		/// </summary>
		private void ioLibsInterfacesComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateVisaDeviceResource();
		}

		/// <summary>
		/// Gets the specified VISA resource from the IO Libraries combox box
		/// </summary>
		/// <returns>Visa resource selected by the user from the IO Libraries combo box</returns>
		string GetIOLibsVisaResourceString()
		{
			// The item text is the VisaResourceName added during discovery and is passed straight
			// to the VisaDeviceResource constructor.
			return ioLibsInterfacesComboBox.Text;
		}

		/// <summary>
		/// User has hit the Test I/O Connection button
		/// </summary>
		private void testConnectionButton_Click(object sender, System.EventArgs e)
		{
			bool testConnectionSuccess = false;

			string msgToAppend = "";

			// The wait cursor covers the blocking TestConnection call.
			this.Cursor = Cursors.WaitCursor;


			// Use the current resource information
			VisaDeviceResource resource = GetVisaDeviceResource();
			// With no cached resource the test counts as failed and the message names no resource.
			if (resource != null)
			{
				testConnectionSuccess = resource.TestConnection();
				msgToAppend = " for " + resource.Address.VisaResourceName;
			}

			this.Cursor = Cursors.Default;

			if (testConnectionSuccess)
			{
				MessageBox.Show("Test Connection Passed" + msgToAppend, "Test Connection Result", MessageBoxButtons.OK);
			}
			else
			{
				MessageBox.Show("Test Connection Failed" + msgToAppend, "Test Connection Result", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		} // testConnectionButton_Click


	} // VisaResourceSelection
} // namespace Agilent.BasebandStudio.HwSystem
