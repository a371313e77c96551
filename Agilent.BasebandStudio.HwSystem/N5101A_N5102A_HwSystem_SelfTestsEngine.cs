/*
 * Runs the self-tests and troubleshooting tests for a system made of an N5101A PCI card joined to
 * an N5102A over a digital bus, extending the N5101A engine. Tests are indexed 0 to 3: index 0 is
 * the full system self-test and indices 1 to 3 are the troubleshooting tests. Each per-test method
 * switches on that index to return text, a diagram resource name, instructions or a result.
 * Hardware tests open a session on the card, reset an N5102Control, load a bit file through
 * ConfigureN5101A, set the control idle and then run a loopback test, and a finally block closes
 * the session. GetProbableCauseOfFailure combines the four results into one suspected component.
 */
using System;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_N5102A_HwSystem_SelfTestsEngine.
	/// </summary>
	public class N5101A_N5102A_HwSystem_SelfTestsEngine : N5101A_HwSystem_SelfTestsEngine
	{
		/// <summary>
		/// These test indices are also the positions in the results array that
		/// GetProbableCauseOfFailure reads.
		/// </summary>
		private const int System_Test                      =  0;
		private const int N5102ABus_Test                   =  1;
		private const int N5101ALoopback_CableFixture_Test =  2;
		private const int N5101ALoopback_Fixture_Test      =  3;
		/// <summary>
		/// Counts only indices 1 to 3, so the system test at index 0 is not included.
		/// </summary>
		private const int m_numberOfTroubleshootingTests = 3;

		public N5101A_N5102A_HwSystem_SelfTestsEngine(N5101A_N5102A_HwSystem hwSystem)
			: base(hwSystem)
		{
		}

		/// <summary>
		/// Used in instructions and descriptions. It is null when no hardware system is set, and C#
		/// concatenation then turns it into empty text.
		/// </summary>
		private string N5102ADescription
		{
			get
			{
				if ( m_hwSystem == null )
					return null;

				return ( m_hwSystem as N5101A_N5102A_HwSystem ).N5102ADescription;
			}
		}

		public override string[] GetSelfTestsSetupInstructions()
		{
			string[] instructions = new string[] {

				"1.  Connect the Loopback Test Single Ended IO Dual 40 Pin board to the Device Interface connector on the rear of the " + N5102ADescription + ".", "",
				"2.  Ensure that there are no connections to the two 40-pin connectors on the Loopback Test board.", "",
				"3.  Press the Next button to run the self-tests."
			};

			return instructions;
		}
		public override string GetSelfTestsSetupDiagram()
		{
			return "Agilent.BasebandStudio.HwSystem.N5101A_N5102A_HwSystem_SelfTests.jpg";
		}

		public override void StartTroubleshootingTests()
		{
			SetN5101ALed(true);
		}
		/// <summary>
		/// Resets the N5102 control, loads the reset bit file onto the card and leaves the control
		/// idle. Exceptions are not caught here, but the finally block still closes the session.
		/// </summary>
		protected override void ResetN5101AAfterLoopbackTest()
		{
			N5101ASession session = null;
			try
			{
				session = N5101A.CreateSession();
				session.Open();

				N5102Control control = new N5102Control((ushort)101, "TestType");
				control.Session = session;
				control.Reset();
				ConfigureN5101A( session, @"Agilent.BasebandStudio.HwSystem.N5101A_HwSystem_Reset.bit" );
				control.Idle();
			}
			finally
			{
				if ( session != null )
					session.Close();
			}
		}

		public override bool RunSelfTests()
		{
			bool isPassed = false;

			// The card is reset both before and after the device loopback test, so each run starts
			// and ends from the reset configuration. The test details go to m_selfTestDetails.
			ResetN5101AAfterLoopbackTest();
			isPassed = RunN5102ALoopbackTest( N5102LoopbackTestType.Device, ref m_selfTestDetails );
			ResetN5101AAfterLoopbackTest();

			return isPassed;
		}

		public override void EndTroubleshootingTests()
		{
			SetN5101ALed(false);
		}

		public override int GetNumberOfTroubleshootingTests()
		{
			return m_numberOfTroubleshootingTests;
		}

		public override string GetTestDescription(int testNumber)
		{
			// Troubleshooting tests get a numbered prefix, so test 2 reads "Troubleshooting Test 2
			// of 3:" followed by its description. The system test replaces the prefix entirely,
			// and unknown numbers return the prefix alone.
			string testDescription = "Troubleshooting Test " + testNumber + " of " + m_numberOfTroubleshootingTests + ":  ";

			switch ( testNumber )
			{
				case System_Test:
					testDescription = "System Self-Tests:  N5101A PCI card, " + N5102ADescription + " and Digital Bus cable";
					break;
				case N5101ALoopback_CableFixture_Test:
					testDescription += "N5101A PCI card, Digital Bus cable and Loopback Fixture";
					break;
				case N5101ALoopback_Fixture_Test:
					testDescription += "N5101A PCI card and Loopback Fixture";
					break;
				case N5102ABus_Test:
					testDescription += N5102ADescription + " Digital Bus";
					break;
				default:
					break;	
			}

			return testDescription;
		}
		public override string GetTestDiagram(int testNumber)
		{
			string testDiagram = "Agilent.BasebandStudio.HwSystem.";

			switch ( testNumber )
			{
				case System_Test:
				// The bus test shares the system self-test diagram.
				case N5102ABus_Test:
					testDiagram = testDiagram + "N5101A_N5102A_HwSystem_SelfTests.jpg";
					break;
				case N5101ALoopback_CableFixture_Test:
					testDiagram = testDiagram + "N5101A_N5102A_HwSystem_N5101ALoopback_CableFixture.jpg";
					break;
				case N5101ALoopback_Fixture_Test:
					testDiagram = testDiagram + "N5101A_N5102A_HwSystem_N5101ALoopback_Fixture.jpg";
					break;
				// Unknown numbers return only the namespace prefix, with no file name.
				default:
					break;	
			}

			return testDiagram;
		}
		public override string[] GetTestInstructions(int testNumber)
		{
			string[] testInstructions = null;
						
			switch ( testNumber )
			{
				case System_Test:
					testInstructions = new string[] {
						"1.  Ensure that the N5101A PCI card with the lit LED is securely connected to the " + N5102ADescription + ".", "",
						"2.  Ensure that the Loopback Test board is securely connected to the " + N5102ADescription + ".", "",
						"3.  Press the Next button to run the system self-tests."};
					break;
				case N5101ALoopback_CableFixture_Test:
					testInstructions = new string[] {
						"1.  Disconnect the Digital Bus cable from the " + N5102ADescription + ".", "",
						"2.  Connect the Loopback Fixture to the Digital Bus cable.", "",
						"3.  Press the Next button to run the test."};
					break;
				case N5101ALoopback_Fixture_Test:
					testInstructions = new string[] {
						"1.  Disconnect the Digital Bus cable from the N5101A PCI card.", "",
						"2.  Move the Loopback Fixture from the Digital Bus cable to the N5101A PCI card.", "",
						"3.  Press the Next button to run the test."};
					break;
				case N5102ABus_Test:
					testInstructions = new string[] {
						"1.  Press the Next button to run the test."};
					break;
				// Unknown numbers leave the result null.
				default:
					break;	
			}

			return testInstructions;
		}
		public override string GetTestRepeatInstruction(int testNumber)
		{
			// The system test and unknown numbers return an empty string.
			string testRepeatInstruction = "";

			switch ( testNumber )
			{
				case N5102ABus_Test:
				case N5101ALoopback_CableFixture_Test:
					testRepeatInstruction = "ensure that the connections are secure";
					break;
				case N5101ALoopback_Fixture_Test:
					testRepeatInstruction = "ensure that the Loopback Fixture is securely attached to the N5101A PCI card";
					break;
				default:
					break;
			}

			return testRepeatInstruction;
		}
		public override bool RunTest(int testNumber)
		{
			bool isPassed = false;

			switch ( testNumber )
			{
				case System_Test:
					isPassed = RunSelfTests();
					break;
				case N5101ALoopback_CableFixture_Test:
				case N5101ALoopback_Fixture_Test:
					// Both fixture tests reset the card first and then run the external loopback
					// test from the base engine.
					ResetN5101AAfterLoopbackTest();
					isPassed = RunN5101AExternalLoopbackTest();
					break;
				case N5102ABus_Test:
					// The bus test uses the External loopback type and discards its details
					// instead of storing them in m_selfTestDetails.
					string[] testDetail = null;
					isPassed = RunN5102ALoopbackTest( N5102LoopbackTestType.External, ref testDetail );
					break;
				default:
					break;	
			}
			return (isPassed);
		}

		public override string GetProbableCauseOfFailure( bool[] testResults )
		{
			bool isN5101ALoopbackCableFixturePassed  = false;
			bool isN5102ABusPassed                   = false;
			bool isN5101ALoopbackFixturePassed       = false;
			bool isSystemTestPassed                  = true;

			string cause = "Unknown";

			// Expects exactly four results, one per test index. Any other length gives "Unknown".
			if ( testResults.Length != 4 )
				return cause;

			isSystemTestPassed = testResults[ System_Test ];
			isN5102ABusPassed = testResults[ N5102ABus_Test ];
			isN5101ALoopbackCableFixturePassed = testResults[ N5101ALoopback_CableFixture_Test ];
			isN5101ALoopbackFixturePassed = testResults[ N5101ALoopback_Fixture_Test ];

			// The conditions are checked in order and the first match wins. For example, both
			// fixture tests failing while the bus test passes blames the card or fixture, and all
			// four passing gives "None". One fixture test failing alone, or only the system test
			// failing, falls through to "Digital Bus connections".
			if ( ! isN5101ALoopbackCableFixturePassed && ! isN5101ALoopbackFixturePassed  && ! isN5102ABusPassed )
				cause = "Digital Bus cable";
			else if (! isN5101ALoopbackCableFixturePassed && ! isN5101ALoopbackFixturePassed  && isN5102ABusPassed )
				cause = "N5101A PCI card or Loopback Fixture";
			else if (! isN5102ABusPassed && isN5101ALoopbackCableFixturePassed  && isN5101ALoopbackFixturePassed )
				cause = N5102ADescription;
			else if ( isSystemTestPassed && isN5101ALoopbackCableFixturePassed  && isN5101ALoopbackFixturePassed  && isN5102ABusPassed )
				cause = "None";
			else
				cause = "Digital Bus connections";

			return cause;
		}

        /// <summary>
        /// Loads the system bit file and reports whether the control sees an N5102 attached. Any
        /// exception is swallowed and gives false, and the session is closed in either case.
        /// </summary>
        public static bool TestN5102AConnection(N5101AResource n5101A)
        {
            bool isN5102AConnected = false;
            N5101ASession session = null;
            try
            {
                session = n5101A.CreateSession();
                session.Open();

                N5102Control control = new N5102Control((ushort)101, "TestType");
                control.Session = session;
                control.Reset();
                ConfigureN5101A(session, @"Agilent.BasebandStudio.HwSystem.N5101A_N5102A_HwSystem.bit");
                control.Idle();
                isN5102AConnected = control.isN5102Connected;
            }
            catch (Exception)
            {

            }
            finally
            {
                if (session != null)
                    session.Close();
            }
            return isN5102AConnected;
        }
		
			
		// **********************************************
		//
		//			   HELPER FUNCTIONS
		//
		// **********************************************

		private bool RunN5102ALoopbackTest( N5102LoopbackTestType testType , ref string[] testDetails )
		{
			bool isPassed = false;
			N5101ASession session = null;
			N5102Control control = new N5102Control((ushort)101, "TestType");
			try
			{
				session = N5101A.CreateSession();
				session.Open();
				control.Session = session;
				control.Reset();
				ConfigureN5101A( session, @"Agilent.BasebandStudio.HwSystem.N5101A_N5102A_HwSystem.bit" );
				control.Idle();
				// If anything in session setup, configuration or the test throws, the catch
				// swallows it and the result stays false.
				isPassed = control.RunLoopbackTest(testType, out testDetails);
			}
			catch
			{
			}
			finally
			{
				if ( session != null )
					session.Close();
			}

			return isPassed;
		}
	}
}
