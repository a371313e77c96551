using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio.HwSystem;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// The hardware system self-tests form for the N5101A + black box hardware system.
	/// </summary>
	internal class N5101A_BlackBox_SelfTestsForm : System.Windows.Forms.Form
	{
		#region Constructors

		/// <summary>
		/// Constructs a new self-tests form for the specified hardware system.
		/// </summary>
		/// <param name="hwSystem">The hardware system to test.</param>
		/// <param name="runSelfTests">
		/// True to run the self-tests, false to only test the I/O connections.
		/// </param>
		public N5101A_BlackBox_SelfTestsForm( N5101A_BlackBox_HwSystem hwSystem, bool runSelfTests )
		{
			if( hwSystem == null )
				throw new ArgumentNullException( "hwSystem" );

			InitializeComponent();

			this.hwSystem = hwSystem;
			this.runSelfTests = runSelfTests;

			this.Text			= ( runSelfTests ? "Self-Tests" : "Test I/O Connections" ) + " Wizard";
			pageTitleLabel.Text = "Step 1 of " + this.Text;
			pageDescriptionLabel.Text = ( runSelfTests ? "Run Self-Tests" : "Test I/O connections" ) + " for " + hwSystem.SystemDescription;
		}

		#endregion

		#region Dispose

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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.nextButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.footerGroupBox = new System.Windows.Forms.GroupBox();
			this.headerPanel = new System.Windows.Forms.Panel();
			this.pageDescriptionLabel = new System.Windows.Forms.Label();
			this.pageTitleLabel = new System.Windows.Forms.Label();
			this.headerBox = new System.Windows.Forms.GroupBox();
			this.testN5101AForDramLabel = new System.Windows.Forms.Label();
			this.testN5101AConnectionLabel = new System.Windows.Forms.Label();
			this.footerLabel = new System.Windows.Forms.Label();
			this.selfTestsLabel = new System.Windows.Forms.Label();
			this.headerPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// nextButton
			// 
			this.nextButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.nextButton.Font = new System.Drawing.Font( "Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.nextButton.Location = new System.Drawing.Point( 270, 402 );
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new System.Drawing.Size( 72, 25 );
			this.nextButton.TabIndex = 85;
			this.nextButton.Text = "Next >";
			this.nextButton.Click += new System.EventHandler( this.nextButton_Click );
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Font = new System.Drawing.Font( "Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.cancelButton.Location = new System.Drawing.Point( 368, 402 );
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size( 72, 25 );
			this.cancelButton.TabIndex = 86;
			this.cancelButton.Text = "Cancel";
			// 
			// footerGroupBox
			// 
			this.footerGroupBox.Location = new System.Drawing.Point( -8, 386 );
			this.footerGroupBox.Name = "footerGroupBox";
			this.footerGroupBox.Size = new System.Drawing.Size( 496, 8 );
			this.footerGroupBox.TabIndex = 88;
			this.footerGroupBox.TabStop = false;
			// 
			// headerPanel
			// 
			this.headerPanel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.headerPanel.Controls.Add( this.pageDescriptionLabel );
			this.headerPanel.Controls.Add( this.pageTitleLabel );
			this.headerPanel.Location = new System.Drawing.Point( 0, 0 );
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new System.Drawing.Size( 496, 82 );
			this.headerPanel.TabIndex = 104;
			// 
			// pageDescriptionLabel
			// 
			this.pageDescriptionLabel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.pageDescriptionLabel.Font = new System.Drawing.Font( "Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.pageDescriptionLabel.Location = new System.Drawing.Point( 56, 40 );
			this.pageDescriptionLabel.Name = "pageDescriptionLabel";
			this.pageDescriptionLabel.Size = new System.Drawing.Size( 360, 32 );
			this.pageDescriptionLabel.TabIndex = 1;
			this.pageDescriptionLabel.Text = "Run Self-Tests";
			// 
			// pageTitleLabel
			// 
			this.pageTitleLabel.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.pageTitleLabel.Font = new System.Drawing.Font( "Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.pageTitleLabel.Location = new System.Drawing.Point( 16, 16 );
			this.pageTitleLabel.Name = "pageTitleLabel";
			this.pageTitleLabel.Size = new System.Drawing.Size( 400, 16 );
			this.pageTitleLabel.TabIndex = 0;
			this.pageTitleLabel.Text = "Step 1 of Self-Tests Wizard:";
			// 
			// headerBox
			// 
			this.headerBox.Location = new System.Drawing.Point( -8, 82 );
			this.headerBox.Name = "headerBox";
			this.headerBox.Size = new System.Drawing.Size( 510, 3 );
			this.headerBox.TabIndex = 105;
			this.headerBox.TabStop = false;
			// 
			// testN5101AForDramLabel
			// 
			this.testN5101AForDramLabel.Font = new System.Drawing.Font( "Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.testN5101AForDramLabel.Location = new System.Drawing.Point( 48, 160 );
			this.testN5101AForDramLabel.Name = "testN5101AForDramLabel";
			this.testN5101AForDramLabel.Size = new System.Drawing.Size( 328, 32 );
			this.testN5101AForDramLabel.TabIndex = 136;
			this.testN5101AForDramLabel.Text = "Checking for DRAM modules on the N5101A PCI card ...";
			// 
			// testN5101AConnectionLabel
			// 
			this.testN5101AConnectionLabel.Font = new System.Drawing.Font( "Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.testN5101AConnectionLabel.Location = new System.Drawing.Point( 48, 112 );
			this.testN5101AConnectionLabel.Name = "testN5101AConnectionLabel";
			this.testN5101AConnectionLabel.Size = new System.Drawing.Size( 352, 32 );
			this.testN5101AConnectionLabel.TabIndex = 134;
			this.testN5101AConnectionLabel.Text = "Testing I/O connection for N5101A PCI card ...";
			// 
			// footerLabel
			// 
			this.footerLabel.Font = new System.Drawing.Font( "Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.footerLabel.Location = new System.Drawing.Point( 48, 320 );
			this.footerLabel.Name = "footerLabel";
			this.footerLabel.Size = new System.Drawing.Size( 352, 32 );
			this.footerLabel.TabIndex = 138;
			this.footerLabel.Text = "Click the Finish button to continue using the hardware system.";
			// 
			// selfTestsLabel
			// 
			this.selfTestsLabel.Font = new System.Drawing.Font( "Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.selfTestsLabel.Location = new System.Drawing.Point( 48, 264 );
			this.selfTestsLabel.Name = "selfTestsLabel";
			this.selfTestsLabel.Size = new System.Drawing.Size( 182, 16 );
			this.selfTestsLabel.TabIndex = 137;
			this.selfTestsLabel.Text = "Running self-tests ...";
			// 
			// N5101A_BlackBox_SelfTestsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.ClientSize = new System.Drawing.Size( 458, 433 );
			this.Controls.Add( this.footerLabel );
			this.Controls.Add( this.selfTestsLabel );
			this.Controls.Add( this.testN5101AForDramLabel );
			this.Controls.Add( this.testN5101AConnectionLabel );
			this.Controls.Add( this.headerBox );
			this.Controls.Add( this.headerPanel );
			this.Controls.Add( this.footerGroupBox );
			this.Controls.Add( this.cancelButton );
			this.Controls.Add( this.nextButton );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "N5101A_BlackBox_SelfTestsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Self-Tests Wizard";
			this.headerPanel.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The OnLoad method is called when the form's underlying window
		/// is created, before the form is displayed.  This is the natural
		/// place to load form data.
		/// </summary>
		/// <param name="e">
		///		A <see cref="EventArgs"/> containing an EventArgs that is
		///		not used by this method.
		///	</param>
		protected override void OnLoad( EventArgs e )
		{
			base.OnLoad( e );

			// Shows the window before the tests run, since the tests block the UI thread inside
			// OnLoad.
			this.SetVisibleCore( true );

			if( runSelfTests )
			{
				// Next stays disabled while the tests run and becomes Finish afterwards.
				nextButton.Enabled = false;
				RunSelfTests();
				nextButton.Enabled = true;
				nextButton.Text = "Finish";
			}
			else
			{
				TestIOConnections();
				nextButton.Text = "Finish";
			}
		}

		private void nextButton_Click( object sender, System.EventArgs e )
		{
		}

		/// <summary>
		/// Tests the I/O connections and then runs the self-tests.
		/// </summary>
		/// <returns>True if the self-tests passed false if they failed or were canceled.</returns>
		public bool RunSelfTests()
		{
			bool result = false;

			selfTestsLabel.Text = "";
			footerLabel.Text = "";

			TestIOConnections();

			selfTestsLabel.Text = "Self-tests ... ";


			// NOTE: This is not a rigorous self-test for the purposes
			// of this exampler.  A complete implementation would query
			// the instrument to ensure that all components are running
			// normally before returning that the instrument was self-tested.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Pumps messages so the cleared labels repaint before the blocking wait.
			System.Windows.Forms.Application.DoEvents();
			// No real check is made, so the result is always true and the troubleshooting prompt
			// below is never shown.
			result = true;
			System.Threading.Thread.Sleep( 500 );
			selfTestsLabel.Text += " N/A";
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			footerLabel.Text = ( !result )
				? "Click the Next button to run the troubleshooting tests."
				: "Click the Finish button to continue using the hardware system.";

			return result;
		}

		/// <summary>
		/// Tests the connection to the N5101A PCI card and checks it for DRAM modules.
		/// </summary>
		/// <returns>True if the N5101A connection test passed, false otherwise.</returns>
		public bool TestIOConnections()
		{
			// The result reflects only the connection test. The DRAM check updates the label but
			// never changes what this method returns.
			bool result = false;

			testN5101AConnectionLabel.Text = "";
			testN5101AForDramLabel.Text = "";

			testN5101AConnectionLabel.Text
				= "Testing I/O connection for N5101A PCI card " + hwSystem.N5101AName + " ... ";
			// Each step repaints its label before making a blocking call to the hardware.
			System.Windows.Forms.Application.DoEvents();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			result = hwSystem.TestN5101AConnection();
			// A fixed 500 ms pause runs after each connection test, even when the test fails
			// quickly.
			System.Threading.Thread.Sleep( 500 );
			testN5101AConnectionLabel.Text += ( " " + ((result) ? "PASS" : "FAIL") );
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			testN5101AForDramLabel.Text
				= "Checking for DRAM modules on the N5101A PCI card " + hwSystem.N5101AName + " ... ";
			System.Windows.Forms.Application.DoEvents();
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			hwSystem.TestForDram();
			testN5101AForDramLabel.Text += (" " + N5101A_HwSystem.ConvertDramSizeToString(hwSystem.DRAM) + " detected.");
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			return result;
		}

		#endregion Private Methods

		#region Member Variables
		private System.Windows.Forms.Button nextButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.GroupBox footerGroupBox;
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.Label pageDescriptionLabel;
		private System.Windows.Forms.Label pageTitleLabel;
		private System.Windows.Forms.GroupBox headerBox;
		private System.Windows.Forms.Label testN5101AForDramLabel;
		private System.Windows.Forms.Label testN5101AConnectionLabel;
		private System.Windows.Forms.Label footerLabel;
		private System.Windows.Forms.Label selfTestsLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		// Instrument interface object reference.
		private readonly N5101A_BlackBox_HwSystem hwSystem = null;
		// This flag indicates whether to run the self test procedures.
		// If it is false then only the I/O connections are checked instead.
		private readonly bool runSelfTests = false;

		#endregion Member Variables
	}
}
