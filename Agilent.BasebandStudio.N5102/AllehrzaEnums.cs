using System;
using System.ComponentModel;

namespace Agilent.BasebandStudio.N5102
{
    /*
        Enumerations added for the N5102A system display and get methods.
     */
    //***
    //*** When editing this file, be sure to also edit the similar enums in the following 3 files:
    //***  N5102ControlRegister.cs (c#)
    //***  rev_ssio.v (verilog)
    //***  N5102ControlRegisters.cpp (C++)
    //***

    public enum SSIO_Command
    {
        RESET,
        CHIP_SELECT,
        REG_LENGTH,
        PAGE_SELECT,
        REG_SELECT,
        DATA
    }

    /// <summary>
    /// The values index SSIO_HwDriver's instruction table and must keep its order.
    /// </summary>
    public enum SSIO_Instruction
    {
        NONE,
        PAR_WRITE,
        PAR_READ,
        SER_WRITE,
        SER_READ,
        INTR_CLEAR,
        USER_RESET
    }

    public enum DigBus_Data_Type
    {
        DACSamples,
        PFSamples,
        Symbols,
        Samples
    }

    public enum ComponentType
    {
        XILINX,
        ALTERA,
        EPC2
    }

    /// <summary>
    /// These are returned as ints by the driver, with 0 meaning success.
    /// </summary>
    public enum SSIO_Error
    {
        SSIO_ERR__NO_ERR,
        SSIO_ERR__NOT_ENOUGH_DATA,
        SSIO_ERR__BUFFER_TOO_SMALL,
        SSIO_ERR__READ_TIME_OUT
    }

    public enum N5102YesNo
    {
        No,
        Yes
    }

    public enum N5102LogicType
    {
        LVDS,
        LVTTL,
        CMOS33,
        CMOS25,
        CMOS18,
        CMOS15
    }

    public enum N5102PortConfiguration
    {
        Parallel,
        Serial,
        PARALLEL = Parallel,
        SERIAL = Serial
    }

    public enum N5102DataDirection
    {
        Input, Output,
        INPUT = Input, In = Input, DigitalSource = Input, SignalGeneratorToFadingChannel = Input,
        OUTPUT = Output, Out = Output, DigitalSink = Output, FadingChannelToSignalGenerator = Output
    }

    public enum N5102NumericFormat
    {
        Twos_Complement,
        Offset_binary,
        Offset_Binary = Offset_binary,
        TwosComplement = Twos_Complement,
        OffsetBinary = Offset_binary
    }

    public enum N5102DataSignalType
    {
        IQ, IF
    }

    public enum N5102DataIfFormat
    {
        FS4, FS8, ThreeFS8
    }

    public enum N5102SerialSignalMapping
    {
        IQ_to_IQ,
        IQ_to_Sample_Interleaved_IQ,
        IQ_to_Bit_Interleaved_IQ,
        IQ = IQ_to_IQ,
        BIT_INTERLEAVED_IQ = IQ_to_Bit_Interleaved_IQ
    }

    public enum N5102ParallelSignalMapping
    {
        IQ_to_IQ,
        IQ_to_Interleaved_IQ,
        IQ_to_Interleaved_QI,
        IQ_to_Complex_IF,
        Real_IF_to_Real_IF,
        IQ = IQ_to_IQ,
        INTERLEAVEDIQ = IQ_to_Interleaved_IQ,
        INTERLEAVEDQI = IQ_to_Interleaved_QI,
        COMPLEXIF = IQ_to_Complex_IF,
        RealIF_to_RealIF = Real_IF_to_Real_IF
    }

    public enum N5102Polarity
    {
        /// <summary>
        /// Explicit values, so Negative is 1 despite being listed first.
        /// </summary>
        Negative = 1,
        Positive = 0,
        NEGATIVE = Negative,
        POSITIVE = Positive
    }

    public enum N5102ReferenceSource
    {
        Internal,
        External,
        INTERNAL = Internal,
        EXTERNAL = External
    }


    public enum N5102State
    {
        Off,
        On,
        ON = On,
        Enabled = On,
        Disabled = Off
    }


    [TypeConverter(typeof(ClockPhaseType))]
    public enum ClockPhaseEnum
    {
        /// <summary>
        /// The names carry the phase in degrees and the values equal it.
        /// </summary>
        _0 = 000,
        _90 = 090,
        _180 = 180,
        _270 = 270
    }


    [TypeConverter(typeof(CPS_TypeConverter))]
    public enum ClocksPerSampleEnum
    {
        One = 1,
        Two = 2,
        Four = 4,
        /// <summary>
        /// NA is 5, outside the valid 1, 2, 4 set.
        /// </summary>
        NA = 5

    }

    #region enumerations_for_on_board_test_suite

    public enum N5102LoopbackTestType
    {
        N5102A,
        Device,
        External = N5102A
    }

    public enum N5102BitOrder
    {
        MSB,
        LSB
    }

    public enum N5102LoopbackModeType
    {
        LoopbackModeType_OFF,          
        LoopbackModeType_DIGBUS,       
        LoopbackModeType_DEVICE_I,     
        LoopbackModeType_DEVICE_Q    
    }


    #endregion

    #region enumerations_needed_for_scope

