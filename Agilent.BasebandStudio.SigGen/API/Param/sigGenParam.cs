/*
 * Holds the signal generator's settings as public fields with defaults, mapped by XmlSerializer to
 * the element names in their attributes so a configuration can be saved and loaded again. A field
 * missing from the XML keeps its initializer value. The settings cover RF output, frequency and
 * amplitude, I/Q modulation and adjustments, ALC and attenuator control, power search and marker
 * routing.
 */
namespace Agilent.BasebandStudio.SigGen.API.Param
{
	using System;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using Agilent.BasebandStudio.SigGen;

	/// <summary>
	/// XmlSerializer writes only public members, so these fields must stay public to be saved.
	/// </summary>
	[Serializable]
	public class SigGenParam
	{
        /// <summary>
        /// The XmlElement strings are the names used in saved files. A field can be renamed freely,
        /// but changing a string means older files' values for it are skipped and the default is
        /// kept.
        /// </summary>
        [XmlElement("ImmediateModeEnabled")]
        public bool m_ImmediateMode = true;

        [XmlElement("RFEnabled")]
        public bool m_RFIsOn = false;

        [XmlElement("RFModulationEnabled")]
        public bool m_ModulationState = true;

        /// <summary>
        /// The double fields are initialized with float literals (F suffix). Values such as
        /// 2000000000.0F and 100000000.0F are exactly representable as floats, so the stored
        /// doubles equal the numbers written.
        /// </summary>
        [XmlElement("FrequencyOffset")]
        public double m_FrequencyOffsetValue = 0.0F;

        [XmlElement("Frequency")]
        public double m_SignalFrequency = 2000000000.0F;        
        
        [XmlElement("AmplitudeOffset")]
        public double m_SignalAmplitudeOffset = 0.0F;

        [XmlElement("Amplitude")]
        public double m_SignalAmplitude = -10.0F;

        [XmlElement("IQEnabled")]
        public bool m_IQState = true;

        [XmlElement("IQInputs")]
        public SigGen_IqInputType m_IQInputType = SigGen_IqInputType.Internal;
    
        [XmlElement("ModFilter")]
        public SigGen_ModulationFilterType m_IQModulationFilterType = SigGen_ModulationFilterType.FortyMHz;

        [XmlElement("SampleClock")]
        public double m_SampleClock = 100000000.0F;

        [XmlElement("IQScaling")]
        public double m_IQScaling = 70.0F;

        [XmlElement("IQModAttenAuto")]
        public bool m_ModAttenAuto = true;

        [XmlElement("IQModulationAttenuation")]
        public double m_ModulationAttenuation = 10.0F;

        [XmlElement("IQAdjustmentsEnabled")]
        public bool m_IQAdjustmentsState = false;

        [XmlElement("IOffset")]
        public double m_IOffset = 0.0F;

        [XmlElement("QOffset")]
        public double m_QOffset = 0.0F;

        [XmlElement("QuadratureSkew")]
        public double m_QuadratureSkew = 0.0F;

        [XmlElement("ALCEnabled")]
        public bool m_ALCState = true;

        [XmlElement("ALCLoopBandwidth")]
        public SigGen_ALCBandwidthType m_ALCBandwidth = SigGen_ALCBandwidthType.Auto;

        [XmlElement("AttenHoldEnabled")]
        public bool m_AttenuatorHoldState = false;

        [XmlElement("Attenuation")]
        public double m_AttenuatorSetting = 10.0F;
 
        [XmlElement("ALCLevel")]
        public double m_ALCLevel = 0.0F;

        [XmlElement("PowerSearchMode")]
        public SigGen_PowerSearchType m_ALCPowerSearchType = SigGen_PowerSearchType.Manual;

        [XmlElement("PowerSearchReference")]
        public SigGen_PowerSearchReferenceType m_ALCPowerSearchReferenceType = SigGen_PowerSearchReferenceType.Modulation;

        [XmlElement("RFDuringPowerSearch")]
        public SigGen_RFDuringPowerSearchType m_ALCRFDuringPowerSearchType = SigGen_RFDuringPowerSearchType.Normal;

        [XmlElement("AltPowerMarkerSource")]
        public MarkerSelection m_ALT_Power_MarkerSource = MarkerSelection.Off;

        [XmlElement("ALCHoldMarkerSource")]
        public MarkerSelection m_ALC_HOLD_MarkerSource = MarkerSelection.Off;

        [XmlElement("BurstPulseMarkerSource")]
        public MarkerSelection m_BurstPulse_MarkerSource = MarkerSelection.Off;
    }
}
