/*
 * Runs self-tests for the N5101A + 8960 system by pairing an 8960-side loopback check with the
 * N5101A loopback check inherited from the base engine. RunSelfTests wraps both checks between
 * resets of the N5101A. The 8960 helpers each open a new VISA session, use a 5-second timeout, and
 * always close the session. Zero troubleshooting tests are reported, so the per-test queries
 * return empty or false values.
 */
using Agilent.BasebandStudio;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.HwSystem
{
    public class N5101A_8960_HwSystem_SelfTestsEngine : N5101A_HwSystem_SelfTestsEngine
    {
        private const int m_numberOfTroubleshootingTests = 0;

        public N5101A_8960_HwSystem_SelfTestsEngine(N5101A_8960_HwSystem hwSystem) : base(hwSystem)
        {
        }

        /// <summary>
        /// The null check covers only a missing system; the `as` cast still expects the system to
        /// be an N5101A_8960_HwSystem.
        /// </summary>
        private VisaDeviceResource M8960
        {
			get
			{
                if (m_hwSystem == null) 
                    return(null);
				return((m_hwSystem as N5101A_8960_HwSystem).M8960);
			}
        }


        public override void StartTroubleshootingTests()
        {
            SetN5101ALed(true);
            M8960WriteToDisplay("N5101A LOOPBACK TEST");
        }


        public override bool RunSelfTests()
        {
            bool passed = false;
            // The reset runs both before and after so the card starts from a known state and is
            // reset whether the tests pass or fail.
            ResetN5101AAfterLoopbackTest();
            // `&&` short-circuits, so the N5101A external loopback test is skipped once the 8960
            // internal test fails.
            passed = (Run8960InternalLoopbackTest() && RunN5101AExternalLoopbackTest());
            ResetN5101AAfterLoopbackTest();
            return (passed);
        }


        public override void  EndTroubleshootingTests()
        {
            SetN5101ALed(false);
            // Writes an empty message, replacing the text set in StartTroubleshootingTests.
            M8960WriteToDisplay("");
        }


        public override int GetNumberOfTroubleshootingTests()
        {
            return(m_numberOfTroubleshootingTests);
        }


        public override string GetTestDescription(int testNumber)
        {
            return("");
        }


        public override string GetTestDiagram(int testNumber)
        {
            return("");
        }


        public override string[] GetTestInstructions(int testNumber)
        {
            return(null);
        }


        public override string GetTestRepeatInstruction(int testNumber)
        {
            return("");
        }

        ///////////////////////////////////////////////////////////////////
        public override bool RunTest(int testNumber)
        {
            return(false);
        }


        /// <summary>
        /// Passes only if the control path set below reads back unchanged; any exception, including
        /// a timeout or a failed connect, counts as a failure instead of propagating.
        /// </summary>
        private bool Run8960InternalLoopbackTest()
        {
            bool passed = true;
			InstrumentIOSession session = null;
            try
            {
                session = M8960.CreateSession();
                session.Connect();
                session.TimeoutInMs = 5000;
                session.WriteLine("DBUS:PATH:CONTrol ELO");
                // The reply has to equal "ELO" exactly, so any extra whitespace or other text in
                // the reply counts as a failure.
                passed = (session.Query("DBUS:PATH:CONTrol?") == "ELO");
            }
            catch
            {
                passed = false;
            }
            finally
            {
                if(session != null) session.Close();
            }
            return (passed);
        }


        /// <summary>
        /// Errors are swallowed, so a display message that cannot be sent never interrupts the
        /// troubleshooting flow.
        /// </summary>
        private void M8960WriteToDisplay(string message)
        {
            InstrumentIOSession session = null;
            try
            {
                session = M8960.CreateSession();
				session.Connect();
				session.TimeoutInMs = 5000;
				// The message goes inside double quotes without escaping, so it should not itself
				// contain a quote.
				session.WriteLine("DBUS:STATus:BBSTudio \"" + message + "\"");
			}
            catch
            {
            }
            finally
            {
				if(session != null) session.Close();
            }
        }


        public override string GetProbableCauseOfFailure(bool[] testResults)
        {
            return("Unknown");
        }
    }
}
