/*
 * Presents a signal generator configuration as editable rows in a categorized PropertyGrid, with a
 * title bar that holds Immediate and Hint checkboxes. Every grid read or write goes through the
 * bag's GetValue and SetValue handlers, which switch on the row name and forward to virtual sg
 * accessors backed by the SigGenConfig instance. Numeric rows travel as text: on read, a unit
 * converter turns the stored double into display text, and on write the same converter parses the
 * typed text back. Which rows are read-only is decided by coupling methods that look rows up by
 * name, run from initializeValues and from the static parameter-changed event. The bag must be
 * filled by m_createUI before any coupling method runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.SigGen.API.Param;
using Agilent.BasebandStudio.SigGen.GUI.Component;

namespace Agilent.BasebandStudio.SigGen.GUI
{
	/// <summary>
	/// Settings panel that shows SigGenConfig values in a categorized PropertyGrid through a
	/// PropertyBag. Values are read and written on demand, so the grid always reflects the current
	/// configuration.
	/// </summary>
	public class SG_Control : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Container that owns the ToolTip; it is disposed along with this control in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		
		/// <summary>
		/// The grid's SelectedObject. Every coupling method searches its Properties list by row
		/// name, so the names added in m_createUI are the keys for the whole class.
		/// </summary>
		protected Component.PropertyBag sPropertyBag;

		/// <summary>
		/// Converters are created in m_createUI and are not added to any container here. They only
		/// turn doubles into unit text and typed text back into numbers, and some are shared
		/// between rows, as noted in m_createUI.
		/// </summary>
		protected Component.RelativePowerNumericControl m_dbConverter;
		protected Component.SGFrequencyNumericControl m_SgConverter;
		protected Component.SGFrequencyNumericControl m_rFreqConverter;
		protected Component.PercentNumericControl m_PercentConverter;
		protected Component.PercentNumericControl m_IQOffsetPercentConverter;
		protected Component.DegreeNumericControl m_DegreeConverter;
		protected Component.SGFrequencyNumericControl m_mspsConverter;

		/// <summary>
		/// Layout controls built by InitializeComponent. They are protected, so derived panels can
		/// reach them.
		/// </summary>
		protected System.Windows.Forms.Label m_Title_Label;
		protected System.Windows.Forms.Panel m_T_Panel;
		protected System.Windows.Forms.Panel m_TR_Panel;
		protected System.Windows.Forms.Panel m_TL_Panel;
		protected System.Windows.Forms.Panel m_TRL_Panel;
		protected System.Windows.Forms.CheckBox m_Hint_CheckBox;
		protected System.Windows.Forms.CheckBox m_Immediate_CheckBox;
		protected System.Windows.Forms.Splitter m_T_Splitter;
		protected System.Windows.Forms.Splitter m_TR_Splitter;
		protected System.Windows.Forms.Splitter m_Main_Splitter;
		protected System.Windows.Forms.PropertyGrid m_PropertyGrid;
		protected System.Windows.Forms.Panel m_TRR_Panel;
		protected System.Windows.Forms.ToolTip m_ToolTip;
		protected System.Windows.Forms.Panel m_B_Panel;
		/// <summary>
		/// Absolute-power converter used for both Amplitude and ALC Level.
		/// </summary>
		protected Component.AbsolutePowerNumericControl m_dBmConverter;


		/// <summary>
		/// Only the constructor that takes an argument assigns this. Every sg accessor reads and
		/// writes through it.
		/// </summary>
		private Agilent.BasebandStudio.SigGen.API.Param.SigGenConfig m_API;

		/// <summary>
		/// A common constructor for classes that use this class.
		/// </summary>
		public SG_Control(Agilent.BasebandStudio.SigGen.API.Param.SigGenConfig api)
		{
			// InitializeComponent has to run first, because m_createUI assigns the bag to
			// m_PropertyGrid, which InitializeComponent creates.
			InitializeComponent();
			// Set before m_createUI hands the bag to the grid, so the sg accessors have a
			// configuration by the time rows are read.
			this.m_API = api;
			this.m_createUI();
			// The handler is attached to a static event and is detached again in Dispose.
			Agilent.BasebandStudio.SigGen.API.Param.sg_baseParameter.ParamChangedEvent += new SigGenValueChangedEventHandler(baseParameter_ParamChangedEvent);
			// Setting this to true also ticks the Hint checkbox, because the HintVisible setter
			// keeps the two in step.
			HintVisible = true;
			// Runs after m_createUI, because the coupling methods look rows up by name and would
			// fail if the bag were still empty.
			this.initializeValues();
		}

		/// <summary>
		/// Only use this constructor for testing purposes.
		/// </summary>
		public SG_Control()
		{
			// In this constructor m_API is not assigned and initializeValues is not called, so no
			// read-only rule is applied at construction.
			InitializeComponent();
			this.m_createUI();
			Agilent.BasebandStudio.SigGen.API.Param.sg_baseParameter.ParamChangedEvent += new SigGenValueChangedEventHandler(baseParameter_ParamChangedEvent);
			HintVisible = true;
		}

		/// <summary>
		/// Event handler for external update of values, e.g. via API only. 
		/// </summary>
		protected void baseParameter_ParamChangedEvent(object sender, SigGenStatusArgs e)
		{
			// Names that affect which rows are read-only go to their coupling method first and
			// then fall through to the grid refresh below.
			switch (e.statusText)
			{
                // Each case re-runs only the rule that depends on that parameter. For example,
                // "SigGen.ALCState" re-runs m_Coupling_ALC, which locks or unlocks the three
                // power-search rows and then re-evaluates Do Power Search.
                case "SigGen.IQState":
					this.m_Coupling_IQState();
					break;
                case "SigGen.IQAdjustmentsState":
					this.m_Coupling_IQAdjustmentsState();
					break;
                case "SigGen.ALCState":
					this.m_Coupling_ALC();
					break;
                case "SigGen.AttenuatorHoldState":
					this.m_Coupling_AttenHold();
					break;
                case "SigGen.ALCPowerSearchType":
					this.m_Coupling_PowerSearch();
					break;
                case "SigGen.ModAttenAuto":
					this.m_Coupling_ModAttenAuto();
					break;
				// "ForceUpdate" re-applies every read-only rule and the Immediate checkbox state
				// from the current configuration.
				case "ForceUpdate":
					this.initializeValues();
					break;
			}
			// Check for all other shared properties
			if (e.statusText.Length > 6 && e.statusText.IndexOfAny("SigGen".ToCharArray()) >= 0)
			{
				// The check passes for every coupling name above and also for "ForceUpdate", which
				// has 11 characters and contains an 'e'. Each of those cases therefore ends with a
				// repaint that re-reads all rows through sPropertyBag_GetValue.
				this.m_PropertyGrid.Refresh();
			}
		}

		/// <summary>
		/// Builds the unit converters and the property bag. Each PropertySpec name is the key used
		/// by GetValue, SetValue and the coupling methods. Renaming a row means changing every one
		/// of those string literals, because a missing name makes IndexOf return -1 and
		/// EnableBagProperty then throws.
		/// </summary>
		protected virtual void m_createUI()
		{
			// m_dbConverter is shared by Amplitude Offset, Modulation Attenuation and Attenuator
			// Setting. m_dBmConverter is shared by Amplitude and ALC Level. Each use sets Value or
			// Text immediately before reading, so no state is carried between rows.
			m_dbConverter = new RelativePowerNumericControl();
			// Precision sets the number of decimals shown. Apart from the two exceptions noted
			// below, every converter uses two.
			m_dbConverter.Precision = 2;

			m_dBmConverter = new AbsolutePowerNumericControl();
			m_dBmConverter.Precision = 2;

			m_SgConverter = new SGFrequencyNumericControl();
			m_SgConverter.Precision = 2;

			m_rFreqConverter = new SGFrequencyNumericControl();
			m_rFreqConverter.Precision = 2;

			m_PercentConverter = new PercentNumericControl();
			m_PercentConverter.Precision = 2;

			// A separate converter lets I/Q offsets show three decimals while I/Q Scaling keeps
			// two.
			m_IQOffsetPercentConverter = new PercentNumericControl();
			m_IQOffsetPercentConverter.Precision = 3;

			m_DegreeConverter = new DegreeNumericControl();
			m_DegreeConverter.Precision = 2;

			m_mspsConverter = new SGFrequencyNumericControl();
			// Sample Clock uses seven decimals to match its default text "100.0000000 MHz".
			m_mspsConverter.Precision = 7;

			// From here on, every grid read and write is routed through the two handlers. A row
			// name with no case in either switch leaves e.Value untouched on read and ignores
			// edits.
			sPropertyBag = new PropertyBag();
			sPropertyBag.GetValue += new PropertySpecEventHandler(this.sPropertyBag_GetValue);
			sPropertyBag.SetValue += new PropertySpecEventHandler(this.sPropertyBag_SetValue);

			// The category names carry number prefixes because a categorized PropertyGrid sorts
			// categories alphabetically. The prefixes fix the order Output, Signal, I/Q, ALC and
			// Attenuation, Marker Routing.
			sPropertyBag.Properties.Add(new Component.PropertySpec("RF", typeof(bool), 
				"1. Output", "Turns RF Output On/Off.", false, null, typeof(StateTypeConverter2)));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Modulation", typeof(bool), 
				"1. Output", "Enables or disables the coupling of the I/Q baseband to the RF carrier. Rear panel I/Q outputs are available independent of the status of this parameter.",
				true, null, typeof(StateTypeConverter2)));
			// String rows round-trip through a numeric converter. The default strings are only
			// what the grid shows before the first read.
			sPropertyBag.Properties.Add(new Component.PropertySpec("Frequency", typeof(string), "2. Signal", "Sets the instrument center Frequency.", "2.000 000 000 000 GHz"));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Frequency Offset", typeof(string), "2. Signal", "Sets the instrument Frequency Offset.", "0.00 Hz"));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Amplitude", typeof(string), "2. Signal", "Sets the instrument RF output power.", "-10.00 dBm"));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Amplitude Offset", typeof(string), "2. Signal", "Sets the instrument RF output power offset.", "0.00 dB"));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Sample Clock", typeof(string), "2. Signal", "Sets the Sample Clock.", "100.0000000 MHz"));

			// Bool rows use StateTypeConverter2 for their on/off display. The handlers still
			// exchange plain bool values with the configuration.
			sPropertyBag.Properties.Add(new Component.PropertySpec("I/Q", typeof(bool), "3. I/Q", "Enables or disables the baseband generator output. With I/Q OFF, no modulation is present on the RF carrier or at the rear panel I/Q outputs.", 
				true, null, typeof(StateTypeConverter2)));
			// Enum rows pass the enum value straight to the configuration. SetValue casts e.Value
			// back to the row's enum type.
			sPropertyBag.Properties.Add(new Component.PropertySpec("Inputs", typeof(SigGen_IqInputType), "3. I/Q", "Sets the IQ inputs to Internal or External", SigGen_IqInputType.Internal));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Modulation Filter", typeof(SigGen_ModulationFilterType), "3. I/Q", "Turns the reconstruction filter on or off. With it off, bandwidth increases approximately 25%, but spur rejection is degraded.", SigGen_ModulationFilterType.FortyMHz, null, typeof(ModulationFilterConverter)));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Modulation Attenuation Auto", typeof(bool), "3. I/Q", "When set to 'On' the instrument selects a Modulation Attenuation value preselected for best performance.", true, null, typeof(StateTypeConverter2)));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Modulation Attenuation", typeof(string), "3. I/Q", "Sets the drive level to the I/Q modulator. Can be used to trade off between EVM and distortion performance."));
			sPropertyBag.Properties.Add(new Component.PropertySpec("I/Q Scaling", typeof(string), "3. I/Q", "Adjusts the I/Q scaling to change the amplitude of both I and Q outputs for the purpose of attaining better ACP. It is applied to the waveform while it is playing. This does not alter streaming waveform data. Scaling can be used to obtain the best dynamic range without overflowing the I and Q D/A converters.", "100.00 %"));
			sPropertyBag.Properties.Add(new Component.PropertySpec("I/Q Adjustments", typeof(bool), "3. I/Q", "Turns I/Q Adjustments On/Off.", false, null, typeof(StateTypeConverter2)));
			sPropertyBag.Properties.Add(new Component.PropertySpec("I Offset", typeof(string), "3. I/Q", "I or Q can be DC shifted independently as a percentage of full scale to compensate for DC path differences.", "0.00 %"));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Q Offset", typeof(string), "3. I/Q", "I or Q can be DC shifted independently as a percentage of full scale to compensate for DC path differences.", "0.00 %"));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Quadrature Skew", typeof(string), "3. I/Q", "Allows coarse phase adjustments between the I and Q vectors. See skew control for fine adjustment.", "0.00 Deg"));

			sPropertyBag.Properties.Add(new Component.PropertySpec("ALC", typeof(bool), "4. ALC and Attenuation", "Turns ALC On/Off.", true, null, typeof(StateTypeConverter2)));
			sPropertyBag.Properties.Add(new Component.PropertySpec("ALC BW", typeof(SigGen_ALCBandwidthType), "4. ALC and Attenuation", "Sets the ALC bandwidth.", SigGen_ALCBandwidthType.Auto, null, typeof(ALCBandwidthConverter)));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Attenuator Hold", typeof(bool), "4. ALC and Attenuation", "Used to prevent unwanted attenuator changes, for example with a bursted signal, or for multiple power changes over a narrow power range.", false, null, typeof(StateTypeConverter2)));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Attenuator Setting", typeof(string), "4. ALC and Attenuation", "Sets the current value of the RF attenuator.", "10.00 dB"));
			sPropertyBag.Properties.Add(new Component.PropertySpec("ALC Level", typeof(string), "4. ALC and Attenuation", "Sets the desired level for the ALC reference. Output power is the ALC level minus the Attenuator Setting value.", "0.00 dBm"));
			// Unlike the other bool rows, this one uses DoPowerSearchTypeConverter. Writing it
			// sets PowerSearchState, and m_Coupling_PowerSearch decides when it is editable.
			sPropertyBag.Properties.Add(new Component.PropertySpec("Do Power Search", typeof(bool), "4. ALC and Attenuation", "Execute the Power Search now.", false, null, typeof(DoPowerSearchTypeConverter)));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Power Search Mode", typeof(SigGen_PowerSearchType), "4. ALC and Attenuation", "Sets the Power Search Mode.", SigGen_PowerSearchType.Auto));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Power Search Reference", typeof(SigGen_PowerSearchReferenceType), "4. ALC and Attenuation", "Selects whether to use the current modulated signal or a 0.5 V reference signal as the modulation source during the power search. See the ESG/PSG manual for details.", SigGen_PowerSearchReferenceType.Modulation));
			sPropertyBag.Properties.Add(new Component.PropertySpec("RF During Power Search", typeof(SigGen_RFDuringPowerSearchType), "4. ALC and Attenuation", "Can be set to normal or minimum. In minimum mode, full attenuation is applied to the RF signal to prevent any chance of over-powering the customer device.", SigGen_RFDuringPowerSearchType.Normal));

			// The three marker rows share MarkerSelectionTypeConverter, and each defaults to
			// MarkerSelection.Off.
			sPropertyBag.Properties.Add(new Component.PropertySpec("ALC Hold", typeof(MarkerSelection), "5. Marker Routing", "Markers generated by the baseband system can be internally routed to perform the ALC hold function on a periodic basis. Useful for maintaining power levels during an RF burst by holding the alc level during the RF Off time. A high marker level will hold the ALC level constant; a low marker level will allow the ALC feedback loop to set the RF level.", MarkerSelection.Off, null, typeof(MarkerSelectionTypeConverter)));
			sPropertyBag.Properties.Add(new Component.PropertySpec("ALT Power", typeof(MarkerSelection), "5. Marker Routing", "Markers generated by the baseband system can be internally routed to select the normal timeslot power level or the alternate timeslot power level. Usually applied to GSM systems.", MarkerSelection.Off, null, typeof(MarkerSelectionTypeConverter)));
			sPropertyBag.Properties.Add(new Component.PropertySpec("Burst Pulse Mod", typeof(MarkerSelection), "5. Marker Routing", "Markers generated by the baseband system can be internally routed to activate the burst modulator periodically. This can be used to improve dynamic range on burst signals. A high marker level will allow RF output; a low level will shut off the RF. Activating Burst Pulse Mod will also activate ALC Hold in the background, with the proper marker polarity.", MarkerSelection.Off, null, typeof(MarkerSelectionTypeConverter)));
			// The help text lists 0, 2 and 4, but this row is a plain int with no converter, so
			// other values are passed through unchecked.
			sPropertyBag.Properties.Add(new Component.PropertySpec("Marker Number", typeof(int), "5. Marker Routing", "Sets the total number of Markers.\n[ 0, 2, 4]", 4));

			// The rows become visible from here. Their read-only state only follows the
			// configuration once initializeValues applies the coupling rules.
			m_PropertyGrid.SelectedObject = sPropertyBag;

			// default sorting to "categorized":
			m_PropertyGrid.PropertySort = PropertySort.Categorized;
		}

		/// <summary>
		/// Called by sPropertyEventbag to get a value from the parameter
		/// </summary>
		protected void sPropertyBag_GetValue(object sender, PropertySpecEventArgs e)
		{
			// Bool and enum rows return the raw configuration value. Numeric rows return the
			// converter's Text, so the grid always edits those rows as strings.
			switch(e.Property.Name)
			{
				case "RF" :
					e.Value = this.sgRFState; break;
				case "Modulation" :
					e.Value = this.sgModulationState; break;
				case "Frequency" :
					// The value is cast through double to decimal. A NaN or infinite value, or one
					// too large for decimal, throws here during painting.
					this.m_SgConverter.Value = (System.Decimal)this.sgSignalFrequency;
					// Because Precision is 2 for this converter, the frequency text carries two
					// decimals.
					e.Value = this.m_SgConverter.Text;  break;
				case "Frequency Offset" :
					this.m_rFreqConverter.Value = (System.Decimal)this.sgSignalFrequencyOffset;
					e.Value = this.m_rFreqConverter.Text;  break;
				case "Amplitude" :   
					this.m_dBmConverter.Value = (System.Decimal)this.sgSignalAmplitude;
					e.Value = this.m_dBmConverter.Text;  break;
				case "Amplitude Offset" :
					// m_dbConverter also serves Modulation Attenuation and Attenuator Setting.
					// Value is set just before Text is read, so each row gets its own text even
					// when the grid asks for them one after another.
					this.m_dbConverter.Value = (System.Decimal)this.sgSignalAmplitudeOffset;
					e.Value = this.m_dbConverter.Text;  break;
				case "Sample Clock" :   
					this.m_mspsConverter.Value = (System.Decimal)this.sgSampleClock;
					e.Value = this.m_mspsConverter.Text;  break;
				case "I/Q Scaling" :   
					this.m_PercentConverter.Value = (System.Decimal)this.sgIQScaling;
					e.Value = this.m_PercentConverter.Text;  break;
                case "I/Q":
					e.Value = this.sgIQState; break;
				case "Inputs":
					e.Value = this.sgIQInputType;  break;
				case "Modulation Filter":
					e.Value = this.sgIQModulationFilterType;  break;
                case "Modulation Attenuation Auto":
					e.Value = this.sgModAttenAuto;  break;
				case "Modulation Attenuation":
					this.m_dbConverter.Value = (System.Decimal)this.sgModulationAttenuation;
					e.Value = this.m_dbConverter.Text;  break;
				case "I/Q Adjustments" :
					e.Value = this.sgIQAdjustmentsState;  break;
				case "I Offset" :
					// I Offset and Q Offset share m_IQOffsetPercentConverter, so both show three
					// decimals.
					this.m_IQOffsetPercentConverter.Value = (System.Decimal)this.sgIOffset;
					e.Value = this.m_IQOffsetPercentConverter.Text;  break;
				case "Q Offset" :
					this.m_IQOffsetPercentConverter.Value = (System.Decimal)this.sgQOffset;
					e.Value = this.m_IQOffsetPercentConverter.Text;  break;
				case "Quadrature Skew" :
					this.m_DegreeConverter.Value = (System.Decimal)this.sgQuadratureSkew;
					e.Value = this.m_DegreeConverter.Text;  break;
				case "ALC" :
					e.Value = this.sgALCState;  break;
				case "ALC BW" :
					e.Value = this.sgALCBandwidth;  break;
				case "Attenuator Hold" :   
					e.Value = this.sgAttenuatorHoldState;  break;
				// The attenuator value only applies while Attenuator Hold is on. Otherwise the row
				// shows "N/A" and is also made read-only by m_Coupling_AttenHold.
				case "Attenuator Setting" :   
					if(this.sgAttenuatorHoldState == true)
					{
						this.m_dbConverter.Value = (System.Decimal)this.sgAttenuatorSetting;
						e.Value = this.m_dbConverter.Text;
					}
					else
						e.Value = "N/A";
					break;
				case "ALC Level" :
					// ALC Level is gated by Attenuator Hold, not by ALC state, so it matches the
					// read-only rule in m_Coupling_AttenHold.
					if(this.sgAttenuatorHoldState == true)
					{
						this.m_dBmConverter.Value =  (System.Decimal)this.sgALCLevel;
						e.Value = this.m_dBmConverter.Text;
					}
					else
						e.Value = "N/A";
					break;
				// The row shows PowerSearchState as the configuration reports it, including after
				// a write from SetValue.
				case "Do Power Search" :   
					e.Value = this.sgPowerSearchState;  break;
				case "Power Search Mode" :
					e.Value = this.sgALCPowerSearchType;  break;
				case "Power Search Reference" : 
					e.Value = this.sgALCPowerSearchReferenceType;  break;
				case "RF During Power Search" :
					e.Value = this.sgALCRFDuringPowerSearchType;  break;
				case "ALC Hold" :  
					e.Value = this.sgALC_HOLD_MarkerSource;  break;
				case "ALT Power" :
					e.Value = this.sgALT_Power_MarkerSource;  break;
                case "Burst Pulse Mod":
					e.Value = this.sgBurstPulse_MarkerSource;  break;
				// Marker Number returns the raw int from MarkerConfig, with no conversion.
				case "Marker Number" :
					e.Value = this.sgMarkerConfig;  break;
				default : break;
			}
		}

		/// <summary>
		/// Called by sPropertyEventbag to set a value to the parameter
		/// </summary>
		protected void sPropertyBag_SetValue(object sender, PropertySpecEventArgs e)
		{
			// Any exception from a cast, a converter or a configuration setter is shown in a
			// message box instead of reaching the grid. The row then reverts on the refresh below.
			try
			{
				// Holds the output of m_preprocessPercentText for the three percent rows.
				string tString;
				switch(e.Property.Name)
				{
					case "RF" :
						// Each cast expects the value type declared for the row in m_createUI. A
						// mismatch throws InvalidCastException, which the catch below reports.
						this.sgRFState = (bool)e.Value;  break;
					case "Modulation" :
						this.sgModulationState = (bool)e.Value;  break;
					case "Frequency" : 
						this.m_SgConverter.Text = (string)e.Value;
						// ValidateText must run before Value is read so that the typed text is
						// parsed. Without it, Value could still hold the number from the last
						// GetValue.
						this.m_SgConverter.ValidateText();
						// Value holds the number in the same unit that GetValue put into it from
						// the configuration, so a read followed by a write round-trips through one
						// scale. The decimal is narrowed to double here.
						this.sgSignalFrequency = (double)m_SgConverter.Value;   break;
					case "Frequency Offset" :
						this.m_rFreqConverter.Text = (string)e.Value;
						this.m_rFreqConverter.ValidateText();
						this.sgSignalFrequencyOffset = (double)this.m_rFreqConverter.Value;   break;
					case "Amplitude" :
						this.m_dBmConverter.Text = (string)e.Value;
						this.m_dBmConverter.ValidateText();
						this.sgSignalAmplitude = (double)this.m_dBmConverter.Value;  break;
					case "Amplitude Offset" :
						this.m_dbConverter.Text = (string)e.Value;
						this.m_dbConverter.ValidateText();
						this.sgSignalAmplitudeOffset = (double)this.m_dbConverter.Value;  break;
					case "Sample Clock" :   
						this.m_mspsConverter.Text = (string)e.Value;
						this.m_mspsConverter.ValidateText();
						this.sgSampleClock = (double)this.m_mspsConverter.Value;  break;
					case "I/Q Scaling" :
						// Bare numbers are taken as fractions, so typing 0.5 becomes "50" and is
						// read as 50 %. Text that already contains % is used unchanged.
						tString = m_preprocessPercentText((string)e.Value);
						this.m_PercentConverter.Text = tString;
						this.m_PercentConverter.ValidateText();
						// Worked example: typing 0.5 yields "50", which the converter reads as 50
						// %, and that number is stored. Typing "50 %" skips the scaling and gives
						// the same result.
						this.sgIQScaling = (double)this.m_PercentConverter.Value;  break;
					case "I/Q":
						this.sgIQState = (bool)e.Value;  break;
					case "Inputs":
						this.sgIQInputType = (SigGen_IqInputType)e.Value;  break;
					case "Modulation Filter":
						this.sgIQModulationFilterType = (SigGen_ModulationFilterType)e.Value;  break;
					case "Modulation Attenuation Auto":
						this.sgModAttenAuto = (bool)e.Value;  break;
					case "Modulation Attenuation":
						this.m_dbConverter.Text = (string)e.Value;
						this.m_dbConverter.ValidateText();
						this.sgModulationAttenuation = (double)this.m_dbConverter.Value;  break;
					case "I/Q Adjustments" :
						this.sgIQAdjustmentsState = (bool)e.Value;  break;
					case "I Offset" :
						// Offsets get the same percent preprocessing, so "0.01" becomes "1" and is
						// read as 1 %.
						tString = m_preprocessPercentText((string)e.Value);
						this.m_IQOffsetPercentConverter.Text = tString;
						this.m_IQOffsetPercentConverter.ValidateText();
						this.sgIOffset = (double)this.m_IQOffsetPercentConverter.Value;  break;
					case "Q Offset" :
						tString = m_preprocessPercentText((string)e.Value);
						this.m_IQOffsetPercentConverter.Text = tString;
						this.m_IQOffsetPercentConverter.ValidateText();
						this.sgQOffset = (double)this.m_IQOffsetPercentConverter.Value;  break;
					case "Quadrature Skew" :
						this.m_DegreeConverter.Text = (string)e.Value;
						this.m_DegreeConverter.ValidateText();
						this.sgQuadratureSkew = (double)this.m_DegreeConverter.Value;  break;
					case "ALC" :
						this.sgALCState = (bool)e.Value;  break;
					case "ALC BW" :
						this.sgALCBandwidth = (SigGen_ALCBandwidthType)e.Value;  break;
					case "Attenuator Hold" :
						// Writing Attenuator Hold here does not re-run m_Coupling_AttenHold. The
						// read-only state of Attenuator Setting and ALC Level only follows when
						// the parameter-changed event reports "SigGen.AttenuatorHoldState" or
						// "ForceUpdate", or when initializeValues runs. Their "N/A" text does
						// change on the next refresh, because GetValue reads the hold state
						// directly.
						this.sgAttenuatorHoldState = (bool)e.Value;  break;
					case "Attenuator Setting" :
						this.m_dbConverter.Text = (string)e.Value;
						this.m_dbConverter.ValidateText();
						this.sgAttenuatorSetting = (double)this.m_dbConverter.Value;  break;
					case "ALC Level" :
						this.m_dBmConverter.Text = (string)e.Value;
						this.m_dBmConverter.ValidateText();
						this.sgALCLevel = (double)this.m_dBmConverter.Value;  break;
					case "Do Power Search" :
						this.sgPowerSearchState = (bool)e.Value;  break;
					case "Power Search Mode" : 
						this.sgALCPowerSearchType = (SigGen_PowerSearchType)e.Value;  break;
					case "Power Search Reference" : 
						this.sgALCPowerSearchReferenceType = (SigGen_PowerSearchReferenceType)e.Value;  break;
					case "RF During Power Search" :
						this.sgALCRFDuringPowerSearchType = (SigGen_RFDuringPowerSearchType)e.Value;  break;
					case "ALC Hold" : 
						this.sgALC_HOLD_MarkerSource = (MarkerSelection)e.Value;  break;
					case "ALT Power" :
						this.sgALT_Power_MarkerSource = (MarkerSelection)e.Value;  break;
					case "Burst Pulse Mod": 
						this.sgBurstPulse_MarkerSource = (MarkerSelection)e.Value;  break;
					case "Marker Number" : 
						// The int is stored as given, and no range is checked here.
						this.sgMarkerConfig = (int)e.Value;  break;
					default : break;
				}
			}
			catch(Exception exc)
			{
				// Passing this control as the owner makes the message box modal to its window.
				MessageBox.Show(this, exc.Message);
			}
			// Refreshing also runs after a failure, so that rejected text is replaced by the
			// stored value.
			this.m_PropertyGrid.Refresh();
		}

		/// <summary>
		/// Scales a bare number by 100 for the percent converter. For example, "0.25" becomes "25".
		/// Text that contains % and text that fails to parse are returned unchanged, which leaves
		/// rejection to ValidateText. A null input is also returned as null, because the exception
		/// is swallowed.
		/// </summary>
		private string m_preprocessPercentText(string input)
		{
			// tempString starts as the input, so if anything below throws, the original text is
			// returned.
			string tempString = input;
			try
			{
				// if 'input' is a percentage, don't process:
				if(tempString.IndexOf("%")==-1)
				{			
					double val = System.Convert.ToDouble(input);
					// Example: "1" becomes 100 and is returned as "100", so a bare 1 means 100 %,
					// while a bare "100" becomes "10000".
					val = val * 100;  // need percentage
					// Convert.ToString also uses the current culture, so the separator written
					// back matches the one just parsed.
					tempString = System.Convert.ToString(val); // convert back to string
				}
			}
			catch(Exception)
			{
			}
			return tempString;
		}

		/// <summary>
		/// With ALC on, the power-search options are locked. After setting them, the method
		/// re-evaluates Do Power Search, which also depends on the search mode.
		/// </summary>
		protected void m_Coupling_ALC()
		{
			if(this.sgALCState == true)
			{
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Power Search Mode"),false);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Power Search Reference"), false);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("RF During Power Search"), false);
			}
			else
			{
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Power Search Mode"), true);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Power Search Reference"), true);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("RF During Power Search"), true);
			}
			// Runs after the three rows are set, because Do Power Search depends on the ALC state
			// as well as the mode. For example, ALC off with mode Auto leaves the three option
			// rows editable but Do Power Search read-only.
			this.m_Coupling_PowerSearch();
		}

		/// <summary>
		/// I/Q off locks all I/Q sub-settings. The adjustment and modulation-attenuation rules run
		/// afterward so that they can apply their stricter conditions on top of this one.
		/// </summary>
		protected void m_Coupling_IQState()
		{
			// I/Q on unlocks these six rows together, and I/Q off locks the same six. Example:
			// turning I/Q off with Auto off still leaves Modulation Attenuation read-only, because
			// m_Coupling_ModAttenAuto checks I/Q first.
			if(this.sgIQState == true)
			{
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Inputs"), true);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Modulation Filter"), true);
				this.EnableBagProperty(
					this.sPropertyBag.Properties.IndexOf("Modulation Attenuation Auto"), true);
				// This blanket enable is immediately narrowed by m_Coupling_ModAttenAuto. Calling
				// that method is required, or the row would stay editable while Auto is on.
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Modulation Attenuation"), true);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("I/Q Scaling"), true);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("I/Q Adjustments"), true);
			}
			else
			{
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Inputs"), false);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Modulation Filter"), false);
				this.EnableBagProperty(
					this.sPropertyBag.Properties.IndexOf("Modulation Attenuation Auto"), false);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Modulation Attenuation"), false);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("I/Q Scaling"), false);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("I/Q Adjustments"), false);
			}
			// The offset and skew rows are not touched above, so this call is what locks them when
			// I/Q goes off.
			this.m_Coupling_IQAdjustmentsState();
			this.m_Coupling_ModAttenAuto();
		}

		/// <summary>
		/// Sets I Offset, Q Offset and Quadrature Skew as a group. It is called from the event
		/// handler for "SigGen.IQAdjustmentsState" and from m_Coupling_IQState, so I/Q state
		/// changes also reach these rows.
		/// </summary>
		protected void m_Coupling_IQAdjustmentsState()
		{
			// Offsets and skew are editable only when both I/Q and I/Q Adjustments are on.
			if(this.sgIQState == false || this.sgIQAdjustmentsState == false)
			{
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("I Offset"), false);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Q Offset"), false);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Quadrature Skew"), false);
				return;
			}
			if(this.sgIQAdjustmentsState == true)
			{
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("I Offset"), true);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Q Offset"), true);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Quadrature Skew"), true);
			}
		}

		/// <summary>
		/// Modulation Attenuation is editable only when I/Q is on and Auto is off.
		/// </summary>
		protected void m_Coupling_ModAttenAuto()
		{
			if(this.sgIQState == false)
			{
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Modulation Attenuation"), false);
				return;
			}
			// Example: I/Q on with Auto on passes false, which makes the row read-only. With Auto
			// off it passes true.
			this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Modulation Attenuation"), 
				!this.sgModAttenAuto);
		}

		/// <summary>
		/// Attenuator Setting and ALC Level are editable only while Attenuator Hold is on. This is
		/// the same condition under which sPropertyBag_GetValue shows numbers instead of "N/A".
		/// </summary>
		protected void m_Coupling_AttenHold()
		{
			if(this.sgAttenuatorHoldState == false)
			{
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Attenuator Setting"), false);
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("ALC Level"), false);
				return;
			}
			this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Attenuator Setting"), true);
			this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("ALC Level"), true);
		}

		/// <summary>
		/// Do Power Search is editable only with ALC off and the search mode not set to Auto.
		/// </summary>
		protected void m_Coupling_PowerSearch()
		{
			// There are three outcomes. ALC on gives read-only, ALC off with mode Auto gives
			// read-only, and ALC off with any other mode gives editable.
			if(this.sgALCState == false)
			{
				if(this.sgALCPowerSearchType == SigGen_PowerSearchType.Auto)
				{
					this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Do Power Search"), false);
					return;
				}
				this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Do Power Search"), true);
				return;
			}
			this.EnableBagProperty(this.sPropertyBag.Properties.IndexOf("Do Power Search"), false);
		}

		/// <summary>
		/// Re-applies every read-only rule from the current configuration, which is needed after a
		/// bulk change. The order does not affect the result, because each rule reads only API
		/// state.
		/// </summary>
		public void initializeValues()
		{
			this.UpdateImmediateCheckBox();
			this.m_Coupling_IQState();
			this.m_Coupling_ALC();
			this.m_Coupling_AttenHold();
			// m_Coupling_PowerSearch and m_Coupling_ModAttenAuto already ran inside the calls
			// above. Repeating them sets the same attributes again, so the result is unchanged.
			this.m_Coupling_PowerSearch();
			this.m_Coupling_ModAttenAuto();
		}

		/// <summary>
		/// i comes from Properties.IndexOf. A name that is missing gives -1 and throws. Replacing
		/// Attributes discards any other attributes on the spec. The change takes effect on the
		/// next grid refresh.
		/// </summary>
		protected void EnableBagProperty(int i, bool b)
		{
			if(b == true)
				this.sPropertyBag.Properties[i].Attributes = new Attribute[] {ReadOnlyAttribute.No};
			else
				this.sPropertyBag.Properties[i].Attributes = new Attribute[] {ReadOnlyAttribute.Yes};
		}

		protected override void Dispose(bool disposing)
		{
			if ( disposing )
			{
				// Removal works with a new delegate instance because delegates compare equal by
				// target and method. Without this line, the static event would keep referencing
				// this control and would keep calling it after disposal.
				Agilent.BasebandStudio.SigGen.API.Param.sg_baseParameter.ParamChangedEvent -= new SigGenValueChangedEventHandler(baseParameter_ParamChangedEvent);
			}
			if ( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Builds a top bar with the title on the left and the Immediate and Hint checkboxes on the
		/// right, a 4-pixel gap, and a bottom panel filled by the grid. The splitters are disabled,
		/// so they act only as fixed spacers. The grid's EnabledChanged event and both checkboxes'
		/// CheckedChanged events are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.m_Title_Label = new System.Windows.Forms.Label();
			this.m_T_Panel = new System.Windows.Forms.Panel();
			this.m_TL_Panel = new System.Windows.Forms.Panel();
			this.m_T_Splitter = new System.Windows.Forms.Splitter();
			this.m_TR_Panel = new System.Windows.Forms.Panel();
			this.m_TRL_Panel = new System.Windows.Forms.Panel();
			this.m_Immediate_CheckBox = new System.Windows.Forms.CheckBox();
			this.m_TR_Splitter = new System.Windows.Forms.Splitter();
			this.m_TRR_Panel = new System.Windows.Forms.Panel();
			this.m_Hint_CheckBox = new System.Windows.Forms.CheckBox();
			this.m_Main_Splitter = new System.Windows.Forms.Splitter();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_B_Panel = new System.Windows.Forms.Panel();
			this.m_T_Panel.SuspendLayout();
			this.m_TL_Panel.SuspendLayout();
			this.m_TR_Panel.SuspendLayout();
			this.m_TRL_Panel.SuspendLayout();
			this.m_TRR_Panel.SuspendLayout();
			this.m_B_Panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_PropertyGrid
			// 
			this.m_PropertyGrid.CommandsVisibleIfAvailable = true;
			this.m_PropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_PropertyGrid.LargeButtons = false;
			this.m_PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.m_PropertyGrid.Location = new System.Drawing.Point(0, 0);
			this.m_PropertyGrid.Name = "m_PropertyGrid";
			this.m_PropertyGrid.Size = new System.Drawing.Size(492, 420);
			this.m_PropertyGrid.TabIndex = 0;
			this.m_PropertyGrid.Text = "propertyGrid1";
			this.m_PropertyGrid.ToolbarVisible = false;
			this.m_PropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.m_PropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.m_PropertyGrid.EnabledChanged += new System.EventHandler(this.m_PropertyGrid_EnabledChanged);
			// 
			// m_Title_Label
			// 
			this.m_Title_Label.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.m_Title_Label.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Title_Label.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.m_Title_Label.Location = new System.Drawing.Point(0, 0);
			this.m_Title_Label.Name = "m_Title_Label";
			this.m_Title_Label.Size = new System.Drawing.Size(328, 20);
			this.m_Title_Label.TabIndex = 1;
			this.m_Title_Label.Text = "ESG/PSG Signal Generator";
			this.m_Title_Label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_T_Panel
			// 
			this.m_T_Panel.BackColor = System.Drawing.SystemColors.ControlDarkDark;
			this.m_T_Panel.Controls.Add(this.m_TL_Panel);
			this.m_T_Panel.Controls.Add(this.m_T_Splitter);
			this.m_T_Panel.Controls.Add(this.m_TR_Panel);
			this.m_T_Panel.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_T_Panel.Location = new System.Drawing.Point(0, 0);
			this.m_T_Panel.Name = "m_T_Panel";
			this.m_T_Panel.Size = new System.Drawing.Size(492, 20);
			this.m_T_Panel.TabIndex = 4;
			// 
			// m_TL_Panel
			// 
			this.m_TL_Panel.Controls.Add(this.m_Title_Label);
			this.m_TL_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TL_Panel.Location = new System.Drawing.Point(0, 0);
			this.m_TL_Panel.Name = "m_TL_Panel";
			this.m_TL_Panel.Size = new System.Drawing.Size(328, 20);
			this.m_TL_Panel.TabIndex = 2;
			// 
			// m_T_Splitter
			// 
			this.m_T_Splitter.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_T_Splitter.Enabled = false;
			this.m_T_Splitter.Location = new System.Drawing.Point(328, 0);
			this.m_T_Splitter.Name = "m_T_Splitter";
			this.m_T_Splitter.Size = new System.Drawing.Size(4, 20);
			this.m_T_Splitter.TabIndex = 1;
			this.m_T_Splitter.TabStop = false;
			// 
			// m_TR_Panel
			// 
			this.m_TR_Panel.Controls.Add(this.m_TRL_Panel);
			this.m_TR_Panel.Controls.Add(this.m_TR_Splitter);
			this.m_TR_Panel.Controls.Add(this.m_TRR_Panel);
			this.m_TR_Panel.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_TR_Panel.Location = new System.Drawing.Point(332, 0);
			this.m_TR_Panel.Name = "m_TR_Panel";
			this.m_TR_Panel.Size = new System.Drawing.Size(160, 20);
			this.m_TR_Panel.TabIndex = 0;
			// 
			// m_TRL_Panel
			// 
			this.m_TRL_Panel.Controls.Add(this.m_Immediate_CheckBox);
			this.m_TRL_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_TRL_Panel.Location = new System.Drawing.Point(0, 0);
			this.m_TRL_Panel.Name = "m_TRL_Panel";
			this.m_TRL_Panel.Size = new System.Drawing.Size(88, 20);
			this.m_TRL_Panel.TabIndex = 2;
			// 
			// m_Immediate_CheckBox
			// 
			this.m_Immediate_CheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_Immediate_CheckBox.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.m_Immediate_CheckBox.Location = new System.Drawing.Point(0, 0);
			this.m_Immediate_CheckBox.Name = "m_Immediate_CheckBox";
			this.m_Immediate_CheckBox.Size = new System.Drawing.Size(88, 20);
			this.m_Immediate_CheckBox.TabIndex = 0;
			this.m_Immediate_CheckBox.Text = "Immediate";
			this.m_ToolTip.SetToolTip(this.m_Immediate_CheckBox, "Send SG parameters Immediately or not.");
			this.m_Immediate_CheckBox.CheckedChanged += new System.EventHandler(this.m_Immediate_CheckBox_CheckedChanged);
			// 
			// m_TR_Splitter
			// 
			this.m_TR_Splitter.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_TR_Splitter.Enabled = false;
			this.m_TR_Splitter.Location = new System.Drawing.Point(88, 0);
			this.m_TR_Splitter.Name = "m_TR_Splitter";
			this.m_TR_Splitter.Size = new System.Drawing.Size(4, 20);
			this.m_TR_Splitter.TabIndex = 1;
			this.m_TR_Splitter.TabStop = false;
			// 
			// m_TRR_Panel
			// 
			this.m_TRR_Panel.Controls.Add(this.m_Hint_CheckBox);
			this.m_TRR_Panel.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_TRR_Panel.Location = new System.Drawing.Point(92, 0);
			this.m_TRR_Panel.Name = "m_TRR_Panel";
			this.m_TRR_Panel.Size = new System.Drawing.Size(68, 20);
			this.m_TRR_Panel.TabIndex = 0;
			// 
			// m_Hint_CheckBox
			// 
			this.m_Hint_CheckBox.Dock = System.Windows.Forms.DockStyle.Right;
			this.m_Hint_CheckBox.ForeColor = System.Drawing.SystemColors.ControlLightLight;
			this.m_Hint_CheckBox.Location = new System.Drawing.Point(4, 0);
			this.m_Hint_CheckBox.Name = "m_Hint_CheckBox";
			this.m_Hint_CheckBox.Size = new System.Drawing.Size(64, 20);
			this.m_Hint_CheckBox.TabIndex = 0;
			this.m_Hint_CheckBox.Text = "Hint";
			this.m_ToolTip.SetToolTip(this.m_Hint_CheckBox, "Turns hint on bottom on/off.");
			this.m_Hint_CheckBox.CheckedChanged += new System.EventHandler(this.m_Hint_CheckBox_CheckedChanged);
			// 
			// m_Main_Splitter
			// 
			this.m_Main_Splitter.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_Main_Splitter.Enabled = false;
			this.m_Main_Splitter.Location = new System.Drawing.Point(0, 20);
			this.m_Main_Splitter.Name = "m_Main_Splitter";
			this.m_Main_Splitter.Size = new System.Drawing.Size(492, 4);
			this.m_Main_Splitter.TabIndex = 5;
			this.m_Main_Splitter.TabStop = false;
			// 
			// m_B_Panel
			// 
			this.m_B_Panel.Controls.Add(this.m_PropertyGrid);
			this.m_B_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_B_Panel.Location = new System.Drawing.Point(0, 24);
			this.m_B_Panel.Name = "m_B_Panel";
			this.m_B_Panel.Size = new System.Drawing.Size(492, 420);
			this.m_B_Panel.TabIndex = 6;
			// 
			// SG_Control
			// 
			this.Controls.Add(this.m_B_Panel);
			this.Controls.Add(this.m_Main_Splitter);
			this.Controls.Add(this.m_T_Panel);
			this.Name = "SG_Control";
			this.Size = new System.Drawing.Size(492, 444);
			this.m_T_Panel.ResumeLayout(false);
			this.m_TL_Panel.ResumeLayout(false);
			this.m_TR_Panel.ResumeLayout(false);
			this.m_TRL_Panel.ResumeLayout(false);
			this.m_TRR_Panel.ResumeLayout(false);
			this.m_B_Panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		
		/// <summary>
		/// Copies ImmediateMode from the configuration into the checkbox. initializeValues calls
		/// this, so "ForceUpdate" also re-syncs the checkbox.
		/// </summary>
		public void UpdateImmediateCheckBox()
		{
			// Setting Checked raises CheckedChanged, which writes the same value back to
			// ImmediateMode.
			m_Immediate_CheckBox.Checked = sgImmediateMode;
		}

		/// <summary>
		/// Keeps the grid's help pane and the Hint checkbox in step. Setting the checkbox re-enters
		/// this setter once through CheckedChanged. The second pass sets the same value, so it
		/// stops there.
		/// </summary>
		public bool HintVisible 
		{
			// The grid's HelpVisible is the stored value, and the checkbox only mirrors it.
			get { return m_PropertyGrid.HelpVisible; }
			set 
			{ 
				m_PropertyGrid.HelpVisible = value; 
				m_Hint_CheckBox.Checked = value;
			}
		}

		/// <summary>
		/// Relays clicks to HintVisible, which shows or hides the grid's help pane that displays
		/// each row's description text.
		/// </summary>
		protected void m_Hint_CheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			HintVisible = m_Hint_CheckBox.Checked;
		}

		/// <summary>
		/// Each click writes straight to the configuration's ImmediateMode. The grid rows are not
		/// refreshed here.
		/// </summary>
		protected void m_Immediate_CheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			sgImmediateMode = m_Immediate_CheckBox.Checked;
		}

        /// <summary>
        /// Each sg property passes straight through to m_API, so these are the only points that
        /// touch the configuration. Overriding them lets derived panels redirect the storage.
        /// </summary>
        protected virtual double sgSampleClock
        {
            get { return this.m_API.SampleClock; }
            set { this.m_API.SampleClock = value; }
        }

        protected virtual double sgIQScaling
        {
            get { return this.m_API.IQScaling; }
            set { this.m_API.IQScaling = value; }
        }

        /// <summary>
        /// Used only by the Immediate checkbox, not by any grid row.
        /// </summary>
        protected virtual bool sgImmediateMode
        {
            get { return this.m_API.ImmediateMode; }
            set { this.m_API.ImmediateMode = value; }
        }

        protected virtual bool sgRFState
        {
            get { return this.m_API.RFState; }
            set { this.m_API.RFState = value; }
        }

        protected virtual bool sgModulationState
        {
            get { return this.m_API.ModulationState; }
            set { this.m_API.ModulationState = value; }
        }

        protected virtual double sgSignalFrequency
        {
            get { return this.m_API.SignalFrequency; }
            set { this.m_API.SignalFrequency = value; }
        }

        protected virtual double sgSignalFrequencyOffset
        {
            get { return this.m_API.SignalFrequencyOffset; }
            set { this.m_API.SignalFrequencyOffset = value; }
        }

        protected virtual double sgSignalAmplitude
        {
            get { return this.m_API.SignalAmplitude; }
            set { this.m_API.SignalAmplitude = value; }
        }

        protected virtual double sgSignalAmplitudeOffset
        {
            get { return this.m_API.SignalAmplitudeOffset; }
            set { this.m_API.SignalAmplitudeOffset = value; }
        }

        /// <summary>
        /// Read by m_Coupling_IQState, m_Coupling_IQAdjustmentsState and m_Coupling_ModAttenAuto,
        /// so an override changes which I/Q rows are editable.
        /// </summary>
        protected virtual bool sgIQState
        {
            get { return this.m_API.IQState; }
            set { this.m_API.IQState = value; }
        }

        protected virtual SigGen_IqInputType sgIQInputType
        {
            get { return this.m_API.IQInputType; }
            set { this.m_API.IQInputType = value; }
        }

        protected virtual SigGen_ModulationFilterType sgIQModulationFilterType
        {
            get { return this.m_API.IQModulationFilterType; }
            set { this.m_API.IQModulationFilterType = value; }
        }

        /// <summary>
        /// Decides whether Modulation Attenuation is editable while I/Q is on.
        /// </summary>
        protected virtual bool sgModAttenAuto
        {
            get { return this.m_API.ModAttenAuto; }
            set { this.m_API.ModAttenAuto = value; }
        }

        protected virtual double sgModulationAttenuation
        {
            get { return this.m_API.ModulationAttenuation; }
            set { this.m_API.ModulationAttenuation = value; }
        }

        /// <summary>
        /// Together with sgIQState, decides whether the offset and skew rows are editable.
        /// </summary>
        protected virtual bool sgIQAdjustmentsState
        {
            get { return this.m_API.IQAdjustmentsState; }
            set { this.m_API.IQAdjustmentsState = value; }
        }

        protected virtual double sgIOffset
        {
            get { return this.m_API.IOffset; }
            set { this.m_API.IOffset = value; }
        }

        protected virtual double sgQOffset
        {
            get { return this.m_API.QOffset; }
            set { this.m_API.QOffset = value; }
        }

        protected virtual double sgQuadratureSkew
        {
            get { return this.m_API.QuadratureSkew; }
            set { this.m_API.QuadratureSkew = value; }
        }

        /// <summary>
        /// Read by both m_Coupling_ALC and m_Coupling_PowerSearch.
        /// </summary>
        protected virtual bool sgALCState
        {
            get { return this.m_API.ALCState; }
            set { this.m_API.ALCState = value; }
        }

        protected virtual SigGen_ALCBandwidthType sgALCBandwidth
        {
            get { return this.m_API.ALCBandwidth; }
            set { this.m_API.ALCBandwidth = value; }
        }

        /// <summary>
        /// Read by two GetValue cases and by m_Coupling_AttenHold. When false, both Attenuator
        /// Setting and ALC Level show "N/A" and are read-only.
        /// </summary>
        protected virtual bool sgAttenuatorHoldState
        {
            get { return this.m_API.AttenuatorHoldState; }
            set { this.m_API.AttenuatorHoldState = value; }
        }

        protected virtual double sgAttenuatorSetting
        {
            get { return this.m_API.AttenuatorSetting; }
            set { this.m_API.AttenuatorSetting = value; }
        }

        protected virtual double sgALCLevel
        {
            get { return this.m_API.ALCLevel; }
            set { this.m_API.ALCLevel = value; }
        }

        /// <summary>
        /// Backs the Do Power Search row in both directions.
        /// </summary>
        protected virtual bool sgPowerSearchState
        {
            get { return this.m_API.PowerSearchState; }
            set { this.m_API.PowerSearchState = value; }
        }

        /// <summary>
        /// The value Auto keeps Do Power Search read-only even with ALC off.
        /// </summary>
        protected virtual SigGen_PowerSearchType sgALCPowerSearchType
        {
            get { return this.m_API.ALCPowerSearchType; }
            set { this.m_API.ALCPowerSearchType = value; }
        }

        protected virtual SigGen_PowerSearchReferenceType sgALCPowerSearchReferenceType
        {
            get { return this.m_API.ALCPowerSearchReferenceType; }
            set { this.m_API.ALCPowerSearchReferenceType = value; }
        }

        protected virtual SigGen_RFDuringPowerSearchType sgALCRFDuringPowerSearchType
        {
            get { return this.m_API.ALCRFDuringPowerSearchType; }
            set { this.m_API.ALCRFDuringPowerSearchType = value; }
        }

        /// <summary>
        /// Backs ALC Hold. The three marker accessors are independent of one another here.
        /// </summary>
        protected virtual MarkerSelection sgALC_HOLD_MarkerSource
        {
            get { return this.m_API.ALC_HOLD_MarkerSource; }
            set { this.m_API.ALC_HOLD_MarkerSource = value; }
        }

        protected virtual MarkerSelection sgALT_Power_MarkerSource
        {
            get { return this.m_API.ALT_Power_MarkerSource; }
            set { this.m_API.ALT_Power_MarkerSource = value; }
        }

        protected virtual MarkerSelection sgBurstPulse_MarkerSource
        {
            get { return this.m_API.BurstPulse_MarkerSource; }
            set { this.m_API.BurstPulse_MarkerSource = value; }
        }

        /// <summary>
        /// Backs Marker Number, and values pass unchanged in both directions.
        /// </summary>
        protected virtual int sgMarkerConfig
        {
            get { return this.m_API.MarkerConfig; }
            set { this.m_API.MarkerConfig = value; }
        }

		/// <summary>
		/// Repaints the grid, which re-reads every row through sPropertyBag_GetValue and shows the
		/// attributes set by EnableBagProperty. It does not re-run the coupling rules;
		/// initializeValues does that.
		/// </summary>
		public void RefreshAll()
		{
			m_PropertyGrid.Refresh();
		}

		/// <summary>
		/// Wired to the grid's EnabledChanged in InitializeComponent. A child control raises
		/// EnabledChanged when its parent's Enabled changes, so disabling this panel also reaches
		/// here.
		/// </summary>
		private void m_PropertyGrid_EnabledChanged(object sender, EventArgs e)
		{
			// Reads the control's own Enabled flag, not the grid's. Disabled text uses a caption
			// color to look greyed out.
			if (Enabled)
				m_PropertyGrid.ViewForeColor = Color.FromKnownColor(KnownColor.WindowText);
			else
				m_PropertyGrid.ViewForeColor = Color.FromKnownColor(KnownColor.InactiveCaption);
		}



	}
}
