/*
 * Display names and help texts for the signal generator settings, with five category names.
 * Constants ending in _G name categories. Each setting has a title ending in _T and a help text
 * ending in _D that share the same stem.
 */
namespace Agilent.BasebandStudio.SigGen.GUI.Component
{
	/// <summary>
	/// Holds only const strings. C# copies const values into each referencing assembly at compile
	/// time, so changing one requires rebuilding the code that uses it.
	/// </summary>
	public class MCat
	{
        /* Categories */
        public const string Output_G        = "1. Output";
        /// <summary>
        /// The numeric prefixes make an alphabetical sort of the category names come out in order
        /// from 1 to 5.
        /// </summary>
        public const string Signal_G        = "2. Signal";
        public const string IQ_G            = "3. I/Q";
        public const string ALC_G           = "4. ALC and Attenuation";
        public const string Marker_G        = "5. Marker Routing";

        /* Descriptions */
        public const string RF_T = "RF";
        public const string RF_D = "Turns RF Output On/Off.";

        public const string Modulation_T = "Modulation";
        /// <summary>
        /// Modulation only couples the baseband onto the RF carrier. IQ_D, by contrast, switches
        /// the baseband generator itself and so also affects the rear panel I/Q outputs.
        /// </summary>
        public const string Modulation_D = "Enables or disables the coupling of the I/Q baseband to the " +
            "RF carrier. Rear panel I/Q outputs are available independent of the status of this parameter.";

        public const string Freq_T = "Frequency";
        public const string Freq_D = "Sets the instrument center Frequency.";

        public const string FreqOffset_T = "Frequency Offset";
        public const string FreqOffset_D = "Sets the instrument Frequency Offset.";

        public const string Ampl_T = "Amplitude";
        public const string Ampl_D = "Sets the instrument RF output power.";

        public const string AmplOffset_T = "Amplitude Offset";
        public const string AmplOffset_D = "Sets the instrument RF output power offset.";

        public const string SampleClk_T = "Sample Clock";
        public const string SampleClk_D = "Sets the Sample Clock.";

        public const string IQScaling_T = "I/Q Scaling";
        /// <summary>
        /// Long texts are joined with + from literal parts, and the result is still a compile-time
        /// constant.
        /// </summary>
        public const string IQScaling_D = "Adjusts the I/Q scaling to change the amplitude of both I and Q outputs for the " +
            "purpose of attaining better ACP. It is applied to the waveform while it is playing. This does not alter streaming waveform " +
            "data. Scaling can be used to obtain the best dynamic range without overflowing the I and Q D/A converters.";

        public const string IQ_T = "I/Q";
        public const string IQ_D = "Enables or disables the baseband generator output. With I/Q OFF, no modulation is present " +
            "on the RF carrier or at the rear panel I/Q outputs.";

        public const string Inputs_T = "Inputs";
        public const string Inputs_D = "Sets the IQ inputs to Internal or External";

        public const string Mod_Filter_T = "Modulation Filter";
        public const string Mod_Filter_D = "Turns the reconstruction filter on or off. With it off, bandwidth increases approximately 25%, " +
                "but spur rejection is degraded.";

        public const string Mod_Atten_Auto_T = "Modulation Attenuation Auto";
        /// <summary>
        /// The auto setting and the manual Modulation Attenuation below describe the same drive
        /// level; per this text, auto picks a preset value.
        /// </summary>
        public const string Mod_Atten_Auto_D = "When set to 'On' the instrument selects a Modulation Attenuation value preselected for " +
             "best performance.";

        public const string Mod_Atten_T = "Modulation Attenuation";
        public const string Mod_Atten_D = "Sets the drive level to the I/Q modulator. Can be used to trade off between EVM and distortion performance.";

        public const string IQ_Adjust_T = "I/Q Adjustments";
        public const string IQ_Adjust_D = "Turns I/Q Adjustments On/Off.";

        public const string IOffset_T = "I Offset";
        public const string IOffset_D = "I or Q can be DC shifted independently as a percentage of full scale to compensate for DC path differences.";

