/*
 * Numbers fourteen manufacturing tests from 0 to 13. Several members share names with Tests but
 * not their values, so casting between the two enums by number mismatches them.
 */
namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
    internal enum NonInteractiveTests
    {
        TalkToU1Test = 0,
        AppConfigIOTest = 1,
        AppSignalIOTest = 2,
        AppAddressDataLinesTest = 3,
        /// <summary>
        /// DRAM testing is split by memory size into two members, so SramTest through RubyIITest
        /// each sit one above their Tests values.
        /// </summary>
        DramTest512MB = 4,
        DramTest1GB = 5,
        SramTest = 6,
        LvdsTest = 7,
        AuxIOTest = 8,
        GpioTest = 9,
        ExternalClockTest = 10,
        RubyIITest = 11,
        PreQuiescentCurrentsTest = 12,
        PostQuiescentCurrentsTest = 13,
    }
}
