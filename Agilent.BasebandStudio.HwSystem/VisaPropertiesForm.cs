/*
 * Shows instrument properties as read-only lines in a dialog. On Load the form calls the virtual
 * ReadProperties and fills the text box with the lines it returns. The base version refreshes the
 * VISA resource and formats its values with PropertyLines, while a derived form built through the
 * protected constructor can supply its own lines.
 */
using System.Windows.Forms;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Shows the identity of a VISA instrument, read from the instrument when the form opens.
	/// </summary>
	public class VisaPropertiesForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox propertiesTextBox;
		private System.Windows.Forms.Button okButton;

		private VisaDeviceResource m_visa;

		public VisaPropertiesForm(string description, VisaDeviceResource visa)
			: this(description)
		{
			m_visa = visa;
		}

		/// <summary>
		/// For a form of another kind of instrument, which overrides <see cref="ReadProperties" />.
		/// </summary>
		protected VisaPropertiesForm(string description)
		{
			InitializeComponent();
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
			// VisaPropertiesForm
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(392, 200);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.propertiesTextBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "VisaPropertiesForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Load += new System.EventHandler(this.VisaPropertiesForm_Load);
			this.ResumeLayout(false);
		}

		private void VisaPropertiesForm_Load(object sender, System.EventArgs e)
		{
			propertiesTextBox.Lines = ReadProperties();
		}

		/// <summary>
		/// Reads the identity from the instrument and returns the lines to show.
		/// </summary>
		protected virtual string[] ReadProperties()
		{
			// Covers a form built without a VISA resource, which shows a note instead of reading
			// from an instrument.
			if (m_visa == null)
				return new string[] { "No instrument is selected." };
			Cursor.Current = Cursors.WaitCursor;
			// Fetches fresh values from the instrument before the getters below read them; this
			// can block, which is why the wait cursor surrounds it.
			m_visa.RefreshProperties();
			Cursor.Current = Cursors.Default;
			return PropertyLines(m_visa.Address.VisaResourceName, m_visa.Manufacturer, m_visa.ModelNumber,
				m_visa.SerialNumber, m_visa.FirmwareRevision, m_visa.OptionsList);
		}

		/// <summary>
		/// Static and protected so derived forms can format their own values into the same six
		/// labelled lines.
		/// </summary>
		protected static string[] PropertyLines(string address, string manufacturer, string modelNumber,
			string serialNumber, string firmwareRevision, string optionsList)
		{
			return new string[] {
				"Address:  " + address,
				"Manufacturer:  " + manufacturer,
				"Model Number:  " + modelNumber,
				"Serial Number:  " + serialNumber,
				"Firmware Revision:  " + firmwareRevision,
				"Options:  " + optionsList };
		}
	}
}