        public const string QOffset_T = "Q Offset";
        /// <summary>
        /// Holds the same text as IOffset_D; the two are separate constants, so editing one leaves
        /// the other unchanged.
        /// </summary>
        public const string QOffset_D = "I or Q can be DC shifted independently as a percentage of full scale to compensate for DC path differences.";

        public const string QSkew_T = "Quadrature Skew";
        public const string QSkew_D = "Allows coarse phase adjustments between the I and Q vectors. See skew control for fine adjustment.";

        public const string ALC_State_T = "ALC";
        public const string ALC_State_D = "Turns ALC On/Off.";

        public const string ALC_BW_T = "ALC BW";
        public const string ALC_BW_D = "Sets the ALC bandwidth.";

        public const string ATT_HOLD_T = "Attenuator Hold";
        public const string ATT_HOLD_D = "Used to prevent unwanted attenuator changes, for example with a bursted signal, or for multiple " +
            "power changes over a narrow power range.";

        public const string ATT_VAL_T = "Attenuator Setting";
        public const string ATT_VAL_D = "Sets the current value of the RF attenuator.";

        public const string ALC_LEVEL_T = "ALC Level";
        /// <summary>
        /// Per this text, output power equals the ALC level minus the attenuator setting: an ALC
        /// level of 5 dBm with 20 dB of attenuation gives -15 dBm.
        /// </summary>
        public const string ALC_LEVEL_D = "Sets the desired level for the ALC reference. Output power is the ALC level minus the Attenuator Setting value.";

        public const string DO_PSEARCH_T = "Do Power Search";
        /// <summary>
        /// Title and help for a one-shot action rather than a stored value.
        /// </summary>
        public const string DO_PSEARCH_D = "Execute the Power Search now.";

        public const string PSRCH_Mode_T = "Power Search Mode";
        public const string PSRCH_Mode_D = "Sets the Power Search Mode.";

        public const string PSRCH_Ref_T = "Power Search Reference";
        /// <summary>
        /// The power search can use either the live modulated signal or a fixed 0.5 V reference.
        /// </summary>
        public const string PSRCH_Ref_D = "Selects whether to use the current modulated signal or a 0.5 V reference signal as the modulation source " +
            "during the power search. See the ESG/PSG manual for details.";

        public const string RFD_PSRCH_T = "RF During Power Search";
        /// <summary>
        /// The two modes named are normal and minimum; minimum applies full attenuation during the
        /// search.
        /// </summary>
        public const string RFD_PSRCH_D = "Can be set to normal or minimum. In minimum mode, full attenuation is applied to the RF signal to " +
             "prevent any chance of over-powering the customer device.";

        public const string ALC_HOLD_T = "ALC Hold";
        /// <summary>
        /// A high marker holds the ALC level and a low marker lets the feedback loop set it.
        /// </summary>
        public const string ALC_HOLD_D = "Markers generated by the baseband system can be internally routed to perform the ALC hold function on a periodic basis. " +
            "Useful for maintaining power levels during an RF burst by holding the alc level during the RF Off time. A high marker level will hold the ALC level constant; " +
            "a low marker level will allow the ALC feedback loop to set the RF level.";

        public const string ALT_PWR_T = "ALT Power";
        public const string ALT_PWR_D = "Markers generated by the baseband system can be internally routed to select the normal timeslot power level or " +
            "the alternate timeslot power level. Usually applied to GSM systems.";

        public const string BurstPulse_T = "Burst Pulse Mod";
        /// <summary>
        /// Burst Pulse Mod is described as also enabling ALC Hold in the background, so this text
        /// and ALC_HOLD_D describe linked behaviour.
        /// </summary>
        public const string BurstPulse_D = "Markers generated by the baseband system can be internally routed to activate the burst modulator periodically. This can be used to " +
            "improve dynamic range on burst signals. A high marker level will allow RF output; " +
            "a low level will shut off the RF. Activating Burst Pulse Mod will also activate ALC Hold in the background, with the proper marker polarity.";

        public const string MKR_Num_T = "Marker Number";
        /// <summary>
        /// The newline puts the allowed counts 0, 2 and 4 on their own line of the help text.
        /// </summary>
        public const string MKR_Num_D = "Sets the total number of Markers." + "\n[ 0, 2, 4]";
    }
}
