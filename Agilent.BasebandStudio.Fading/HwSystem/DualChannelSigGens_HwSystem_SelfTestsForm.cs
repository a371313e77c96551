/*
 * Runs the self tests of both channels of a dual-channel system one after the other by wrapping
 * two per-channel self-test dialogs. The constructor builds both child dialogs up front from the
 * channel sub-systems, using the same run-tests and skip-DRAM flags. OnLoad then shows channel 1
 * modally, stops if it is cancelled, and otherwise shows channel 2. This form's DialogResult
 * carries the combined outcome back to the caller.
 */
using System;
using System.Windows.Forms;
namespace Agilent.BasebandStudio.Fading.HwSystem
{
	/// <summary>
	/// Internal class used for running and displaying the self tests for the dual channel signal generators hardware system.
	/// </summary>
	internal class DualChannelSigGens_HwSystem_SelfTestsForm : System.Windows.Forms.Form
	{
		#region Members

		private System.ComponentModel.Container components = null;
		
		private readonly N5101A_Visa_HwSystem_SelfTestsForm ch1SelfTestsForm;
		private readonly N5101A_Visa_HwSystem_SelfTestsForm ch2SelfTestsForm;
		
		#endregion

		#region Constructors/Destructor
		
		/// <summary>
		/// Throws ArgumentNullException for a null system before any dialog is built. The channel
		/// suffix on each child's title tells the two dialogs apart, and both open centred on this
		/// form.
		/// </summary>
		public DualChannelSigGens_HwSystem_SelfTestsForm(DualChannelSigGens_HwSystem hwSystem, bool runSelfTests, bool skipDramVerification)
		{
			if (hwSystem == null)
			{
				throw new ArgumentNullException("hwSystem");
			}

			InitializeComponent();

			ch1SelfTestsForm = new N5101A_Visa_HwSystem_SelfTestsForm(hwSystem.Channel1HwSystem, runSelfTests, skipDramVerification);
			ch2SelfTestsForm = new N5101A_Visa_HwSystem_SelfTestsForm(hwSystem.Channel2HwSystem, runSelfTests, skipDramVerification);

			ch1SelfTestsForm.Text += " - Channel 1";
			ch2SelfTestsForm.Text += " - Channel 2";

			ch1SelfTestsForm.StartPosition = FormStartPosition.CenterParent;
			ch2SelfTestsForm.StartPosition = FormStartPosition.CenterParent;
		}
		#endregion

		#region Implementation
		
		#region Form Events
		protected override void OnLoad(System.EventArgs e) 
		{
			base.OnLoad(e);
			
			DialogResult result = DialogResult.None;

			// ShowDialog blocks until the channel 1 dialog closes, so channel 2's tests never
			// start while channel 1's are still open.
			result = ch1SelfTestsForm.ShowDialog(this);

			// A Cancel from channel 1 skips channel 2 entirely and hands Cancel to the caller; any
			// other result goes on to channel 2.
			if (result == DialogResult.Cancel)
			{
				DialogResult = DialogResult.Cancel;
				return;
			}

			// Channel 2's result alone becomes this form's result. For example, channel 1 OK
			// followed by channel 2 Cancel yields Cancel.
			DialogResult = ch2SelfTestsForm.ShowDialog(this);
		}
		#endregion

		#region IDisposable Members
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
		#endregion

		#region Misc Private Methods

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Name = "DualChannelSigGens_HwSystem_SelfTestsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DualChannelSigGens_HwSystem_SelfTestsForm";

		}
		#endregion

		#endregion

		#endregion
	}
}
