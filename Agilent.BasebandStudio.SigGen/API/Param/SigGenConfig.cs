/*
 * Holds the settings of a signal generator reached through a VISA resource and keeps them in step
 * with the instrument using SCPI text commands. Each property setter clamps its value, stores it
 * in the shared SigGenParam object, and, when ImmediateMode or InternalControl is set, hands the
 * matching command to m_SendCmdsToESG. That method queues the command while BatchMode is on, or
 * else opens a session and writes it at once. SendAllValuestoSG pushes the settings in a fixed
 * order with m_ForceSet and InternalControl raised, then calls QueryAllValuesFromSG.
 * QueryAllValuesFromSG reads the instrument back through the same setters, with m_DoSend cleared
 * so nothing is sent back. Setters raise a change event named after their property, and many of
 * them query the instrument afterwards so the stored value matches what it accepted.
 */
using System;
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;


namespace Agilent.BasebandStudio.SigGen.API.Param
{
    /// <summary>
    /// Can be used through the shared instance from GetSigGenConfig or built directly. Properties
    /// marked [XmlIgnore] (the resource name and the mode flags) are left out of XML serialization,
    /// so loading a file neither reconnects nor switches modes.
    /// </summary>
    [Serializable]
	public class SigGenConfig : sg_baseParameter
	{

        #region Member Variables

        /// <summary>
        /// Attenuator floor and the ALC level range, in the same units as SignalAmplitude.
        /// SignalAmplitude and ALCLevel bound the ALC level with ALCMIN and ALCMAX, while
        /// AttenuatorSetting and CalcALC keep attenuation at ATTENMIN or above.
        /// </summary>
        private const double ATTENMIN = 0;
        private const double ALCMIN = -15;
        private const double ALCMAX = 25;

        /// <summary>
        /// Shared instance, created on the first call to GetSigGenConfig; the public constructor
        /// still allows separate instances.
        /// </summary>
        private static SigGenConfig m_sigGenConfig = null;

        /// <summary>
        /// A non-null value puts the object online through VisaResourceName. SendCmdsToESG and
        /// SendQueryCmdToESG open a new session to this resource on every call, and do nothing when
        /// it is null.
        /// </summary>
        private string m_VisaResourceName = null;
        /// <summary>
        /// Gates sending, the limit queries and the read-backs in the setters. Copy clears it for
        /// the length of the copy so that assignments stay local.
        /// </summary>
        private bool m_OnLine = false;
        /// <summary>
        /// Raised by SendAllValuestoSG for its duration, so setters send their commands even when
        /// ImmediateMode is off.
        /// </summary>
        private bool m_InternalControl = false;

        /// <summary>
        /// While true, m_SendCmdsToESG appends commands to m_BatchCmds instead of writing them.
        /// Turning it off sends the whole list in one session.
        /// </summary>
        private bool m_BatchMode = false;
        private ArrayList m_BatchCmds = null;
        /// <summary>
        /// Cleared by QueryAllValuesFromSG, so setters fed with values read from the instrument do
        /// not write those values straight back.
        /// </summary>
        private bool m_DoSend = true;
		/// <summary>
		/// When true, setters store, send and raise events even if the new value equals the stored
		/// one. It starts true, is copied from the ImmediateMode setter's value, and is cleared at
		/// the end of SendAllValuestoSG.
		/// </summary>
		private bool m_ForceSet = true;

		/// <summary>
		/// Marker count. The MarkerConfig setter only ever stores 0, 2 or 4.
		/// </summary>
		private int m_MarkerConfig = 2; //Events
		/// <summary>
		/// The event routing lives on this object rather than in SigGenParam, so replacing the
		/// parameter object leaves it unchanged. Reset puts all four back to Off.
		/// </summary>
		private MarkerSelection m_Event1_Source = MarkerSelection.Off; 
		private MarkerSelection m_Event2_Source = MarkerSelection.Off; 
		private MarkerSelection m_Event3_Source = MarkerSelection.Off; 
		private MarkerSelection m_Event4_Source = MarkerSelection.Off; 
        /// <summary>
        /// Filled together by DetermineIdentity on the first read of Model, SerialNumber or
        /// FirmwareVersion; null means the value has not been read yet.
        /// </summary>
        private string m_model = null;  //Esg or Mxg
        private string m_serial = null;
        private string m_firmware = null;
        /// <summary>
        /// Works as a one-shot trigger: the PowerSearchState setter always leaves it false.
        /// </summary>
        private bool m_PowerSearchState = false;
        /// <summary>
        /// Store behind most properties; the setters read and write its fields directly rather than
        /// through properties.
        /// </summary>
        private SigGenParam m_param = null;
        /// <summary>
        /// Upper attenuator bound. AttenuatorSetting clamps to it before snapping to a step of 5,
        /// and CalcALC clamps its result to it.
        /// </summary>
        private double _ATTENMAX = 130;

        /// <summary>
        /// Splits the *IDN? reply on commas and takes the second, third and fourth fields as model,
        /// serial number and firmware, trimming spaces. A reply with fewer than four fields throws
        /// IndexOutOfRangeException; this includes the empty string returned when no resource name
        /// is set. Fields not reached before the throw stay null, so a later property read queries
        /// again.
        /// </summary>
        public void DetermineIdentity()
        {
            string identity = SendQueryCmdToESG("*IDN?");  // Identity command
            char[] delimiters = {','};
            string[] identityInfo = identity.Split(delimiters);
            m_model = identityInfo[1].Trim();
            m_serial = identityInfo[2].Trim();
            m_firmware = identityInfo[3].Trim();
        }

        public string Model
        {
            // Queries only while the cached value is null. Later reads return the cached value
            // without a query, even after VisaResourceName changes.
            get 
            {
                if (m_model == null)
                    DetermineIdentity();
                return m_model;
            }
        }

        public string SerialNumber
        {
            get 
            {
                if (m_serial == null)
                    DetermineIdentity();
                return m_serial;
            }
        }

        public string FirmwareVersion
        {
            get 
            {
                if (m_firmware == null)
                    DetermineIdentity();
                return m_firmware;
            }
        }
		/// <summary>
		/// Returns the markers to their defaults by writing the fields directly, which sends no
		/// commands. It then installs a fresh SigGenParam through the property, so if the object is
		/// online and the new object's m_ImmediateMode is set, everything is pushed and read back
		/// as that setter does.
		/// </summary>
		public void Reset()
		{
			m_MarkerConfig = 2; //Events
			m_Event1_Source = MarkerSelection.Off; 
			m_Event2_Source = MarkerSelection.Off; 
			m_Event3_Source = MarkerSelection.Off; 
			m_Event4_Source = MarkerSelection.Off; 

            this.SigGenParam = new SigGenParam();
        }

        public SigGenParam SigGenParam
        {
            get { return m_param; }
            // Replaces the whole parameter object. Then, if the object is online and the new
            // parameters are in immediate mode, it pushes every value to the instrument and reads
            // the instrument back into the new object. Errors from that exchange are swallowed, so
            // the instrument may be left partly updated with no sign to the caller.
            set 
            {
                m_param = value;

                if (m_OnLine && m_param.m_ImmediateMode)
                {
                    try
                    {
                        SendAllValuestoSG();
                        QueryAllValuesFromSG();
                    }
                    catch{}
                }
            }
        }
        #endregion

        /// <summary>
        /// Starts offline with default parameters; VisaResourceName must be set before any
        /// instrument traffic takes place.
        /// </summary>
        public SigGenConfig()
        {
            m_param = new SigGenParam();
        }

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object on every
        /// later call.
        /// </summary>
        public static SigGenConfig GetSigGenConfig()
        {
            if (m_sigGenConfig == null)
                m_sigGenConfig = new SigGenConfig();

            return m_sigGenConfig;
        }

        /// <summary>
        /// Routes change notifications to the base class. Each setter passes "SigGen." followed by
        /// its property name, which listeners can use to tell the properties apart.
        /// </summary>
        private void m_SendValueChangedEvent(string text)
        {
            SendValueChangedEvent(text);
        }

        [XmlIgnore()]
        public string VisaResourceName
        {
            get {return m_VisaResourceName;}
            // Any non-null string, even an empty one, marks the object online, and null marks it
            // offline. No connection is attempted here; TestConnection does that.
            set
            { 
                m_VisaResourceName = value;
                if(m_VisaResourceName != null)
                {
                    m_OnLine = true;
                }
                else
                    m_OnLine = false;
            }
        }

