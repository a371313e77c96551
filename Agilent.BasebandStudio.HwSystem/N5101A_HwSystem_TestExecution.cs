/*
 * A user control that runs one numbered test through a self-tests engine and shows a header, a
 * PASS or FAIL result and a follow-on instruction. The two-argument constructor binds the test
 * number and engine, and RunTest composes the labels from the result and from whether the number
 * is zero.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_HwSystem_TestExecution.
	/// </summary>
	public class N5101A_HwSystem_TestExecution : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label footerLabel;
		private System.Windows.Forms.Label resultsLabel;
		private System.Windows.Forms.Label headerLabel;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private N5101A_HwSystem_SelfTestsEngine m_selfTestsEngine = null;
		private int m_testNumber = 0;

		public N5101A_HwSystem_TestExecution()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		public N5101A_HwSystem_TestExecution(int testNumber, N5101A_HwSystem_SelfTestsEngine selfTestsEngine)
			: this()
		{
			m_testNumber = testNumber;
			m_selfTestsEngine = selfTestsEngine;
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.footerLabel = new System.Windows.Forms.Label();
			this.resultsLabel = new System.Windows.Forms.Label();
			this.headerLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// footerLabel
			// 
			this.footerLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.footerLabel.Location = new System.Drawing.Point(58, 195);
			this.footerLabel.Name = "footerLabel";
			this.footerLabel.Size = new System.Drawing.Size(320, 72);
			this.footerLabel.TabIndex = 131;
			this.footerLabel.Text = "Press the Next button to continue.";
			// 
			// resultsLabel
			// 
			this.resultsLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.resultsLabel.Location = new System.Drawing.Point(56, 115);
			this.resultsLabel.Name = "resultsLabel";
			this.resultsLabel.Size = new System.Drawing.Size(320, 56);
			this.resultsLabel.TabIndex = 130;
			// 
			// headerLabel
			// 
			this.headerLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.headerLabel.Location = new System.Drawing.Point(56, 40);
			this.headerLabel.Name = "headerLabel";
			this.headerLabel.Size = new System.Drawing.Size(320, 56);
			this.headerLabel.TabIndex = 129;
			this.headerLabel.Text = "Running self-test OR troubleshooting test ...";
			// 
			// N5101A_HwSystem_TestExecution
			// 
			this.Controls.Add(this.footerLabel);
			this.Controls.Add(this.resultsLabel);
			this.Controls.Add(this.headerLabel);
			this.Name = "N5101A_HwSystem_TestExecution";
			this.Size = new System.Drawing.Size(436, 296);
			this.ResumeLayout(false);
		}
		#endregion

		public int TestNumber
		{
			get
			{
				return m_testNumber;
			}
		}

		// Singular test entry, e.g. for self-tests after wizard connect...
		public bool RunTest()
		{
			bool result = false;
			resultsLabel.Text = (""); 
			footerLabel.Text = ("");
			// Without an engine the result and footer stay cleared, the header keeps its old text,
			// and the method returns false.
			if (m_selfTestsEngine != null)
			{
				headerLabel.Text = ("Running " + m_selfTestsEngine.GetTestDescription(m_testNumber) + " ...");
				// DoEvents lets the header repaint before the engine call blocks the UI thread.
				Application.DoEvents();
				Cursor.Current = Cursors.WaitCursor;
				result = m_selfTestsEngine.RunTest(m_testNumber);
				Cursor.Current = Cursors.Default;
				resultsLabel.Text = ("Test Result: " + (result ? " PASS" : " FAIL"));
				// Test 0 passing gives the Finish message, and test 0 failing gives "Press the
				// Next button to continue." Any other passing test gives "Press the Next button to
				// continue." A failing one appends the engine's repeat instruction, for example
				// "Press the Next button to continue or X and press the Back button to run the
				// test again."
				footerLabel.Text = (m_testNumber != 0 ? "Press the Next button to continue" +
														(result ? "." : " or "
																		+ m_selfTestsEngine.GetTestRepeatInstruction(m_testNumber)
																		+ " and press the Back button to run the test again.")
														: (result ? "Press the Finish button to continue using the hardware system."
																  : "Press the Next button to continue."));
			}
			return result;
		}
	}
}
