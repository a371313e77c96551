/*
 * Drives the troubleshooting wizard for an N5101A PCI card linked to a source instrument reached
 * through a VISA resource. Each text and diagram method switches on a test number from 0 to 4 and
 * returns the wording, resource image name or repeat hint for that step. RunTest sends test 0 to
 * RunSelfTests, tests 1 and 2 to the card's external loopback, and tests 3 and 4 to a generator
 * loopback that sends diagnostic commands and polls for a result. StartTroubleshootingTests and
 * EndTroubleshootingTests bracket a run by lighting the card LED and showing or clearing a message
 * on the instrument. GetProbableCauseOfFailure then turns the five pass results, indexed by these
 * same numbers, into a likely faulty part.
 */
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102;
using Agilent.BasebandStudio.Visa;
using System.Threading;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for N5101A_Source_HwSystem_SelfTestsEngine.
	/// </summary>
	public class N5101A_Source_HwSystem_SelfTestsEngine : N5101A_HwSystem_SelfTestsEngine
	{
		/// <summary>
		/// Index constants for the troubleshooting tests, shared with every switch in this class.
		/// </summary>
		private const int System_Test                      =  0;
		/// <summary>
		/// The instructions move the Loopback Fixture step by step: first on the cable at the card,
		/// then on the card itself, then on the source, then on the cable at the source.
		/// </summary>
		private const int N5101ALoopback_CableFixture_Test =  1;
		private const int N5101ALoopback_Fixture_Test      =  2;
		private const int SourceLoopback_Fixture_Test      =  3;
		private const int SourceLoopback_CableFixture_Test =  4;
		/// <summary>
		/// Tests 1 to 4 follow the system self-test 0, so text reads "Test n of 4".
		/// </summary>
		private const int m_numberOfTroubleshootingTests = 4;

		/// <summary>
		/// Source and SourceDescription cast m_hwSystem back to N5101A_Source_HwSystem, so the
		/// instrument data come from the object passed here.
		/// </summary>
		public N5101A_Source_HwSystem_SelfTestsEngine(N5101A_Source_HwSystem hwSystem)
			: base(hwSystem)
		{
		}

		private VisaDeviceResource Source
		{
			get
			{
				// When no hardware system is set, CreateSession in the helper methods throws on
				// null, and their catch blocks absorb it.
				if ( m_hwSystem == null )
					return null;

				return ( m_hwSystem as N5101A_Source_HwSystem ).Source;
			}
		}

		private string SourceDescription
		{
			get
			{
				if ( m_hwSystem == null )
					return null;

				// A null description concatenates as empty text in every instruction and
				// description string below.
				return ( m_hwSystem as N5101A_Source_HwSystem ).VisaResourceDescription;
			}
		}

		public override void StartTroubleshootingTests()
		{
			SetN5101ALed(true);
			// The message lets the user pick out the generator under test; test 0 instructions
			// quote the same text.
			SourceWriteToDisplay("N5101A LOOPBACK TEST");
		}


		public override bool RunSelfTests()
		{
			bool isPassed = false;

			// ResetN5101AAfterLoopbackTest runs both before and after the pair, so the card is
			// reset whichever test ran earlier or runs next.
			ResetN5101AAfterLoopbackTest();
			// The && short-circuits, so the generator test is skipped when the internal card
			// loopback fails.
			isPassed = RunN5101AInternalLoopbackTest() && RunSourceExternalLoopbackTest( false );
			ResetN5101AAfterLoopbackTest();

			return isPassed;
		}

		public override void EndTroubleshootingTests()
		{
			SetN5101ALed(false);
			// An empty message clears the generator display.
			SourceWriteToDisplay("");
		}

		public override int GetNumberOfTroubleshootingTests()
		{
			return m_numberOfTroubleshootingTests;
		}

		public override string GetTestDescription(int testNumber)
		{
			// Tests 1 to 4 append to this prefix, test 0 replaces it, and unknown numbers return
			// the prefix alone; for example, test 3 gives "Troubleshooting Test 3 of 4:  "
			// followed by the source description and " and Loopback Fixture".
			string testDescription = "Troubleshooting Test " + testNumber + " of " + m_numberOfTroubleshootingTests + ":  ";

			switch ( testNumber )
			{
				case System_Test:
					testDescription = "System Self-Tests:  N5101A PCI card, " + SourceDescription + " and Digital Bus cable";
					break;
				case N5101ALoopback_CableFixture_Test:
					testDescription += "N5101A PCI card, Digital Bus cable and Loopback Fixture";
					break;
				case N5101ALoopback_Fixture_Test:
					testDescription += "N5101A PCI card and Loopback Fixture";
					break;
				case SourceLoopback_Fixture_Test:
					testDescription += SourceDescription + " and Loopback Fixture";
					break;
				case SourceLoopback_CableFixture_Test:
					testDescription += SourceDescription + ", Digital Bus cable and Loopback Fixture";
					break;
				default:
					break;	
			}

			return testDescription;
		}
		public override string GetTestDiagram(int testNumber)
		{
			// The diagram is named as a resource under this namespace prefix; an unknown number
			// returns the prefix with no file name.
			string testDiagram = "Agilent.BasebandStudio.HwSystem.";

			switch ( testNumber )
			{
				case System_Test:
					testDiagram = testDiagram + "N5101A_Source_HwSystem_SelfTests.jpg";
					break;
				case N5101ALoopback_CableFixture_Test:
					testDiagram = testDiagram + "N5101A_Source_HwSystem_N5101ALoopback_CableFixture.jpg";
					break;
				case N5101ALoopback_Fixture_Test:
					testDiagram = testDiagram + "N5101A_Source_HwSystem_N5101ALoopback_Fixture.jpg";
					break;
				case SourceLoopback_Fixture_Test:
					testDiagram = testDiagram + "N5101A_Source_HwSystem_SourceLoopback_Fixture.jpg";
					break;
				case SourceLoopback_CableFixture_Test:
					testDiagram = testDiagram + "N5101A_Source_HwSystem_SourceLoopback_CableFixture.jpg";
					break;
				default:
					break;	
			}

			return testDiagram;
		}
		public override string[] GetTestInstructions(int testNumber)
		{
			// Unknown test numbers return null, not an empty array.
			string[] testInstructions = null;
						
			switch ( testNumber )
			{
				case System_Test:
					// The empty strings between steps leave a blank line between the numbered
					// instructions.
					testInstructions = new string[] {
						"1.  Check all connectors: they should be clean and undamaged.", "",
						"2.  Ensure that the N5101A PCI card with the lit LED is securely connected to the " + SourceDescription + " displaying \"N5101A LOOPBACK TEST\".", "",
						"3.  Press the Next button to run the system self-tests."};
					break;
				case N5101ALoopback_CableFixture_Test:
					testInstructions = new string[] {
						"1.  Disconnect the Digital Bus cable from the " + SourceDescription + ".", "",
						"2.  Connect the Loopback Fixture to the Digital Bus cable.", "",
						"3.  Press the Next button to run the test."};
					break;
				case N5101ALoopback_Fixture_Test:
					testInstructions = new string[] {
						"1.  Disconnect the Digital Bus cable from the N5101A PCI card.", "",
						"2.  Move the Loopback Fixture from the Digital Bus cable to the N5101A PCI card.", "",
						"3.  Press the Next button to run the test."};
					break;
				case SourceLoopback_Fixture_Test:
					testInstructions = new string[] {
						"1.  Move the Loopback Fixture from the N5101A PCI card to the " + SourceDescription + ".", "",
						"2.  Press the Next button to run the test."};
					break;
				case SourceLoopback_CableFixture_Test:
					testInstructions = new string[] {
						"1.  Remove the Loopback Fixture from the " + SourceDescription + ".", "",
						"2.  Connect the Loopback Fixture to one end of the Digital Bus cable and connect the other end to the " + SourceDescription + ".", "",
						"3.  Press the Next button to run the test."};
					break;
				default:
					break;	
			}

			return testInstructions;
		}
		public override string GetTestRepeatInstruction(int testNumber)
		{
			// Test 0 and numbers outside 1 to 4 get an empty repeat instruction.
			string testRepeatInstruction = "";

			switch ( testNumber )
			{
				case N5101ALoopback_CableFixture_Test:
					testRepeatInstruction = "ensure that the connections are secure";
					break;
				case N5101ALoopback_Fixture_Test:
					testRepeatInstruction = "ensure that the Loopback Fixture is securely attached to the N5101A PCI card";
					break;
				case SourceLoopback_Fixture_Test:
					testRepeatInstruction = "ensure that the Loopback Fixture is securely attached to the " + SourceDescription;
					break;
				case SourceLoopback_CableFixture_Test:
					testRepeatInstruction = "ensure that the connections are secure";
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
					// The card is reset before its external loopback, as RunSelfTests also does.
					ResetN5101AAfterLoopbackTest();
					isPassed = RunN5101AExternalLoopbackTest();
					break;
				case SourceLoopback_Fixture_Test:
				case SourceLoopback_CableFixture_Test:
					// Both fixture setups send the LOOP mode; test 0 uses MESS through
					// RunSelfTests.
					isPassed = RunSourceExternalLoopbackTest( true );
					break;
				default:
					break;	
			}
			return isPassed;
		}
		
			
		// **********************************************
		//
		//			   HELPER FUNCTIONS
		//
		// **********************************************

		private bool RunSourceExternalLoopbackTest(bool isUsingFixture)
		{
			// isUsingFixture selects LOOP for tests 3 and 4 and MESS for the self-test. The result
			// is false when no PASS or FAIL reply comes within three polls or when any step
			// throws. For example, replies of "BUSY" and then "PASS" end the loop on the second
			// poll with a pass and no further sleep.
			bool isPassed = false;
			bool isDone = false;
			InstrumentIOSession session = null;
			try
			{
				session = Source.CreateSession();
				session.Connect();
				// The 10 second timeout covers each write and query below.
				session.TimeoutInMs = 10000;
				// The firmware personality is switched before the LVDS test is started.
				session.WriteLine( ":DIAG:BBG:FMWR:PERS \"Test\"" );
				session.WriteLine( ":DIAG:BBG:TEST:LVDS " + (isUsingFixture ? "LOOP" : "MESS") );

				// wait up to 1.5 seconds for source to run connection test
				for ( int i = 0 ; !isDone && i < 3 ; i++ )
				{
					string response = session.Query( ":DIAG:BBG:TEST:RES?" );
					isDone = ( ( response == "PASS" ) || ( response == "FAIL" ) );
					// Only the exact string "PASS" passes; any other text, including one with
					// trailing characters, keeps polling.
					isPassed = ( response == "PASS" );
					// If all three replies are neither PASS nor FAIL, the loop ends after three
					// sleeps and isPassed keeps the false set by the last reply.
					if ( ! isDone )
						System.Threading.Thread.Sleep( 500 );
				}
			}
			catch
			{
				// This covers a null Source, a failed connect and any write or query that exceeds
				// the timeout.
				isPassed = false;
			}
			finally
			{
				// The session is closed whether the poll finished, timed out or threw.
				if ( session != null )
					session.Close();
			}

			return isPassed;
		}

		private void SourceWriteToDisplay(string message)
		{
			// Writing to the display is best effort. Any failure is swallowed, so starting or
			// ending troubleshooting never fails because of the instrument, and a 5 second timeout
			// applies.
			InstrumentIOSession session = null;
			try
			{
				session = Source.CreateSession();
				session.Connect();
				session.TimeoutInMs = 5000;
				// The message is put inside double quotes as is, so a message containing a quote
				// ends the string early.
				session.WriteLine( "DISPlay:STATus:WINDow:MESSage \"" + message + "\"");
			}
			catch
			{
			}
			finally
			{
				if ( session != null )
					session.Close();
			}
		}

		public override string GetProbableCauseOfFailure( bool[] testResults )
		{
			// These starting values matter only until the length check; after it, all five are
			// replaced by testResults.
			bool isSystemTestPassed                  = false;
			bool isN5101ALoopbackFixturePassed       = false;
			bool isSourceLoopbackFixturePassed       = false;
			bool isN5101ALoopbackCableFixturePassed  = false;
			bool isSourceLoopbackCableFixturePassed  = true;

			string cause = "Unknown";

			// Exactly five results are needed, indexed by test number 0 to 4.
			if ( testResults.Length != 5 )
				return cause;

			// Each flag is read from the index equal to its test number, so the order of these
			// assignments does not matter.
			isSourceLoopbackCableFixturePassed = testResults[ SourceLoopback_CableFixture_Test ];
			isSystemTestPassed = testResults[ System_Test ];
			isN5101ALoopbackFixturePassed = testResults[ N5101ALoopback_Fixture_Test ];
			isSourceLoopbackFixturePassed = testResults[ SourceLoopback_Fixture_Test ];
			isN5101ALoopbackCableFixturePassed = testResults[ N5101ALoopback_CableFixture_Test ];

			// Rules are checked in order and the first match wins, so the two "Digital Bus cable"
			// rules cover different result patterns.
			if ( ! isN5101ALoopbackCableFixturePassed && isN5101ALoopbackFixturePassed && isSourceLoopbackFixturePassed && ! isSourceLoopbackCableFixturePassed )
				cause = "Digital Bus cable";
			else if (! isN5101ALoopbackCableFixturePassed && ! isN5101ALoopbackFixturePassed && isSourceLoopbackFixturePassed && isSourceLoopbackCableFixturePassed )
				cause = "N5101A PCI card";
			else if (! isSystemTestPassed && isN5101ALoopbackFixturePassed  && ! isSourceLoopbackFixturePassed && ! isSourceLoopbackCableFixturePassed  )
				cause = SourceDescription;
			else if (! isSystemTestPassed && ! isN5101ALoopbackFixturePassed  && ! isSourceLoopbackFixturePassed && ! isSourceLoopbackCableFixturePassed  )
				cause = "Loopback Fixture";
			else if (! isSourceLoopbackCableFixturePassed && isSystemTestPassed && isN5101ALoopbackFixturePassed && isSourceLoopbackFixturePassed && isN5101ALoopbackCableFixturePassed )
				cause = "Digital Bus cable";
			else if ( isSourceLoopbackCableFixturePassed && isSystemTestPassed && isN5101ALoopbackFixturePassed  && isSourceLoopbackFixturePassed && isN5101ALoopbackCableFixturePassed )
				cause = "None";
			else
				cause = "Digital Bus connections";

			// cause holds the first matching rule. For example, {true, true, true, true, false}
			// fails only the source-through-cable test and matches the fifth rule, giving "Digital
			// Bus cable"; all false matches the fourth rule, giving "Loopback Fixture"; {false,
			// true, true, true, true} matches none and gives "Digital Bus connections".
			return cause;
		}
	}
}
