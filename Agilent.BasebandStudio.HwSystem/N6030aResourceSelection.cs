/*
 * Keeps an instrument VISA resource built from either an interface choice plus three numbered
 * spinners, or a list of discovered GPIB and LAN addresses, depending on which radio button is
 * checked. Every input handler calls UpdateDeviceResource, which rebuilds the cached
 * N6030aResource or sets it null when the address is empty. GetDeviceResource only returns that
 * cache, and the View Properties and Test Connection buttons act on it.
 * SetDisplayedResourceDescription must run before the control loads, because the Load handler
 * copies the description into the header and radio texts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.Visa;


namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// User control providing options for specifying the VISA resource of an
	/// N6030A arbitrary waveform generator.
	/// </summary>
	public class N6030aResourceSelection : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Instructs the user to enter an N6030A AWG.
		/// </summary>
		private System.Windows.Forms.Label headerLabel;

		private System.Windows.Forms.Button testConnectionButton;
		private System.Windows.Forms.Button viewPropertiesButton;
		private System.Windows.Forms.ComboBox ioLibsInterfacesComboBox;
		private System.Windows.Forms.GroupBox visaInterfaceGroupBox;
		private System.Windows.Forms.GroupBox resourceGroupBox;
		private System.Windows.Forms.RadioButton ioLibsResourceRadioButton;
		private System.Windows.Forms.ComboBox interfaceComboBox;
		private System.Windows.Forms.RadioButton newResourceRadioButton;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// numericUpDown1, numericUpDown2 and numericUpDown3 give the first, second and third
		/// numbers of the address, in that order. The designer limits each to 0..99.
		/// </summary>
		private System.Windows.Forms.NumericUpDown numericUpDown1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericUpDown2;
		private System.Windows.Forms.NumericUpDown numericUpDown3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// This is rebuilt on every address input change. It is null while the selected address
		/// string is empty.
		/// </summary>
		N6030aResource m_currentDeviceResource = null;

		/// <summary>
		/// Creates a new instance of this control.
		/// </summary>
		public N6030aResourceSelection()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// On a DropDownList combo, setting Text selects the matching "PXI" item. That raises
			// SelectedIndexChanged, which builds the initial resource. Without it the resource
			// stays null until the user edits a field.
			interfaceComboBox.Text = "PXI";
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container is disposed only on the disposing path; a finalizer call
			// goes straight to the base class.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.testConnectionButton = new System.Windows.Forms.Button();
			this.viewPropertiesButton = new System.Windows.Forms.Button();
			this.ioLibsInterfacesComboBox = new System.Windows.Forms.ComboBox();
			this.resourceGroupBox = new System.Windows.Forms.GroupBox();
			this.ioLibsResourceRadioButton = new System.Windows.Forms.RadioButton();
			this.visaInterfaceGroupBox = new System.Windows.Forms.GroupBox();
			this.label4 = new System.Windows.Forms.Label();
			this.numericUpDown3 = new System.Windows.Forms.NumericUpDown();
			this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.numericUpDown2 = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.interfaceComboBox = new System.Windows.Forms.ComboBox();
			this.newResourceRadioButton = new System.Windows.Forms.RadioButton();
			this.resourceGroupBox.SuspendLayout();
			this.visaInterfaceGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).BeginInit();
			this.SuspendLayout();
			// 
			// headerLabel
			// 
			this.headerLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.headerLabel.Location = new System.Drawing.Point(8, 8);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(312, 32);
			this.headerLabel.TabIndex = 108;
			this.headerLabel.Text = "Enter the N6030A Arbitrary Waveform Generator connection information below:";
			// 
			// testConnectionButton
			// 
			this.testConnectionButton.Font = new System.Drawing.Font("Verdana", 8F);
			this.testConnectionButton.Location = new System.Drawing.Point(339, 78);
			this.testConnectionButton.Name = "testConnectionButton";
			this.testConnectionButton.Size = new System.Drawing.Size(85, 32);
			this.testConnectionButton.TabIndex = 106;
			this.testConnectionButton.Text = "Test I/O Connection";
			this.testConnectionButton.Click += new System.EventHandler(this.testConnectionButton_Click);
			// 
			// viewPropertiesButton
			// 
			this.viewPropertiesButton.Font = new System.Drawing.Font("Verdana", 8F);
			this.viewPropertiesButton.Location = new System.Drawing.Point(339, 46);
			this.viewPropertiesButton.Name = "viewPropertiesButton";
			this.viewPropertiesButton.Size = new System.Drawing.Size(85, 32);
			this.viewPropertiesButton.TabIndex = 105;
			this.viewPropertiesButton.Text = "View Properties";
			this.viewPropertiesButton.Click += new System.EventHandler(this.viewPropertiesButton_Click);
			// 
			// ioLibsInterfacesComboBox
			// 
			this.ioLibsInterfacesComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ioLibsInterfacesComboBox.Enabled = false;
			this.ioLibsInterfacesComboBox.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ioLibsInterfacesComboBox.Location = new System.Drawing.Point(32, 208);
			this.ioLibsInterfacesComboBox.Name = "ioLibsInterfacesComboBox";
			this.ioLibsInterfacesComboBox.Size = new System.Drawing.Size(272, 21);
			this.ioLibsInterfacesComboBox.TabIndex = 103;
			this.ioLibsInterfacesComboBox.SelectedIndexChanged += new System.EventHandler(this.ioLibsInterfacesComboBox_SelectedIndexChanged);
			// 
			// resourceGroupBox
			// 
			this.resourceGroupBox.Controls.Add(this.ioLibsInterfacesComboBox);
			this.resourceGroupBox.Controls.Add(this.ioLibsResourceRadioButton);
			this.resourceGroupBox.Controls.Add(this.visaInterfaceGroupBox);
			this.resourceGroupBox.Controls.Add(this.newResourceRadioButton);
			this.resourceGroupBox.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.resourceGroupBox.Location = new System.Drawing.Point(8, 40);
			this.resourceGroupBox.Name = "resourceGroupBox";
			this.resourceGroupBox.Size = new System.Drawing.Size(318, 248);
			this.resourceGroupBox.TabIndex = 104;
			this.resourceGroupBox.TabStop = false;
			// 
			// ioLibsResourceRadioButton
			// 
			this.ioLibsResourceRadioButton.Enabled = false;
			this.ioLibsResourceRadioButton.Location = new System.Drawing.Point(14, 152);
			this.ioLibsResourceRadioButton.Name = "ioLibsResourceRadioButton";
			this.ioLibsResourceRadioButton.Size = new System.Drawing.Size(274, 40);
			this.ioLibsResourceRadioButton.TabIndex = 102;
			this.ioLibsResourceRadioButton.Text = "Choose an N6030A Arbitrary Waveform Generator from the list of configured interface" +
				"s in IO Libraries:";
			this.ioLibsResourceRadioButton.CheckedChanged += new System.EventHandler(this.ioLibsResourceRadioButton_CheckedChanged);
			// 
			// visaInterfaceGroupBox
			// 
			this.visaInterfaceGroupBox.Controls.Add(this.label4);
			this.visaInterfaceGroupBox.Controls.Add(this.numericUpDown3);
			this.visaInterfaceGroupBox.Controls.Add(this.numericUpDown1);
			this.visaInterfaceGroupBox.Controls.Add(this.label3);
			this.visaInterfaceGroupBox.Controls.Add(this.numericUpDown2);
			this.visaInterfaceGroupBox.Controls.Add(this.label2);
			this.visaInterfaceGroupBox.Controls.Add(this.label1);
			this.visaInterfaceGroupBox.Controls.Add(this.interfaceComboBox);
			this.visaInterfaceGroupBox.Location = new System.Drawing.Point(32, 56);
			this.visaInterfaceGroupBox.Name = "visaInterfaceGroupBox";
			this.visaInterfaceGroupBox.Size = new System.Drawing.Size(272, 80);
			this.visaInterfaceGroupBox.TabIndex = 100;
			this.visaInterfaceGroupBox.TabStop = false;
			// 
			// label4
			// 
			this.label4.Font = new System.Drawing.Font("Verdana", 10F);
			this.label4.Location = new System.Drawing.Point(214, 34);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(49, 16);
			this.label4.TabIndex = 109;
			this.label4.Text = "INSTR";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// numericUpDown3
			// 
			this.numericUpDown3.Location = new System.Drawing.Point(163, 32);
			this.numericUpDown3.Maximum = new System.Decimal(new int[] {
																		   99,
																		   0,
																		   0,
																		   0});
			this.numericUpDown3.Name = "numericUpDown3";
			this.numericUpDown3.Size = new System.Drawing.Size(36, 21);
			this.numericUpDown3.TabIndex = 107;
			this.numericUpDown3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown3.ValueChanged += new System.EventHandler(this.numericUpDown3_ValueChanged);
			// 
			// numericUpDown1
			// 
			this.numericUpDown1.Location = new System.Drawing.Point(64, 32);
			this.numericUpDown1.Maximum = new System.Decimal(new int[] {
																		   99,
																		   0,
																		   0,
																		   0});
			this.numericUpDown1.Name = "numericUpDown1";
			this.numericUpDown1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.numericUpDown1.Size = new System.Drawing.Size(36, 21);
			this.numericUpDown1.TabIndex = 103;
			this.numericUpDown1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown1.Value = new System.Decimal(new int[] {
																		 99,
																		 0,
																		 0,
																		 0});
			this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold);
			this.label3.Location = new System.Drawing.Point(195, 32);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(24, 16);
			this.label3.TabIndex = 108;
			this.label3.Text = "::";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// numericUpDown2
			// 
			this.numericUpDown2.Location = new System.Drawing.Point(113, 32);
			this.numericUpDown2.Maximum = new System.Decimal(new int[] {
																		   99,
																		   0,
																		   0,
																		   0});
			this.numericUpDown2.Name = "numericUpDown2";
			this.numericUpDown2.Size = new System.Drawing.Size(36, 21);
			this.numericUpDown2.TabIndex = 106;
			this.numericUpDown2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.numericUpDown2.ValueChanged += new System.EventHandler(this.numericUpDown2_ValueChanged);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold);
			this.label2.Location = new System.Drawing.Point(94, 32);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(24, 16);
			this.label2.TabIndex = 104;
			this.label2.Text = "::";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Verdana", 11F, System.Drawing.FontStyle.Bold);
			this.label1.Location = new System.Drawing.Point(144, 32);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(24, 16);
			this.label1.TabIndex = 102;
			this.label1.Text = "::";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// interfaceComboBox
			// 
			this.interfaceComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.interfaceComboBox.DropDownWidth = 48;
			this.interfaceComboBox.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.interfaceComboBox.Items.AddRange(new object[] {
																   "PXI",
																   "LXI"});
			this.interfaceComboBox.Location = new System.Drawing.Point(16, 32);
			this.interfaceComboBox.Name = "interfaceComboBox";
			this.interfaceComboBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.interfaceComboBox.Size = new System.Drawing.Size(48, 21);
			this.interfaceComboBox.TabIndex = 101;
			this.interfaceComboBox.SelectedIndexChanged += new System.EventHandler(this.interfaceComboBox_SelectedIndexChanged);
			// 
			// newResourceRadioButton
			// 
			this.newResourceRadioButton.Checked = true;
			this.newResourceRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.newResourceRadioButton.Location = new System.Drawing.Point(14, 16);
			this.newResourceRadioButton.Name = "newResourceRadioButton";
			this.newResourceRadioButton.Size = new System.Drawing.Size(296, 32);
			this.newResourceRadioButton.TabIndex = 101;
			this.newResourceRadioButton.TabStop = true;
			this.newResourceRadioButton.Text = "Enter a new N6030A Arbitrary Waveform Generator:";
			this.newResourceRadioButton.CheckedChanged += new System.EventHandler(this.newResourceRadioButton_CheckedChanged);
			// 
			// N6030aResourceSelection
			// 
			this.Controls.Add(this.headerLabel);
			this.Controls.Add(this.resourceGroupBox);
			this.Controls.Add(this.testConnectionButton);
			this.Controls.Add(this.viewPropertiesButton);
			this.Name = "N6030aResourceSelection";
			this.Size = new System.Drawing.Size(436, 296);
			this.Load += new System.EventHandler(this.N6030aResourceSelection_Load);
			this.resourceGroupBox.ResumeLayout(false);
			this.visaInterfaceGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDown2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Only the first letter is checked, so "arbitrary" gives "an" and "N6030A" gives "a". An
		/// empty word gives "a".
		/// </summary>
		private string WriteAOrAn(string followingWord)
		{
			string retVal = "a";
			if(followingWord.Length > 0)
			{
				// The Length check above keeps the index in range, and ToLower makes "Arbitrary"
				// and "arbitrary" both give "an".
				switch(followingWord.ToLower()[0])
				{
					case 'a':
					case 'e':
					case 'i':
					case 'o':
					case 'u':
						retVal += "n";
						break;
					default:
						break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Starts empty, so if Load runs before SetDisplayedResourceDescription the texts have a
		/// gap where the description goes, and WriteAOrAn returns "a".
		/// </summary>
		private string m_displayedDescription = "";

		private void N6030aResourceSelection_Load(object sender, System.EventArgs e)
		{
			headerLabel.Text = "Enter the " + m_displayedDescription + " connection information below:";
			newResourceRadioButton.Text = "Enter a new " + m_displayedDescription + ":";
			ioLibsResourceRadioButton.Text = "Choose " + WriteAOrAn(m_displayedDescription) + " " + m_displayedDescription + " from the list of configured interfaces in IO Libraries:";
			// Each load returns to manual entry. If the button is already checked, no
			// CheckedChanged is raised; the resource built in the constructor stays.
			newResourceRadioButton.Checked = true;
			interfaceComboBox.Text = "PXI";
		}

		private void UpdateDeviceResource()
		{
			// In IO Libraries mode the spinners are ignored, and in manual mode the list is
			// ignored.
			string resourceString =
				(newResourceRadioButton.Checked ? GetNewResourceString() : GetIOLibsResourceString());
			// An empty address, such as an empty IO Libraries list, yields no resource. Callers
			// must handle null.
			m_currentDeviceResource = (resourceString == null || resourceString == "" ? null : new N6030aResource(resourceString));
		}

		/// <summary>
		/// May return null. Nothing is rebuilt here, so the value reflects the last input handler
		/// that ran.
		/// </summary>
		public N6030aResource GetDeviceResource()
		{
			return m_currentDeviceResource;
		}

		/// <summary>
		/// Sets the displayed description for the system component being configured.
		/// </summary>
		/// <param name="description">The description of this instrument for the
		/// end user to read.</param>
		public void SetDisplayedResourceDescription(string description)
		{
			m_displayedDescription = description;
		}

		/// <summary>
		/// Each value must lie within 0..99, the spinners' range, or NumericUpDown throws. Every
		/// assignment raises ValueChanged and rebuilds the resource.
		/// </summary>
		public void SetDefaultAddress(int bus, int device, int function)
		{
			// Each assignment rebuilds separately, so the first two rebuilds mix new and old
			// values. An assignment equal to the current value raises no event.
			numericUpDown1.Value = bus;
			numericUpDown2.Value = device;
			numericUpDown3.Value = function;
		}

		/// <summary>
		/// With "PXI" and spinners 99, 0, 0 this yields "PXI99::0::0::INSTR".
		/// </summary>
		private string GetNewResourceString()
		{
			string resourceString;

			// No separator follows the interface name, so "LXI" with 5, 2, 1 gives
			// "LXI5::2::1::INSTR".
			resourceString = interfaceComboBox.Text;
			resourceString += numericUpDown1.Value.ToString().Trim();
			resourceString += "::";
			resourceString += numericUpDown2.Value.ToString().Trim();
			resourceString += "::";
			resourceString += numericUpDown3.Value.ToString().Trim();
			resourceString += "::INSTR";
			return resourceString;
		}

		#region Events:

		private void hostnameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			UpdateDeviceResource();
		}

		private void interfaceComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDeviceResource();
		}

		private void boardIndexComboBox_TextChanged(object sender, System.EventArgs e)
		{
			UpdateDeviceResource();
		}

		/// <summary>
		/// The form gets the resource cached at click time, which may be null.
		/// </summary>
		private void viewPropertiesButton_Click(object sender, System.EventArgs e)
		{
			N6030aPropertiesForm form = 
				new N6030aPropertiesForm(m_displayedDescription, GetDeviceResource());
			form.ShowDialog();
		}

		private void newResourceRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// Toggling raises CheckedChanged on both radio buttons. Each handler acts only on the
			// button that became checked, so the rebuild runs once.
			if(newResourceRadioButton.Checked)
			{
				interfaceComboBox.Enabled = true;
				ioLibsInterfacesComboBox.Enabled = false;
				UpdateDeviceResource();
				// Moves focus to the first spinner so the user can type the address at once.
				numericUpDown1.Select();
			}
		}

		private void ioLibsResourceRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if(ioLibsResourceRadioButton.Checked)
			{
				interfaceComboBox.Enabled = false;
				ioLibsInterfacesComboBox.Enabled = true;
				// Discovery runs only while the list is empty, so later toggles reuse the first
				// scan. GPIB entries are added before LAN entries.
				if(ioLibsInterfacesComboBox.Items.Count == 0)
				{
					foreach (VisaDeviceResource visa in VisaDeviceExplorer.DiscoverGPIBResources())
					{
						ioLibsInterfacesComboBox.Items.Add(visa.Address.VisaResourceName);
					}
					foreach (VisaDeviceResource visa in VisaDeviceExplorer.DiscoverLANResources())
					{
						ioLibsInterfacesComboBox.Items.Add(visa.Address.VisaResourceName);
					}
				}
				// The first entry is preselected so the resource is built from a real address.
				// With nothing found, the text stays empty and the resource is null.
				if(ioLibsInterfacesComboBox.Items.Count > 0 &&
					ioLibsInterfacesComboBox.SelectedIndex == -1)
				{
					ioLibsInterfacesComboBox.SelectedIndex = 0;
				}
				UpdateDeviceResource();
			}
		}

		private void ioLibsInterfacesComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateDeviceResource();
		}

		/// <summary>
		/// Returns the selected list text, which is empty when discovery found nothing, making
		/// UpdateDeviceResource store null.
		/// </summary>
		private string GetIOLibsResourceString()
		{
			return ioLibsInterfacesComboBox.Text;
		}

		private void testConnectionButton_Click(object sender, System.EventArgs e)
		{
			bool passed = false;
			string address = "";

			// The wait cursor covers only the connection test and is restored before any message
			// box opens.
			this.Cursor = Cursors.WaitCursor;
			N6030aResource resource = GetDeviceResource();

			// A null resource is reported as a failure with no address in the message.
			if(resource != null)
			{
				passed = resource.TestConnection();
				// The message suffix is " for " plus the resource Address text, appended to both
				// the pass and the fail message.
				address = " for " + resource.Address.ToString();
			}

			this.Cursor = Cursors.Default;
			if(passed)
			{
				MessageBox.Show ("Test Connection Passed" + address,
					"Test Connection Result", MessageBoxButtons.OK);
			}
			else
			{
				MessageBox.Show ("Test Connection Failed" + address,
					"Test Connection Result", MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// In IO Libraries mode this rebuild reads the list instead, so spinner edits then leave
		/// the resource unchanged.
		/// </summary>
		private void numericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDeviceResource();
		}

		private void numericUpDown2_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDeviceResource();
		}

		private void numericUpDown3_ValueChanged(object sender, System.EventArgs e)
		{
			UpdateDeviceResource();
		}

		#endregion
	}
}
