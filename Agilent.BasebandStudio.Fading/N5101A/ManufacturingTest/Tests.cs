/*
 * Numbers fifteen manufacturing tests from 0 to 14, with a single DramTest plus FailsafeTest and
 * LedTest, none of which NonInteractiveTests has.
 */
namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
    internal enum Tests
    {
        TalkToU1Test = 0,
        AppConfigIOTest = 1,
        AppSignalIOTest = 2,
        AppAddressDataLinesTest = 3,
        DramTest = 4,
        SramTest = 5,
        LvdsTest = 6,
        AuxIOTest = 7,
        GpioTest = 8,
        ExternalClockTest = 9,
        RubyIITest = 10,
        /// <summary>
        /// These two members push both quiescent-current tests one value above their
        /// NonInteractiveTests counterparts.
        /// </summary>
        FailsafeTest = 11,
        LedTest = 12,
        PreQuiescentCurrentsTest = 13,
        PostQuiescentCurrentsTest = 14,
    }
}
