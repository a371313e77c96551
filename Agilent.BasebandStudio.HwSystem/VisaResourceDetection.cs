using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// User control that tests the I/O connection to a VISA resource and
	/// reports the result.
	/// </summary>
	public class VisaResourceDetection : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label resultsLabel;
		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.Label footerLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates a new instance of this control.
		/// </summary>
		public VisaResourceDetection()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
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
			this.resultsLabel = new System.Windows.Forms.Label();
			this.headerLabel = new System.Windows.Forms.Label();
			this.footerLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// resultsLabel
			// 
			this.resultsLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.resultsLabel.Location = new System.Drawing.Point(56, 120);
			this.resultsLabel.Name = "resultsLabel";
			this.resultsLabel.Size = new System.Drawing.Size(320, 72);
			this.resultsLabel.TabIndex = 126;
			// 
			// headerLabel
			// 
			this.headerLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.headerLabel.Location = new System.Drawing.Point(56, 56);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(320, 64);
			this.headerLabel.TabIndex = 125;
			this.headerLabel.Text = "Testing I/O connection...";
			// 
			// footerLabel
			// 
			this.footerLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.footerLabel.Location = new System.Drawing.Point(56, 200);
			this.footerLabel.Name = "footerLabel";
			this.footerLabel.Size = new System.Drawing.Size(320, 68);
			this.footerLabel.TabIndex = 127;
			// 
			// VisaResourceDetection
			// 
			this.Controls.Add(this.footerLabel);
			this.Controls.Add(this.resultsLabel);
			this.Controls.Add(this.headerLabel);
			this.Name = "VisaResourceDetection";
			this.Size = new System.Drawing.Size(436, 296);
			this.ResumeLayout(false);

		}
		#endregion

		private string m_displayedDescription = "";
		/// <summary>
		/// This defaults to true, so the Back-button hint is shown unless a caller clears it.
		/// </summary>
		private bool m_isInAddWizard = true;

		public bool IsInAddWizard
		{
			set { m_isInAddWizard = value; }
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
		/// Instructs this control to attempt to connect to a given VISA resource and
		/// display the result.
		/// </summary>
		/// <param name="visa">The VISA resource which we should now test.</param>
		public void DetectVisaResource(VisaDeviceResource visa)
		{
			bool foundDevice = false;

			if(visa != null)
			{
				headerLabel.Text = "Testing I/O connection for " + m_displayedDescription + " at " + visa.Address.VisaResourceName + " ...";
				resultsLabel.Text = "";
				footerLabel.Text = "";
				// This lets the header repaint before TestConnection blocks the UI thread.
				Application.DoEvents();
				Cursor.Current = Cursors.WaitCursor;
				foundDevice = visa.TestConnection();
				Cursor.Current = Cursors.Default;
			}

			else
				headerLabel.Text = "Testing I/O connection...";

			resultsLabel.Text = m_displayedDescription;
			resultsLabel.Text += foundDevice ? " connected." : " NOT connected.";
			if(!foundDevice)
			{
				resultsLabel.Text += "\n";
				// Descriptions naming the M9381A get an added firewall hint.
				if (m_displayedDescription.Contains("M9381A"))
				{
					resultsLabel.Text += "Please check the configuration of the SCPI connection. The PXI controller’s firewall may be blocking SCPI connections over LAN.";
				}
				else
				{
					resultsLabel.Text += "Please check the configuration of the SCPI connection.";
				}
			}
			footerLabel.Text = "Press the Next button to continue";

			// The Back-button hint appears only after a failure while inside the add wizard.
			footerLabel.Text += (!foundDevice && m_isInAddWizard ?
				" or press the Back button to change connection information for the " +
				m_displayedDescription + "." :
				".");
		}
	}
}
