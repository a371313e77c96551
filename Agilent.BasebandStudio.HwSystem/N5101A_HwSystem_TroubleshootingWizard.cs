/*
 * Runs a step-by-step troubleshooting wizard over the troubleshooting tests of an
 * N5101A_HwSystem_SelfTestsEngine. The constructor builds an instructions tab and an execution tab
 * for each test, followed by a summary tab. DoPageChanged runs the test when an execution tab is
 * shown and stores its pass/fail result. It later fills the summary tab with every result and the
 * engine's probable cause of failure. Tests are started when the first tab is shown and ended from
 * the Finish button.
 */
using System;
using System.Collections;
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.N5101A;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	public class N5101A_HwSystem_TroubleshootingWizard : Base_Wizard
	{
		private TabPage summaryTabPage;
		private RichTextBox resultsTextBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		N5101A_HwSystem_SelfTestsEngine m_selfTestsEngine = null;
		/// <summary>
		/// One pass flag per test index, true meaning pass; entries stay false until their test
		/// runs, so the summary reports an unrun test as FAIL.
		/// </summary>
		bool[] m_testResults = null;

		#region GUI Code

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

		private void InitializeComponent()
		{
			this.summaryTabPage = new System.Windows.Forms.TabPage();
			this.resultsTextBox = new System.Windows.Forms.RichTextBox();
			this.tabControl.SuspendLayout();
			this.summaryTabPage.SuspendLayout();
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.summaryTabPage);
			this.tabControl.Name = "tabControl";
			// 
			// summaryTabPage
			// 
			this.summaryTabPage.Controls.Add(this.resultsTextBox);
			this.summaryTabPage.Location = new System.Drawing.Point(4, 22);
			this.summaryTabPage.Name = "summaryTabPage";
			this.summaryTabPage.Size = new System.Drawing.Size(454, 302);
			this.summaryTabPage.TabIndex = 0;
			this.summaryTabPage.Text = "Summary of test results and diagnostic of probable cause of failure";
			// 
			// resultsTextBox
			// 
			this.resultsTextBox.BackColor = System.Drawing.SystemColors.Menu;
			this.resultsTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.resultsTextBox.Cursor = System.Windows.Forms.Cursors.Default;
			this.resultsTextBox.DetectUrls = false;
			this.resultsTextBox.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.resultsTextBox.Location = new System.Drawing.Point(60, 32);
			this.resultsTextBox.Name = "resultsTextBox";
			this.resultsTextBox.ReadOnly = true;
			this.resultsTextBox.Size = new System.Drawing.Size(364, 240);
			this.resultsTextBox.TabIndex = 2;
			this.resultsTextBox.Text = "";
			// 
			// N5101A_HwSystem_TroubleshootingWizard
			// 
			this.Name = "N5101A_HwSystem_TroubleshootingWizard";
			this.tabControl.ResumeLayout(false);
			this.summaryTabPage.ResumeLayout(false);

		}

		#endregion

		#region Wizard Specific Code

		public N5101A_HwSystem_TroubleshootingWizard( N5101A_HwSystem_SelfTestsEngine selfTestsEngine )
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			// Remove a bunch of tabpages from the designer view
			tabControl.TabPages.Remove( this.summaryTabPage );


			// Add a bunch of dynamic tabpages
			m_selfTestsEngine = selfTestsEngine;
			// With no engine or a test count of zero, the wizard keeps no test tabs and no summary
			// tab, and m_testResults stays null.
			if( m_selfTestsEngine != null && m_selfTestsEngine.GetNumberOfTroubleshootingTests() > 0 )
			{
				// Test indices run from 0 to the reported count inclusive, so the array needs
				// count+1 slots; a count of 2 gives indices 0, 1 and 2.
				m_testResults = new bool[ m_selfTestsEngine.GetNumberOfTroubleshootingTests()+1 ];

				for( int i = 0; i <= m_selfTestsEngine.GetNumberOfTroubleshootingTests(); i++ )
				{
					// Each test adds two tabs in this order, instructions then execution; a count
					// of 2 yields six test tabs plus the summary.
					AddTabPage( 
						m_selfTestsEngine.GetTestDescription(i), 
						new N5101A_HwSystem_TestInstructions(
							selfTestsEngine.GetTestInstructions(i),
							selfTestsEngine.GetTestDiagramImage(i)) );

					AddTabPage( 
						m_selfTestsEngine.GetTestDescription(i), 
						new N5101A_HwSystem_TestExecution( i, selfTestsEngine ) );
				}


				//Add the remaining tabpages
				tabControl.TabPages.Add( this.summaryTabPage );
			}

		}

		public override string Description { get {return "Troubleshooting Wizard";} }

		private void AddTabPage( string pageDescription, Control control )
		{
			TabPage newTabPage = new TabPage();
			newTabPage.Text = pageDescription;
			control.Location = new Point(8, 8);
			newTabPage.Controls.Add( control );
			tabControl.TabPages.Add ( newTabPage );
		}

		public override void DoPageChanged(TabPage page)
		{
			base.DoPageChanged (page);

			// Showing the first tab starts the troubleshooting session on the engine, which
			// DoFinishButtonPressed later ends.
			if( tabControl.SelectedIndex == 0 )
			{
				m_selfTestsEngine.StartTroubleshootingTests();
			}

			if( page.Controls.Count > 0 && page.Controls[0] is N5101A_HwSystem_TestExecution )
			{
				N5101A_HwSystem_TestExecution testExecution = (page.Controls[0] as N5101A_HwSystem_TestExecution);
				// The result is stored under the control's own TestNumber rather than the tab
				// position, because two tabs exist per test.
				m_testResults[testExecution.TestNumber] = testExecution.RunTest();
				// Only test 0's latest result decides whether Finish is offered.
				OnFinishButtonVisible( m_testResults[0] );
			}
			else if( page == this.summaryTabPage && m_selfTestsEngine != null )
			{
				ArrayList alPassFailResults = new ArrayList();
				for( int i=0; i <= m_selfTestsEngine.GetNumberOfTroubleshootingTests(); i++ )
				{
					alPassFailResults.Add( m_selfTestsEngine.GetTestDescription( i ) + " -- " + (m_testResults[i] ? "PASS" : "FAIL") );
					alPassFailResults.Add( "" );
				}
				alPassFailResults.Add( "" );
				// The whole result array goes to the engine, which derives the probable cause from
				// the pass/fail pattern.
				alPassFailResults.Add( "PROBABLE CAUSE OF FAILURE:  " + m_selfTestsEngine.GetProbableCauseOfFailure(m_testResults) );
				alPassFailResults.Add( "" );
				resultsTextBox.Lines = alPassFailResults.ToArray(typeof(string)) as string[] ;
			}

			OnNextButtonSelect();
		}

		public override void DoFinishButtonPressed() 
		{
			m_selfTestsEngine.EndTroubleshootingTests();
		}		

		#endregion

	}
}
