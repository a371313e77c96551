/*
 * Shows a dialog that writes a firmware image, embedded in this assembly, to the card and reports
 * its progress. On the first activation with a card resource, UpdateFlash opens a session, starts
 * the asynchronous write and then starts a 500 ms timer. Each timer tick reads progress through
 * the shared session and async handle. When the write completes, the tick ends the operation,
 * closes the session and stream, shows the result and enables Finish. Finish then either starts a
 * system shutdown or shows a manual power-cycle reminder.
 */
using System;
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.N5101A;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Dialog that writes embedded firmware to the card asynchronously, polls progress on a timer
	/// and offers a system shutdown.
	/// </summary>
	public class N5101A_HwSystem_UpdateFlashForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.GroupBox footerGroupBox;
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Label pageDescriptionLabel;
		private System.Windows.Forms.Label pageTitleLabel;
		private System.Windows.Forms.GroupBox headerBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label flashUpdateLabel;
        private System.Windows.Forms.Label flashUpdateResultLabel;
        private System.Windows.Forms.Label shutdownLabel;
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Button finishButton;
        private System.Windows.Forms.Label shutdownLabel2;
        private System.Windows.Forms.RadioButton yesShutdownRadioButton;
        private System.Windows.Forms.RadioButton noShutdownRadioButton;

		private bool m_firstActivated = true;
		private N5101AResource m_n5101A = null;
		private N5101ASession m_session = null;
		/// <summary>
		/// Handle returned by BeginUpdateFlash; every tick passes it back to GetUpdateFlashProgress
		/// and, after completion, to EndUpdateFlash.
		/// </summary>
		IAsyncResult m_asyncResult = null;
		/// <summary>
		/// The firmware stream stays open for the whole asynchronous write and is closed only when
		/// the operation ends or fails to start.
		/// </summary>
		Stream m_stream = null;

		public N5101A_HwSystem_UpdateFlashForm()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// The icon comes from the program's entry assembly, while the firmware image is read
			// from the executing assembly.
			Assembly assembly = Assembly.GetEntryAssembly();
			string[] resourceNames = assembly.GetManifestResourceNames();
			// If several resources end in App.ico, the last one found sets the icon.
			foreach (string name in resourceNames)
			{
                if (name.EndsWith("App.ico"))
				{
					Stream stream = assembly.GetManifestResourceStream(name);
					if (stream != null)
					{
						this.Icon = new System.Drawing.Icon(stream);
					}
				}
			}
		}

		/// <summary>
		/// Chaining to the parameterless constructor runs InitializeComponent and the icon lookup
		/// before the resource is stored.
		/// </summary>
		public N5101A_HwSystem_UpdateFlashForm( N5101AResource n5101A ) : this()
		{
			m_n5101A = n5101A;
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.finishButton = new System.Windows.Forms.Button();
			this.footerGroupBox = new System.Windows.Forms.GroupBox();
			this.headerPanel = new System.Windows.Forms.Panel();
			this.pageDescriptionLabel = new System.Windows.Forms.Label();
			this.pageTitleLabel = new System.Windows.Forms.Label();
			this.headerBox = new System.Windows.Forms.GroupBox();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.flashUpdateLabel = new System.Windows.Forms.Label();
			this.flashUpdateResultLabel = new System.Windows.Forms.Label();
			this.shutdownLabel = new System.Windows.Forms.Label();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.shutdownLabel2 = new System.Windows.Forms.Label();
			this.yesShutdownRadioButton = new System.Windows.Forms.RadioButton();
			this.noShutdownRadioButton = new System.Windows.Forms.RadioButton();
			this.headerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// finishButton
			// 
			this.finishButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.finishButton.Enabled = false;
			this.finishButton.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.finishButton.Location = new System.Drawing.Point(368, 385);
			this.finishButton.Name = "finishButton";
			this.finishButton.Size = new System.Drawing.Size(72, 25);
			this.finishButton.TabIndex = 85;
			this.finishButton.Text = "Finish";
			this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
			// 
			// footerGroupBox
			// 
			this.footerGroupBox.Location = new System.Drawing.Point(-8, 370);
			this.footerGroupBox.Name = "footerGroupBox";
			this.footerGroupBox.Size = new System.Drawing.Size(496, 8);
			this.footerGroupBox.TabIndex = 88;
			this.footerGroupBox.TabStop = false;
			// 
			// headerPanel
			// 
			this.headerPanel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.headerPanel.Controls.Add(this.pageDescriptionLabel);
			this.headerPanel.Controls.Add(this.pageTitleLabel);
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new System.Drawing.Size(496, 82);
			this.headerPanel.TabIndex = 104;
			// 
			// pageDescriptionLabel
			// 
			this.pageDescriptionLabel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.pageDescriptionLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pageDescriptionLabel.Location = new System.Drawing.Point(56, 40);
			this.pageDescriptionLabel.Name = "pageDescriptionLabel";
			this.pageDescriptionLabel.Size = new System.Drawing.Size(360, 32);
			this.pageDescriptionLabel.TabIndex = 1;
			this.pageDescriptionLabel.Text = "Update flash";
			// 
			// pageTitleLabel
			// 
			this.pageTitleLabel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.pageTitleLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pageTitleLabel.Location = new System.Drawing.Point(16, 16);
			this.pageTitleLabel.Name = "pageTitleLabel";
			this.pageTitleLabel.Size = new System.Drawing.Size(400, 16);
			this.pageTitleLabel.TabIndex = 0;
			this.pageTitleLabel.Text = "Step 1 of Update Flash Wizard:";
			// 
			// headerBox
			// 
			this.headerBox.Location = new System.Drawing.Point(-8, 82);
			this.headerBox.Name = "headerBox";
			this.headerBox.Size = new System.Drawing.Size(510, 3);
			this.headerBox.TabIndex = 105;
			this.headerBox.TabStop = false;
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(60, 140);
			this.progressBar.Maximum = 200;
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(343, 16);
			this.progressBar.TabIndex = 109;
			// 
			// flashUpdateLabel
			// 
			this.flashUpdateLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flashUpdateLabel.Location = new System.Drawing.Point(58, 115);
			this.flashUpdateLabel.Name = "flashUpdateLabel";
			this.flashUpdateLabel.Size = new System.Drawing.Size(345, 16);
			this.flashUpdateLabel.TabIndex = 128;
			this.flashUpdateLabel.Text = "Updating flash on N5101A PCI card ...";
			// 
			// flashUpdateResultLabel
			// 
			this.flashUpdateResultLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.flashUpdateResultLabel.Location = new System.Drawing.Point(58, 190);
			this.flashUpdateResultLabel.Name = "flashUpdateResultLabel";
			this.flashUpdateResultLabel.Size = new System.Drawing.Size(345, 16);
			this.flashUpdateResultLabel.TabIndex = 130;
			this.flashUpdateResultLabel.Text = "The flash has been successfully updated.";
			this.flashUpdateResultLabel.Visible = false;
			// 
			// shutdownLabel
			// 
			this.shutdownLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.shutdownLabel.Location = new System.Drawing.Point(58, 230);
			this.shutdownLabel.Name = "shutdownLabel";
			this.shutdownLabel.Size = new System.Drawing.Size(334, 32);
			this.shutdownLabel.TabIndex = 131;
			this.shutdownLabel.Text = "To enable the flash update to take effect, a complete shut down and power cycle o" +
				"f the computer is required.";
			this.shutdownLabel.Visible = false;
			// 
			// timer
			// 
			this.timer.Interval = 500;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// shutdownLabel2
			// 
			this.shutdownLabel2.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.shutdownLabel2.Location = new System.Drawing.Point(58, 282);
			this.shutdownLabel2.Name = "shutdownLabel2";
			this.shutdownLabel2.Size = new System.Drawing.Size(334, 16);
			this.shutdownLabel2.TabIndex = 132;
			this.shutdownLabel2.Text = "Would you like to shut down the computer?";
			this.shutdownLabel2.Visible = false;
			// 
			// yesShutdownRadioButton
			// 
			this.yesShutdownRadioButton.Checked = true;
			this.yesShutdownRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.yesShutdownRadioButton.Location = new System.Drawing.Point(110, 310);
			this.yesShutdownRadioButton.Name = "yesShutdownRadioButton";
			this.yesShutdownRadioButton.Size = new System.Drawing.Size(250, 16);
			this.yesShutdownRadioButton.TabIndex = 133;
			this.yesShutdownRadioButton.TabStop = true;
			this.yesShutdownRadioButton.Text = "Yes, shut down now";
			this.yesShutdownRadioButton.Visible = false;
			// 
			// noShutdownRadioButton
			// 
			this.noShutdownRadioButton.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.noShutdownRadioButton.Location = new System.Drawing.Point(110, 335);
			this.noShutdownRadioButton.Name = "noShutdownRadioButton";
			this.noShutdownRadioButton.Size = new System.Drawing.Size(248, 16);
			this.noShutdownRadioButton.TabIndex = 134;
			this.noShutdownRadioButton.Text = "No, manually shut down at a later time";
			this.noShutdownRadioButton.Visible = false;
			// 
			// N5101A_HwSystem_UpdateFlashForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(458, 415);
			this.ControlBox = false;
			this.Controls.Add(this.noShutdownRadioButton);
			this.Controls.Add(this.yesShutdownRadioButton);
			this.Controls.Add(this.shutdownLabel2);
			this.Controls.Add(this.shutdownLabel);
			this.Controls.Add(this.flashUpdateResultLabel);
			this.Controls.Add(this.flashUpdateLabel);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.headerBox);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.footerGroupBox);
			this.Controls.Add(this.finishButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "N5101A_HwSystem_UpdateFlashForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Update Flash Wizard";
			this.Activated += new System.EventHandler(this.N5101A_HwSystem_UpdateFlashForm_Activated);
			this.headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Activated fires every time the form regains focus; the flag keeps the flash from
		/// starting more than once. Without a resource nothing runs and Finish stays disabled.
		/// </summary>
		private void N5101A_HwSystem_UpdateFlashForm_Activated(object sender, System.EventArgs e)
		{
			if( m_firstActivated && m_n5101A != null )
			{
				// The flag is cleared before UpdateFlash, so an exception there does not cause a
				// retry on the next activation.
				m_firstActivated = false;
				UpdateFlash();
			}
		}

		private void UpdateFlash()
		{
			try
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				// The name must match the embedded resource exactly.
				m_stream = assembly.GetManifestResourceStream("Agilent.BasebandStudio.HwSystem.U1_FLASH_33MHz_9-11-03_ProdOnly.hg1");

				// The session must be open before BeginUpdateFlash is called.
				m_session = m_n5101A.CreateSession();
				m_session.Open();
				m_asyncResult = m_session.BeginUpdateFlash( m_stream, null );
			}
			catch
			{
				m_session.Close();
				m_stream.Close();
				throw;
			}
			// The timer starts only after BeginUpdateFlash returns; on failure the exception is
			// rethrown.
			timer.Start();
		}

		private void timer_Tick(object sender, System.EventArgs e)
		{
			string operation = "";
			double percentComplete = 0;
			m_session.GetUpdateFlashProgress( m_asyncResult, out operation, out percentComplete );
			// The bar's maximum is 200, split into two halves by the operation text. For example,
			// 0.4 in the "5" operation gives 140.
			if (percentComplete >= 0 && percentComplete < 1)
			{
				if ( operation.IndexOf("3") >= 0 )
				{
                    // For example, 0.25 in the "3" operation gives 25.
                    progressBar.Value = (int)(100*percentComplete);
				}
				else if ( operation.IndexOf("5") >= 0 )
				{
                    progressBar.Value = (int)(100 * percentComplete) + 100;
				}
			}
			// Completion is polled here, so EndUpdateFlash is reached only after the write is done
			// and does not hold the UI thread.
			if ( m_asyncResult.IsCompleted )
			{
				timer.Stop();
				try
				{
					m_session.EndUpdateFlash( m_asyncResult );
				}
				catch( Exception ex )
				{
					flashUpdateResultLabel.Text = "The flash update failed: " + ex.Message;
					flashUpdateResultLabel.Visible = true;
					finishButton.Enabled = true;
					// The finally block still runs after this return, so the session and stream
					// close on failure too, and the shutdown choices stay hidden.
					return;
				}
				finally
				{
					m_session.Close();
					m_stream.Close();
				}
                // On success the bar is forced full; the session and stream were closed above.
                progressBar.Value = progressBar.Maximum;
				flashUpdateResultLabel.Visible = true;
				shutdownLabel.Visible = true;
				// Shutdown choices appear only if the shutdown privilege was acquired.
				bool visible = AdvApi32Interop.AcquireShutdownPrivilege();
				shutdownLabel2.Visible = visible;
				yesShutdownRadioButton.Visible = visible;
				noShutdownRadioButton.Visible = visible;
				finishButton.Enabled = true;
			}
		}

		/// <summary>
		/// The dialog has no control box, and Finish stays disabled until the write ends. Because
		/// Finish carries DialogResult.OK, the dialog closes once this handler returns.
		/// </summary>
		private void finishButton_Click(object sender, System.EventArgs e)
		{
			string str = "";
			bool shutdownResult = false;
			// Yes is checked by default even while hidden, so visibility must also be tested.
			if( yesShutdownRadioButton.Visible && yesShutdownRadioButton.Checked )
			{
				// Under the Win32 parameter order, these arguments target the local machine with
				// no message and no delay, without forcing applications closed and without
				// rebooting.
				shutdownResult = AdvApi32Interop.InitiateSystemShutdown( null, null, 0, false, false );
				if( !shutdownResult )
				{ 
					// The parameterless Win32Exception reads the last Win32 error, so it must be
					// built right after the failed call.
					str = "An error occurred while attempting to shutdown: " + new System.ComponentModel.Win32Exception().Message + "\r\n";
				}
			}

			// The reminder appears when shutdown was declined, unavailable or failed.
			if( !shutdownResult )
			{
				MessageBox.Show(str + "Please remember to\r\n      1.  Close all open programs\r\n      2.  Safely shut down and power off the computer\r\n      3.  Turn the computer back on\r\n\r\nNOTE:  The restart option in the shut down menu is NOT sufficient.");
			}
		}
	}
}
