using Agilent.Numerics.Utility;

namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
	/// <summary>
	/// This is the base class for tests that work on the LVDS bus and the AuxIO bus because
	/// these two tests have a lot in common due to the similar architecture of their tests.
	/// </summary>
	internal abstract class LvdsAuxIOBaseTester : NonInteractiveTester
	{
		/// <summary>
		/// Values written to or read from the mode, execution and status registers.
		/// </summary>
		protected const ulong ForwardDCMode = 0;
		protected const ulong ForwardACMode = 1;

		protected const ulong StartACTest = 1;
		protected const ulong ResetACTest = 0;

		protected const ulong ACTestDone = 1;
		protected const ulong ACTestInProgress = 0;

		/// <summary>
		/// Only bits inside this mask are written and compared in the DC walking tests.
		/// </summary>
		protected abstract ulong RelevantDcTestBitsMask { get; }

		internal LvdsAuxIOBaseTester(string testName, string[] testDescription, Tests testType)
			: base(testName, testDescription, testType)
		{
		}

		protected abstract bool GenerateAcTestErrPins(ulong statusBits, TestResults testResults);

		/// <summary>
		/// This method controls which direction over the bus is being DC tested. This test
		/// directly programs the mode control register, so it should not be mixed with
		/// using the TestPath property of the RfControls class.
		/// </summary>
		protected bool DoDCTests(N5101ASession session, string baseTestName, ushort modeControlAddress, 
			ushort writeAddress, ushort readbackAddress, ulong[] walkingOnes, ulong[] walkingZeros, 
			TestResults testResults)
		{
			// initialize the hardware for DC tests
			session.WriteU2Register(modeControlAddress, ForwardDCMode);

			bool pass = false;

			// walking ones pass
			CurrentSubTestName = baseTestName + ", DC, Walking Ones";
			pass = DoWalkingTests(session, writeAddress, readbackAddress, walkingOnes, testResults);
			// In continuous mode both passes run, and the method returns true even after
			// mismatches. Those mismatches appear only in the logged results.
			if(ContinueTesting(pass) == false)
			{
				return false;
			}

			// walking zeros pass
			CurrentSubTestName = baseTestName + ", DC, Walking Zeros";
			pass = DoWalkingTests(session, writeAddress, readbackAddress, walkingZeros, testResults);
			return ContinueTesting(pass);
		}

		protected bool DoACTest(N5101ASession session, string baseTestName, ushort modeControlAddress, ushort testExecutionAddress, 
			ushort statusAddress, ushort statusBitsAddress, TestResults testResults)
		{
			bool pass = false;
			CurrentSubTestName = baseTestName + ", AC";

			try
			{
				session.WriteU2Register(modeControlAddress, ForwardACMode);

				// start the AC bus test
				session.WriteU2Register(testExecutionAddress, ResetACTest);
				// Writing reset before start gives the execution register a 0-then-1 sequence on
				// every run.
				session.WriteU2Register(testExecutionAddress, StartACTest);
				StartOneShotTimer(1000);

				// Busy-waits on the status register until it leaves the in-progress state or 1000
				// ms pass.
				do
				{
				}
				while (OneShotTimerElapsed == false && session.ReadU2Register(statusAddress) == ACTestInProgress);

				StopOneShotTimer();

				// Status is read again after the loop, so a test that finishes right at the
				// timeout still counts as done. Any other value is reported as a timeout.
				if(session.ReadU2Register(statusAddress) == ACTestDone)
				{
					ulong statusBits = session.ReadU2Register(statusBitsAddress);
					pass = GenerateAcTestErrPins(statusBits, testResults);
				}
				else
				{
					pass = false;
					testResults.AddAsInformation(CurrentSubTestName, pass, "Timed out after " + 1000 + "ms.");
				}
			}
			finally
			{
				// doesn't do anything if the timer has already finished
				StopOneShotTimer();
			}

			return pass;
		}

		private bool DoWalkingTests(N5101ASession session, ushort writeAddress, ushort readbackAddress, ulong[] vals,
			TestResults testResults)
		{
			int numOfWalkingOnes = vals.Length;
			ulong forwardInputToWrite = 0;
			ulong forwardOutputReadback = 0;

			bool pass = false;

			for(int i = 0; i < numOfWalkingOnes; ++i)
			{
				// Bits outside the mask are neither written nor compared. Example: mask 0x3FFFFF
				// leaves 0x100000 as it is.
				forwardInputToWrite = (vals[i] & RelevantDcTestBitsMask);
				session.WriteU2Register(writeAddress, forwardInputToWrite);

				forwardOutputReadback = (RelevantDcTestBitsMask & session.ReadU2Register(readbackAddress));
				
				pass = (forwardOutputReadback == forwardInputToWrite) ? true : false;
				testResults.AddAsWriteReadback(CurrentSubTestName, pass, forwardInputToWrite, forwardOutputReadback);

				// In non-continuous mode this stops at the first mismatch. Otherwise every entry
				// runs and true is returned.
				if(ContinueTesting(pass) == false)
				{
					return false;
				}
			}

			return true;
		}
	}
}
