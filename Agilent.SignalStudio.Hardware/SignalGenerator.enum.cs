/*
 * Declares the fixed choice sets for signal generator settings: filters, bandwidths, reference and
 * clock sources, marker routing, polarity and triggering. Most members carry a Description
 * attribute, whose text can be read by reflection as a display label that differs from the member
 * name. InstrumentModelNumber and the two IQ path enums have no Description attributes. No member
 * sets an explicit value, so each member's underlying integer is its position in its list,
 * starting at 0.
 */
using System;
using System.ComponentModel;

namespace Agilent.SignalStudio.Hardware

{
    #region enum
    /// <summary>
    /// These members have no Description, so any text shown for them can only come from the member
    /// name. NA is last, with value 5.
    /// </summary>
    public enum InstrumentModelNumber
    { N5182A, E4438C, E8257D, E8267D, MXG, NA }



    public enum IQCorrectionOptimizedPath
    { ExternalIQOutput, RFOutput }
    public enum IQTimingSkewPath
    { RF, BB }

    /// <summary>
    /// With implicit numbering, BwAuto is 0 and Bw100Hz is 4, so inserting a member shifts the
    /// value of every member after it.
    /// </summary>
    public enum AlcLoopBandwidth
    {
        [Description("Auto")]
        BwAuto,
        [Description("100 kHz")]
        Bw100kHz,
        [Description("10 kHz")]
        Bw10kHz,
        [Description("1 kHz")]
        Bw1kHz,
        [Description("100 Hz")]
        Bw100Hz
    }

    public enum PowerSearchReference
    {
        [Description("Fixed")]
        Fixed,
        [Description("Modulation")]
        Mod
    }

    public enum RFDuringPowerSearch
    {
        [Description("Normal")]
        Normal,
        [Description("Minimum")]
        Minimum
    }

    public enum VcoClock
    {
        [Description("Internal")]
        Internal,
        [Description("External")]
        External
    }

    /// <summary>
    /// IQOutputFilter reuses some of these names, but its Bw40MHz is 1 rather than 2, so values of
    /// the two enums cannot be converted by casting through their numbers.
    /// </summary>
    public enum IQModFilter
    {
        [Description("Auto")]
        Auto,
        [Description("2.1MHz")]
        Bw2_1MHz,
        [Description("40MHz")]
        Bw40MHz,
        [Description("Through")]
        Through
    }

    public enum IQOutputFilter
    {
        [Description("Auto")]
        Auto,
        [Description("40MHz")]
        Bw40MHz,
        [Description("Through")]
        Through
    }

    public enum IQModulationAttenuationMode
    {
        [Description("Auto")]
        Auto,
        [Description("Manual")]
        Manual
    }

    public enum Reference
    {
        [Description("Internal")]
        Internal,
        [Description("External")]
        External
    }

    /// <summary>
    /// None is 0, the default for an unassigned field, so a fresh value means no routing rather
    /// than Marker1.
    /// </summary>
    public enum MarkerRouting
    {
        [Description("None")]
        None,
        [Description("Marker1")]
        Marker1,
        [Description("Marker2")]
        Marker2,
        [Description("Marker3")]
        Marker3,
        [Description("Marker4")]
        Marker4
    }

    public enum Polarity
    {
        [Description("Positive")]
        Positive,
        [Description("Negative")]
        Negative
    }


    public enum TriggerType
    {

        [Description("Single")]
        Single,
        [Description("Gate")]
        Gate,
        [Description("SegmentAdvance")]
        SegmentAdvance,
        [Description("Continuous")]
        Continuous
    }

    public enum TriggerSource
    {

        [Description("Bus")]
        Bus,
        [Description("TriggerKey")]
        TriggerKey,
        [Description("External")]
        External
    }

    public enum ExternalSource
    {

        /// <summary>
        /// In2 is listed first, so PatternTriggerIn2 is 0 and PatternTriggerIn1 is 1; a member's
        /// number does not match the digit in its name.
        /// </summary>
        [Description("Pattern Trigger In2")]
        PatternTriggerIn2,
        [Description("Pattern Trigger In1")]
        PatternTriggerIn1
    }

    public enum Continuous
    {

        [Description("TriggerAndRun")]
        TriggerAndRun,
        [Description("ResetAndRun")]
        ResetAndRun,
        [Description("FreeRun")]
        FreeRun
    }

    public enum SingleTrigger
    {

        [Description("NoRetrigger")]
        NoRetrigger,
        [Description("RestartOnTrigger")]
        RestartOnTrigger,
        [Description("BufferedTrigger")]
        BufferedTrigger
    }



    public enum SegmentAdvance
    {

        [Description("Single")]
        Single,
        [Description("Continuous")]
        Continuous
    }

    public enum Gated
    {

        /// <summary>
        /// ActiveLow is 0 and is therefore the default value of a Gated field.
        /// </summary>
        [Description("ActiveLow")]
        ActiveLow,
        [Description("ActiveHigh")]
        ActiveHigh
    }
    #endregion
}
