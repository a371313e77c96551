/*
 * Value type that holds an FPGA's chip select, status location, component type and version list as
 * public fields, with no behavior.
 */
using System;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.N5102
{
    public struct FpgaConfigInfo
    {
        public int SSIO_chip_select;
        public Boolean auto_config;
        public UInt16 status_addr;
        public UInt16 status_length;
        public ComponentType component_type;
        public int num_versions;
        public VersionDetails[] versions;
    }

}
