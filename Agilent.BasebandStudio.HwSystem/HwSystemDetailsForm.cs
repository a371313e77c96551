/*
 * Puts an HwSystemDetails grid and an OK button in a fixed dialog, titled with the system's name
 * plus " Details" when a system is given.
 */
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Dialog that shows the details of a hardware system.
	/// </summary>
	public class HwSystemDetailsForm : System.Windows.Forms.Form
	{
		private HwSystemDetails hwSystemDetails;
		private System.Windows.Forms.Button okButton;

		public HwSystemDetailsForm(Base_HwSystem hwSystem)
		{
			InitializeComponent();
			if (hwSystem != null)
			{
				Text = hwSystem.Name + " Details";
			}
			// Null keeps the default title and leaves the grid empty.
			hwSystemDetails.HwSystem = hwSystem;
		}

		private void InitializeComponent()
		{
			this.hwSystemDetails = new HwSystemDetails();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// hwSystemDetails
			this.hwSystemDetails.Location = new System.Drawing.Point(8, 8);
			this.hwSystemDetails.Name = "hwSystemDetails";
			this.hwSystemDetails.Size = new System.Drawing.Size(452, 320);
			this.hwSystemDetails.TabIndex = 1;
			// okButton
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Font = new System.Drawing.Font("Verdana", 8F);
			this.okButton.Location = new System.Drawing.Point(198, 336);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(72, 25);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			// HwSystemDetailsForm
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(468, 368);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.hwSystemDetails);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "HwSystemDetailsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Hardware System Details";
			this.ResumeLayout(false);
		}
	}
}
