namespace Agilent.BasebandStudio.N5102
{
    //***
    //*** When editing this file, be sure to also edit the similar enums in the following 3 files:
    //***  N5102ControlRegister.cs (c#)
    //***  rev_ssio.v (verilog)
    //***  N5102ControlRegisters.cpp (C++)
    //***
    
    public enum N5102Properties
    {
        /// <summary>
        /// Names the setting that changed in settings-changed events; the order is alphabetical
        /// only for readability.
        /// </summary>
        Bitorder,
        BreakoutSampleRate,
        ClockPhase,
        ClockPolarity,
        ClockRate,
        ClocksPerSample,
        ClockSkew,
        ClockSource,
        Copy,
        DataDirection,
        DataSize,
        Export,
        FrameDelay,
        FramePolarity,
        HostClockRate,
        Import,
        IQPolarity,
        IQSwap,
        IGain,
        QGain,
        INegation,
        QNegation,
        IOffset,
        QOffset,
        LogicType,
        NumericFormat,
        ParallelSignalMapping,
        SerialSignalMapping,
        PortConfiguration,
        ReferenceFrequency,
        ReferenceSource,
        Resampler,
        Rotation,
        Scale,
        Session,
        SignalType,
        State,
        WordAlignment,
        TestType,  // connection test type or timing type, or N5102A or device
        BitOrder = Bitorder,
        BreakoutOutputSampleRate = BreakoutSampleRate,
        IqPolarity = IQPolarity,
        IqSwap = IQSwap
    }
}
