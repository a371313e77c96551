namespace Agilent.SignalStudio.Hardware {
    using System.ComponentModel;

    /// <summary>
    /// Active channel choice for the M8190A, kept apart from the general AXIe enum below.
    /// </summary>
    public enum M8190A_ActiveChannel {
        Channel1,
        Channel2,
        Both
    }

    public enum AxieAwgActiveChannel {

        /// <summary>
        /// The Description text is what the UI shows, so changing it changes the display but not
        /// the value.
        /// </summary>
        [Description("Channel 1")]
        Ch1,

        [Description("Channel 2")]
        Ch2,

        [Description("Both")]
        Both
    }

    public enum AxieAwgArmMode {
        Self,
        Armed
    }

    public enum AxieAwgArmTriggerSource {
        External,
        Internal
    }

    public enum AxieAwgChannelClockSource {
        External,
        Internal
    }

    public enum AxieAwgImpedance {
        Low,
        High
    }

    public enum AxieAwgOutputDacWidth {

        /// <summary>
        /// The member names have odd casing; renaming them would break any code or saved setup that
        /// uses the names.
        /// </summary>
        [Description("Speed Mode (12bit,12Ghz)")]
        WSPeed,

        [Description("Precision Mode (14bit,8Ghz)")]
        WPRecision,

        [Description("Interpolated Mode (INTX3)")]
        INTX3,

        [Description("Interpolated Mode (INTX12)")]
        INTX12,

        [Description("Interpolated Mode (INTX24)")]
        INTX24,

        [Description("Interpolated Mode (INTX48)")]
        INTX48
    }

    public enum AxieAwgOutputDirectMode {
        [Description("12 Bit")]
        Bits12,

        [Description("14 Bit")]
        Bits14
    }

    public enum AxieAwgOutputMode {
        Direct,
        Interpolated
    }

    public enum AxieAwgOutputRoute {
        Direct,
        DC,
        AC
    }

    public enum AxieAwgReferenceSource {

        [Description("External")]
        External,

        /// <summary>
        /// The member name is Axi, while the UI shows "Backplane".
        /// </summary>
        [Description("Backplane")]
        Axi,

        [Description("Internal")]
        Internal
    }

    public enum AxieAwgSequenceMode {
        Arbitrary,
        STSequence,
        STScenario
    }

    public enum AxieAwgSlope {
        Positive,
        Negative,
        Either
    }

    public enum AxieAwgTriggerMode {
        Continuous,
        Triggered,
        Gated
    }

    public enum AxieAwgTriggerSourceAdvance {
        Trigger,
        Event,
        Internal
    }

    public enum AxieAwgTriggerSourceEnable {
        Trigger,
        Event
    }

    /// <summary>
    /// Choices for how the power search is done.
    /// </summary>
    public enum PowerSearchMode {

        [Description("Manual")]
        Manual,

        [Description("Auto")]
        Auto,

        [Description("Span")]
        Span
    }

    /// <summary>
    /// Modulation filter for data files and pattern files.
    /// </summary>
    [TypeConverter(typeof(Agilent.SignalStudio.PropertySupport.EnumDescConverter))]
    public enum ModulationFilter {

        [Description("Root Nyquist")]
        RootNyquist,

        [Description("Nyquist")]
        Nyquist
    }

    /// <summary>
    /// Data formats for the DAC output.
    /// </summary>
    public enum AxieAwgDacFormat {

        /// <summary>
        /// All pulses are expected to return before the user program specification of a return to 
        /// zero point.
        /// </summary>
        RZ,

        /// <summary>
        /// Super Set of RZ format.   For pulses that do not return to the zero point within a bit 
        /// period, the pulse is held until the end of the bit period. If a pulse returns to the 
        /// zero point before the end of the bit period than the format performs like the RZ format.
        /// </summary>
        NRZ,

        /// <summary>
        /// Dual NRZ format. Format for controlling the main pulse generator and a subordinate 
        /// pulse generator.
        /// </summary>
        DNRZ,

        /// <summary>
        /// Return to zero format where 0.6 of the bit period represents the main pulse and the 
        /// remaining 0.4 represent the subgroup pulse.
        /// </summary>
        Doublet
    }

    /// <summary>
    /// The values are set explicitly, so their numbers stay fixed if members are reordered.
    /// </summary>
    public enum AxieAwgTriggerSource {
        /// <summary>
        /// On demand trigger
        /// </summary>
        Internal = 0,
        /// <summary>
        /// External trigger from the back panel connector
        /// </summary>
        External = 1,
        /// <summary>
        /// On demand trigger from the remote program
        /// </summary>
        Bus = 2,
        /// <summary>
        /// Marker signal returned by advance(), cancel() or enable() command
        /// </summary>
        Event = 3,
        /// <summary>
        /// Added after the numbered sources and given the next value, 4.
        /// </summary>
        None = 4
    }

    public enum InterpolatedMode {
        INTx3,
        INTx12,
        INTx24,
        INTx48
    }

    public enum IQPath {
        Normal,
        Wide
    }
}
