using Agilent.BasebandStudio.Visa;


namespace Agilent.BasebandStudio.N5101A.ManufacturingTest
{
    // Warning: DSP tests inspect enum labels to select test options
    internal enum InteractiveTests
    {
        FailsafeTester = 0,
        LedTester = 1
    }


    // Warning: DSP tests inspect the flags to select FPGA images
    internal enum AppsFpgaImageType
    {
        None = 0,
        Main = 1,
        SramAndDram512MB = 2,
        Dram1GB = 3,
        Reset = 4
    }
}
