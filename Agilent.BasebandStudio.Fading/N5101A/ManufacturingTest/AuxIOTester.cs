/*
 * Runs the Aux I/O loopback test through the shared LVDS/Aux I/O base class. PerformTest first
 * walks ones and then zeros across the DC input register and compares each write against the DC
 * output register. Then, unless SkipACTests is set, it starts the AC test and turns its status
 * bits into per-pin results. This class supplies the register addresses, the 22-bit DC mask and
 * the pin count; the sequencing, timeout and logging are in the base class.
 */
using Agilent.Numerics.Utility;


namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
	/// <summary>
	/// This tester checks the AUX I/O.
	/// </summary>
	internal class AuxIOTester : LvdsAuxIOBaseTester
	{
		/// <summary>
		/// Six U2 register addresses spaced 8 apart, which PerformTest passes to DoDCTests and
		/// DoACTest.
		/// </summary>
		private const ushort AuxIO_ModeControlAddress = 30560;
		private const ushort AuxIO_ACTestExecutionAddress = 30568;
		private const ushort AuxIO_ACTestStatusAddress = 30576;
		private const ushort AuxIO_ACTestStatusBitsAddress = 30584;
		private const ushort AuxIO_DCTestInputsAddress = 30592;
		private const ushort AuxIO_DCTestOutputsAddress = 30600;

		private bool skipACTests = false;

		internal bool SkipACTests
		{
			get { return skipACTests; }
			set { skipACTests = value; }
		}

		/// <summary>
		/// CreateDescription is static so that it can run inside the base-constructor call.
		/// </summary>
		internal AuxIOTester()
			: base("Aux I/O Loopback Test", CreateDescription(), Tests.AuxIOTest)
		{
		}

		protected override ulong RelevantDcTestBitsMask
		{
			// This mask keeps the low 22 bits. The 21-bit walking values fit inside it, so for
			// example 0x100000 & 0x3FFFFF stays 0x100000 and is written unchanged.
			get { return 0X3FFFFF; }
		}

		protected override void PerformTest(N5101ASession session, TestResults testResults)
		{
			testResults.AddHeaderForWriteReadback();

			bool pass = DoDCTests(session, "Aux I/O Loopback", AuxIO_ModeControlAddress, 
				AuxIO_DCTestInputsAddress, AuxIO_DCTestOutputsAddress, DC21BitWalkingOnesVals, DC21BitWalkingZerosVals, testResults);
			// In continuous mode ContinueTesting always returns true, so the AC part still runs
			// after a DC failure. Otherwise a DC failure ends the test here.
			if(ContinueTesting(pass) == false)
			{
				return;
			}

			if(skipACTests == false)
			{
				testResults.AddHeaderForDataLimits();
				DoACTest(session, "Aux I/O Loopback", AuxIO_ModeControlAddress, 
					AuxIO_ACTestExecutionAddress, AuxIO_ACTestStatusAddress, AuxIO_ACTestStatusBitsAddress, testResults);
			}
		}

		protected override bool GenerateAcTestErrPins(ulong statusBits, TestResults testResults)
		{
			// Checks status bits 0 through 21 and logs them as Pin 0 to Pin 21.
			return FindErrPins(statusBits, 22, testResults, "Pin");
		}

		private static string[] CreateDescription()
		{
			string[] buffer = new string[15];

			buffer[0] = "The Aux IO Loopback Test is a 2-part test. This test passes if all 2 parts pass otherwise it fails. This test also fails if any exceptions are thrown.";
			buffer[1] = string.Empty;
			buffer[2] = "Part 1: Compares loopback walking 1’s and 0’s on Aux IO. If the comparisons succeed this passes, otherwise it fails.";
			buffer[3] = string.Empty;
			buffer[4] = "Part 2: Write a PN sequence with CRC to Aux IO. Reads back from Aux IO. If the CRC matches the expected this part passes, otherwise it fails.";
			buffer[5] = string.Empty;
			buffer[6] = "Notes:";
			buffer[7] = "This test requires an appropriate loopback fixture to be connected.";
			buffer[8] = string.Empty;
			buffer[9] = "The Aux IO test is unidirectional.";
			buffer[10] = "All test parts write to (most significant to least significant): EN_1, EN_0, CNTRL_3, CNTRL_1, CNTRL_2, GCLK_IN, AUX_IO 15 - 0.";
			buffer[11] = "               readback from: EN_3, EN_2, CNTRL_5, CNTRL_4, CNTRL_0, GCLK_OUT, AUX_IO 31 - 16.";
			buffer[12] = string.Empty;
			buffer[13] = "The least significant bit is the far right and it corresponds to line 0.";
			buffer[14] = "For more details click on the N5101-63001 First Power Up & Circuit Basics link.";

			return buffer;
		}
	}
}
