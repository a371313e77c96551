/*
 * Declares the enumerations used as instrument property values, such as trigger, marker, polarity,
 * reference, I/Q filter and ALC settings. Every enum except IQModulationAttenuationMode and
 * IQTimingSkewPath names EnumDescConverter as its type converter. No member is given an explicit
 * number, so each member's value is its position in the list, and reordering or inserting members
 * changes the stored integers.
 */
#region Using directives

using System;
using System.ComponentModel;
using Agilent.SignalStudio.PropertySupport;

#endregion

namespace Agilent.SignalStudio.Hardware
{
    #region Converter Enums

	[TypeConverter(typeof(EnumDescConverter))]
	public enum Gated 
	{
		[Description("Active Low")]   ActiveLow,
		[Description("Active High")]  ActiveHigh,
	};

    /// <summary>
    /// Unlike Gated above, these members have no Description attribute.
    /// </summary>
    [TypeConverter(typeof(EnumDescConverter))]
    public enum ExternalSourcePolarity
    {
        Positive,
        Negative,
    };

    /// <summary>
    /// Property value for the triggering hardware
    /// </summary>
    [TypeConverter(typeof(EnumDescConverter))]
    public enum TriggerSource 
    {
        [Description("External")]    External,
        [Description("Bus")]         Bus,
        [Description("Trigger Key")] TriggerKey
    };

	[TypeConverter(typeof(EnumDescConverter))]
	public enum SingleTrigger {
        [Description("No Retrigger")]       NoRetrigger,
        [Description("Buffered Trigger")]   BufferedTrigger,
        [Description("Restart on Trigger")] RestartOnTrigger
	};

    [TypeConverter(typeof(EnumDescConverter))]
    public enum PowerSearchReference
    {
        /// <summary>
        /// The member name Mod and its text "Modulation" differ, so code that matches on one will
        /// not match the other.
        /// </summary>
        [Description("Modulation")]   Mod,
        [Description("Fixed")]    Fixed,
    }

    [TypeConverter(typeof(EnumDescConverter))]
    public enum MarkerRouting
    {
        [Description("None")]       None,
        [Description("Marker 1")]   Marker1,
        [Description("Marker 2")]   Marker2,
        [Description("Marker 3")]   Marker3,
        [Description("Marker 4")]   Marker4
    };

	[TypeConverter(typeof(EnumDescConverter))] 
	public enum Reference 
	{
        [Description("External")]   External,
		[Description("Internal")]   Internal,
	}

    /// <summary>
    /// Polarity and MarkerPolarity list the same two members but are separate types, so a value of
    /// one needs a cast to be assigned to the other.
    /// </summary>
    [TypeConverter(typeof(EnumDescConverter))] 
    public enum Polarity
    {
        Positive,
        Negative,
    }

    [TypeConverter(typeof(EnumDescConverter))] 
    public enum MarkerPolarity
    {
        Positive,
        Negative
    }

    /// <summary>
    /// Property value for the segment advance control
    /// </summary>
    [TypeConverter(typeof(EnumDescConverter))]
    public enum SegmentAdvance 
    {
        [Description("Continuous")]  Continuous,
        [Description("Single")]      Single
    };

    [TypeConverter(typeof(EnumDescConverter))]
    public enum Continuous
    {
        [Description("Free Run")]   FreeRun,
        [Description("Trigger & Run")]  TriggerAndRun,
        [Description("Reset & Run")]    ResetAndRun,
    };

    [TypeConverter(typeof(EnumDescConverter))]
    public enum RFDuringPowerSearch 
    {
        [Description("Normal")]   Normal,
        [Description("Minimum")]  Minimum
    }

    [TypeConverter(typeof(EnumDescConverter))]
    public enum ExternalSource
    {
        [Description("Pattern Trigger In 1")]  PatternTriggerIn1,
        [Description("Pattern Trigger In 2")]  PatternTriggerIn2
    }


    [TypeConverter(typeof(EnumDescConverter))]
    public enum InstrumentModelNumber
    {
        [Description("E4438C")]     E4438C,
        [Description("E8267D")]     E8267D,
        [Description("N5182A")]     N5182A,
        /// <summary>
        /// NA has no Description, unlike the three model numbers before it; as the last member its
        /// value is 3.
        /// </summary>
        NA,
    }


	#region Enum types

    [TypeConverter(typeof(EnumDescConverter))]
    public enum IQModFilter
    {
        [Description("Auto")]    Auto,
        /// <summary>
        /// The underscore in Bw2_1MHz stands where the text has a decimal point: "2.1 MHz".
        /// </summary>
        [Description("2.1 MHz")] Bw2_1MHz,
        [Description("40 MHz")]  Bw40MHz,
        [Description("Through")] Through
    }

    /// <summary>
    /// This enum and IQTimingSkewPath carry no TypeConverter attribute, unlike every other enum
    /// here.
    /// </summary>
    public enum IQModulationAttenuationMode
    {
        Auto,
        Manual,
    }

    public enum IQTimingSkewPath
    {
        RF,
        BB,
    }

    [TypeConverter(typeof(EnumDescConverter))]
    public enum IQOutputFilter
    {
        [Description("Auto")]    Auto,
        /// <summary>
        /// This list is IQModFilter without its 2.1 MHz entry, so same-named members differ in
        /// value: Bw40MHz is 1 here and 2 in IQModFilter.
        /// </summary>
        [Description("40 MHz")]  Bw40MHz,
        [Description("Through")] Through
    }

    [TypeConverter(typeof(EnumDescConverter))]
    public enum IQCorrectionOptimizedPath
    {
        [Description("RF Output")]  RFOutput,
        [Description("Ext I/Q Output")]  ExternalIQOutput,
    }
	
	[TypeConverter(typeof(EnumDescConverter))]
	public enum AlcLoopBandwidth
	{
	    /// <summary>
	    /// The automatic setting is named BwAuto here, while IQModFilter and IQOutputFilter name it
	    /// Auto.
	    /// </summary>
	    [Description("Auto")]  BwAuto,
	    [Description("100 Hz")]  Bw100Hz,
	    [Description("1 kHz")]  Bw1kHz,
	    [Description("10 kHz")]  Bw10kHz,
	    [Description("100 kHz")]  Bw100kHz
    }

    #endregion

    #endregion
}
