using System;
using System.Windows.Forms;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;
using System.Threading;


namespace Agilent.BasebandStudio.Fading.HwSystem
{
    /// <summary>
    /// Class to run the Self-Tests engine for the N5101A_SigGen_HwSystem.
    /// </summary>
    internal class N5101A_SigGen_HwSystem_SelfTestsEngine : N5101A_HwSystem_SelfTestsEngine
    {
        #region Member Variables

        // indicies into the list of tests available:
        private const int System_Test = 0;
        /// <summary>
        /// Indices 0 to 4 select each test's texts and index into the results array, which must
        /// therefore hold 5 entries.
        /// </summary>
        private const int N5101ALoopback_CableFixture_Test = 1;  // N5101A Loopback w/ cable and fixture test
        private const int N5101ALoopback_Fixture_Test = 2;	   // N5101A Loopback w/ fixture test
        private const int SigGenLoopback_Fixture_Test = 3;      // SigGen Loopback w/ fixture test
        private const int SigGenLoopback_CableFixture_Test = 4; // SigGen Loopback w/ cable and fixture test			

        // number of items in the list of tests available:
        private const int m_numberOfTroubleshootingTests = 4;

        // Signal Generator as a resource
        private VisaDeviceResource sigGen = null;

        // Signal Generator description
        private string sigGenDescription = null;

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Constructs a new self-tests engine for the given N5101A/Signal Generator system.
        /// </summary>
        /// <param name="hwSystem">The N5101A system to run trouble-shooting tests on.</param>
        /// <exception cref="ArgumentNullException">If hw is null.</exception>
        public N5101A_SigGen_HwSystem_SelfTestsEngine(N5101A_SigGen_HwSystem hwSystem)
            : base(hwSystem)
        {
            if (hwSystem == null) throw new ArgumentNullException("hwSystem");
            // The resource and description are captured once here, so later changes to the system
            // are not seen by this engine.
            sigGen = hwSystem.VisaResource;
            sigGenDescription = hwSystem.VisaResourceDescription;

        }

        #endregion

        #region Construction Helper Functions

        /// <summary>
        /// Gets the Signal Generator source of this system.
        /// </summary>
        private VisaDeviceResource SigGen
        {
            get
            {
                return sigGen;
            }
        }


        /// <summary>
        /// Gets the short description of the Signal Generator source of this system.
        /// </summary>
        private string SigGenDescription
        {
            get
            {
                return sigGenDescription;
            }
        }

        #endregion

        #region Methods

        #region Virtual For Base Class N5101A_HwSystem_SelfTestsEngine

        #region Abstract Methods - must be implemented by Derived Test Engines

        /// <summary>
        /// Called before any self-tests are executed.
        /// Writes a message to the Bitfleld app and makes the N5101A LED blink.
        /// </summary>
        public override void StartTroubleshootingTests()
        {
            SetN5101ALed(true);
            // This banner is the text the System_Test instructions tell the user to look for on
            // the generator.
            SigGenWriteToDisplay("N5101A LOOPBACK TEST");
        }

        /// <summary>
        /// Runs the internal N5101A self-tests and the Signal Generator to N5101A external loopback test. 
        /// This does not require a loopback fixture.
        /// </summary>
        /// <returns>True if the tests pass, false if they fail.</returns>
        public override bool RunSelfTests()
        {
            bool pass = false;
            // Resetting both before and after leaves the N5101A in the same state whichever way
            // the loopback run ends.
            ResetN5101AAfterLoopbackTest();
            // The && short-circuits, so the generator LVDS test runs only after the N5101A
            // internal test passes. It uses "MESS" mode because no fixture is fitted.
            pass = RunN5101AInternalLoopbackTest() && RunSigGenExternalLoopbackTest(false);
            ResetN5101AAfterLoopbackTest();
            return pass;
        }

        /// <summary>
        /// Called at the end of the self-tests before the form exits.
        /// Stops the LED from blinking.
        /// </summary>
        public override void EndTroubleshootingTests()
        {
            SetN5101ALed(false);
            SigGenWriteToDisplay("");

        }

