/*
 * Defines the option sets for an N5102 digital bus port: clock source, clocks per sample and
 * phase, logic family, polarity, parallel and serial signal mappings, numeric format, bit order
 * and reference source. Several enums carry explicit numbers, so casting to int gives a usable
 * value, such as the clock count or the phase in degrees.
 */
using System.Resources;

namespace Agilent.BasebandStudio.Fading.Hardware
{
    public enum N5102ClockSource
    {
        Internal,
        External,
        Device
    }

    public enum N5102ClocksPerSample
    {
        One = 1,
        Two = 2,
        Four = 4,
        /// <summary>
        /// NA is 5, outside the counts 1, 2 and 4, so casting it to int never looks like a real
        /// rate.
        /// </summary>
        NA = 5
    }

    public enum N5102ClockPhase
    {
        CP0 = 0,
        CP90 = 90,
        CP180 = 180,
        CP270 = 270
    }

    public enum N5102LogicType
    { // Integer value matches position in combo box
        LVDS,
        LVTTL,
        CMOS33,
        CMOS25,
        CMOS18,
        CMOS15
    }

    public enum N5102Polarity
    {
        Negative = 1,
        Positive = 0
    }

    public enum N5102ParallelSignalMapping
    { // Integer value matches N5102 FPGA bit fields
        IQ_to_IQ = 0,
        IQ_to_Interleaved_IQ = 1,
        IQ_to_Interleaved_QI = 2,
        IQ_to_Complex_IF = 3,
        Real_IF_to_Real_IF = 4
    }


    public enum N5102PortConfiguration
    {
        Parallel = 0,
        Serial = 1
    }

    public enum N5102NumericFormat
    {
        TwosComplement,
        OffsetBinary
    }

    public enum N5102BitOrder
    {
        MSB,
        LSB
    }


    public enum N5102SerialSignalMapping
    { // Integer value matches N5102 FPGA bit fields
        IQ_to_IQ = 0,
        IQ_to_Sample_Interleaved_IQ = 1,
        IQ_to_Bit_Interleaved_IQ = 2
    }


    public enum N5102ReferenceSource
    {
        Internal,
        External
    }
}
