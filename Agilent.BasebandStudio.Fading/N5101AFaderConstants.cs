/*
 * Holds the public option sets for setting up a fading channel: Eb/No reference channels with
 * short display labels, fading type, simulation method and spectral shapes, transmitter type,
 * frequency bands, output mode, channel state, the constraint that links carrier and noise power,
 * and error severity. It also declares the handler delegate for fader error events and an internal
 * listener interface that receives a FaderError.
 */
namespace Agilent.BasebandStudio.Fading
{

    /// <summary>
    /// Custom comes first, so it has value 0, the default of an unset field. Every other member
    /// pairs a descriptive name with the short label in its DisplayName attribute.
    /// </summary>
    public enum EbNoChannel
    {
        [DisplayName("Custom")] Custom,
        [DisplayName("CPICH")] DownlinkCommonPagingIndicatorChannel,
        [DisplayName("DPCH1")] DownlinkDedicatedPhysicalChannel1,
        [DisplayName("DPCH2")] DownlinkDedicatedPhysicalChannel2,
        [DisplayName("PICH")] DownlinkPagingIndicatorChannel,
        [DisplayName("PCCPCH")] DownlinkPrimaryCommonControlPhysicalChannel,
        [DisplayName("F-FCH")] ForwardFundamentalChannel,
        [DisplayName("OCNS")] ForwardOrthogonalChannelNoiseSimulator,
        [DisplayName("F-PCH")] ForwardPagingChannel,
        [DisplayName("F-PICH")] ForwardPilotChannel,
        [DisplayName("F-QPCH")] ForwardQuickPagingChannel,
        [DisplayName("F-SCH1")] ForwardSupplementalChannel1,
        [DisplayName("F-SCH2")] ForwardSupplementalChannel2,
        [DisplayName("F-SYNCH")] ForwardSynchChannel,
        [DisplayName("R-ACH")] ReverseAccessChannel,
        [DisplayName("R-CCCH")] ReverseCommonControlChannel,
        [DisplayName("R-DCCH")] ReverseDedicatedControlChannel,
        [DisplayName("R-EACH")] ReverseEnhancedAccessChannel,
        [DisplayName("R-FCH")] ReverseFundamentalChannel,
        [DisplayName("R-PICH")] ReversePilotChannel,
        [DisplayName("R-SCH1")] ReverseSupplementalChannel1,
        [DisplayName("R-SCH2")] ReverseSupplementalChannel2,
        [DisplayName("DPCCh")] UplinkDedicatedPhysicalControlChannel,
        [DisplayName("DPDCh")] UplinkDedicatedPhysicalDataChannel,
        [DisplayName("DCH1")] UplinkDedicatedTransportChannel1,
        [DisplayName("DCH2")] UplinkDedicatedTransportChannel2,
        [DisplayName("DCH3")] UplinkDedicatedTransportChannel3,
        [DisplayName("DCH4")] UplinkDedicatedTransportChannel4,
        [DisplayName("DCH5")] UplinkDedicatedTransportChannel5,
        [DisplayName("DCH6")] UplinkDedicatedTransportChannel6
    }


    [System.Serializable]
    public enum FadingType
    {
        /// <summary>
        /// Values follow declaration order from Rayleigh = 0, so adding a member anywhere but the
        /// end renumbers every member after it.
        /// </summary>
        Rayleigh,
        Rician,
        PureDoppler,
        Suzuki,
        ConstantPhase,
        Nakagami,
        RayleighWithFrequencyShift
    }


    //
    // Fading model characteristics
    //

    [System.Serializable]
    public enum SimulationMethod
    {
        FilteredNoise,
        Jakes
    }


    [System.Serializable]
    public enum SpectralShape
    {
        /// <summary>
        /// This enum and JakesSpectralShape both have a Rounded member with different numbers, 3
        /// here and 1 there, so one cannot be cast into the other by value.
        /// </summary>
        DB3,
        DB6,
        Flat,
        Rounded
    }


    public enum JakesSpectralShape
    {
        Classical,
        Rounded
    }


    [System.Serializable]
    public enum TransmitterType
    {
        /// <summary>
        /// Numbering starts at 1, which makes Mobile 2 and leaves 0, the default of an unset field,
        /// with no named member.
        /// </summary>
        Base = 1,
        Mobile
    }


    //
    // Frequency bands
    //
    //   Value should be an integer significant only within the context of the
    // local API, not the backward-compatible driver.
    //

    [System.Serializable]
    public enum FrequencyBand
    {
        USCellular,
        USPcs,
        JapanCdma,
        KoreanPcs,
        Imt2000,
        Nmt450,
        ChinaCellular,
        Secondary800,
        UtraFddDLUarfcn,
        CdmaBandClass7,
        CdmaBandClass14,
        CdmaBandClass15,
        PGsm900,
        EGsm900,
        RGsm900,
        Dcs1800,
        Pcs1900,
        Gsm450,
        Gsm480,
        Gsm750,
        Gsm850,
        TGsm810
    }


    //
    // Output Mode
    //

    public enum OutputMode
    {
        Normal,
        CarrierOnly,
        NoiseOnly,
        Zero
    }


    //
    // Channel States
    //

    [System.Serializable]
    public enum ChannelState
    {
        /// <summary>
        /// Off is 0, so a default ChannelState is Off.
        /// </summary>
        Off,
        On,
        PassThru
    }


    public enum AwgnConstraint
    {
        CarrierPower,           // noisePower fractional, with sum constraint
        NoisePower,      // carrierPower fractional, with sum constraint
        CarrierToNoiseRatio, // carrierPower and noisePower are normalized
        CarrierPowerPlusNoisePower  // noise added to current carrierPower
    }


    //
    // Interface needed to support dynamic error messages in the GUI.
    //

    public enum ErrorLevel
    { // Proxy for emptiness of FaderErrorEventArgs.FaderWarning, etc.
        /// <summary>
        /// Error is 2 and Warning is 1, so a numeric comparison ranks errors above warnings. No
        /// member has 0, the default of an unset field.
        /// </summary>
        Error = 2,
        Warning = 1
    }

    /// <summary>
    /// Follows the usual sender and event-arguments pattern, with FaderErrorEventArgs as the
    /// payload.
    /// </summary>
    public delegate void FaderErrorEventHandler(object sender, FaderErrorEventArgs e);

    internal interface IFaderErrorListener
    {

        void ErrorOccurred(FaderError e);
    }
}