    public enum N5102IoBufferFpgaType
    {
        DigBus_OUT, // the first two FPGAS are used on rev 1 of the digBus3 pc only.  It is not a digbus type!
        LVPECL_OUT,
        LVTTL_OUT,
        CMOS15_OUT,
        CMOS18_OUT, 
        CMOS25_OUT, 
        CMOS33_OUT,
        SSTL_OUT,
        HSTL_OUT,
        LOOPBACK, // one of the fpgas takes control of both outputs when performing an internal loopback test.
        DigBusIF_OUT, // allows single bus to output both INphase and Quadrature samples - SB XILINX2 FPGA
        DigBusSER_OUT, // allows single bus to output both INphase and Quadrature samples - SB XILINX2 FPGA
        DigBus_IN,
        LVTTL_IN,
        CMOS15_IN,
        CMOS18_IN, 
        CMOS25_IN, 
        CMOS33_IN,
        /// <summary>
        /// COUNT must stay last, since it is the number of types.
        /// </summary>
        COUNT // used to determine how many fpgas are used in scanning industry
    }


    public enum N5102IoBufferRegister
    {
        IOBUFF_VERSION_REGISTER = 14,
        IOBUFF_DUT_SENSE_REGISTER = 15,
        IOBUFF_DCM_RESET = 16,
        IOBUFF_STATUS_REGISTER = 18,
        IOBUFF_DCM_STATUS_REGISTER = 27  // it is actually a vector of 5 flags indicating a DCM hasnt locked yet...
    }

    /// <summary>
    /// Bit flags; ALL (0x1F) is the union of the five bits.
    /// </summary>
    public enum N5102IobuffStatusBits {
        EXPL_IOBUFF_NONE = 0x0000,
        EXPL_IOBUFF_DCM1_UNLOCK = 0x0001,   // DCM1 of the IO Buff FPGA needs configuration 
        EXPL_IOBUFF_UNUSED = 0x0002,
        EXPL_IOBUFF_DCM2_UNLOCK = 0x0004,   // DCM2 of the IO Buff FPGA needs configuration 
        EXPL_IOBUFF_UNUSED2  = 0x0008,
        EXPL_IOBUFF_NO_CLOCK = 0x0010,      // IOBUFF has no incoming clock at all
        EXPL_IOBUFF_ALL      = 0x001F
    }

    // Defines whether the subclasses of IO_buff Outputs 
    // use a default IO_buff_fpga or not.  The Syntax is
    // Type_Output_Capability, where Type is either DigBus,
    // Logic_5v, or lvpecl types.
    public enum N5102AppsFpgaType
    {
	    /// <summary>
	    /// COUNT shares the value 1 with AppsFpga_OUT.
	    /// </summary>
	    AppsFpga_OUT = 1,
        AppsFpga_IN = 0,
	    AppsFpga_COUNT = 1
    };

    public delegate void N5102PollingStatusEventHandler(N5102StatusEventArgs e);

    /// <summary>
    /// Bit flags matching the status register. CLEAR_ERROR_TEXT (0x09) is a combination of
    /// IN_FIFO_FULL and OUT_FIFO_EMPTY, not a bit of its own.
    /// </summary>
    public enum N5102StatusBits
    {
        EXPL_STAT_NONE            = 0x0000,
        EXPL_STAT_IN_FIFO_FULL    = 0x0001,     // double buffer of the input bus is full (this will prevent subsequent playbacks from starting)
        EXPL_STAT_IN_FIFO_EMPTY   = 0x0002,     // double buffer of the input bus is empty, (normal upon completion of playback)            
        EXPL_STAT_OUT_FIFO_FULL   = 0x0004,     // resampler output fifo is full, causing a possible overflow situation, cancelling of playback, or incorrect playback
        EXPL_STAT_OUT_FIFO_EMPTY  = 0x0008,     // resampler output fifo is empty, (normal upon completion of playback)
        EXPL_STAT_RESAMP_OVFLW    = 0x0010,     // resampler will report overflow on denominator calcs (which could be caused by invalid sample rate for a given clock rate)
        EXPL_STAT_VCO_UNLOCK      = 0x0020,     // vco lock/unlock bit
        EXPL_STAT_IOBUFF_ERR      = 0x0040,     // io buff is reporting a problem (iobuff managed by apps fpga)
        EXPL_STAT_REV_FIFO_EMPTY  = 0x0080,
        EXPL_STAT_REV_FIFO_FULL   = 0x0100,
        CLEAR_ERROR_TEXT          = 0x0009,
        EXPL_STAT_ALL             = 0x01FF,
        EXPL_STAT_RESAMP_BACKUP   = EXPL_STAT_OUT_FIFO_FULL,
        EXPL_STAT_RESAMP_FIFO_EMPTY = EXPL_STAT_OUT_FIFO_EMPTY,
        EXPL_STAT_IOBUF_UFLOW     = EXPL_STAT_REV_FIFO_EMPTY,
        EXPL_STAT_IOBUF_OFLOW     = EXPL_STAT_REV_FIFO_FULL
    }
    //listen for events raised in contained classes
    public delegate void N5102SettingsChangedEventHandler(N5102Properties changedProperty);

    // listen for sample size changes
    public delegate void N5102SampleSizeChangedEventHandler(int sampSize);

    // listen for external status events
    public delegate void N5102StatusEventHandler(object sender, N5102StatusEventArgs e);
    #endregion         
}
