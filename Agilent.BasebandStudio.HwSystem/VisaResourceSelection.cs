/*
 * Lets the user identify an instrument's VISA address, either by typing new LAN, USB or GPIB
 * connection details or by picking an address that IO Libraries discovers, and keeps a
 * VisaDeviceResource built from the current choice. Most input events (radio buttons, the
 * interface combo, the discovered-address combo, leaving either entry panel) call
 * UpdateVisaDeviceResource, which rebuilds the cached resource from whichever radio button is
 * checked. Callers read the result through GetVisaDeviceResource, and the test and properties
 * buttons act on that same cached object. SetDisplayedResourceDescription must run before the
 * control loads for its wording to appear in the labels.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
	public class VisaResourceSelection : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.GroupBox visaResourceGroupBox;
        protected System.Windows.Forms.RadioButton ioLibsVisaResourceRadioButton;
        protected System.Windows.Forms.Panel tcpipPanel;
        private System.Windows.Forms.Label ipAddressLabel;
        private System.Windows.Forms.Label hostnameLabel;
        protected System.Windows.Forms.Panel gpibPanel;
        protected System.Windows.Forms.RadioButton newVisaResourceRadioButton;
        private System.Windows.Forms.Button testConnectionButton;
        private System.Windows.Forms.Button viewPropertiesButton;
        protected System.Windows.Forms.ComboBox ioLibsInterfacesComboBox;
        protected System.Windows.Forms.ComboBox visaInterfaceComboBox;
        protected System.Windows.Forms.GroupBox visaInterfaceGroupBox;
        protected System.Windows.Forms.TextBox portTextBox;
        protected System.Windows.Forms.CheckBox portCheckBox;
        protected System.Windows.Forms.TextBox hostnameTextBox;
        protected System.Windows.Forms.ComboBox secondaryAddressComboBox;
        protected System.Windows.Forms.ComboBox primaryAddressComboBox;
        protected System.Windows.Forms.ComboBox boardIndexComboBox;
        private System.Windows.Forms.Label secondaryAddressLabel;
        private System.Windows.Forms.Label primaryAddressLabel;
        private System.Windows.Forms.Label boardIndexLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Cached result of the last UpdateVisaDeviceResource call; stays null until a non-empty
        /// address string is produced.
        /// </summary>
        private VisaDeviceResource m_currentVisaDeviceResource = null;

        /// <summary>
        /// Noun phrase for the instrument, spliced into the header and radio-button texts in the
        /// Load handler and passed to the properties dialog.
        /// </summary>
        protected string m_displayedDescription = "";

		public VisaResourceSelection()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Selecting the first item ("LAN") raises SelectedIndexChanged, so the TCP/IP panel is
			// shown, the GPIB panel hidden and a first resource built before any caller sees the
			// control.
			visaInterfaceComboBox.SelectedIndex = 0;

            // Backslashes typed into the hostname are stripped when the box validates;
            // UpdateVisaDeviceResource strips them again from the final string.
            hostnameTextBox.Validating += delegate(object sender, CancelEventArgs e)
            {
                if (hostnameTextBox.Text == null)
                    hostnameTextBox.Text = string.Empty;
                //remove back slashes from the hostname
                string filteredHostname = hostnameTextBox.Text.Replace("\\", "");
                // Text is reassigned only when something was removed, so an unchanged hostname
                // raises no extra TextChanged event.
                if (filteredHostname != hostnameTextBox.Text)
                    hostnameTextBox.Text = filteredHostname;
            };
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; child controls are released by the
			// base class.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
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
            this.headerLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.visaResourceGroupBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.ioLibsInterfacesComboBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.ioLibsVisaResourceRadioButton.Text = "Choose an ESG/PSG Signal Generator from the list of configured interfaces in IO Lib" +
                "raries:";
            this.ioLibsVisaResourceRadioButton.CheckedChanged += new System.EventHandler(this.ioLibsVisaResourceRadioButton_CheckedChanged);
            // 
            // visaInterfaceComboBox
            // 
            this.visaInterfaceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.visaInterfaceComboBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.visaInterfaceComboBox.Items.AddRange(new object[] {
            "LAN",
            "GPIB"});
            this.visaInterfaceComboBox.Location = new System.Drawing.Point(48, 49);
            this.visaInterfaceComboBox.Name = "visaInterfaceComboBox";
            this.visaInterfaceComboBox.Size = new System.Drawing.Size(64, 21);
            this.visaInterfaceComboBox.TabIndex = 101;
            this.visaInterfaceComboBox.SelectedIndexChanged += new System.EventHandler(this.visaInterfaceComboBox_SelectedIndexChanged);
            // 
            // visaInterfaceGroupBox
            // 
            this.visaInterfaceGroupBox.Controls.Add(this.gpibPanel);
            this.visaInterfaceGroupBox.Controls.Add(this.tcpipPanel);
            this.visaInterfaceGroupBox.Location = new System.Drawing.Point(32, 49);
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
            this.newVisaResourceRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newVisaResourceRadioButton.Location = new System.Drawing.Point(14, 16);
            this.newVisaResourceRadioButton.Name = "newVisaResourceRadioButton";
            this.newVisaResourceRadioButton.Size = new System.Drawing.Size(296, 30);
            this.newVisaResourceRadioButton.TabIndex = 101;
            this.newVisaResourceRadioButton.TabStop = true;
            this.newVisaResourceRadioButton.Text = "Enter a new ESG/PSG Signal Generator:";
            this.newVisaResourceRadioButton.CheckedChanged += new System.EventHandler(this.newVisaResourceRadioButton_CheckedChanged);
            // 
            // testConnectionButton
            // 
            this.testConnectionButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.testConnectionButton.Location = new System.Drawing.Point(339, 78);
            this.testConnectionButton.Name = "testConnectionButton";
            this.testConnectionButton.Size = new System.Drawing.Size(85, 32);
            this.testConnectionButton.TabIndex = 106;
            this.testConnectionButton.Text = "Test I/O Connection";
            this.testConnectionButton.Click += new System.EventHandler(this.testConnectionButton_Click);
            // 
            // viewPropertiesButton
            // 
            this.viewPropertiesButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
            this.tcpipPanel.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        /// <summary>
        /// Removes the "GPIB" entry so only LAN remains; calling it when the entry is already gone
        /// does nothing.
        /// </summary>
        public void RemoveGPIBSelcetion()
        {
            if (visaInterfaceComboBox.Items.Contains("GPIB"))
                visaInterfaceComboBox.Items.Remove("GPIB");
        }

        /// <summary>
        /// Picks the indefinite article by the first letter only, case-insensitively: "Oscillator"
        /// gives "an", "Signal" gives "a", and an empty string gives "a".
        /// </summary>
        private string WriteAOrAn(string followingWord)
        {
            string article = "a";
            if (followingWord.Length > 0)
            {
                char firstLetter = followingWord.ToLower()[0];
                if (firstLetter == 'a' || firstLetter == 'e' || firstLetter == 'i' || firstLetter == 'o' || firstLetter == 'u')
                {
                    article += "n";
                }
            }
            return article;
        }

        private void VisaResourceSelection_Load(object sender, System.EventArgs e)
        {
            // These texts use m_displayedDescription as it stands at load time; a later
            // SetDisplayedResourceDescription call does not rewrite them.
            headerLabel.Text = "Enter the " + m_displayedDescription + " connection information below:";
            newVisaResourceRadioButton.Text = "Enter a new " + m_displayedDescription + ":";
            ioLibsVisaResourceRadioButton.Text = "Choose " + WriteAOrAn(m_displayedDescription) + " " + m_displayedDescription + " from the list of configured interfaces in IO Libraries:";
            // The designer already checks this button, so setting it again normally raises no
            // CheckedChanged event.
            newVisaResourceRadioButton.Checked = true;
        }

		#region Public Interface

		/// <summary>
		/// Chooses the typed address or the selected discovered address by the radio button, then
		/// caches a new VisaDeviceResource, or null when the string is null or empty.
		/// </summary>
		public void UpdateVisaDeviceResource()
		{
            string visaResource = newVisaResourceRadioButton.Checked ? GetNewVisaResourceString() : GetIOLibsVisaResourceString();

            m_currentVisaDeviceResource =
                (visaResource == null || visaResource == "")
                    ? null
                    : new VisaDeviceResource(visaResource.Replace("\\", ""));
		}
		
		/// <summary>
		/// Returns the cached object without rebuilding it, so it reflects the last event that
		/// called UpdateVisaDeviceResource.
		/// </summary>
		public VisaDeviceResource GetVisaDeviceResource()
		{
			return m_currentVisaDeviceResource;
		}


        /// <summary>
        /// Only stores the text; the Load handler is what applies it to the labels.
        /// </summary>
        public void SetDisplayedResourceDescription(string description)
        {
            m_displayedDescription = description;
        }
        
        [Obsolete("SelectGpibVisaInterfaceType() method is now Obsolete. It should not be used")]
        public void SelectGpibVisaInterfaceType()
        {
            // FindString returns -1 when "GPIB" has been removed, and setting SelectedIndex to -1
            // clears the selection.
            int interfaceIndex = visaInterfaceComboBox.FindString("GPIB");
            visaInterfaceComboBox.SelectedIndex = interfaceIndex;
        }

        [Obsolete("SelectTcpIpVisaInterfaceType() method is now Obsolete. It should not be used")]
        public void SelectTcpIpVisaInterfaceType()
        {
            int interfaceIndex = visaInterfaceComboBox.FindString("LAN");
            visaInterfaceComboBox.SelectedIndex = interfaceIndex;
        }


        /// <summary>
        /// Sets the default address for a given gpib device
        /// 
        /// If boardIndex, primaryAddress or secondaryAddress are -1, then ignore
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
        /// Sets the default port for a given TCPIP device
        /// </summary>
        public void SetDefaultPort(int port)
        {
            // Checking the box makes GetNewVisaResourceString pass the port to the LAN resource
            // string.
            this.portCheckBox.Checked = true;
            this.portTextBox.Text = port.ToString();
        }

		#endregion

        /// <summary>
        /// Parses text to an int and clamps it to [min, max]; unparsable text becomes 0 before
        /// clamping, so "abc" with min 0 gives 0 and "40" with max 31 gives 31.
        /// </summary>
        protected int ConvertAndClip(string intAsText, int min, int max)
        {
            int value = 0;

            try
            {
                value = Convert.ToInt32(intAsText);
            }
            catch
            {
                value = 0;
            }

            if (value < min)
                value = min;
            if (value > max)
                value = max;

            return value;
        }

        /// <summary>
        /// Reads and writes the hostname box directly; setting it does not rebuild the cached
        /// resource by itself.
        /// </summary>
        internal string DefaultHostname
        {
            get
            {
                return this.hostnameTextBox.Text;
            }
            set
            {
                this.hostnameTextBox.Text = value;
            }
        }

        /// <summary>
        /// Builds the address from the typed fields, using LAN rules when the TCP/IP panel is
        /// visible and GPIB rules otherwise.
        /// </summary>
        protected virtual string GetNewVisaResourceString()
        {
            string visaResource = "";

            // Control.Visible reports false whenever an ancestor is hidden, so while this control
            // is not on screen the GPIB branch is taken.
            bool isInstTcpIp = tcpipPanel.Visible;
            // A hostname beginning with "USB" in any case, e.g. "usb0::...", is handed to the USB
            // builder instead of the LAN builder.
            if (isInstTcpIp && hostnameTextBox.Text.ToUpper().StartsWith("USB"))
            {
                visaResource = VisaServices.CreateUsbVisaResourceString(hostnameTextBox.Text);
                return visaResource;
            }
            
            if (isInstTcpIp)
            {
                if (portCheckBox.Checked)
                {
                    // The port is clamped to 0..65535, so "70000" becomes 65535 and non-numeric
                    // text becomes 0.
                    int port = ConvertAndClip(this.portTextBox.Text, 0, 65535);
                    visaResource = VisaServices.CreateLanVisaResourceString(this.hostnameTextBox.Text, port);
                }
                else
                {
                    visaResource = VisaServices.CreateLanVisaResourceString(this.hostnameTextBox.Text);
                }
            }
            else
            {
                int boardIndex = ConvertAndClip(boardIndexComboBox.Text, 0, 8);
                int primaryAddress = ConvertAndClip(primaryAddressComboBox.Text, 0, 31);
                int secondaryAddress = ConvertAndClip(secondaryAddressComboBox.Text, 0, 31);

                // Clamped values are written back so the boxes show what was actually used, e.g. a
                // typed "45" primary address becomes "31"; empty boxes stay empty even though 0 is
                // used.
                if (boardIndexComboBox.Text != "") boardIndexComboBox.Text = boardIndex.ToString();
                if (primaryAddressComboBox.Text != "") primaryAddressComboBox.Text = primaryAddress.ToString();
                if (secondaryAddressComboBox.Text != "") secondaryAddressComboBox.Text = secondaryAddress.ToString();

                visaResource = VisaServices.CreateGpibVisaResourceString(boardIndex, primaryAddress, secondaryAddress);
            }

            return visaResource;
        }

        #region Private Event Handlers

        /// <summary>
        /// Wired to the TCP/IP panel's Leave event, so the resource is rebuilt when focus leaves
        /// the hostname or port fields.
        /// </summary>
        private void hostnameTextBox_TextChanged(object sender, System.EventArgs e)
        {
            UpdateVisaDeviceResource();
        }

        protected virtual void visaInterfaceComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Any text other than "LAN" counts as GPIB and shows the GPIB panel.
            bool visaInterfaceRemote = (visaInterfaceComboBox.Text == "LAN");
            tcpipPanel.Visible = visaInterfaceRemote;
            gpibPanel.Visible = !visaInterfaceRemote;

            UpdateVisaDeviceResource();
        }

        /// <summary>
        /// Wired to the GPIB panel's Leave event, so edits to board index or addresses take effect
        /// when focus leaves that panel.
        /// </summary>
        private void boardIndexComboBox_TextChanged(object sender, System.EventArgs e)
        {
            UpdateVisaDeviceResource();
        }

        protected virtual void viewPropertiesButton_Click(object sender, System.EventArgs e)
        {
            // The dialog receives the cached resource as it stands, which may be null.
            VisaPropertiesForm visaPropertiesForm = new VisaPropertiesForm(m_displayedDescription, GetVisaDeviceResource());
            visaPropertiesForm.ShowDialog();
        }

        private void tcpipPanel_VisibleChanged(object sender, System.EventArgs e)
        {
            // Moves focus to the hostname box whenever the TCP/IP panel is shown or hidden.
            hostnameTextBox.Select();
        }
        
        /// <summary>
        /// Only the newly checked button does work; the unchecking event from the other button is
        /// ignored.
        /// </summary>
        public virtual void newVisaResourceRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (newVisaResourceRadioButton.Checked)
            {
                visaInterfaceComboBox.Enabled = true;
                tcpipPanel.Enabled = true;
                gpibPanel.Enabled = true;
                ioLibsInterfacesComboBox.Enabled = false;

                UpdateVisaDeviceResource();

                if (tcpipPanel.Visible)
                {
                    hostnameTextBox.Select();
                }
            }
        }

        /// <summary>
        /// Disables manual entry and enables the discovered-address list.
        /// </summary>
        public virtual void ioLibsVisaResourceRadioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (ioLibsVisaResourceRadioButton.Checked)
            {
                visaInterfaceComboBox.Enabled = false;
                tcpipPanel.Enabled = false;
                gpibPanel.Enabled = false;
                ioLibsInterfacesComboBox.Enabled = true;
                
                try
                {
                    // Discovery runs only while the list is empty, so the first switch to this
                    // option fills it in the order LAN, LAN socket, GPIB, USB and later switches
                    // reuse it.
                    if (ioLibsInterfacesComboBox.Items.Count == 0)
                    {
                        foreach (VisaDeviceResource resource in VisaDeviceExplorer.DiscoverLANResources())
                            ioLibsInterfacesComboBox.Items.Add(resource.Address.VisaResourceName);
                        foreach (VisaDeviceResource resource in VisaDeviceExplorer.DiscoverLANSocketResources())
                            ioLibsInterfacesComboBox.Items.Add(resource.Address.VisaResourceName);
                        foreach (VisaDeviceResource resource in VisaDeviceExplorer.DiscoverGPIBResources())
                            ioLibsInterfacesComboBox.Items.Add(resource.Address.VisaResourceName);
                        foreach (VisaDeviceResource resource in VisaDeviceExplorer.DiscoverUSBResources())
                            ioLibsInterfacesComboBox.Items.Add(resource.Address.VisaResourceName);
                    }

                    // Selects the first address only when nothing is selected yet, keeping an
                    // earlier choice.
                    if (ioLibsInterfacesComboBox.Items.Count > 0 && ioLibsInterfacesComboBox.SelectedIndex == -1)
                    {
                        ioLibsInterfacesComboBox.SelectedIndex = 0;
                    }

                    UpdateVisaDeviceResource();
                }
                catch (Exception ex)
                {
                    // Only an exception whose message mentions the VISA library shows the install
                    // prompt; any other exception leaves the list as far as it was filled and
                    // skips the rebuild.
                    if (ex.Message.IndexOf("visa32.dll") != -1)
                    {
                        //the installation of the IO libraries Suite is messed up! Ask user to
                        //fix installation.
                        DialogResult result = MessageBox.Show(
                                    "This action requires Keysight IO Libraries Suite, please install it and try again." +
                                    "\r\n\r\n" +
                                    "The IO Libraries file located on provided Signal Studio CD ROM or you can obtain the IO Libraries by click OK button." +
                                    "", "IO Library is required",
                                    MessageBoxButtons.OKCancel, MessageBoxIcon.Hand);

                        if (result == DialogResult.OK)
                            System.Diagnostics.Process.Start("http://www.vendor.example/find/iolib");
                    }
                }
            }
        }

        /// <summary>
        /// Picking another discovered address rebuilds the resource from the combo's text.
        /// </summary>
        private void ioLibsInterfacesComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateVisaDeviceResource();
        }

        /// <summary>
        /// The combo's displayed text is the resource string used verbatim, apart from backslash
        /// stripping.
        /// </summary>
        protected string GetIOLibsVisaResourceString()
        {
            return ioLibsInterfacesComboBox.Text;
        }

        /// <summary>
        /// Tests the cached resource, not the current fields; with no resource the result is
        /// "Failed" and no address is appended.
        /// </summary>
        protected virtual void testConnectionButton_Click(object sender, System.EventArgs e)
        {
            bool success = false;
            string testConnectedTipAppend = "";

            // The wait cursor covers only the blocking TestConnection call and is restored before
            // any message box appears.
            Cursor = Cursors.WaitCursor;
            VisaDeviceResource resource = GetVisaDeviceResource();
            if (resource != null)
            {
                success = resource.TestConnection();
                testConnectedTipAppend = " for " + resource.Address.VisaResourceName;
            }
            Cursor = Cursors.Default;

            if (success)
            {
                MessageBox.Show("Test Connection Passed" + testConnectedTipAppend, "Test Connection Result",
                        MessageBoxButtons.OK);
            }
            else
            {
                MessageBox.Show("Test Connection Failed" + testConnectedTipAppend, "Test Connection Result",
				MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #endregion
    }
}
