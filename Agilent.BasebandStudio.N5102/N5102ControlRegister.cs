namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// Register address of N5102 Control register bank. Each SSIO register may be
    /// written to with SSIO instructions.
    /// 
    /// FROM REGISTERMAPPING.xls
    /// </summary>
    //***
    //*** When editing this file, be sure to also edit the similar enums in the following 3 files:
    //***  N5102ControlRegister.cs (c#)
    //***  rev_ssio.v (verilog)
    //***  N5102ControlRegisters.cpp (C++)
    //***
    public enum N5102ControlRegister
    {
        // overall reset register
        MASTER_RESET_REGISTER = 1,
        /// <summary>
        /// These values are register addresses sent through select_register, which carries only 10
        /// bits, so they must stay below 1024.
        /// </summary>
        LOOPBACK_MODE_REGISTER = 2,
        
 
        APPS_TEST_LED = 8,
        STATUS_REGISTER = 16,
        APPS_MASK_REGISTER = 17,
        IOBUFF_MASK_REGISTER = 18,
        REV_FIFO_RESET_REGISTER = 19,
        
        // Trigger delay
        TRIGGER_DELAY_REGISTER = 20,
        MARKER_OFFSET_REGISTER = 21,
        TRIGGER_SELECT_REGISTER = 22,
        SOFTWARE_TRIGGER_REGISTER = 23,
        
        // Trigger status register
        TRIGGER_RESET_REGISTER = 24,
                
        // mirrored registers that determine the data format
        DATA_DIRECTION_REGISTER = 65,
        NUMERIC_FORMAT_REGISTER = 66,
        WORD_SIZE_REGISTER = 67,
        
        // removed to port config
        busWidth_REGISTER = 68, 
        BIT_ORDER_REGISTER = 69,
        INTERLEAVE_REGISTER = 70,
        SIGNAL_TYPE_REGISTER = 71,
        IF_FORMAT_REGISTER = 72,
        DATA_NEGATE_REGISTER = 73,
        DATA_INVERT_REGISTER = 74,
        PORT_CONFIG_REGISTER = 75,

        // added with upgrade: rf pcs are 2
        IQ_SWAP_REGISTER = 76,

      // New debugging registers (removed IF_SENSE for these)
        FRAME_POLARITY_REGISTER = 77,
        BIT_ALIGNMENT_REGISTER = 78,
        FRAME_DELAY_REGISTER = 79,
        
        
        // mirrored registers that determine the system clock settings
        CLK_SOURCE_REGISTER = 129,
        CLK_PHASE_REGISTER = 130,
        CLK_SKEW_REGISTER = 131,
        CLKS_PER_SAMP_REGISTER = 133,  // sample rate register
        DATA_DIVIDER_REGISTER = 134,
        VCO_CLK_DIVIDER_REGISTER=135,
        CLK_SKEW_POLARITY_REGISTER = 138,
        CLK_FREQ_BAND_REGISTER=139,
        DCM_RESET_REGISTER = 140,
        
        // registers containing the PLL control settings
        TIMEBASE_RESET_REGISTER = 193,
        VCO_ON_OFF_REGISTER = 194,
        REFERENCE_SEL_REGISTER = 195, 
        REF_DIVIDER_REGISTER = 196,
        
        // registers containing timebase Status (LOCK)
        TIMEBASE_LOCK_REGISTER = 204,
        
        // registers containing the timebase read/write locations
        TIMEBASE_READ_ADDR_REGISTER = 201,
        TIMEBASE_READ_DATA_REGISTER = 202,
        TIMEBASE_RD_WR_STATUS_REGISTER = 206,
        
        // registers relating to pseudo random noise modulation
        PAREN_DITHER_CONTROL_REGISTER = 448,
        PAREN_DITHER_ORDER_REGISTER = 449,
        PAREN_PRESCALER_REGISTER = 451,
        PAREN_QUIET_TIME_REGISTER = 452,
        PAREN_STRUCTURE_SPUR_REGISTER = 457,
        PAREN_FREQ_LOAD_REGISTER = 459,
        PAREN_STATUS_REGISTER = 463,
        PAREN_FREQ_0_REGISTER = 464,
        PAREN_FREQ_1_REGISTER = 465,
        PAREN_FREQ_2_REGISTER = 466,
        PAREN_FREQ_3_REGISTER = 467,
        
        // registers pertaitning to the resampler 
        RESAMPLER_RESET_REGISTER = 257,
        RESAMPLER_BYPASS_REGISTER = 258,
        RESAMPLER_OUT_FIFO_RESET = 267,
        RESAMPLER_COARSE_TIME_REGISTER = 288,
        RESAMPLER_FINE_TIME_REGISTER = 289,
        RESAMPLER_MOD_FINE_TIME_REGISTER = 290,
        RESAMPLER_DELTA_TIME_REGISTER = 291,
        RESAMPLER_COARSE_FREQ_REGISTER = 292,
        RESAMPLER_FINE_FREQ_REGISTER = 293,
        RESAMPLER_MOD_FINE_FREQ_REGISTER = 294, 
        RESAMPLER_DELTA_FREQ_REGISTER = 295,
        RESAMPLER_REAL_SCALE_REGISTER = 296, 
        RESAMPLER_IMAG_SCALE_REGISTER = 297, 
        RESAMPLER_REAL_OFFSET_REGISTER = 298, 
        RESAMPLER_IMAG_OFFSET_REGISTER = 299, 
        RESAMPLER_REAL_GAIN_REGISTER = 300, 
        RESAMPLER_IMAG_GAIN_REGISTER = 301, 
        RESAMPLER_MODE_REGISTER = 302, 
        RESAMPLER_TRIGGER_REGISTER = 303,
        
        IOBUFF_READBACK_REGISTER = 321,
        IOBUFF_DISABLE_OUTPUT_REGISTER = 322, // this is not a master reset, but controls SignalCore output amp
        
        // debugregisters
        VOUT_SELECT_REGISTER = 385,
        VREF_DAC_SYNC_REGISTER = 386,
        VREF_DAC_DIN_REGISTER = 387,
        VREF_DAC_SCLK_REGISTER = 388,
    };

   


}
