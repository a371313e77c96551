/*
 * Maps the two source enumerations for non-interactive and interactive tests onto the single Tests
 * enumeration, with one static overload for each. Most members map one-to-one by name. Both DRAM
 * sizes collapse into one DramTest. Any value without a case throws ApplicationException instead
 * of falling back to a default test.
 */
using System;

namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
    internal class TestTypesConverter
    {
        internal static Tests Convert(NonInteractiveTests test)
        {
            // The initial value only satisfies definite assignment; every path that returns has
            // overwritten it.
            Tests newTest = Tests.TalkToU1Test;

            switch (test)
            {
                case NonInteractiveTests.AppAddressDataLinesTest:
                    newTest = Tests.AppAddressDataLinesTest; break;
                case NonInteractiveTests.AppConfigIOTest:
                    newTest = Tests.AppConfigIOTest; break;
                case NonInteractiveTests.AppSignalIOTest:
                    newTest = Tests.AppSignalIOTest; break;
                case NonInteractiveTests.AuxIOTest:
                    newTest = Tests.AuxIOTest; break;
                // The 1GB and 512MB variants both become Tests.DramTest, so the size is not
                // carried into the result.
                case NonInteractiveTests.DramTest1GB:
                case NonInteractiveTests.DramTest512MB:
                    newTest = Tests.DramTest; break;
                case NonInteractiveTests.ExternalClockTest:
                    newTest = Tests.ExternalClockTest; break;
                case NonInteractiveTests.GpioTest:
                    newTest = Tests.GpioTest; break;
                case NonInteractiveTests.LvdsTest:
                    newTest = Tests.LvdsTest; break;
                case NonInteractiveTests.PostQuiescentCurrentsTest:
                    newTest = Tests.PostQuiescentCurrentsTest; break;
                case NonInteractiveTests.PreQuiescentCurrentsTest:
                    newTest = Tests.PreQuiescentCurrentsTest; break;
                case NonInteractiveTests.RubyIITest:
                    newTest = Tests.RubyIITest; break;
                case NonInteractiveTests.SramTest:
                    newTest = Tests.SramTest; break;
                case NonInteractiveTests.TalkToU1Test:
                    newTest = Tests.TalkToU1Test; break;
                // Reached by any value without a case, including an integer cast to the enum that
                // is outside its named members.
                default:
                    throw new System.ApplicationException(
                            "Unexpectedly hit default case in TestTypesConverter.Convert(NonInteractiveTests)");
            }
            return newTest;
        }

        internal static Tests Convert(InteractiveTests test)
        {
            // Placeholder value only; both listed cases overwrite it, and anything else throws.
            Tests newTest = Tests.FailsafeTest;

            switch (test)
            {
                case InteractiveTests.FailsafeTester:
                    newTest = Tests.FailsafeTest; break;
                // The source name LedTester maps to Tests.LedTest, and FailsafeTester maps to
                // Tests.FailsafeTest.
                case InteractiveTests.LedTester:
                    newTest = Tests.LedTest; break;
                default:
                    throw new System.ApplicationException(
                            "Unexpectedly hit default case in TestTypesConverter.Convert(InteractiveTests)");
            }
            return newTest;
        }
    }
}
