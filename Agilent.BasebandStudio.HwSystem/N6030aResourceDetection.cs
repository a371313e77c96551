/*
 * Shows the result of an I/O connection test for one N6030A resource in three labels: a header
 * naming the address, a connected or not-connected line, and a footer telling the user which
 * wizard button to press. SetDisplayedResourceDescription and IsInAddWizard must be set before
 * DetectN6030aResource, because both are read only while that method builds the text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for N6030aResourceDetection.
	/// </summary>
	public class N6030aResourceDetection : System.Windows.Forms.UserControl
	{
		#region Constructors and Destructors
		public N6030aResourceDetection()
		{
			InitializeComponent();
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
		#endregion
		#region Member variables
		private System.Windows.Forms.Label resultsLabel;
		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.Label footerLabel;

		private System.ComponentModel.Container components = null;

		private string m_displayedDescription = "";

		/// <summary>
		/// Defaults to true, so the Back-button hint appears unless a caller turns it off.
		/// </summary>
		private bool m_isInAddWizard = true;
		#endregion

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
            this.resultsLabel.Size = new System.Drawing.Size(320, 32);
            this.resultsLabel.TabIndex = 126;
            // 
            // headerLabel
            // 
            this.headerLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.headerLabel.Location = new System.Drawing.Point(56, 56);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(320, 45);
            this.headerLabel.TabIndex = 125;
            this.headerLabel.Text = "Testing I/O connection...";
            // 
            // footerLabel
            // 
            this.footerLabel.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.footerLabel.Location = new System.Drawing.Point(56, 176);
            this.footerLabel.Name = "footerLabel";
            this.footerLabel.Size = new System.Drawing.Size(320, 68);
            this.footerLabel.TabIndex = 127;
            // 
            // N6030aResourceDetection
            // 
            this.Controls.Add(this.footerLabel);
            this.Controls.Add(this.resultsLabel);
            this.Controls.Add(this.headerLabel);
            this.Name = "N6030aResourceDetection";
            this.Size = new System.Drawing.Size(436, 296);
            this.ResumeLayout(false);

		}


		public bool IsInAddWizard
		{
			set { m_isInAddWizard = value; }
		}

		public void SetDisplayedResourceDescription(string description)
		{
			m_displayedDescription = description;
		}

		public void DetectN6030aResource(N6030aResource res)
		{
			// A null resource skips the test and is reported as not connected.
			bool connected = false;
			if(res != null)
			{
				headerLabel.Text = "Testing I/O connection for " + m_displayedDescription + " at " + res.Address + " ...";
				resultsLabel.Text = "";
				footerLabel.Text = "";
				// Lets the new header text repaint before TestConnection blocks the UI thread.
				Application.DoEvents();
				Cursor.Current = Cursors.WaitCursor;
				connected = res.TestConnection();
				Cursor.Current = Cursors.Default;
			}

			resultsLabel.Text = m_displayedDescription;
			resultsLabel.Text += connected ? " connected." : " NOT connected.";
			footerLabel.Text = "Press the Next button to continue";
			// For example, a failed test in the add wizard with description "N6030A" ends with "
			// or press the Back button to change connection information for the N6030A."
			footerLabel.Text += (connected || !m_isInAddWizard) ? "." :  
				" or press the Back button to change connection information for the " + m_displayedDescription + ".";
		}
	}
}
