/*
 * Runs pass/fail checks against a source/Arb/SA system and lists each result in a list box. The
 * checks start from the Activated handler, which is guarded so they run once. Each check goes
 * through Check, which writes the named result and any failure message from the engine, then
 * returns the outcome so the caller can combine it. The signal generator is always checked, the
 * Arb and analyzer only when the system has them, and the system tests only when self-tests were
 * asked for and every earlier check passed. OK stays disabled until a summary line is written.
 */
using System.Collections;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Dialog that runs the checks of a source/Arb/SA system with the engine set in
	/// <see cref="Source_Arb_SA_HwSystem.SelfTestsEngine" />: the I/O, model and firmware of each
	/// instrument and, for the self-tests, the RF, reference and I/Q system tests.
	/// </summary>
	public class Source_Arb_SA_HwSystem_SelfTestsForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Check indexes this array by the numeric value of a Test member, so each name's position
		/// must equal that member's value, and a new test needs its name at the matching index.
		/// </summary>
		private static readonly string[] TestNames = new string[] {
			"Signal generator I/O connection", "Signal generator model supported", "Signal generator firmware compatible",
			"Arb I/O connection", "Arb model supported", "Arb firmware compatible",
			"Spectrum analyzer I/O connection", "Spectrum analyzer model supported", "Spectrum analyzer firmware compatible",
			"System test: RF", "System test: reference", "System test: I/Q" };

		private System.Windows.Forms.Label headerLabel;
		private System.Windows.Forms.ListBox resultsListBox;
		private System.Windows.Forms.Button okButton;

		private Source_Arb_SA_HwSystem m_hwSystem;
		private bool m_runSelfTests;
		/// <summary>
		/// Activated fires again whenever the dialog regains focus, so this flag keeps the checks
		/// from running a second time.
		/// </summary>
		private bool m_testsRun = false;

		public Source_Arb_SA_HwSystem_SelfTestsForm(Source_Arb_SA_HwSystem hwSystem, bool runSelfTests)
		{
			InitializeComponent();
			m_hwSystem = hwSystem;
			m_runSelfTests = runSelfTests;
			Text = runSelfTests ? "Run Self-Tests" : "Test I/O Connections";
			headerLabel.Text = Text + " for " + hwSystem.SystemDescription;
		}

		private void InitializeComponent()
		{
			this.headerLabel = new System.Windows.Forms.Label();
			this.resultsListBox = new System.Windows.Forms.ListBox();
			this.okButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// headerLabel
			this.headerLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
			this.headerLabel.Location = new System.Drawing.Point(8, 8);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(440, 32);
			// resultsListBox
			this.resultsListBox.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.resultsListBox.HorizontalScrollbar = true;
			this.resultsListBox.Location = new System.Drawing.Point(8, 48);
			this.resultsListBox.Name = "resultsListBox";
			this.resultsListBox.Size = new System.Drawing.Size(440, 238);
			this.resultsListBox.TabIndex = 1;
			// okButton
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Enabled = false;
			this.okButton.Font = new System.Drawing.Font("Verdana", 8F);
			this.okButton.Location = new System.Drawing.Point(192, 296);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(72, 25);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			// Source_Arb_SA_HwSystem_SelfTestsForm
			this.AcceptButton = this.okButton;
			this.ClientSize = new System.Drawing.Size(456, 328);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.resultsListBox);
			this.Controls.Add(this.headerLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "Source_Arb_SA_HwSystem_SelfTestsForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Activated += new System.EventHandler(this.Source_Arb_SA_HwSystem_SelfTestsForm_Activated);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The checks run once, when the dialog is first shown.
		/// </summary>
		private void Source_Arb_SA_HwSystem_SelfTestsForm_Activated(object sender, System.EventArgs e)
		{
			if (m_testsRun)
			{
				return;
			}
			m_testsRun = true;
			Source_Arb_SA_HwSystem_SelfTestsEngine engine = Source_Arb_SA_HwSystem.SelfTestsEngine;
			if (engine == null)
			{
				resultsListBox.Items.Add("No self-tests are available for this hardware system.");
				okButton.Enabled = true;
				return;
			}
			// The checks block the UI thread, so the wait cursor and the DoEvents call in Check
			// are the only feedback while they run.
			Cursor.Current = Cursors.WaitCursor;
			// The non-short-circuit & makes all three checks run and list their rows even after
			// one fails; with && the later rows would be missing.
			bool passed = Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.TestSgIO, engine.TestSgIO())
				& Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.IsSgModelSupported, engine.IsSgModelSupported())
				& Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.SgHasCompatibleFirmware, engine.SgHasCompatibleFirmware());
			if (m_hwSystem.HasExtArb)
			{
				passed &= Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.TestArbIO, engine.TestArbIO())
					& Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.IsArbModelSupported, engine.IsArbModelSupported())
					& Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.ArbHasCompatibleFirmware, engine.ArbHasCompatibleFirmware());
			}
			if (m_hwSystem.HasSA)
			{
				passed &= Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.TestSaIO, engine.TestSaIO())
					& Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.IsSaModelSupported, engine.IsSaModelSupported())
					& Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.SaHasCompatibleFirmware, engine.SaHasCompatibleFirmware());
			}
			// The system-test result replaces passed rather than combining with it, which loses
			// nothing because this branch runs only when passed is already true.
			if (m_runSelfTests && passed)
			{
				Source_Arb_SA_HwSystem_SelfTestsEngine.TestStatus status = engine.RunSystemTest(m_hwSystem);
				passed = Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.SystemTestRF, status.rfPassed)
					& Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.SystemTestReference, status.refPassed)
					& Check(engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test.SystemTestIQ, status.iqPassed);
			}
			resultsListBox.Items.Add("");
			resultsListBox.Items.Add(passed ? "All tests passed." : "Some tests failed.");
			Cursor.Current = Cursors.Default;
			okButton.Enabled = true;
		}

		private bool Check(Source_Arb_SA_HwSystem_SelfTestsEngine engine, Source_Arb_SA_HwSystem_SelfTestsEngine.Test test, bool passed)
		{
			resultsListBox.Items.Add(TestNames[(int)test] + " -- " + (passed ? "PASS" : "FAIL"));
			if (!passed)
			{
				resultsListBox.Items.Add("    " + engine.GetTestFailureMessage(test));
			}
			// Lets the list box repaint after each row before the next check blocks the UI thread
			// again.
			Application.DoEvents();
			return passed;
		}
	}
}
