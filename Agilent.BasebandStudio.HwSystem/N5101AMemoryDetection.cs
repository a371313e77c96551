/*
 * Shows a wizard-style page that reports the DRAM found on an N5101A PCI card and whether its
 * flash image needs an upgrade. A caller runs TestForMemory with the card resource. That method
 * queries the hardware through N5101A_HwSystem, stores the DRAM size and the upgrade flag in
 * fields, and rewrites the labels. GetDramSize and GetU1UpgradeNeeded return those stored results,
 * so they give DramSize.None and false until TestForMemory has run.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for N5101AMemoryDetection.
	/// </summary>
	public class N5101AMemoryDetection : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label dramLabel;
		private System.Windows.Forms.Label flashLabel;
		private System.Windows.Forms.Label footerLabel;
		private System.Windows.Forms.Label flashUpgradeWarningLabel;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private DramSize m_dram = DramSize.None;
		private bool m_u1UpgradeNeeded = false;

		public N5101AMemoryDetection()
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
				if (components != null) 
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
			this.flashLabel = new System.Windows.Forms.Label();
			this.footerLabel = new System.Windows.Forms.Label();
			this.dramLabel = new System.Windows.Forms.Label();
			this.flashUpgradeWarningLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// flashLabel
			// 
			this.flashLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flashLabel.Location = new System.Drawing.Point(56, 110);
			this.flashLabel.Name = "flashLabel";
			this.flashLabel.Size = new System.Drawing.Size(330, 30);
			this.flashLabel.TabIndex = 124;
			this.flashLabel.Text = "A previous version of the flash image has been detected.  An upgrade to the flas" +
				"h image is required.";
			// 
			// footerLabel
			// 
			this.footerLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.footerLabel.Location = new System.Drawing.Point(56, 225);
			this.footerLabel.Name = "footerLabel";
			this.footerLabel.Size = new System.Drawing.Size(328, 30);
			this.footerLabel.TabIndex = 131;
			this.footerLabel.Text = "Please close all open programs and then press the Next button to proceed.";
			// 
			// dramLabel
			// 
			this.dramLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.dramLabel.Location = new System.Drawing.Point(56, 42);
			this.dramLabel.Name = "dramLabel";
			this.dramLabel.Size = new System.Drawing.Size(328, 32);
			this.dramLabel.TabIndex = 132;
			this.dramLabel.Text = "Checking for DRAM modules on the N5101A PCI card ...";
			// 
			// flashUpgradeWarningLabel
			// 
			this.flashUpgradeWarningLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flashUpgradeWarningLabel.Location = new System.Drawing.Point(56, 165);
			this.flashUpgradeWarningLabel.Name = "flashUpgradeWarningLabel";
			this.flashUpgradeWarningLabel.Size = new System.Drawing.Size(328, 45);
			this.flashUpgradeWarningLabel.TabIndex = 133;
			this.flashUpgradeWarningLabel.Text = "WARNING:  A complete shut down and power cycle of the computer will be required i" +
				"n order for the flash update to take effect.";
			// 
			// N5101AMemoryDetection
			// 
			this.Controls.Add(this.flashUpgradeWarningLabel);
			this.Controls.Add(this.dramLabel);
			this.Controls.Add(this.footerLabel);
			this.Controls.Add(this.flashLabel);
			this.Name = "N5101AMemoryDetection";
			this.Size = new System.Drawing.Size(436, 296);
			this.ResumeLayout(false);

		}
		#endregion

		public DramSize GetDramSize()
		{
			return m_dram;
		}

		public bool GetU1UpgradeNeeded()
		{
			return m_u1UpgradeNeeded;
		}

		public void TestForMemory(N5101AResource n5101A)
		{
			dramLabel.Text   = "";
			footerLabel.Text = "";
			flashLabel.Visible = false;
			flashUpgradeWarningLabel.Visible = false;

			dramLabel.Text = "Checking for DRAM modules on the N5101A PCI card " + n5101A.Name + " ... ";

			// DoEvents lets the new label text paint before the hardware queries below block the
			// UI thread.
			Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;

			m_dram = N5101A_HwSystem.TestForDram( n5101A );
			m_u1UpgradeNeeded =  N5101A_HwSystem.NeedToUpgradeU1Image(n5101A);

			// Appends the size text to the checking message instead of replacing it.
			dramLabel.Text += " " + N5101A_HwSystem.ConvertDramSizeToString( m_dram ) + " detected.";

			// The flash notice, the power-cycle warning and the longer footer are shown only when
			// an upgrade is needed.
			if ( m_u1UpgradeNeeded )
			{
				flashLabel.Visible = true;
				flashUpgradeWarningLabel.Visible = true;
				footerLabel.Text = "Please close all open programs and then press the Next button to proceed.";
			}
			else
			{
				footerLabel.Text = "Press the Next button to continue.";
			}

			Cursor.Current = Cursors.Default;
		}
	}
}