        public void GetAmplitudeLimits(out double min, out double max)
        {
            min = Convert.ToDouble(SendQueryCmdToESG("SOURce:POWer? MIN"),NumberFormatInfo.InvariantInfo);
            max = Convert.ToDouble(SendQueryCmdToESG("SOURce:POWer? MAX"),NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// Same MIN and MAX pattern as GetAmplitudeLimits, applied to frequency. Used by the
        /// SignalFrequency setter in both online branches.
        /// </summary>
        public void GetFrequencyLimits(out double min, out double max)
        {
            min = Convert.ToDouble(SendQueryCmdToESG("SOURce:FREQuency? MIN"),NumberFormatInfo.InvariantInfo);
            max = Convert.ToDouble(SendQueryCmdToESG("SOURce:FREQuency? MAX"),NumberFormatInfo.InvariantInfo);            
        }

        /// <summary>
        /// Overwrites both ref arguments with the instrument's sample clock limits. SampleClock
        /// passes in its offline defaults and calls this only when online, so the defaults survive
        /// while offline.
        /// </summary>
        public void GetRateMin(ref double min, ref double max)
        {
            min = Convert.ToDouble(SendQueryCmdToESG("SOURce:RADio:CUSTom:SCLock? MIN"),NumberFormatInfo.InvariantInfo);
            max = Convert.ToDouble(SendQueryCmdToESG("SOURce:RADio:CUSTom:SCLock? MAX"),NumberFormatInfo.InvariantInfo);            
        }

		// MXG has no electronic attenuator
		public bool HasElecAtten()
		{
			// Returns true only when IsESG matches and the option list lacks the substring 506.
			// Any other instrument returns false without querying its options. Each call costs two
			// queries, each in its own session.
			if (IsESG())
			{
				string esgOptions = SendQueryCmdToESG("DIAGnostic:INFOrmation:OPTions?");
				if (esgOptions.IndexOf("506")==-1)
				{
					return true;
				}
			}
			return false;
		}


        [XmlIgnore()]
        public bool InternalControl
        {
            get {return m_InternalControl;}
            set {m_InternalControl = value;}
        }

        [XmlIgnore()]
        public bool ImmediateMode
        {
            get {return m_param.m_ImmediateMode;}
            // ImmediateMode is kept in SigGenParam, so it travels with the parameter object. The
            // setter also copies the value into m_ForceSet. Turning it on while online pushes
            // everything and reads it back; SendAllValuestoSG then clears m_ForceSet in its
            // finally block, and errors from the push are swallowed.
            set 
            {
                m_ForceSet = value;
                m_param.m_ImmediateMode = value;

                if (m_OnLine && m_param.m_ImmediateMode)
                {
                    try
                    {
                        SendAllValuestoSG();
                        QueryAllValuesFromSG();
                    }
                    catch{}
                }
            }
        }

        [XmlIgnore()]
        public bool BatchMode
        {
            get { return m_BatchMode; }
            // Assigning the current value does nothing, so nested on/off pairs cannot start a
            // second list. Turning it on starts a fresh list and drops any leftovers. Turning it
            // off while online sends the queued commands as one call. m_BatchMode is cleared
            // first, so m_SendCmdsToESG writes the commands instead of queueing them again.
            set 
            {
                bool batchMode = value;
                if (batchMode == m_BatchMode)
                    return;

                m_BatchMode = batchMode;
                if (m_BatchMode)
                    m_BatchCmds = new ArrayList();
                else 
                    if (m_OnLine)
                {
                    try
                    {
                        // ArrayList.ToArray with typeof(string) yields object-typed storage of
                        // strings, and the cast gives the string array SendCmdsToESG expects. A
                        // send failure is swallowed here.
                        string[] batchCmds = (string[])m_BatchCmds.ToArray(typeof(string));
                        m_SendCmdsToESG(batchCmds);
                    }
                    catch {}

                }
            }
        }

        /// <summary>
        /// Central send path for the setters. It does nothing when offline or while m_DoSend is
        /// false, queues commands during BatchMode, and otherwise opens a session and writes them
        /// at once.
        /// </summary>
        private void m_SendCmdsToESG(string[] commands)
        {
            if (m_OnLine && m_DoSend)
            {
                if(m_BatchMode)
                {
                    m_BatchCmds.AddRange(commands);
                }
                else
                    SendCmdsToESG(commands);
            }
        }

        /// <summary>
        /// Queries bypass m_DoSend and BatchMode, so read-backs and limit queries still reach the
        /// instrument while sending is suppressed or queued.
        /// </summary>
        private string m_SendQueryCmdToESG(string cmd)
        {
            return SendQueryCmdToESG(cmd);
        }

        /// <summary>
        /// Parses the reply as a number and treats anything above zero as true, so "1" gives true
        /// and "0" gives false. A non-numeric reply such as "ON" throws FormatException.
        /// </summary>
        private bool m_SendQueryGetBool(string cmd)
        {
            string res = m_SendQueryCmdToESG(cmd);
            double val = Convert.ToDouble(res,NumberFormatInfo.InvariantInfo);
            return (val > 0.0);
        }

        /// <summary>
        /// Reverse of m_ConvertMarkerSelection, matched without regard to case. "OFF" and any
        /// unexpected name both become Off.
        /// </summary>
        private MarkerSelection m_SendQueryGetMarkerSelection(string cmd)
        {
            string res = m_SendQueryCmdToESG(cmd);

            switch(res.ToUpper())
            {
                case "M1":
                    return MarkerSelection.Marker1;
                case "M2":
                    return MarkerSelection.Marker2;
                case "M3":
                    return MarkerSelection.Marker3;
                case "M4":
                    return MarkerSelection.Marker4;
                default:
                    return MarkerSelection.Off;
            }
        }

        /// <summary>
        /// Parses the reply in invariant culture. An empty reply (no resource name) or a
        /// non-numeric one throws FormatException.
        /// </summary>
        private double m_SendQueryGetDouble(string cmd)
        {
            string res = m_SendQueryCmdToESG(cmd);
            return Convert.ToDouble(res,NumberFormatInfo.InvariantInfo);
        }

        private int m_SendQueryGetInt(string cmd)
        {
            string res = m_SendQueryCmdToESG(cmd);
            return Convert.ToInt32(res,NumberFormatInfo.InvariantInfo);
        }

        [XmlElement()]
        public bool RFState
        {
            get {return m_param.m_RFIsOn;}
            // Setter pattern used throughout: act only when the value changes or m_ForceSet is on,
            // store the value, send the command only under ImmediateMode or InternalControl, then
            // raise the change event even if nothing was sent, so offline edits still notify
            // listeners.
            set 
            {
                bool rfIsOn = value;
                if(m_param.m_RFIsOn != rfIsOn || m_ForceSet)
                {
                    m_param.m_RFIsOn = rfIsOn;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {":OUTPut:STATe " + (m_param.m_RFIsOn?"ON":"OFF")};
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.RFState");
                }
            }
        }

        [XmlElement()]
        public bool ModulationState
        {
            get {return m_param.m_ModulationState;}
            set 
            {
                bool modState = value;
                if(modState != m_param.m_ModulationState || m_ForceSet)
                {
                    m_param.m_ModulationState = modState;
                
                    if(ImmediateMode || InternalControl)
                    {
                        // The command text is built from the stored field after assignment, so
                        // what is sent always matches what is stored.
                        string[] cmds = {":OUTPut:MODulation " + (m_param.m_ModulationState?"ON":"OFF")};
                        m_SendCmdsToESG(cmds);
                    }
                    m_SendValueChangedEvent("SigGen.ModulationState");
                }                
            }
        }

        [XmlElement()]
        public double SignalFrequency
        {
            get {return m_param.m_SignalFrequency;}
            set 
            {                
                bool clip = false;

                double val = value;
                // Offline the range is fixed at 100 kHz to 44 GHz. Online in immediate mode, the
                // instrument's MIN and MAX are used directly. Otherwise the instrument's current
                // offset is taken out and the stored offset is put in. Example: instrument min
                // 1.1e6 with instrument offset 1e6 and stored offset 2e6 gives 1.1e6 - 1e6 + 2e6 =
                // 2.1e6.
                double min = 100000;
                double max = 44000000000;
                if(m_OnLine)
                {                                       
                    if(ImmediateMode)
                    { 
                        GetFrequencyLimits(out min, out max);
                    }
                    else // get them from the instrument in the beginning
                    {
                        GetFrequencyLimits(out min, out max);
 
                        // Subtract-out the currently set offset and add back in the 
                        // offset that we're trying to set.
                        double offset = m_SendQueryGetDouble(":SOURce:FREQuency:OFFset?");
                        min -= offset;
                        max -= offset;
                       
                       // need to check with current offset
                        min += SignalFrequencyOffset;
                        max += SignalFrequencyOffset;
                    }
                }

                // Out-of-range input is clamped and kept rather than rejected. The exception at
                // the end is thrown only after the clamped value has been stored, sent and
                // announced, so a caller that catches it still has the clamped setting in effect.
                if(val < min)
                {
                    val = min;
                    clip = true;
                }
                else if(val > max)
                {
                    val = max;
                    clip = true;
                }


                if(val != m_param.m_SignalFrequency || m_ForceSet)
                {
                    m_param.m_SignalFrequency = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:FREQuency " + m_param.m_SignalFrequency.ToString(NumberFormatInfo.InvariantInfo)};
                        m_SendCmdsToESG(cmds);                 
                
                        // Read back only when the command really went out. In batch mode it is
                        // still queued, so a query now would return the instrument's old state.
                        // The read-back also replaces the stored value with whatever the
                        // instrument accepted.
                        if (m_OnLine && !m_BatchMode)
                        {
                            m_param.m_SignalFrequency = m_SendQueryGetDouble("SOURce:FREQuency?");
                            m_param.m_FrequencyOffsetValue = m_SendQueryGetDouble(":SOURce:FREQuency:OFFset?");
                        }
                    }

                    m_SendValueChangedEvent("SigGen.SignalFrequency");
                }

                if(clip)
                {
					throw new ArgumentOutOfRangeException("Frequency setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public double SignalFrequencyOffset
        {
            get {return m_param.m_FrequencyOffsetValue;}
            set 
            {
                bool clip = false;

                double cachedVal = value;
                double maxVal = 200e9;

                if(value < -maxVal)
                {
                    value = -maxVal;
                    clip = true;
                }
                else if(value > maxVal)
                {
                    value = maxVal;
                    clip = true;
                }


                // The comparison and the frequency shift use the caller's value as passed in.
                if(cachedVal != m_param.m_FrequencyOffsetValue || m_ForceSet)
                {
                    // Remove old offset, add in new one.
                    m_param.m_SignalFrequency -= m_param.m_FrequencyOffsetValue;
                    // The stored frequency moves by the change in offset. Example: frequency 1e9
                    // with old offset 0 and new offset 10e6 becomes 1.01e9, so the stored
                    // frequency includes the offset.
                    m_param.m_SignalFrequency += cachedVal;

                    m_param.m_FrequencyOffsetValue = cachedVal;


                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:FREQuency:OFFSet " + value.ToString(NumberFormatInfo.InvariantInfo)};
                        m_SendCmdsToESG(cmds);  

                        // Both values are re-read because the instrument recomputes its displayed
                        // frequency from the new offset.
                        if (m_OnLine && !m_BatchMode)
                        {
                            m_param.m_FrequencyOffsetValue = m_SendQueryGetDouble(":SOURce:FREQuency:OFFset?");
                            m_param.m_SignalFrequency = m_SendQueryGetDouble("SOURce:FREQuency?");
                        }
                    }

                    m_SendValueChangedEvent("SigGen.SignalFrequencyOffset");
                }

                if(clip)
                {
					throw new ArgumentOutOfRangeException("Frequency offset setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public double SignalAmplitude
        {
            get { return m_param.m_SignalAmplitude;}
            set 
            {
                bool clip = false;

                double val = value;
                // Offline the limits are -136 to 30. Online outside immediate mode they are
                // shifted by the offsets, as in SignalFrequency. Example: instrument max 20,
                // instrument offset 0 and stored offset 3 give max 23.
                double min = -136;
                double max = 30;
                if(m_OnLine) // get them from the instrument every time
                { 
                    if(ImmediateMode)
                    { 
                        GetAmplitudeLimits(out min, out max);
                    }
                    else  // get them from the instrument in the beginning
                    {
                        GetAmplitudeLimits(out min, out max);

                        // Subtract-out the currently set offset and add back in the 
                        // offset that we're trying to set.
                        double offset = m_SendQueryGetDouble(":SOURce:pow:offset?");
                        min = min - offset + SignalAmplitudeOffset;
                        max = max - offset + SignalAmplitudeOffset;

                    }
                }
                if(val < min)
                {
                    clip = true;
                    val = min;
                }
                else if(val > max)
                {
                    clip = true;
                    val = max;
                }

                bool levelReduced = false;

                // The limits below are applied to the level without the user offset. Example with
                // hold on, offset 0 and attenuator 20: the allowed range is ALCMIN - 20 = -35 to
                // ALCMAX - 20 = 5. A request of -40 becomes -35, the ALC level becomes 20 + (-35)
                // = -15, and an exception follows at the end.
                double amp_no_offset = val - m_param.m_SignalAmplitudeOffset;

                if(m_param.m_AttenuatorHoldState)
                {  
                    if(amp_no_offset < ALCMIN - m_param.m_AttenuatorSetting)
                    {
                        amp_no_offset = ALCMIN - m_param.m_AttenuatorSetting;
                        levelReduced = true;
                    }
                    else if( amp_no_offset > ALCMAX - m_param.m_AttenuatorSetting)
                    {
                        amp_no_offset = ALCMAX - m_param.m_AttenuatorSetting;
                        levelReduced = true;
                    }

                    m_param.m_ALCLevel = m_param.m_AttenuatorSetting + amp_no_offset;
                }
                else
                {
                    // Without hold, CalcALC writes a new attenuator setting and ALC level straight
                    // into SigGenParam. This happens even if the amplitude turns out unchanged in
                    // the comparison below.
                    CalcALC(amp_no_offset,out m_param.m_AttenuatorSetting, out m_param.m_ALCLevel);
                }                

                // The offset is added back to the possibly reduced level before comparing it with
                // the stored amplitude, which includes the offset.
                val = amp_no_offset + m_param.m_SignalAmplitudeOffset;

                if (val != m_param.m_SignalAmplitude || m_ForceSet)
                {
                    m_param.m_SignalAmplitude = val;
                    if (ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:POWer " + m_param.m_SignalAmplitude.ToString(NumberFormatInfo.InvariantInfo)};
                        m_SendCmdsToESG(cmds);

                        // Read it back
                        if (m_OnLine && !m_BatchMode)
                        {
                            m_param.m_SignalAmplitude = m_SendQueryGetDouble(":SOURce:POWer:LEVel:IMMediate:AMPLitude?");
                            m_param.m_SignalAmplitudeOffset = m_SendQueryGetDouble(":SOURce:pow:offset?");
                            // Attenuator and ALC level are re-read only under hold; without hold
                            // they keep the values CalcALC computed above.
                            if (m_param.m_AttenuatorHoldState)
                            {
                                m_param.m_AttenuatorSetting = m_SendQueryGetDouble(":SOURce:POWer:ATT?");
                                m_param.m_ALCLevel = m_SendQueryGetDouble(":SOURce:POWer:ALC:LEVel?");
                            }
                        }
                    }
                    m_SendValueChangedEvent("SigGen.SignalAmplitude");
                }

                // If both limits were hit, only the hold-limit exception is thrown, because it
                // comes first.
                if(levelReduced)
                {
					throw new ArgumentOutOfRangeException("Amplitude setting exceeds atten hold limit.");
                }
                if(clip)
                {
					throw new ArgumentOutOfRangeException("Amplitude setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public double SignalAmplitudeOffset
        {
            get {return m_param.m_SignalAmplitudeOffset;}
            set 
            {
                bool clip = false;
                double val = value;
                // The offset is bounded to ±200 and moves the stored amplitude by the change in
                // offset, as SignalFrequencyOffset does for frequency. Example: amplitude -10 with
                // old offset 0 and new offset 3 becomes -7.
                if(val < -200)
                {
                    val = -200;
                    clip = true;
                }
                else if(val > 200)
                {
                    val = 200;
                    clip = true;
                }


                if(val != m_param.m_SignalAmplitudeOffset || m_ForceSet)
                {
                    // Remove old offset, add in new one.
                    m_param.m_SignalAmplitude -= m_param.m_SignalAmplitudeOffset;
                    m_param.m_SignalAmplitude += val;
                    m_param.m_SignalAmplitudeOffset = val;


                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {":SOURce:pow:offset " + m_param.m_SignalAmplitudeOffset.ToString(NumberFormatInfo.InvariantInfo)};
                        m_SendCmdsToESG(cmds);  

                        // Read it back
                        if (m_OnLine && !m_BatchMode)
                        {
                            // Unlike SignalAmplitude, this read-back fetches the attenuator and
                            // ALC level whether or not hold is on.
                            m_param.m_SignalAmplitudeOffset = m_SendQueryGetDouble(":SOURce:pow:offset?");
                            m_param.m_SignalAmplitude = m_SendQueryGetDouble(":SOURce:POWer:LEVel:IMMediate:AMPLitude?");
                            m_param.m_AttenuatorSetting = m_SendQueryGetDouble(":SOURce:POWer:ATT?");
                            m_param.m_ALCLevel = m_SendQueryGetDouble(":SOURce:POWer:ALC:LEVel?");
                        }
                    }

                    m_SendValueChangedEvent("SigGen.SignalAmplitudeOffset");
                }

                if(clip)
                {
					throw new ArgumentOutOfRangeException("Amplitude offset setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public bool IQState
        {
            get {return m_param.m_IQState;}
            set 
            {
                bool val = value;
                if(m_param.m_IQState != val || m_ForceSet)
                {
                    m_param.m_IQState = val;

                    if(ImmediateMode || InternalControl)
                    {
                        // The closing brace shares the send line, but the event below still runs
                        // whether or not a command was sent.
                        string[] cmds = {":SOURce:DM:STATe " + (m_param.m_IQState?"ON":"OFF")};
                        m_SendCmdsToESG(cmds);                }

                    m_SendValueChangedEvent("SigGen.IQState");
                }
            }
        }

        [XmlElement()]
        public SigGen_IqInputType IQInputType
        {
            get {return m_param.m_IQInputType;}
            set 
            {
                SigGen_IqInputType val = value;
                if(m_param.m_IQInputType != val || m_ForceSet)
                {
                    m_param.m_IQInputType = val;

                    if(ImmediateMode || InternalControl)
                    {
                        // Any value other than Internal is sent as EXT. QueryAllValuesFromSG maps
                        // only an exact "INT" reply back to Internal.
                        string[] cmds = {":SOURce:DM:SOURce " + (m_param.m_IQInputType == SigGen_IqInputType.Internal? "INT":"EXT")};
                        m_SendCmdsToESG(cmds);
                    }
                    
                    m_SendValueChangedEvent("SigGen.IQInputType");
                }
            }
        }

        [XmlElement()]
        public SigGen_ModulationFilterType IQModulationFilterType
        {
            get {return m_param.m_IQModulationFilterType;}
            set 
            {
                SigGen_ModulationFilterType val = value;
                if(m_param.m_IQModulationFilterType != val || m_ForceSet)
                {
                    m_param.m_IQModulationFilterType = val;

                    if(ImmediateMode || InternalControl)
                    {
                        // OneOneEightyKHz is sent as the literal "40.000 MHz" and any other type
                        // as THR. QueryAllValuesFromSG compares the reply with that same literal
                        // to map it back.
                        string[] cmds = {":SOURce:DM:MODulation:FILTer " + (m_param.m_IQModulationFilterType == SigGen_ModulationFilterType.OneOneEightyKHz?"40.000 MHz":"THR")};
                        m_SendCmdsToESG(cmds);

                    }

                    m_SendValueChangedEvent("SigGen.IQModulationFilterType");
                }
            }
        }

        [XmlElement()]
        public double SampleClock
        {
            get {return m_param.m_SampleClock;}
            set 
            {
                bool clip = false;

                double val = value;
                // Offline range is 1 to 1e8. Online, the instrument's limits replace both bounds
                // in every mode, with no offset adjustment. This setter does no read-back.
                double min = 1;
                double max = 100000000;
                if(m_OnLine)
                    GetRateMin(ref min, ref max);

                if(val < min)
                {
                    val = min;
                    clip = true;
                }
                else if(val > max)
                {
                    val = max;
                    clip = true;
                }


                if(val != m_param.m_SampleClock || m_ForceSet)
                {
                    m_param.m_SampleClock = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:RADio:CUSTom:SCLock " + m_param.m_SampleClock.ToString(NumberFormatInfo.InvariantInfo)};
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.SampleClock");
                }

                if(clip)
                {
					throw new ArgumentOutOfRangeException("Sample clock rate setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public double IQScaling
        {
            get {return m_param.m_IQScaling;}
            set 
            {
                bool clip = false;
                double val = value;
                // Bounded to 1..100 and read back from the instrument after sending.
                if(val < 1)
                {
                    val = 1;
                    clip = true;
                }
                else if(val > 100)
                {
                    val = 100;
                    clip = true;
                }


                if(val != m_param.m_IQScaling || m_ForceSet)
                {
                    m_param.m_IQScaling = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:RADio:CUSTom:IQ:SCALe " + m_param.m_IQScaling.ToString(NumberFormatInfo.InvariantInfo)};
                        m_SendCmdsToESG(cmds);

                        if (m_OnLine && !m_BatchMode)
                        {
                            m_param.m_IQScaling = m_SendQueryGetDouble("SOURce:RADio:CUSTom:IQ:SCALe?");
                        }
                    }

                    m_SendValueChangedEvent("SigGen.IQScaling");
                }

                if(clip)
                {
					throw new ArgumentOutOfRangeException("I/Q Scaling setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public bool ModAttenAuto
        {
            get {return m_param.m_ModAttenAuto;}
            set
            {
                bool val = value;
                if(m_param.m_ModAttenAuto != val || m_ForceSet)
                {
                    m_param.m_ModAttenAuto = val;
                    
                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {":SOURce:DM:MODulation:ATTen:AUTO " + (m_param.m_ModAttenAuto?"ON":"OFF")};
                        m_SendCmdsToESG(cmds);

                        // After switching, this reads back the attenuation the instrument now
                        // uses. It is gated on m_OnLine only, not on batch mode.
                        if (m_OnLine)
                        {
                            m_param.m_ModulationAttenuation = m_SendQueryGetDouble(":SOURce:DM:MODulation:ATTen?");
                        }
                    }
                    m_SendValueChangedEvent("SigGen.ModAttenAuto");

                }     
            }
        }

        [XmlElement()]
        public double ModulationAttenuation
        {
            get {return m_param.m_ModulationAttenuation;}
            set 
            {
                // Ignored while ModAttenAuto is on: no clamping, no event and no exception. This
                // is why SendAllValuestoSG and Copy depend on the stored ModAttenAuto when this
                // assignment runs.
                if(ModAttenAuto)
                    return;

                bool clip = false;
                double val = value;
                // Bounded to 0..40 and read back after sending.
                if(val < 0)
                {
                    val = 0;
                    clip = true;
                }
                else if(val > 40)
                {
                    val = 40;
                    clip = true;
                }


                if(val != m_param.m_ModulationAttenuation || m_ForceSet)
                {
                    m_param.m_ModulationAttenuation = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {":SOURce:DM:MODulation:ATTen " + m_param.m_ModulationAttenuation.ToString(NumberFormatInfo.InvariantInfo)};
                        m_SendCmdsToESG(cmds);  

                        if (m_OnLine && !m_BatchMode)
                        {
                            m_param.m_ModulationAttenuation = m_SendQueryGetDouble(":SOURce:DM:MODulation:ATTen?");
                        }
                    }

                    m_SendValueChangedEvent("SigGen.ModulationAttenuation");
                }

                if(clip)
                {
					throw new ArgumentOutOfRangeException("Mod atten setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public bool IQAdjustmentsState
        {
            get {return m_param.m_IQAdjustmentsState;}
            set 
            {
                bool val = value;
                if(m_param.m_IQAdjustmentsState != val || m_ForceSet)
                {
                    m_param.m_IQAdjustmentsState = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {":SOURce:DM:IQADjustment:STATe " + (m_param.m_IQAdjustmentsState?"ON":"OFF")};
                        m_SendCmdsToESG(cmds);   
                    }
                    
                    m_SendValueChangedEvent("SigGen.IQAdjustmentsState");
                }
            }
        }

        [XmlElement()]
        public double IOffset
        {
            get {return m_param.m_IOffset;}
            set 
            {
                double val = value;

                // IQOffsetClipAndApplyRes clamps to ±50 and moves the value onto the 0.005 grid
                // before the comparison, so 1.234 is stored and sent as 1.235.
                bool clip = IQOffsetClipAndApplyRes(ref val);
                        
                if(val != m_param.m_IOffset || m_ForceSet)
                {
                    m_param.m_IOffset = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:DM:IQADjustment:IOFFset " + m_param.m_IOffset.ToString(NumberFormatInfo.InvariantInfo)};
                        m_SendCmdsToESG(cmds);  

                        if (m_OnLine && !m_BatchMode)
                        {
                            m_param.m_IOffset = m_SendQueryGetDouble("SOURce:DM:IQADjustment:IOFFset?");
                        }
                    }
                    
                    m_SendValueChangedEvent("SigGen.IOffset");
                }
		
                if(clip)
                {
					throw new ArgumentOutOfRangeException("I offset setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public double QOffset
        {
            get {return m_param.m_QOffset;}
            set 
            {
                double val = value;

                // Uses the same clamp and grid as IOffset, so both offsets share one range and
                // resolution.
                bool clip = IQOffsetClipAndApplyRes(ref val);
						
                if(val != m_param.m_QOffset || m_ForceSet)
                {
                    m_param.m_QOffset = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:DM:IQADjustment:QOFFset " + m_param.m_QOffset.ToString(NumberFormatInfo.InvariantInfo)};
                        m_SendCmdsToESG(cmds);  

                        if (m_OnLine && !m_BatchMode)
                        {
                            m_param.m_QOffset = m_SendQueryGetDouble("SOURce:DM:IQADjustment:QOFFset?");
                        }
                    }

                    m_SendValueChangedEvent("SigGen.QOffset");
                }

                if(clip)
                {
					throw new ArgumentOutOfRangeException("Q offset setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public double QuadratureSkew
        {
            get {return m_param.m_QuadratureSkew;}
            set 
            {		
                bool clip = false;
                double val = value;

                // Bounded to ±10 and read back after sending.
                if(val < -10)
                {
                    val = -10;
                    clip = true;
                }
                else if(val > 10)
                {
                    val = 10;
                    clip = true;
                }


                if(val != m_param.m_QuadratureSkew || m_ForceSet)
                {
                    m_param.m_QuadratureSkew = val;


                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:DM:IQADjustment:QSKew " + m_param.m_QuadratureSkew.ToString(NumberFormatInfo.InvariantInfo)};
                        m_SendCmdsToESG(cmds);  

                        if (m_OnLine && !m_BatchMode)
                        {
                            m_param.m_QuadratureSkew = m_SendQueryGetDouble("SOURce:DM:IQADjustment:QSKew?");
                        }
                    }

                    m_SendValueChangedEvent("SigGen.QuadratureSkew");
                }

                if(clip)
                {
					throw new ArgumentOutOfRangeException("Quad skew setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public bool ALCState
        {
            get { return m_param.m_ALCState; }
            set
            {
                bool val = value;
                if (m_param.m_ALCState != val || m_ForceSet)
                {
                    m_param.m_ALCState = val;

                    if (ImmediateMode || InternalControl)
                    {
                        string[] cmds = { ":SOURce:POWer:ALC:STATe " + (m_param.m_ALCState ? "ON" : "OFF") };
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.ALCState");
                }
            }
        }

        [XmlElement()]
        public SigGen_ALCBandwidthType ALCBandwidth
        {
            get {return m_param.m_ALCBandwidth;}
            set 
            {                
                SigGen_ALCBandwidthType val = value;
                if(m_param.m_ALCBandwidth != val || m_ForceSet)
                {
                    m_param.m_ALCBandwidth = val;

                    if(ImmediateMode || InternalControl)
                    {
                        // On an instrument matching IsESG, OneHundredKHz is stored and sent as
                        // Auto. IsESG is evaluated, and costs an *IDN? query, only when
                        // OneHundredKHz is the requested type.
                        if( m_param.m_ALCBandwidth == SigGen_ALCBandwidthType.OneHundredKHz && IsESG())
                            m_param.m_ALCBandwidth = SigGen_ALCBandwidthType.Auto;

                        if(m_param.m_ALCBandwidth == SigGen_ALCBandwidthType.Auto)
                        {
                            string[] cmds = {":SOURce:POWer:ALC:BWIDth:AUTO ON"};
                            m_SendCmdsToESG(cmds);
                        }
                        else 
                        {
                            // For a fixed bandwidth, AUTO OFF and the value in hertz go out
                            // together in one call. Any type not listed falls to 100000.
                            string[] cmds = new string[2];
                            cmds[0] = ":SOURce:POWer:ALC:BWIDth:AUTO OFF";
                            double cval;

                            switch(m_param.m_ALCBandwidth)
                            {
                                case SigGen_ALCBandwidthType.OneHundredHz:
                                    cval = 100.0;
                                    break;
                                case SigGen_ALCBandwidthType.OneKHz:
                                    cval = 1000.0;
                                    break;
                                case SigGen_ALCBandwidthType.TenKHz:
                                    cval = 10000.0;
                                    break;
                                default:
                                    cval = 100000.0;
                                    break;
                            }
                            cmds[1] = ":SOURce:POWer:ALC:BWIDth " + cval.ToString(NumberFormatInfo.InvariantInfo);

                            m_SendCmdsToESG(cmds);
                        }
                    
                        // In this setter the change event is raised only inside the send branch.
                        m_SendValueChangedEvent("SigGen.ALCBandwidth");
                    }
                }
            }
        }

        [XmlElement()]
        public bool AttenuatorHoldState
        {
            get {return m_param.m_AttenuatorHoldState;}
            set 
            {
                bool val = value;
                // When hold goes from off to on, CalcALC first derives the attenuator and ALC
                // level from the amplitude without its offset, so the frozen values describe the
                // current output.
                if(!m_param.m_AttenuatorHoldState)
                {
                    if(val)
                    {
                        CalcALC(SignalAmplitude - SignalAmplitudeOffset,out m_param.m_AttenuatorSetting, out m_param.m_ALCLevel);
                    }

                }
                if(m_param.m_AttenuatorHoldState != val || m_ForceSet)
                {
                    m_param.m_AttenuatorHoldState = val;
 
                    if(ImmediateMode || InternalControl)
                    {
                        // The command is inverted: hold on sends ATT:AUTO OFF and hold off sends
                        // ON. The read-back below runs only when hold is being turned on.
                        string[] cmds = {":SOURce:POWer:ATT:AUTO " + (m_param.m_AttenuatorHoldState?"OFF":"ON")};
                        m_SendCmdsToESG(cmds);

                        if (m_OnLine && m_param.m_AttenuatorHoldState && !m_BatchMode)
                        {   
                            m_param.m_AttenuatorSetting = m_SendQueryGetDouble(":SOURce:POWer:ATT?");
                            m_param.m_ALCLevel = m_SendQueryGetDouble(":SOURce:POWer:ALC:LEVel?");
                        }
                    }
                    m_SendValueChangedEvent("SigGen.AttenuatorHoldState");
                }
            }
        }


        [XmlElement()]
        public double AttenuatorSetting
        {
            get {return m_param.m_AttenuatorSetting;}
            set 
            {                
                bool clip = false;
                double val = value;
                if(val < ATTENMIN)
                {
                    val = ATTENMIN;
                    clip = true;
                }
                else if(val > _ATTENMAX)
                {
                    val = _ATTENMAX;
                    clip = true;
                }

                // Snaps down to a multiple of 5 after clamping: 17.8 becomes (int)17.8 / 5 * 5 =
                // 15. Snapping does not count as clipping, so it raises no exception.
                int val_mod_5 = ((int)val/5)*5;
                if(val != val_mod_5)
                {
                    val = val_mod_5;
                }


                if(val != m_param.m_AttenuatorSetting || m_ForceSet)
                
                {
                    m_param.m_AttenuatorSetting = val;
   
                    // Without hold, nothing is sent and the amplitude is left untouched; the
                    // setting is only stored.
                    if(m_param.m_AttenuatorHoldState)
                    {
                        if(ImmediateMode || InternalControl)
                        {
                            string[] cmds = {":SOURce:POWer:ATT " + m_param.m_AttenuatorSetting.ToString(NumberFormatInfo.InvariantInfo)};
                            m_SendCmdsToESG(cmds);                     

                            if (m_OnLine && !m_BatchMode)
                            {
                                m_param.m_AttenuatorSetting = m_SendQueryGetDouble(":SOURce:POWer:ATT?");
                                m_param.m_ALCLevel = m_SendQueryGetDouble(":SOURce:POWer:ALC:LEVel?");
                            }
                        }
                        // Under hold the amplitude follows from ALC level minus attenuation plus
                        // offset. Example: ALC 5, attenuator 20, offset 0 gives -15.
                        m_param.m_SignalAmplitude = m_param.m_ALCLevel - m_param.m_AttenuatorSetting + m_param.m_SignalAmplitudeOffset;
                    }

                    m_SendValueChangedEvent("SigGen.AttenuatorSetting");
                }

                if(clip)
                {
					throw new ArgumentOutOfRangeException("Atten setting exceeds limit.");
                }
            }
        }

        [XmlElement()]
        public double ALCLevel 
        {
            get {return m_param.m_ALCLevel;}
            set 
            {

                bool clip = false;
                double val = value;
                // Bounded to the ALCMIN..ALCMAX range. As with AttenuatorSetting, it is sent and
                // the amplitude recomputed only under hold.
                if(val < ALCMIN)
                {
                    val = ALCMIN;
                    clip = true;
                }
                else if(val > ALCMAX)
                {
                    val = ALCMAX;
                    clip = true;
                }


                if(val != m_param.m_ALCLevel || m_ForceSet)
                {
                    m_param.m_ALCLevel = val;

                    if(m_param.m_AttenuatorHoldState)
                    {
                        if(ImmediateMode || InternalControl)
                        {
                            string[] cmds = {":SOURce:POWer:ALC:LEVel " + m_param.m_ALCLevel.ToString(NumberFormatInfo.InvariantInfo)};
                            m_SendCmdsToESG(cmds);   

                            if (m_OnLine && !m_BatchMode)
                            {
                                m_param.m_ALCLevel = m_SendQueryGetDouble(":SOURce:POWer:ALC:LEVel?");
                            } 
                        }
                        // Same relation as in AttenuatorSetting, so attenuator, ALC level and
                        // amplitude stay consistent after either changes.
                        m_param.m_SignalAmplitude = m_param.m_ALCLevel - m_param.m_AttenuatorSetting + m_param.m_SignalAmplitudeOffset;

                    }
                
                    m_SendValueChangedEvent("SigGen.ALCLevel");
                }

                if(clip)
                {
					throw new ArgumentOutOfRangeException("ALC level setting exceeds limit.");
                }                

            }
        }

        [XmlElement()]
        public bool PowerSearchState
        {
            get {return m_PowerSearchState;}
            set 
            {
                bool val = value;
                // Only a true value, or m_ForceSet, does anything, and the flag is cleared again
                // before the event, so reading it back always gives false.
                if(val || m_ForceSet)
                {
                    m_PowerSearchState = val;

                    if(ImmediateMode || InternalControl)
                    {
                       if (m_PowerSearchState)
                       {
                           string[] cmds = {":POWer:ALC:SEARch ONCE"};

                           // The search is sent only when online and not batching. *OPC? then
                           // blocks until the instrument reports completion, and the full
                           // read-back refreshes every stored value afterwards.
                           if (m_OnLine && !m_BatchMode)
                           {
                               m_SendCmdsToESG(cmds);   
                               m_SendQueryCmdToESG("*OPC?");
                               QueryAllValuesFromSG();
                           }                        
                       }
                    }
                    m_PowerSearchState = false;
                    m_SendValueChangedEvent("SigGen.PowerSearchState");
                }
            }
        }


        [XmlElement()]
        public SigGen_PowerSearchType ALCPowerSearchType
        {
            get {return m_param.m_ALCPowerSearchType;}
            set 
            {
                SigGen_PowerSearchType val = value;
                if(m_param.m_ALCPowerSearchType != val || m_ForceSet)
                {
                    m_param.m_ALCPowerSearchType = val;


                    if(ImmediateMode || InternalControl)
                    {
                        // Auto sends SEARch ON; Manual, or any other value, sends OFF.
                        bool auto = (m_param.m_ALCPowerSearchType == SigGen_PowerSearchType.Auto);
                        string[] cmds = {":SOURce:POWer:ALC:SEARch " + (auto?"ON":"OFF")};
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.ALCPowerSearchType");
                }
            }
        }

        [XmlElement()]
        public SigGen_PowerSearchReferenceType ALCPowerSearchReferenceType
        {
            get {return m_param.m_ALCPowerSearchReferenceType;}
            set 
            {
                SigGen_PowerSearchReferenceType val = value ;
                if(m_param.m_ALCPowerSearchReferenceType != val || m_ForceSet)
                {
                    m_param.m_ALCPowerSearchReferenceType = val;

                    if(ImmediateMode || InternalControl)
                    {
                        // Fixed sends FIX; anything else sends MOD. QueryAllValuesFromSG maps an
                        // exact "FIX" reply back to Fixed.
                        bool fixedRef = (m_param.m_ALCPowerSearchReferenceType == SigGen_PowerSearchReferenceType.Fixed);
                        string[] cmds = {":SOURce:POWer:ALC:SEARch:REFerence " + (fixedRef?"FIX":"MOD")};                
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.ALCPowerSearchReferenceType");
                }
            }
        }

        [XmlElement()]
        public SigGen_RFDuringPowerSearchType ALCRFDuringPowerSearchType
        {
            get {return m_param.m_ALCRFDuringPowerSearchType;}
            set 
            {
                SigGen_RFDuringPowerSearchType val = value;
                if(m_param.m_ALCRFDuringPowerSearchType != val || m_ForceSet)
                {
                    m_param.m_ALCRFDuringPowerSearchType = val;


                    if(ImmediateMode || InternalControl)
                    {
                        // Minimum sends PROT ON and anything else sends OFF; the read-back maps
                        // the boolean reply the same way.
                        bool minimum = (m_param.m_ALCRFDuringPowerSearchType == SigGen_RFDuringPowerSearchType.Minimum);
                        string[] cmds = {":SOURce:POWer:PROT " + (minimum?"ON":"OFF")};
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.ALCRFDuringPowerSearchType");
                }
            }
        }

        [XmlElement()]
        public MarkerSelection ALT_Power_MarkerSource
        {
            get {return m_param.m_ALT_Power_MarkerSource;}
            set 
            {
                MarkerSelection val = value;
                if(m_param.m_ALT_Power_MarkerSource != val || m_ForceSet)
                {
                    m_param.m_ALT_Power_MarkerSource = val;


                    if(ImmediateMode || InternalControl)
                    {
                        
                        // The marker is converted to its M1..M4 or OFF form by
                        // m_ConvertMarkerSelection, which the three marker-source setters and the
                        // four event setters share.
                        string[] cmds = {"SOURce:RADio:CUSTom:DATA:EDIG:APOWer "+ m_ConvertMarkerSelection(m_param.m_ALT_Power_MarkerSource)};
                        m_SendCmdsToESG(cmds);
                    }
                    m_SendValueChangedEvent("SigGen.ALT_Power_MarkerSource");
                }
            }
        }

        [XmlElement()]
        public MarkerSelection ALC_HOLD_MarkerSource
        {
            get {return m_param.m_ALC_HOLD_MarkerSource;}
            set 
            {
                MarkerSelection val = value;
                if(m_param.m_ALC_HOLD_MarkerSource != val || m_ForceSet)
                {
                    m_param.m_ALC_HOLD_MarkerSource = val;


                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:RADio:CUSTom:DATA:EDIG:AHOLd "+ m_ConvertMarkerSelection(m_param.m_ALC_HOLD_MarkerSource)};
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.ALC_HOLD_MarkerSource");
                }
            }
        }

        [XmlElement()]
        public MarkerSelection BurstPulse_MarkerSource
        {
            get {return m_param.m_BurstPulse_MarkerSource;}
            set 
            {
                MarkerSelection val = value;
                if(m_param.m_BurstPulse_MarkerSource != val || m_ForceSet)
                {
                    m_param.m_BurstPulse_MarkerSource = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:RADio:CUSTom:DATA:EDIG:BPULse "+ m_ConvertMarkerSelection(m_param.m_BurstPulse_MarkerSource)};
                        m_SendCmdsToESG(cmds);

                        // Any source other than Off also turns bursting on. An instrument matching
                        // IsESG additionally gets an internal burst source, which costs an *IDN?
                        // query each time.
                        if(m_param.m_BurstPulse_MarkerSource != MarkerSelection.Off)
                        {
                            if (IsESG()) //ESG requires internal burst state here
                            {
                                string[] cmdsa = {"SOURce:BURSt:STATe ON", "SOURce:BURSt:SOURce INTernal"};
                                m_SendCmdsToESG(cmdsa);
                            }
                            else
                            {
                                string[] cmdsa = {"SOURce:BURSt:STATe ON"};
                                m_SendCmdsToESG(cmdsa);
                            }
                        }

                    }

                    m_SendValueChangedEvent("SigGen.BurstPulse_MarkerSource");
                }
            }
        }

        public int MarkerConfig
        {
            get {return m_MarkerConfig;}
            set 
            {
                int val = 0;
                
                // Input is normalized: above 2 becomes 4, 1 or 2 becomes 2, and zero or below
                // becomes 0. So 3 gives 4, and a repeat of the stored count is ignored unless
                // forced.
                if(value > 2) 
                    val = 4; 
                else if(value > 0) val = 2; else val = 0;

                if(val != m_MarkerConfig || m_ForceSet)
                {
                    m_MarkerConfig = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:RADio:CUSTom:DATA:EDIG:MARKers "+ m_MarkerConfig.ToString()};
                        // Forces batch mode around the MARKers command and the four event setters,
                        // so all five commands go out in one session, then restores the caller's
                        // batch state. If the caller was already batching, the commands stay
                        // queued.
                        bool oldBatchmode = BatchMode;
                        if(!oldBatchmode)
                            BatchMode = true;
                        m_SendCmdsToESG(cmds);

                        // Default routing follows the count: each active marker is routed to its
                        // matching event, and the rest are set to Off.
                        switch(m_MarkerConfig)
                        {
                            case 0:

                                Event1_Source = MarkerSelection.Off;
                                Event2_Source = MarkerSelection.Off; 
                                Event3_Source = MarkerSelection.Off; 
                                Event4_Source = MarkerSelection.Off; 
                                break;
                            case 2:

                                Event1_Source = MarkerSelection.Marker1;
                                Event2_Source = MarkerSelection.Marker2; 
                                Event3_Source = MarkerSelection.Off; 
                                Event4_Source = MarkerSelection.Off; 
                                break;
                            case 4:

                                Event1_Source = MarkerSelection.Marker1;
                                Event2_Source = MarkerSelection.Marker2; 
                                Event3_Source = MarkerSelection.Marker3; 
                                Event4_Source = MarkerSelection.Marker4; 
                                break;
                        }

                        if(!oldBatchmode)
                            BatchMode = false;

                        // After a real flush, the count and event routing are re-read straight
                        // into the fields, bypassing the setters so nothing is sent or announced a
                        // second time.
                        if (m_OnLine && !m_BatchMode)
                        {
                            m_MarkerConfig = m_SendQueryGetInt("SOURce:RADio:CUSTom:DATA:EDIG:MARKers?");

                            m_Event1_Source = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:EVENt1?");
                            m_Event2_Source = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:EVENt2?");
                            m_Event3_Source = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:EVENt3?");
                            m_Event4_Source = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:EVENt4?");

                        }

                        
                    }
                    m_SendValueChangedEvent("SigGen.MarkerConfig");
                }
            }
        }

        [XmlElement()]
        public MarkerSelection Event1_Source
        {
            get {return m_Event1_Source;}
            set 
            {
                MarkerSelection val = value;
                if(m_Event1_Source != val || m_ForceSet)
                {
                    m_Event1_Source = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:RADio:CUSTom:DATA:EDIG:EVENt1 " + m_ConvertMarkerSelection(m_Event1_Source)};
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.Event1_Source");
                }
            }
        }

        [XmlElement()]
        public MarkerSelection Event2_Source
        {
            get {return m_Event2_Source;}
            set 
            {
                MarkerSelection val = value;
                if(m_Event2_Source != val || m_ForceSet)
                {
                    m_Event2_Source = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:RADio:CUSTom:DATA:EDIG:EVENt2 " + m_ConvertMarkerSelection(m_Event2_Source)};
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.Event2_Source");
                }
            }
        }

        [XmlElement()]
        public MarkerSelection Event3_Source
        {
            get {return m_Event3_Source;}
            set 
            {
                MarkerSelection val = value;
                if(m_Event3_Source != val || m_ForceSet)
                {
                    m_Event3_Source = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:RADio:CUSTom:DATA:EDIG:EVENt3 " + m_ConvertMarkerSelection(m_Event3_Source)};
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.Event3_Source");
                }
            }
        }

        [XmlElement()]
        public MarkerSelection Event4_Source
        {
            get {return m_Event4_Source;}
            set 
            {
                MarkerSelection val = value;
                if(m_Event4_Source != val || m_ForceSet)
                {
                    m_Event4_Source = val;

                    if(ImmediateMode || InternalControl)
                    {
                        string[] cmds = {"SOURce:RADio:CUSTom:DATA:EDIG:EVENt4 " + m_ConvertMarkerSelection(m_Event4_Source)};
                        m_SendCmdsToESG(cmds);
                    }

                    m_SendValueChangedEvent("SigGen.Event4_Source");
                }
            }
        }

        /// <summary>
        /// Pushes the settings in an order that writes RF and modulation state early, always
        /// resends ALC state, and sets the power-search options only when ALC is off. It ends with
        /// the same cleanup and read-back as SendAllValuestoSG.
        /// </summary>
        public void SendAllValuestoSG_Old()
        {
            Cursor.Current = Cursors.WaitCursor;
            m_InternalControl = true;
            m_ForceSet = true;
            
            BatchMode = true;
            try
            {
                SignalFrequencyOffset = SignalFrequencyOffset;
                SignalAmplitudeOffset = SignalAmplitudeOffset;

                // Turning batch off and on again flushes the two offset commands before the
                // remaining settings are queued.
                BatchMode = false;
                BatchMode = true;


                // These parameters affect the RF generation on the instrument
                // so we write them first, then complete
                // the edig config, then use the RF and Mod state
                // commands to turn them on all at once.
                ALCBandwidth = ALCBandwidth;

                RFState = RFState;
                ModulationState = ModulationState;

                SampleClock = SampleClock;
                IQScaling = IQScaling;

                SignalFrequency = SignalFrequency; // first just write without turning on
                SignalAmplitude = SignalAmplitude;

                IQState = IQState;

                IQInputType = IQInputType;
                IQModulationFilterType = IQModulationFilterType;
                ModAttenAuto = ModAttenAuto;
                ModulationAttenuation = ModulationAttenuation; // may use ModAttenAuto
                IQAdjustmentsState = IQAdjustmentsState;
                IOffset = IOffset;
                QOffset = QOffset;
                QuadratureSkew = QuadratureSkew;

                ALCState = ALCState; // must be in ALCON state to set Attenuator Hold

                AttenuatorHoldState = AttenuatorHoldState;

                if( AttenuatorHoldState) // if not, we can't set atten or level through front pannel
                {
                    AttenuatorSetting = AttenuatorSetting; // Override factory default after Atten Hold is on to avoid /2 
                    ALCLevel = ALCLevel;  // may change because attenuation changes                    
                }

                MarkerConfig = MarkerConfig; // First so we can get a valid Event marker name

                ALT_Power_MarkerSource = ALT_Power_MarkerSource;
                ALC_HOLD_MarkerSource = ALC_HOLD_MarkerSource;
                BurstPulse_MarkerSource = BurstPulse_MarkerSource;

                if(!ALCState) // if ALC is off setup power cal method
                {
                    ALCPowerSearchType = ALCPowerSearchType;

                    ALCPowerSearchReferenceType = ALCPowerSearchReferenceType;

                    ALCRFDuringPowerSearchType = ALCRFDuringPowerSearchType;
                }

                BatchMode = false;

                // ALC must be on to do power search
                if(!ALCState)
                {            
                    PowerSearchState = PowerSearchState;
                }
            }
            finally
            {
                if(BatchMode)
                    BatchMode = false;
                
                m_ForceSet = false;
                m_InternalControl = false;
                Cursor.Current = Cursors.Default;
            }

            QueryAllValuesFromSG();
        }

        /// <summary>
        /// Pushes the stored settings to the instrument under forced, internally controlled sends.
        /// It batches them in two groups around the offsets, then restores the output states and
        /// re-reads everything.
        /// </summary>
        public void SendAllValuestoSG()
        {
            Cursor.Current = Cursors.WaitCursor;
            m_InternalControl = true;
            m_ForceSet = true;
         
            try
            {
                // The stored modulation and I/Q states are saved here because the next two
                // assignments overwrite them in SigGenParam; they are put back near the end.
                bool origMod = ModulationState;
                bool origIQ = IQState;

                ModulationState = false; // Turn rf output off while configuring since changing the sample rate causes a glitch
                IQState = false; // Turn Digital Mod off since changing the sample rate causes a glitch 

                BatchMode = true;

                SignalFrequencyOffset = SignalFrequencyOffset;
                SignalAmplitudeOffset = SignalAmplitudeOffset;

                // This flush puts both offsets on the instrument before the frequency and
                // amplitude setters query its offsets and limits.
                BatchMode = false;
                BatchMode = true;

                SignalFrequency = SignalFrequency; // first just write without turning on or offset, etc. 
                ALCBandwidth = ALCBandwidth;

                SampleClock = SampleClock;
                IQScaling = IQScaling;

                IQInputType = IQInputType;
                IQModulationFilterType = IQModulationFilterType;

                // Attenuation is assigned while the stored ModAttenAuto still decides whether the
                // setter acts; ModAttenAuto is then sent after it.
                ModulationAttenuation = ModulationAttenuation; // may use ModAttenAuto
                ModAttenAuto = ModAttenAuto;

                IQAdjustmentsState = IQAdjustmentsState;
                IOffset = IOffset;
                QOffset = QOffset;
                QuadratureSkew = QuadratureSkew;

                // ALC state is resent only when the instrument disagrees. This query goes out
                // immediately even though batch mode is on.
                bool alcReallyOn = m_SendQueryGetBool(":SOURce:POWer:ALC:STATe?");

                if(ALCState != alcReallyOn)
                {
                    ALCState = ALCState;    
                }

                // Hold is sent before the attenuator and ALC level, since those two setters only
                // send under hold.
                AttenuatorHoldState = AttenuatorHoldState;

                if( AttenuatorHoldState) // if not, we can't set atten or level through front pannel
                {
                    AttenuatorSetting = AttenuatorSetting; // Override factory default after Atten Hold is on to avoid /2 
                    ALCLevel = ALCLevel;  // may change because attenuation changes                    
                }

                // Amplitude comes after the attenuator and ALC level, so its hold-limit check or
                // CalcALC uses the final attenuator.
                SignalAmplitude = SignalAmplitude;

                MarkerConfig = MarkerConfig; // First so we can get a valid Event marker name

                ALT_Power_MarkerSource = ALT_Power_MarkerSource;
                ALC_HOLD_MarkerSource = ALC_HOLD_MarkerSource;
                BurstPulse_MarkerSource = BurstPulse_MarkerSource;

                ALCPowerSearchType = ALCPowerSearchType;
                ALCPowerSearchReferenceType = ALCPowerSearchReferenceType;
                ALCRFDuringPowerSearchType = ALCRFDuringPowerSearchType;

                // Sends everything queued since the flush above in a single session, before the
                // power search, which needs the settings in place.
                BatchMode = false;

                // ALC must be on to do power search
                if(!ALCState)
                {            
                    PowerSearchState = PowerSearchState;
                }

                // Turning I/Q and modulation back on only after the batch is sent means their
                // output starts with the new configuration; RF state is forced last.
                IQState = origIQ;
                ModulationState = origMod;
                RFState = RFState;  // Restore instrument to user desired state

            }
            finally
            {
                // Cleanup runs even if a setter throws, so sends stop being forced and batch mode
                // cannot stay on. On that path the modulation and I/Q states saved at the start
                // are not restored.
                if(BatchMode)
                    BatchMode = false;
                
                m_ForceSet = false;
                m_InternalControl = false;
                Cursor.Current = Cursors.Default;
            }

            // The read-back runs after the finally block, so it is skipped when an exception
            // escapes.
            QueryAllValuesFromSG();
        }

        public void QueryAllValuesFromSG()
        {
            // Returns without doing anything while offline, since every query below needs a
            // resource.
            if (!m_OnLine)
                return;

            Cursor.Current = Cursors.WaitCursor;
            m_DoSend = false;  // assure that we don't send commands back to the instrument while we are reading its values
            // Each reply is assigned through its property, so clamping, dependent updates and
            // change events happen as for a user edit, while m_DoSend stops those setters from
            // writing back. Queries inside the setters still run. A reply outside a setter's range
            // makes that setter throw, which ends the read-back early; the finally block still
            // restores m_DoSend.
            try
            {
                RFState = m_SendQueryGetBool(":OUTPut:STATe?");
                ModulationState = m_SendQueryGetBool(":OUTPut:MODulation?");

                SignalFrequency = m_SendQueryGetDouble("SOURce:FREQuency?");
                SignalFrequencyOffset = m_SendQueryGetDouble(":SOURce:FREQuency:OFFset?");

                // The amplitude setter recomputes the attenuator and ALC level here. The exact
                // instrument values for those two are assigned later, after the hold state is
                // known.
                SignalAmplitude = m_SendQueryGetDouble(":SOURce:POWer:LEVel:IMMediate:AMPLitude?");
                SignalAmplitudeOffset = m_SendQueryGetDouble(":SOURce:pow:offset?");

                IQState = m_SendQueryGetBool(":SOURce:DM:STATe?");
                IQInputType = (m_SendQueryCmdToESG(":SOURce:DM:SOURce?").Equals("INT")?SigGen_IqInputType.Internal:SigGen_IqInputType.External);

                ALT_Power_MarkerSource = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:APOWer?");
                ALC_HOLD_MarkerSource = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:AHOLd?");
                BurstPulse_MarkerSource = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:BPULse?");
                
                Event1_Source = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:EVENt1?");
                Event2_Source = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:EVENt2?");
                Event3_Source = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:EVENt3?");
                Event4_Source = m_SendQueryGetMarkerSelection("SOURce:RADio:CUSTom:DATA:EDIG:EVENt4?");
                // The events are read before the marker count. When the MarkerConfig setter acts
                // under ImmediateMode or InternalControl, it re-reads the count and routing itself
                // at its end.
                MarkerConfig = m_SendQueryGetInt("SOURce:RADio:CUSTom:DATA:EDIG:MARKers?");
                
                IQModulationFilterType = (m_SendQueryCmdToESG(":SOURce:DM:MODulation:FILTer?").Equals("40.000 MHz")?SigGen_ModulationFilterType.OneOneEightyKHz:SigGen_ModulationFilterType.ThreeTimesRate);

                ModAttenAuto = m_SendQueryGetBool(":SOURce:DM:MODulation:ATTen:AUTO?");
                // The ModulationAttenuation setter ignores input while auto is on, so the value
                // reported by the instrument is written to the field directly.
                if(ModAttenAuto)
                {
                    m_param.m_ModulationAttenuation = m_SendQueryGetDouble(":SOURce:DM:MODulation:ATTen?");
                }
                else
                {
                    ModulationAttenuation = m_SendQueryGetDouble(":SOURce:DM:MODulation:ATTen?");
                }

                IQAdjustmentsState = m_SendQueryGetBool(":SOURce:DM:IQADjustment:STATe?");
                IOffset = m_SendQueryGetDouble("SOURce:DM:IQADjustment:IOFFset?");
                QOffset = m_SendQueryGetDouble("SOURce:DM:IQADjustment:QOFFset?");
                QuadratureSkew = m_SendQueryGetDouble("SOURce:DM:IQADjustment:QSKew?");

                ALCState = m_SendQueryGetBool(":SOURce:POWer:ALC:STATe?");

                if(m_SendQueryGetBool("SOURce:POWer:ALC:BWIDth:AUTO?"))
                {
                    ALCBandwidth = SigGen_ALCBandwidthType.Auto;
                }
                else
                {
                    // The reply in hertz is mapped by cutoffs just above each step, applied from
                    // the widest down. A reply of 100 gives OneHundredHz, 1000 gives OneKHz, 10000
                    // gives TenKHz, and anything from 10001 up stays OneHundredKHz.
                    double readback = m_SendQueryGetDouble(":SOURce:POWer:ALC:BWIDth?");

                    SigGen.SigGen_ALCBandwidthType bandwidth = SigGen.SigGen_ALCBandwidthType.OneHundredKHz;

                    if(readback < 10001)
                    {
                        bandwidth = SigGen.SigGen_ALCBandwidthType.TenKHz;
                    }
                    if(readback < 1001)
                    {
                        bandwidth = SigGen.SigGen_ALCBandwidthType.OneKHz;
                    }
                    if(readback < 101)
                    {
                        bandwidth = SigGen.SigGen_ALCBandwidthType.OneHundredHz;
                    }

                    ALCBandwidth = bandwidth;
                }

                // The reply is inverted, since AUTO on means hold off. Hold is set before the
                // attenuator and ALC level so that, under hold, their setters recompute the
                // amplitude.
                AttenuatorHoldState = !m_SendQueryGetBool(":SOURce:POWer:ATT:AUTO?");
                AttenuatorSetting = m_SendQueryGetDouble(":SOURce:POWer:ATT?");
                ALCLevel = m_SendQueryGetDouble(":SOURce:POWer:ALC:LEVel?");

                // Power-search settings are read last, mapping each reply onto its two-valued enum
                // the same way the setters build their commands.
                if(m_SendQueryGetBool(":SOURce:POWer:ALC:SEARch?"))
                    ALCPowerSearchType = SigGen_PowerSearchType.Auto;
                else
                    ALCPowerSearchType = SigGen_PowerSearchType.Manual;

                if(m_SendQueryCmdToESG(":SOURce:POWer:ALC:SEARch:REFerence?").Equals("FIX"))
                    ALCPowerSearchReferenceType = SigGen_PowerSearchReferenceType.Fixed;
                else
                    ALCPowerSearchReferenceType = SigGen_PowerSearchReferenceType.Modulation;

                if(m_SendQueryGetBool(":SOURce:POWer:PROT?"))
                    ALCRFDuringPowerSearchType = SigGen_RFDuringPowerSearchType.Minimum;
                else
                    ALCRFDuringPowerSearchType = SigGen_RFDuringPowerSearchType.Normal;

            }
            finally
            {
                m_DoSend = true;
                Cursor.Current = Cursors.Default;
            }
        }

		/// <summary>
		/// Clamps to ±50 and reports whether it did, then moves the magnitude onto a 0.005 step. It
		/// truncates to thousandths, adds 2, and floors to a multiple of 5. Example: 1.234 gives
		/// 1234, then 1236, then 1235, so 1.235. For -1.234 the sign is removed first and restored
		/// after, giving -1.235.
		/// </summary>
		private bool IQOffsetClipAndApplyRes(ref double val)
		{
			bool isClipped = false;
			if(val < -50)
			{
				val = -50;
				isClipped = true;
			}
			else if( val > 50)
			{
				val = 50;
				isClipped = true;
			}


			// MXG has resolution of .005%, ESG has resolution of 0.1% but 
			// values set here will be truncated.  Therefore round up by 0.002%
			// to be sure that we get the proper value in ESG
			bool negative = false;
			if(val < 0)
			{
				negative = true;
				val = -val;
			}
			int thousandths = (int)(val*1000);

			thousandths += 2; // Round up once to avoid rounding problems
			// Integer division floors, so after the +2 a value up to 0.002 below a step lands on
			// that step: 1.233 becomes 1.235, while 1.232 becomes 1.230.
			thousandths = (thousandths / 5)*5; // Round to the nearest 0.005
			val = thousandths / 1000.0;

			if(negative)
				val = -val;

			return isClipped;
		}



        /// <summary>
        /// Copies every property of body through the setters while offline, so values are clamped
        /// with the fixed offline bounds and no limit queries or read-backs run. Each
        /// m_SendCmdsToESG call is skipped because m_OnLine is false. An out-of-range value in body
        /// throws from its setter partway through.
        /// </summary>
        public void Copy(SigGenConfig body)
        {
            bool wasOnLine = m_OnLine;
            m_OnLine = false;
            ALCBandwidth = body.ALCBandwidth;

            RFState = body.RFState;
            ModulationState = body.ModulationState;

            SampleClock = body.SampleClock;
            IQScaling = body.IQScaling;

            IQState = body.IQState;

            IQInputType = body.IQInputType;
            IQModulationFilterType = body.IQModulationFilterType;
            // ModAttenAuto is copied first, so the next line takes effect only when body has auto
            // off.
            ModAttenAuto = body.ModAttenAuto;
            ModulationAttenuation = body.ModulationAttenuation;
            IQAdjustmentsState = body.IQAdjustmentsState;
            IOffset = body.IOffset;
            QOffset = body.QOffset;
            QuadratureSkew = body.QuadratureSkew;

            ALCState = body.ALCState;

            // Hold goes before the attenuator and ALC level, because those setters recompute the
            // amplitude only under hold.
            AttenuatorHoldState = body.AttenuatorHoldState;

            AttenuatorSetting = body.AttenuatorSetting;
            ALCLevel = body.ALCLevel;

            // Offsets are copied before frequency and amplitude. The offset setters shift the
            // stored absolute values, and the two absolute assignments then overwrite them with
            // body's values.
            SignalFrequencyOffset = body.SignalFrequencyOffset;
            SignalFrequency = body.SignalFrequency;
            SignalAmplitudeOffset = body.SignalAmplitudeOffset;
            SignalAmplitude = body.SignalAmplitude;

            ALCPowerSearchType = body.ALCPowerSearchType;

            ALCPowerSearchReferenceType = body.ALCPowerSearchReferenceType;

            ALCRFDuringPowerSearchType = body.ALCRFDuringPowerSearchType;

            ALT_Power_MarkerSource = body.ALT_Power_MarkerSource;
            ALC_HOLD_MarkerSource = body.ALC_HOLD_MarkerSource;
            BurstPulse_MarkerSource = body.BurstPulse_MarkerSource;

            // MarkerConfig may set default event routing, so body's event sources are copied after
            // it to override those defaults.
            MarkerConfig = body.MarkerConfig;

            Event1_Source = body.Event1_Source;
            Event2_Source = body.Event2_Source;
            Event3_Source = body.Event3_Source;
            Event4_Source = body.Event4_Source;
            
            // Restores the online state and, under ImmediateMode or InternalControl, pushes all
            // the copied values to the instrument in one pass.
            m_OnLine = wasOnLine;
            if( m_OnLine)
            {
                if(ImmediateMode || InternalControl)
                {
                    SendAllValuestoSG();
                }
            }
        }


        #region Configuration

        private string m_ConvertMarkerSelection(MarkerSelection m)
        {
            // Off, and any value not listed, become "OFF"; m_SendQueryGetMarkerSelection performs
            // the reverse mapping.
            switch(m)
            {
                case MarkerSelection.Marker1:
                    return "M1";
                case MarkerSelection.Marker2:
                    return "M2";
                case MarkerSelection.Marker3:
                    return "M3";
                case MarkerSelection.Marker4:
                    return "M4";
                default: 
                    return "OFF";
            }

        }

        private enum ConfigurationOptions
        {
            CustomToFliegen,
            CustomToDacs
        }

        /// <summary>
        /// Turns custom mode on with EDIG data of SAMPles type, which are the three settings
        /// IsSourceConfigured checks.
        /// </summary>
        private string[] CustomToFliegenCommands
        {
            get
            { 
                string[] commands = {"SOURce:RADio:CUSTom:STATe 1",
                                        "SOURce:RADio:CUSTom:DATA EDIG",
                                        "SOURce:RADio:CUSTom:DATA:EDIG:TYPE SAMPles"};
                return commands;
            }
        }

        private string[] CustomToDacsCommands
        {
            get
            { 

                // Toggles custom mode and sets the rate from SampleClock using current-culture
                // formatting with an MSPS suffix. It then selects QAM4 modulation and writes a
                // series of diagnostic monitor strings passed through unchanged.
                string[] commands = {   "SOURce:RADio:CUSTom:STATe 1",
                                        "DIAGnostic:BBG:MONitor \"uu 0 0\"", //  diag baseband wr uu 0 0
                                        "SOURce:RADio:CUSTom:STATe 0",
                                        "SOURce:RADio:CUSTom:STATe 1",
                                        "SOURce:RADio:CUSTom:SRATe " + SampleClock.ToString() + " MSPS",
                                        "SOURce:RADio:CUSTom:MODulation:TYPE QAM4",                     //  source radio custom mod qam4
                                        "DIAGnostic:BBG:MONitor \"ww a638300a 0\"", //  diag baseband wr a638300a 0
                                        "DIAGnostic:BBG:MONitor \"ww a6080026 0\"", //  diag baseband wr a6080026 0
                                        "DIAGnostic:BBG:MONitor \"ww a6080028 0\"", //diag baseband wr a6080028 0
                                        "DIAGnostic:BBG:MONitor \"ww a6383010 3\"", //diag baseband wr a6383010 3
                                        "DIAGnostic:BBG:MONitor \"ww a6080014 C\"",
                                        "DIAGnostic:BBG:MONitor \"ww a6080026 21\""
            };
                return commands;
            }
        }


        /// <summary>
        /// Picks an attenuation in steps of 5 so that the ALC level, amplitude plus attenuation,
        /// lands above 3 where the clamp allows. Example: -12 gives range ceil(2.4) = 3 and level
        /// 3, which is not above 3, so range 4 gives attenuation 20 and level 8. For 10, the
        /// attenuation comes out negative and is clamped to 0, giving level 10. For -200, 205 is
        /// clamped to 130, giving level -70.
        /// </summary>
        private void CalcALC(double amplitude, out double attenuation, out double alcLevel)
        {

            int myRng = (int)Math.Ceiling(-amplitude / 5);

            alcLevel = myRng * 5 + amplitude;
            if (alcLevel <= 3)
            {
                myRng++;
                alcLevel = alcLevel + 5;
            }

            attenuation = myRng * 5;

            if (attenuation > _ATTENMAX)
                attenuation = _ATTENMAX;
            if (attenuation < ATTENMIN)
                attenuation = ATTENMIN;

            // The level is recomputed from the clamped attenuation, so after clamping it can fall
            // outside the range the step search aimed for.
            alcLevel = amplitude + attenuation;

        }

		/// <summary>
		/// True when the *IDN? reply contains "E4" anywhere. The query runs fresh on each call, and
		/// the empty reply given when no resource name is set makes it false.
		/// </summary>
		private bool IsESG()
		{
			string id = SendQueryCmdToESG("*IDN?");  // Identity command
			int e4 = id.IndexOf("E4");
			return e4 >= 0;
		}

        /// <summary>
        /// Only the command set from CustomToFliegenCommands is returned; CustomToDacsCommands is
        /// not selected here.
        /// </summary>
        private string[] GetConfigurationCommands() {
            return  CustomToFliegenCommands;
        }

		/// <summary>
		/// Three separate queries, and each must match: an exact "1", then the prefixes EDIG and
		/// SAMP, so "SAMPLES" also passes the last test. With no resource name every reply is
		/// empty, so this returns false.
		/// </summary>
		public bool IsSourceConfigured()
		{
			if ( !(SendQueryCmdToESG("SOURce:RADio:CUSTom:STATe?").Equals("1")) )
				return false; // custom arbitrary waveforms not on
			if ( !(SendQueryCmdToESG("SOURce:RADio:CUSTom:DATA?").StartsWith("EDIG")) )
				return false; // data type not set to Flexible Digital Modulation
			if ( !(SendQueryCmdToESG("SOURce:RADio:CUSTom:DATA:EDIG:TYPE?").StartsWith("SAMP")) )
				return false; // edig type not set to Samples
			return true;
		}
		public void ConfigureEsg()
		{
            // Writes straight through SendCmdsToESG, so batch mode, m_OnLine and m_DoSend have no
            // effect on these commands.
            SendCmdsToESG(GetConfigurationCommands());
		}

		public void ConnectToEsg()
		{
			// Custom mode is switched on and then off again in one session.
			string[] commands = {"SOURce:RADio:CUSTom:STATe 1",
									"SOURce:RADio:CUSTom:STATe 0"};
			SendCmdsToESG(commands);
		}

		public void DisconnectEsg()
		{
			// Turns custom mode off and sets the data source to PN23 in one session.
			string[] commands = {"SOURce:RADio:CUSTom:STATe 0",
									"SOURce:RADio:CUSTom:DATA PN23"};
			SendCmdsToESG(commands);
		}


        /// <summary>
        /// Opens its own session with a 5 second timeout, sends *IDN? and reads one line. Success
        /// means both steps completed; the reply itself is not checked. Failures go to the console
        /// and a message box, and the session is closed either way.
        /// </summary>
        public bool TestConnection()
        {
            InstrumentIOSession session = null;
            bool success = false;
            try
            {
                VisaDeviceResource resource = new VisaDeviceResource(m_VisaResourceName);

                session = resource.CreateSession();
                session.Connect();
                session.TimeoutInMs = 5000;
                session.WriteLine("*IDN?");  // request ID from instrument
                String line = session.ReadLine(); // read response
                success = true; // no errors reported in connection.
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
                MessageBox.Show(exc.Message, "Error communicating with source.");
            }
            finally
            {
                if (session != null)
                    session.Close();
            }
            return success;
        }

        /// <summary>
        /// Opens, writes and closes a fresh session on every call, which is why batching saves
        /// connections. After the commands it sends *IDN? and reads the reply. Any exception while
        /// connecting, writing or reading is replaced by a plain Exception whose message names the
        /// resource.
        /// </summary>
        public void SendCmdsToESG(string[] cmds)
        {
            if (m_VisaResourceName == null)
                return; // yes, this is an error
            InstrumentIOSession session = null;

            try
            {
                VisaDeviceResource resource = new VisaDeviceResource(m_VisaResourceName);

                session = resource.CreateSession();
                session.Connect();
                session.TimeoutInMs = 10000; // 10 seconds
                
                foreach(string cmd in cmds)
                {
                    session.WriteLine(cmd);  // Write each command out
                }

                    session.WriteLine("*IDN?");        // force an error if there is one
                    session.ReadLine(); // required with IO 14
            }
            catch (Exception)
            {
                    throw new Exception("An I/O error occurred while attempting to communicate to source: " + m_VisaResourceName);
            }
            finally
            {
                if (session != null)
                    session.Close();
            }
        }

        /// <summary>
        /// Returns an empty string when no resource name is set, and the numeric helpers then fail
        /// to parse it. Otherwise it uses one session per query with a 10 second timeout and reads
        /// one line. I/O failures become the same plain Exception as in SendCmdsToESG.
        /// </summary>
        public string SendQueryCmdToESG(string command)
        {
            if (m_VisaResourceName == null)
                return ""; // yes, this is an error

            InstrumentIOSession session = null;

            string responseString = null;
            try
            {
                VisaDeviceResource resource = new VisaDeviceResource(m_VisaResourceName);

                session = resource.CreateSession();
                session.Connect();
                session.TimeoutInMs = 10000; // 10 seconds
                session.WriteLine(command);  // the command
                responseString = session.ReadLine(); // expect some response
                return responseString;
            }
            catch (Exception)
            {
                throw new Exception("An I/O error occurred while attempting to communicate to source: " + m_VisaResourceName);
            }
            finally
            {
                if (session != null)
                    session.Close();
            }
            
        }

        #endregion
	}
}
