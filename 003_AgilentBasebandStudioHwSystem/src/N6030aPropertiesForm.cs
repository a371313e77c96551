using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Shows the identity of an N6030A Arb, read from the instrument when the form opens.
	/// </summary>
	public class N6030aPropertiesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox propertiesTextBox;
		private System.Windows.Forms.Button okButton;

		private N6030aResource m_arb;

		public N6030aPropertiesForm(string description, N6030aResource arb)
		{
			InitializeComponent();
			m_arb = arb;
			Text = description + " Properties";
		}

		private void InitializeComponent()
		{
			this.propertiesTextBox = new System.Windows.Forms.TextBox();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// propertiesTextBox
			this.propertiesTextBox.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.propertiesTextBox.Location = new System.Drawing.Point(8, 8);
			this.propertiesTextBox.Multiline = true;
			this.propertiesTextBox.Name = "propertiesTextBox";
			this.propertiesTextBox.ReadOnly = true;
			this.propertiesTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.propertiesTextBox.Size = new System.Drawing.Size(376, 152);
			this.propertiesTextBox.TabIndex = 1;
			// okButton
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Font = new System.Drawing.Font("Verdana", 8F);
			this.okButton.Location = new System.Drawing.Point(160, 168);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(72, 25);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			// N6030aPropertiesForm
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(392, 200);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.propertiesTextBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "N6030aPropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.N6030aPropertiesForm_Load);
			this.ResumeLayout(false);
		}

		private void N6030aPropertiesForm_Load(object sender, System.EventArgs e)
		{
			if (m_arb == null)
			{
				propertiesTextBox.Lines = new string[] { "No N6030A Arb is selected." };
				return;
			}
			Cursor.Current = Cursors.WaitCursor;
			m_arb.TestConnection();
			Cursor.Current = Cursors.Default;
			propertiesTextBox.Lines = new string[] {
				"Address:  " + m_arb.Address,
				"Manufacturer:  " + m_arb.Manufacturer,
				"Model Number:  " + m_arb.ModelNumber,
				"Serial Number:  " + m_arb.SerialNumber,
				"Firmware Revision:  " + m_arb.FirmwareRevision,
				"Options:  " + m_arb.OptionsList };
		}
	}
}