        /// <summary>
        /// Reports the number of tests supported by this engine.
        /// </summary>
        /// <returns>4.</returns>
        public override int GetNumberOfTroubleshootingTests()
        {
            return m_numberOfTroubleshootingTests;
        }

        /// <summary>
        /// Gets the description for one test.
        /// </summary>
        /// <param name="testNumber">The number of the test to get the description of.</param>
        /// <returns>The description of the test.</returns>
        public override string GetTestDescription(int testNumber)
        {
            // System_Test overwrites this heading, so only tests 1 to 4 get the "of 4" prefix.
            string description = "Troubleshooting Test " + testNumber + " of " + m_numberOfTroubleshootingTests + ":  ";

            switch (testNumber)
            {
                case System_Test: description = "System Self-Tests:  N5101A PCI card, " + this.SigGenDescription + " and Digital Bus cable"; break;
                case N5101ALoopback_CableFixture_Test: description += "N5101A PCI card, Digital Bus cable and Loopback Fixture"; break;
                case N5101ALoopback_Fixture_Test: description += "N5101A PCI card and Loopback Fixture"; break;
                case SigGenLoopback_Fixture_Test: description += this.SigGenDescription + " and Loopback Fixture"; break;
                case SigGenLoopback_CableFixture_Test: description += this.SigGenDescription + ", Digital Bus cable and Loopback Fixture"; break;
            }
            return description;
        }

