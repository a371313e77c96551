using System;
using System.Windows.Forms;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
    /// <summary>
    /// Class to run the Self-Tests engine for the N5101A_E5515C_HwSystem.
    /// </summary>
    internal class N5101A_E5515C_HwSystem_SelfTestsEngine : N5101A_HwSystem_SelfTestsEngine
    {
        #region Member Variables

        // indicies into the list of tests available:
        private const int System_Test = 0;
        /// <summary>
        /// Indices 1 to 4 also select the description, diagram, instruction and re-run texts, and
        /// index into the results array in GetProbableCauseOfFailure, so all of these must stay in
        /// step.
        /// </summary>
        private const int N5101ALoopback_CableFixture_Test = 1;  // N5101A Loopback w/ cable and fixture test
        private const int N5101ALoopback_Fixture_Test = 2;	   // N5101A Loopback w/ fixture test
        private const int E5515CLoopback_Fixture_Test = 3;      // E5515C Loopback w/ fixture test
        private const int E5515CLoopback_CableFixture_Test = 4; // E5515C Loopback w/ cable and fixture test			


        // number of items in the list of tests available:
        private const int m_numberOfTroubleshootingTests = 2;

        // E5515C as a resource
        private VisaDeviceResource e5515C = null;

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Constructs a new self-tests engine for the given N5101A/E5515C system.
        /// </summary>
        /// <param name="hwSystem">The N5101A system to run trouble-shooting tests on.</param>
        /// <exception cref="ArgumentNullException">If hw is null.</exception>
        public N5101A_E5515C_HwSystem_SelfTestsEngine( N5101A_E5515C_HwSystem hwSystem )
            : base( hwSystem )
        {
            // The base constructor runs before this check, so a null system reaches base( hwSystem
            // ) first.
            if ( hwSystem == null ) throw new ArgumentNullException( "hwSystem" );
            // The resource is captured once here, so later changes to the system's resource are
            // not seen by this engine.
            e5515C = hwSystem.VisaResource;
        }

        #endregion

        #region Construction Helper Functions

        /// <summary>
        /// Gets the E5515C source of this system.
        /// </summary>
        private VisaDeviceResource E5515C
        {
            get
            {
                return e5515C;
            }
        }


        /// <summary>
        /// Gets the short description of the E5515C source of this system.
        /// </summary>
        private string E5515CDescription
        {
            get
            {
                string description = null;
                // The description is read from the system on every call, so it is null when
                // m_hwSystem is not an N5101A_E5515C_HwSystem.
                N5101A_E5515C_HwSystem h = this.m_hwSystem as N5101A_E5515C_HwSystem;
                if (h != null)
                {
                    description = h.VisaResourceDescription;
                }
                return description;
            }
        }

        #endregion

        #region Methods

        #region Virtual For Base Class N5101A_HwSystem_SelfTestsEngine

        /// <summary>
        /// Called before any self-tests are executed.
        /// Writes a message to the Bitfleld app and makes the N5101A LED blink.
        /// </summary>
        public override void StartTroubleshootingTests()
        {
            // The lit LED and the display text are what the System_Test instructions tell the user
            // to look for.
            this.SetN5101ALed(true);
            E5515CWriteToDisplay("N5101A LOOPBACK TEST");
        }

        /// <summary>
        /// Runs the internal N5101A self-tests and the E5515C to N5101A external loopback test. 
        /// This does not require a loopback fixture.
        /// </summary>
        /// <returns>True if the tests pass, false if they fail.</returns>
        public override bool RunSelfTests()
        {
            bool pass = false;
            // Resetting both before and after leaves the N5101A in the same state whichever way
            // the loopback run ends.
            this.ResetN5101AAfterLoopbackTest();
            // The && short-circuits, so the N5101A external test runs only when the E5515C
            // internal test passes.
            pass = this.RunE5515CInternalLoopbackTest() && this.RunN5101AExternalLoopbackTest();
            this.ResetN5101AAfterLoopbackTest();
            return pass;
        }

        /// <summary>
        /// Called at the end of the self-tests before the form exits.
        /// Stops the LED from blinking.
        /// </summary>
        public override void EndTroubleshootingTests()
        {
            this.SetN5101ALed(false);
            // An empty message is sent as "" and replaces the loopback banner.
            E5515CWriteToDisplay("");

        }

        /// <summary>
        /// Reports the number of tests supported by this engine.
        /// </summary>
        /// <returns>2.</returns>
        public override int GetNumberOfTroubleshootingTests()
        {
            return m_numberOfTroubleshootingTests;
        }

        /// <summary>
        /// Gets the description for one test.
        /// </summary>
        /// <param name="testNumber">The number of the test to get the description of.</param>
        /// <returns>The description of the test.</returns>
        public override string GetTestDescription( int testNumber )
        {
            // System_Test overwrites this heading, so only tests 1 to 4 get the "Troubleshooting
            // Test n of N" prefix.
            string description = "Troubleshooting Test " + testNumber + " of " + m_numberOfTroubleshootingTests + ":  ";

            switch ( testNumber )
            {
                case System_Test: description = "System Self-Tests:  N5101A PCI card, " + this.E5515CDescription + " and Digital Bus cable"; break;
                case N5101ALoopback_CableFixture_Test: description += "N5101A PCI card, Digital Bus cable and Loopback Fixture"; break;
                case N5101ALoopback_Fixture_Test: description += "N5101A PCI card and Loopback Fixture"; break;
                case E5515CLoopback_Fixture_Test: description += this.E5515CDescription + " and Loopback Fixture"; break;
                case E5515CLoopback_CableFixture_Test: description += this.E5515CDescription + ", Digital Bus cable and Loopback Fixture"; break;
            }
            return description;
        }

        /// <summary>
        /// Gets the diagram to display for one test.
        /// </summary>
        /// <param name="testNumber">The number of the test to get the diagram for.</param>
        /// <returns>A string naming the diagram file.</returns>
        public override string GetTestDiagram( int testNumber )
        {
            // The name is a manifest resource path, so each file must be embedded under this
            // namespace prefix.
            string diagramName = "Agilent.BasebandStudio.Fading.HwSystem.";
            switch ( testNumber )
            {
                case System_Test: diagramName += "N5101A_E5515C_HwSystem_SelfTests.jpg"; break;
                case N5101ALoopback_CableFixture_Test: diagramName += "N5101A_E5515C_HwSystem_N5101ALoopback_CableFixture.jpg"; break;
                case N5101ALoopback_Fixture_Test: diagramName += "N5101A_E5515C_HwSystem_N5101ALoopback_Fixture.jpg"; break;
                case E5515CLoopback_Fixture_Test: diagramName += "N5101A_E5515C_HwSystem_E5515CLoopback_Fixture.jpg"; break;
                case E5515CLoopback_CableFixture_Test: diagramName += "N5101A_E5515C_HwSystem_E5515CLoopback_CableFixture.jpg"; break;
            }
            return diagramName;
        }

        /// <summary>
        /// Gets the plaintext instructions to display for one test.
        /// </summary>
        /// <param name="testNumber">The number of the test to get the instructions for.</param>
        /// <returns>A string array containing the instructions.  
        /// For commonality with jump markups, the instruction 
        /// lines are alternated with empty lines.</returns>
        public override string[] GetTestInstructions( int testNumber )
        {
            // An unmatched test number returns null rather than an empty array.
            string[] instructions = null;

            switch ( testNumber )
            {
                // Instruction lines alternate with empty strings, so each step is followed by a
                // blank line.
                case System_Test: instructions = new string[] { "1.  Check all connectors: they should be clean and undamaged.",
																"",
																"2.  Ensure that the N5101A PCI card with the lit LED is securely connected to the " + this.E5515CDescription + " displaying \"N5101A LOOPBACK TEST\".",
																"",
																"3.  Press the Next button to run the system self-tests."}; break;
                case N5101ALoopback_CableFixture_Test: instructions = new string[] { "1.  Disconnect the Digital Bus cable from the " + this.E5515CDescription + ".",
																					 "",
																					 "2.  Connect the Loopback Fixture to the Digital Bus cable.",
																					 "", 
																					 "3.  Press the Next button to run the test." }; break;
                case N5101ALoopback_Fixture_Test: instructions = new string[] { "1.  Disconnect the Digital Bus cable from the N5101A PCI card.",
																				"",
																				"2.  Move the Loopback Fixture from the Digital Bus cable to the N5101A PCI card.",
																				"",
																				"3.  Press the Next button to run the test." }; break;
                case E5515CLoopback_Fixture_Test: instructions = new string[] { "1.  Move the Loopback Fixture from the N5101A PCI card to the " + this.E5515CDescription + ".",
																					"",
																					"2.  Press the Next button to run the test." }; break;
                case E5515CLoopback_CableFixture_Test: instructions = new string[] { "1.  Remove the Loopback Fixture from the " + this.E5515CDescription + ".",
																					"",
																					"2.  Connect the Loopback Fixture to one end of the Digital Bus cable and connect the other end to the " + this.E5515CDescription + ".",
																					"",
																					"3.  Press the Next button to run the test." }; break;
            }

            return instructions;
        }

        /// <summary>
        /// Gets the instruction for re-running a particular test.
        /// </summary>
        /// <param name="testNumber">The test number to get the re-run instruction for.</param>
        /// <returns>A string containing the re-run instruction.</returns>
        public override string GetTestRepeatInstruction( int testNumber )
        {
            // System_Test and unmatched numbers return an empty string.
            string reRunInstruction = "";

            switch ( testNumber )
            {
                case N5101ALoopback_CableFixture_Test: reRunInstruction = "ensure that the connections are secure"; break;
                case N5101ALoopback_Fixture_Test: reRunInstruction = "ensure that the Loopback Fixture is securely attached to the N5101A PCI card"; break;
                case E5515CLoopback_Fixture_Test: reRunInstruction = "ensure that the Loopback Fixture is securely attached to the " + this.E5515CDescription; break;
                case E5515CLoopback_CableFixture_Test: reRunInstruction = "ensure that the connections are secure"; break;
            }

            return reRunInstruction;
        }

        /// <summary>
        /// Overridden for N5101A_E5515C_HwSystem_SelfTestsEngine.
        /// Runs one set of self-tests for N5101A and E5515C Hw system.
        /// </summary>
        /// <param name="testNumber">The numbered internal or external loopback test to run.</param>
        /// <returns>True if the tests pass, false if they fail.</returns>
        public override bool RunTest( int testNumber )
        {
            bool pass = false;

            switch ( testNumber )
            {
                case System_Test: pass = this.RunSelfTests(); break;
                case N5101ALoopback_CableFixture_Test:
                // Both fixture arrangements run the same N5101A external test; only the physical
                // wiring differs.
                case N5101ALoopback_Fixture_Test: this.ResetN5101AAfterLoopbackTest();  pass = this.RunN5101AExternalLoopbackTest(); break;
                case E5515CLoopback_Fixture_Test:
                // These cases call a method that always throws NotSupportedException, which
                // propagates to the caller.
                case E5515CLoopback_CableFixture_Test: pass = RunE5515CExternalLoopbackTest(true);  break;
            }
            return pass;
        }

        /// <summary>
        /// Runs the E5515C external loopback tests.
        /// </summary>
        /// <param name="isUsingFixture">True if the N5101A PCI card is connected to the E5515C via a loopback fixture.
        /// False if a loopback fixture is not used.</param>
        /// <returns>true if tests pass, false if tests failed.</returns>
        private bool RunE5515CExternalLoopbackTest( bool isUsingFixture )
        {
     	    throw new System.NotSupportedException("E5515C external loopback test not supported.");			
        }

        /// <summary>
        /// Runs the E5515C internal loopback Self-Tests.
        /// </summary>
        /// <returns>true if test pass, false if tests failed.</returns>
        private bool RunE5515CInternalLoopbackTest()
        {    
    	    bool pass = true;
		
		    InstrumentIOSession e5515CSession = null;
		    try
		    {   
                e5515CSession = this.E5515C.CreateSession();
                e5515CSession.Connect();
                // The timeout is set after Connect, so it applies to the WriteLine and Query
                // below.
                e5515CSession.TimeoutInMs = 5000;

                // The path is set and then read back; the test passes only when the reply is
                // exactly "ELO".
                e5515CSession.WriteLine("DBUS:PATH:CONTrol ELO");
                pass = ( e5515CSession.Query("DBUS:PATH:CONTrol?") == "ELO" );
		    }
    		catch                          			    
		    {
                pass = false;
		    }
            finally
            {
                // The session is closed on every path, including when Connect threw.
                if ( e5515CSession != null ) e5515CSession.Close();
            }
		    return pass;
        }

        /// <summary>
        /// Writes a message to the E5515C Bitfield Application Window.
        /// </summary>
        /// <param name="message">Message to be written to the display.  The message is quoted when it is sent to E5515.</param>
        private void E5515CWriteToDisplay( string message )
        {
            InstrumentIOSession e5515CSession = null;
            try
            {
                e5515CSession = this.E5515C.CreateSession();
                e5515CSession.Connect();
                e5515CSession.TimeoutInMs = 5000;
                // The message is wrapped in double quotes with no escaping, so a quote inside it
                // ends the string early.
                e5515CSession.WriteLine( "DBUS:STATus:BBSTudio \"" + message + "\"" );
            }
            catch
            {
                // ignored
            }
            finally
            {
                if ( e5515CSession != null ) e5515CSession.Close();
            }
        }

        #endregion

        /// <summary>
        /// Reports the probable cause of a failed test or tests.
        /// </summary>
        /// <param name="testResults">The pass/fail results of the tests.</param>
        /// <returns>A string description of the problem, or "Unknown" or "None".</returns>
        public override string GetProbableCauseOfFailure( bool[] testResults )
        {
            bool testN5101ALoopback_CableFixture = false;
            bool testN5101ALoopback_Fixture = false;
            bool testE5515CLoopback_Fixture = false;          
            bool testE5515CLoopback_CableFixture = false;     
            bool testSystem = true;

            string probableCause = "Unknown";

            // Any results array whose length is not exactly 3 returns "Unknown" before any index
            // is read.
            if ( testResults.Length != 3 )
            {
                return probableCause;
            }

            testSystem = testResults[System_Test];
            testN5101ALoopback_CableFixture = testResults[N5101ALoopback_CableFixture_Test];
            testN5101ALoopback_Fixture = testResults[N5101ALoopback_Fixture_Test];
            // With a length of 3, neither of these guarded reads runs, so both E5515C results stay
            // false.
            if ( testResults.Length > E5515CLoopback_Fixture_Test )
            {
                testE5515CLoopback_Fixture = testResults[E5515CLoopback_Fixture_Test];
            }
            if ( testResults.Length > E5515CLoopback_CableFixture_Test )
            {
                testE5515CLoopback_CableFixture = testResults[E5515CLoopback_CableFixture_Test];
            }

            // Cable plus fixture fails but fixture alone passes, which points at the cable.
            if ( testN5101ALoopback_CableFixture == false && 
				 testN5101ALoopback_Fixture != false)
            {
                probableCause = "Digital Bus cable";
            }
            else if ( testN5101ALoopback_CableFixture == false && 
 			          testN5101ALoopback_Fixture == false)
            {
                probableCause = "N5101A PCI card";
            }
            else if ( testN5101ALoopback_CableFixture != false && 
					  testN5101ALoopback_Fixture != false)
            {
                // Both N5101A loopbacks passing points away from the card and cable toward the
                // E5515C.
                probableCause = this.E5515CDescription + "\r\n\r\nSee \"Instrument Problems\" topic in help file for E5515C manual test procedure." ;
            }
            else if (testSystem != false && 
					 testN5101ALoopback_CableFixture != false &&
					 testN5101ALoopback_Fixture != false &&
					 testE5515CLoopback_Fixture != false &&
				     testE5515CLoopback_CableFixture != false )
            {
                probableCause = "None";
            }
            else
            {
                probableCause = "Digital Bus connections";
            }

            return probableCause;
        }
        #endregion
	}
}
