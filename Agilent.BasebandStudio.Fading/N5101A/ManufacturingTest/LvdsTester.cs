/*
 * Runs a two-part loopback check on a 20-bit LVDS word, with bit 8 excluded because it is the
 * clock line. Part one is a DC write/readback of the walking-ones and walking-zeros tables. Part
 * two is an AC test, and it runs only if the DC outcome lets testing continue. The register
 * addresses and pattern tables are handed to the base class helpers DoDCTests and DoACTest.
 * GenerateAcTestErrPins turns a raw AC status word into one pass/fail result per pin, and results
 * go to the TestResults passed in after a matching column header.
 */
namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
	internal class LvdsTester :
		LvdsAuxIOBaseTester
	{
        #region Register Addresses

        // Mode Control
        const ushort Lvds_ModeControlAddress = 0x7730;

        // AC Test
        const ushort Lvds_ACTestExecutionAddress = 0x7738;
        const ushort Lvds_ACTestStatusAddress = 0x7740;
        const ushort Lvds_ACTestStatusBitsAddress = 0x7748;

        // Walking 1's & 0's
        const ushort Lvds_DCTestInputsAddress = 0x7750;
        const ushort Lvds_DCTestOutputsAddress = 0x7758;

        #endregion

        /// <summary>
        /// The title and description lines become this test's identity in the base class, and it is
        /// tagged as Tests.LvdsTest.
        /// </summary>
        internal LvdsTester()
			: base("LVDS Loopback Test", CreateDescription(), Tests.LvdsTest)
		{
		}

        /// <summary>
        /// 0xFFEFF has bits 0–19 set except bit 8 (0x100 cleared), so the mask covers the 19 data
        /// lines of the 20-bit word.
        /// </summary>
        protected override ulong RelevantDcTestBitsMask
        {
            get
            {
                // bits 0-19, except bit 8 which is the clock pin
                return 0xFFEFF;
            }
        }

		protected override void PerformTest(N5101ASession session, TestResults testResults)
		{
            // Do DC Tests
            testResults.AddHeaderForWriteReadback();

            // Both DC tables are written through the DC input/output registers under the mode
            // control register, and the combined outcome is one bool.
            bool succeeded = DoDCTests(session, "LVDS Loopback", 
                Lvds_ModeControlAddress, 
                Lvds_DCTestInputsAddress, Lvds_DCTestOutputsAddress,
                Lvds_DCWalkingOnesVals, Lvds_DCWalkingZerosVals,
                testResults);

			// The AC part is skipped entirely when ContinueTesting rejects the DC outcome, so a DC
			// failure can leave no AC rows in the results.
			if (!ContinueTesting(succeeded))
				return;


            // Do AC Tests
            testResults.AddHeaderForDataLimits();

            DoACTest(session, "LVDS Loopback", 
                Lvds_ModeControlAddress, 
                Lvds_ACTestExecutionAddress, 
                Lvds_ACTestStatusAddress,
                Lvds_ACTestStatusBitsAddress,
                testResults);
		}

        /// <summary>
        /// Emits 19 results, one for each pin 0–19 except 8, and returns false if any of those pins
        /// has its status bit set.
        /// </summary>
        protected override bool GenerateAcTestErrPins(
            ulong statusBits, 
            TestResults testResults)
        {
        	// The mask starts at bit 0 and shifts on every iteration, including the skipped slot
        	// 8, so pin n is always tested against bit n.
        	ulong testBitMask = 1;
			bool allTestsPassed = true;

            for (int pinOrder = 0; pinOrder < 20; pinOrder++)
			{
				// skip this slot -- it is not a real bit
				if (pinOrder != 8)
				{
					// A set bit means an error; for example, statusBits 0x104 marks pin 2 failed,
					// while its bit 8 is ignored.
					bool errOccured = ((statusBits & testBitMask) != 0);
					allTestsPassed = allTestsPassed && !errOccured;
					// Each pin row stores datum 1 for an error or 0 for a pass, with units "P/F"
					// and both limits at 0.
					testResults.AddAsDataLimits(CurrentSubTestName + ", Pin " + pinOrder, 
						!errOccured, (errOccured ? 1 : 0), "P/F", 0, 0);
				}

				testBitMask <<= 1;
			}	

            return allTestsPassed;
        }

        /// <summary>
        /// Twenty-two entries: zero, then a single set bit walking from bit 19 down to bit 0, then
        /// zero again.
        /// </summary>
        private static readonly ulong[] Lvds_DCWalkingOnesVals = 
            new ulong[] {0,0x080000,0x040000,0x020000,0x010000,0x8000,0x4000,0x2000,0x1000,0x0800,0x0400,0x0200,0x0100,0x0080,0x0040,0x0020,0x0010,0x0008,0x0004,0x0002,0x0001,0};
        /// <summary>
        /// Twenty-two entries: all 20 bits set, then each bit cleared in turn from bit 19 down to
        /// bit 0, then all set again.
        /// </summary>
        private static readonly ulong[] Lvds_DCWalkingZerosVals = 
            new ulong[] {0x0fffff,0x07FFFF,0x0BFFFF,0x0DFFFF,0x0EFFFF,0x0F7FFF,0x0FBFFF,0x0FDFFF,0x0FEFFF,0x0FF7FF,0x0FFBFF,0x0FFDFF,0x0FFEFF,0x0FFF7F,0x0FFFBF,0x0FFFDF,0x0FFFEF,0x0FFFF7,0x0FFFFB,0x0FFFFD,0x0FFFFE,0x0fffff};

        private static string[] CreateDescription()
        {
            return new string[]
            {
                "LVDS Loopback Test is a 2-part test. This test passes if all 2 parts pass otherwise it fails. This test also fails if any exceptions are thrown.", 
                string.Empty,
                "Part 1: Compares loopback walking 1’s and 0’s on LVDS. If the comparisons succeed this passes, otherwise it fails.",
                string.Empty,
                "Part 2: Write a PN sequence with CRC to LVDS. Reads back from LVDS. If the CRC matches the expected this part passes, otherwise it fails.",
                string.Empty,
                "Notes:", 
                "This test requires an appropriate loopback fixture to be connected.", 
                string.Empty,
                "The LVDS test is unidirectional.",
                "All test parts write to (most significant to least significant): CNTRL_5, CNTRL_4, CNTRL_0, LVDS_A 15 - 8, GCLK_IN, LVDS_A 0 - 7",
                "               readback from: CNTRL_3, CNTRL_1, CNTRL_2, LVDS_A 31 - 24, GCLK_OUT, LVDS_A 23 - 16.",
                "Global Clock in & Global Clock out are the clock signals so test data is not written to / readback from them.",
                "They must be functional for any of these tests to succeed.",
                string.Empty,
                "The least significant bit is the far right and it corresponds to line 0.",
                "For more details click on the N5101-63001 First Power Up & Circuit Basics link.",
            };
        }
    }
}