        /// <summary>
        /// Gets the diagram to display for one test.
        /// </summary>
        /// <param name="testNumber">The number of the test to get the diagram for.</param>
        /// <returns>A string naming the diagram file.</returns>
        public override string GetTestDiagram(int testNumber)
        {
            // The name is a manifest resource path, so each file must be embedded under this
            // namespace prefix.
            string diagramName = "Agilent.BasebandStudio.Fading.HwSystem.";
            switch (testNumber)
            {
                case System_Test: diagramName += "N5101A_SigGen_HwSystem_SelfTests.jpg"; break;
                case N5101ALoopback_CableFixture_Test: diagramName += "N5101A_SigGen_HwSystem_N5101ALoopback_CableFixture.jpg"; break;
                case N5101ALoopback_Fixture_Test: diagramName += "N5101A_SigGen_HwSystem_N5101ALoopback_Fixture.jpg"; break;
                case SigGenLoopback_Fixture_Test: diagramName += "N5101A_SigGen_HwSystem_SigGenLoopback_Fixture.jpg"; break;
                case SigGenLoopback_CableFixture_Test: diagramName += "N5101A_SigGen_HwSystem_SigGenLoopback_CableFixture.jpg"; break;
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
        public override string[] GetTestInstructions(int testNumber)
        {
            // An unmatched test number returns null rather than an empty array.
            string[] instructions = null;

            switch (testNumber)
            {
                case System_Test: instructions = new string[] { "1.  Check all connectors: they should be clean and undamaged.",
																"",
                                                                "2.  Ensure that the N5101A PCI card with the lit LED is securely connected to the " + this.SigGenDescription + " displaying \"N5101A LOOPBACK TEST\".",
																"",
																"3.  Press the Next button to run the system self-tests."}; break;
                // The five steps move one fixture through the setups in index order, so each step
                // assumes the wiring left by the one before it.
                case N5101ALoopback_CableFixture_Test: instructions = new string[] { "1.  Disconnect the Digital Bus cable from the " + this.SigGenDescription + ".",
																					 "",
																					 "2.  Connect the Loopback Fixture to the Digital Bus cable.",
																					 "", 
																					 "3.  Press the Next button to run the test." }; break;
                case N5101ALoopback_Fixture_Test: instructions = new string[] { "1.  Disconnect the Digital Bus cable from the N5101A PCI card.",
																				"",
																				"2.  Move the Loopback Fixture from the Digital Bus cable to the N5101A PCI card.",
																				"",
																				"3.  Press the Next button to run the test." }; break;
                case SigGenLoopback_Fixture_Test: instructions = new string[] { "1.  Move the Loopback Fixture from the N5101A PCI card to the " + this.SigGenDescription + ".",
																				"",
																				"2.  Press the Next button to run the test." }; break;
                case SigGenLoopback_CableFixture_Test: instructions = new string[] { "1.  Remove the Loopback Fixture from the " + this.SigGenDescription + ".",
																				    "",
																				    "2.  Connect the Loopback Fixture to one end of the Digital Bus cable and connect the other end to the " + this.SigGenDescription + ".",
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
        public override string GetTestRepeatInstruction(int testNumber)
        {
            // System_Test and unmatched numbers return an empty string.
            string reRunInstruction = "";

            switch (testNumber)
            {
                case N5101ALoopback_CableFixture_Test: reRunInstruction = "ensure that the connections are secure"; break;
                case N5101ALoopback_Fixture_Test: reRunInstruction = "ensure that the Loopback Fixture is securely attached to the N5101A PCI card"; break;
                case SigGenLoopback_Fixture_Test: reRunInstruction = "ensure that the Loopback Fixture is securely attached to the " + this.SigGenDescription; break;
                case SigGenLoopback_CableFixture_Test: reRunInstruction = "ensure that the connections are secure"; break;
            }

            return reRunInstruction;
        }

        #endregion

        /// <summary>
        /// Runs one set of self-tests for N5101A and Signal Generator Hw system.
        /// </summary>
        /// <param name="testNumber">The numbered internal or external loopback test to run.</param>
        /// <returns>True if the tests pass, false if they fail.</returns>
        public override bool RunTest(int testNumber)
        {
            bool pass = false;

            switch (testNumber)
            {
                case System_Test: pass = this.RunSelfTests(); break;
                case N5101ALoopback_CableFixture_Test:
                // Both fixture arrangements run the same N5101A external test; only the physical
                // wiring differs.
                case N5101ALoopback_Fixture_Test: ResetN5101AAfterLoopbackTest(); pass = RunN5101AExternalLoopbackTest(); break;
                case SigGenLoopback_Fixture_Test:
                // Both generator fixture arrangements use "LOOP" mode; the cable is the only
                // difference between them.
                case SigGenLoopback_CableFixture_Test: pass = RunSigGenExternalLoopbackTest(true); break;
            }
            return pass;
        }

        /// <summary>
        /// Runs the Signal Generator external loopback tests.
        /// </summary>
        /// <param name="isUsingFixture">True if the N5101A PCI card is connected to the Signal Generator via a loopback fixture.
        /// False if a loopback fixture is not used.</param>
        /// <returns>true if tests pass, false if tests failed.</returns>
        private bool RunSigGenExternalLoopbackTest(bool isUsingFixture)
        {
            bool pass = false;
            bool testComplete = false;


            InstrumentIOSession sigGenSession = null;
            try
            {
                sigGenSession = SigGen.CreateSession();
                sigGenSession.Connect();
                // The 10 s timeout is twice the display timeout and covers the LVDS test commands.
                sigGenSession.TimeoutInMs = 10000;


                /* sends the save firmware configuration command */
                sigGenSession.WriteLine(":DIAG:BBG:FMWR:PERS \"Test\"");
                /* sends the LVDS test configuration command and resultes */
                sigGenSession.WriteLine(":DIAG:BBG:TEST:LVDS " + (isUsingFixture ? "LOOP" : "MESS"));

                // check result - poll the instrument up to 3 times
                for (int i = 0; !testComplete && i  < 3; i++)
                {
                    string result = sigGenSession.Query(":DIAG:BBG:TEST:RES?");
                    // Any reply other than exactly "PASS" or "FAIL" counts as still running. If
                    // all 3 polls see such a reply, pass stays false.
                    testComplete = (result == "PASS" || result == "FAIL");
                    pass = (result == "PASS");

                    if ( testComplete == false )
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                }
            }

            catch
            {
                // Any exception, including a failure to connect, counts as a failed test.
                pass = false;
            }
            finally
            {
                if (sigGenSession != null) sigGenSession.Close();
            }

            return pass;
        }

        /// <summary>
        /// Writes a message to the  Signal Generator Bitfield Application Window.
        /// </summary>
        /// <param name="message">Message to be written to the display.  The message is quoted when it is sent to the instrument.</param>
        private void SigGenWriteToDisplay(string message)
        {
            InstrumentIOSession sigGenSession = null;
            try
            {
                sigGenSession = SigGen.CreateSession();
                sigGenSession.Connect();
                sigGenSession.TimeoutInMs = 5000;
                // The message is wrapped in double quotes with no escaping, so a quote inside it
                // ends the string early.
                sigGenSession.WriteLine("DISPlay:STATus:WINDow:MESSage \"" + message + "\"");
            }
            catch
            {
                // ignored
            }
            finally
            {
                if (sigGenSession != null) sigGenSession.Close();
            }
        }

        #endregion

        /// <summary>
        /// Reports the probable cause of a failed test or tests.
        /// </summary>
        /// <param name="testResults">The pass/fail results of the tests.</param>
        /// <returns>A string description of the problem, or "Unknown" or "None".</returns>
        public override string GetProbableCauseOfFailure(bool[] testResults)
        {
            bool testN5101ALoopback_CableFixture = false;
            bool testN5101ALoopback_Fixture = false;
            bool testSigGenLoopback_Fixture = false;
            bool testSigGenLoopback_CableFixture = false;
            bool testSystem = true;

            string probableCause = "Unknown";

            // Exactly 5 results are needed, one per test index including System_Test. Any other
            // length returns "Unknown".
            if (testResults.Length != 5 )
            {
                return probableCause;
            }

            testSystem = testResults[System_Test];
            testN5101ALoopback_CableFixture = testResults[N5101ALoopback_CableFixture_Test];
            testN5101ALoopback_Fixture = testResults[N5101ALoopback_Fixture_Test];
            testSigGenLoopback_Fixture = testResults[SigGenLoopback_Fixture_Test];
            testSigGenLoopback_CableFixture = testResults[SigGenLoopback_CableFixture_Test];

            // The two cable tests fail while both fixture-only tests pass, so the shared Digital
            // Bus cable is blamed.
            if ( testN5101ALoopback_CableFixture == false && 
				 testN5101ALoopback_Fixture != false && 
				 testSigGenLoopback_Fixture != false && 
				 testSigGenLoopback_CableFixture == false)
            {
                probableCause = "Digital Bus cable";
            }
            else if ( testN5101ALoopback_CableFixture == false && 
 			          testN5101ALoopback_Fixture == false && 
					  testSigGenLoopback_Fixture != false && 
					  testSigGenLoopback_CableFixture != false)
            {
                probableCause = "N5101A PCI card";
            }
            else if ( testN5101ALoopback_CableFixture != false && 
					  testN5101ALoopback_Fixture != false && 
					  testSigGenLoopback_Fixture == false && 
					  testSigGenLoopback_CableFixture == false)
            {
                probableCause = this.SigGenDescription;
            }
            else if (testN5101ALoopback_CableFixture == false && 
					 testN5101ALoopback_Fixture == false && 
					 testSigGenLoopback_Fixture == false &&
				     testSigGenLoopback_CableFixture == false)
            {
                probableCause = "Loopback Fixture";
            }
            else if (testSystem == false && 
					 testN5101ALoopback_CableFixture != false &&
					 testN5101ALoopback_Fixture != false &&
					 testSigGenLoopback_Fixture != false &&
					 testSigGenLoopback_CableFixture != false)
            {
                probableCause = "Digital Bus cable";
            }
            else if (testSystem != false && 
					 testN5101ALoopback_CableFixture != false && 
					 testN5101ALoopback_Fixture != false &&
					 testSigGenLoopback_Fixture != false &&
					 testSigGenLoopback_CableFixture != false)
            {
                probableCause = "None";
            }
            else
            {
                // Any other combination of results falls through to this general connection
                // message.
                probableCause = "Digital Bus connections";
            }	

            return probableCause;
        }
        #endregion
    }
}
