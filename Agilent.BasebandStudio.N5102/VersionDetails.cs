using System;

namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// One image version of an FPGA, as its version register reads it back.
    /// </summary>
    public struct VersionDetails
    {
        public UInt32 version;

        public VersionDetails(UInt32 version)
        {
            this.version = version;
        }
    }
}
