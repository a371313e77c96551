/*
 * Shared coupling logic for signal generator factories, working on a proxied SignalGenerator.
 * GuiCouple recomputes the read-only and active flags for each property from the proxy's current
 * settings and model. RangeChangeCouple replaces the range entries for the current model in the
 * interceptor's table, which maps names to NumValueAttribute. UpdateValueByRange then pushes each
 * current value through those entries, so subclasses call RangeChangeCouple first.
 * IsOptionInstalled turns the instrument's comma-separated option string into one flag per
 * requested option.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Globalization;
using Agilent.SignalStudio.DynamicProxy;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware.Implementation
{
    public abstract class SignalGeneratorFactoryBase : ISignalGeneratorFactory
    {
        /// <summary>
        /// Assigned by each GetSignalGeneratorSetup call: the most recently built setup.
        /// </summary>
        protected IInstrumentSetup setup;

        public abstract IInstrumentSetup GetSignalGeneratorSetup(string address);
        public abstract IInstrumentSetup GetSignalGeneratorSetup(SignalGenerator signalGenerator);

        /// <summary>
        /// Static and stateless: it only reads the proxy's settings and writes flags through
        /// ReadOnlyNote and ActiveNote, so it can be rerun after any change. Each flag comes from
        /// the proxy's current values; for example, the ReadOnlyNote flag for IOffset is the
        /// negation of IQAdjustmentsEnabled.
        /// </summary>
        protected static void GuiCouple(SignalGenerator proxy)
        {
            //IQAdjustments
            bool iqAdjEnabled = proxy.IQAdjustmentsEnabled;
            ReadOnlyNote.SetValue(proxy, "IOffset", !iqAdjEnabled);
            ReadOnlyNote.SetValue(proxy, "QOffset", !iqAdjEnabled);
            ReadOnlyNote.SetValue(proxy, "IQGainBalance", !iqAdjEnabled);
            ReadOnlyNote.SetValue(proxy, "QuadratureAngleAdjustment", !iqAdjEnabled);
            ReadOnlyNote.SetValue(proxy, "IQTimingSkewPath", !iqAdjEnabled);
            ReadOnlyNote.SetValue(proxy, "IQSkew", !iqAdjEnabled);
            ReadOnlyNote.SetValue(proxy, "IQDelay", !iqAdjEnabled);

            //Alc
            bool alcEnabled = proxy.AlcEnabled;
            // Unlike the IQ group, these follow AlcEnabled directly, so the power search settings
            // are flagged when ALC is on.
            ReadOnlyNote.SetValue(proxy, "PowerSearchReference", alcEnabled);
            ReadOnlyNote.SetValue(proxy, "RFDuringPowerSearch", alcEnabled);

            //ArbConfig
            bool useInternalArbRef = proxy.ArbReference == Reference.Internal;
            bool isMXG = proxy.InstrumentModelNumber == InstrumentModelNumber.N5182A;
            ReadOnlyNote.SetValue(proxy, "IQCorrectionOptimizedPath", !isMXG);   //MXG only
            ReadOnlyNote.SetValue(proxy, "NoiseBandwidth", !isMXG);              //MXG only
            ReadOnlyNote.SetValue(proxy, "IQTimingSkewPath", isMXG);             //ESG only
            ReadOnlyNote.SetValue(proxy, "IQModFilter", isMXG);                  //ESG only
            ReadOnlyNote.SetValue(proxy, "IQOutputFilter", isMXG);               //ESG only
            ReadOnlyNote.SetValue(proxy, "MarkerRoutingAlternateAmplitude", isMXG); //ESG only
            ReadOnlyNote.SetValue(proxy, "HighCrestEnabled", isMXG);             //ESG only
            ReadOnlyNote.SetValue(proxy, "NoiseBandFactor", isMXG);              //ESG only
            ReadOnlyNote.SetValue(proxy, "ArbReference", isMXG);                 //ESG only
            // ReferenceFrequency is flagged for the model tested above or whenever the ARB
            // reference is internal; only an external reference on another model clears it.
            ReadOnlyNote.SetValue(proxy, "ReferenceFrequency", isMXG || useInternalArbRef);

            //Baseband
            ReadOnlyNote.SetValue(proxy, "VcoClock", isMXG);
            ReadOnlyNote.SetValue(proxy, "AlcLoopBandwidth", isMXG);

            //ExternalDelay
            ReadOnlyNote.SetValue(proxy, "ExternalDelayTime", !proxy.ExternalDelayEnabled);

            //IQModAttenuation
            bool isAuto = proxy.IQModulationAttenuationMode == IQModulationAttenuationMode.Auto;
            // The attenuation value is flagged exactly when the mode is Auto.
            ReadOnlyNote.SetValue(proxy, "IQModulationAttenuation", isAuto);

            #region ActiveNote
            // True for N5105A or N5106A. For those two models, every property in the list below
            // gets a false ActiveNote flag, BasebandChannelAssignment gets true, and SampleClock
            // is flagged read-only. For every other model these flags are reversed.
            bool isN51056_A = proxy.InstrumentModelNumber == InstrumentModelNumber.N5105A || proxy.InstrumentModelNumber == InstrumentModelNumber.N5106A;

            ActiveNote.SetValue(proxy, "Frequency", !isN51056_A);
            ActiveNote.SetValue(proxy, "Amplitude", !isN51056_A);
            ActiveNote.SetValue(proxy, "RFOutputEnabled", !isN51056_A);
            ActiveNote.SetValue(proxy, "IQAdjustmentsEnabled", !isN51056_A);
            ActiveNote.SetValue(proxy, "IOffset", !isN51056_A);
            ActiveNote.SetValue(proxy, "QOffset", !isN51056_A);
            ActiveNote.SetValue(proxy, "IQGainBalance", !isN51056_A);
            ActiveNote.SetValue(proxy, "QuadratureAngleAdjustment", !isN51056_A);
            ActiveNote.SetValue(proxy, "IQTimingSkewPath", !isN51056_A);
            ActiveNote.SetValue(proxy, "IQSkew", !isN51056_A);
            ActiveNote.SetValue(proxy, "IQDelay", !isN51056_A);
            ActiveNote.SetValue(proxy, "IQCorrectionOptimizedPath", !isN51056_A);
            ActiveNote.SetValue(proxy, "AlcEnabled", !isN51056_A);
            ActiveNote.SetValue(proxy, "AlcLoopBandwidth", !isN51056_A);
            ActiveNote.SetValue(proxy, "PowerSearchReference", !isN51056_A);
            ActiveNote.SetValue(proxy, "RFDuringPowerSearch", !isN51056_A);
            ActiveNote.SetValue(proxy, "IQModulationAttenuationMode", !isN51056_A);
            ActiveNote.SetValue(proxy, "IQModulationAttenuation", !isN51056_A);
            ActiveNote.SetValue(proxy, "ArbReference", !isN51056_A);
            ActiveNote.SetValue(proxy, "VcoClock", !isN51056_A);
            ActiveNote.SetValue(proxy, "RuntimeScaling", !isN51056_A);
            ActiveNote.SetValue(proxy, "IQModFilter", !isN51056_A);
            ActiveNote.SetValue(proxy, "IQOutputFilter", !isN51056_A);
            ActiveNote.SetValue(proxy, "HighCrestEnabled", !isN51056_A);
            ActiveNote.SetValue(proxy, "ReferenceFrequency", !isN51056_A);
            ActiveNote.SetValue(proxy, "Marker1Polarity", !isN51056_A);
            ActiveNote.SetValue(proxy, "Marker2Polarity", !isN51056_A);
            ActiveNote.SetValue(proxy, "Marker3Polarity", !isN51056_A);
            ActiveNote.SetValue(proxy, "Marker4Polarity", !isN51056_A);
            ActiveNote.SetValue(proxy, "MarkerRoutingAlcHold", !isN51056_A);
            ActiveNote.SetValue(proxy, "MarkerRoutingAlternateAmplitude", !isN51056_A);
            ActiveNote.SetValue(proxy, "MarkerRoutingPulse", !isN51056_A);
            ActiveNote.SetValue(proxy, "TriggerSource", !isN51056_A);
            ActiveNote.SetValue(proxy, "TriggerType", !isN51056_A);
            ActiveNote.SetValue(proxy, "ExternalSourcePolarity", !isN51056_A);
            ActiveNote.SetValue(proxy, "ExternalDelayTime", !isN51056_A);
            ActiveNote.SetValue(proxy, "ExternalDelayEnabled", !isN51056_A);
            ActiveNote.SetValue(proxy, "ExternalSource", !isN51056_A);
            ActiveNote.SetValue(proxy, "Continuous", !isN51056_A);
            ActiveNote.SetValue(proxy, "SingleTrigger", !isN51056_A);
            ActiveNote.SetValue(proxy, "SegmentAdvance", !isN51056_A);
            ActiveNote.SetValue(proxy, "Gated", !isN51056_A);
            ActiveNote.SetValue(proxy, "RealtimeNoiseEnabled", !isN51056_A);
            ActiveNote.SetValue(proxy, "CarrierToNoiseRatio", !isN51056_A);
            ActiveNote.SetValue(proxy, "CarrierBandwidth", !isN51056_A);
            ActiveNote.SetValue(proxy, "SingleTrigger", !isN51056_A);
            ActiveNote.SetValue(proxy, "NoiseBandwidth", !isN51056_A);
            ActiveNote.SetValue(proxy, "NoiseBandFactor", !isN51056_A);        
            #endregion
            #region ActiveNote2
            ActiveNote.SetValue(proxy, "BasebandChannelAssignment", isN51056_A);    
            #endregion
            #region ActiveNote3
            ReadOnlyNote.SetValue(proxy, "SampleClock", isN51056_A);
            #endregion
        }

        /// <summary>
        /// Replaces ten entries of the interceptor's range table with new NumValueAttribute objects
        /// chosen by model: N5182A, E8267D, or any other model, which falls into the last branch.
        /// The E8267D branch and the last branch differ only in Frequency's second argument, 67e9
        /// versus 6e9. Entries for other property names are left unchanged.
        /// </summary>
        protected void RangeChangeCouple(SignalGenerator proxy)
        {
            // The table is shared with the proxy's interceptor, so changes here affect validation
            // of later edits directly.
            Hashtable table = ((IInstrumentInterceptor)((IInterceptorProvider)proxy).GetInterceptor()).HashNameNumValue;

            if (proxy.InstrumentModelNumber == InstrumentModelNumber.N5182A)  //MXG
            {
                table["Frequency"] = new NumValueAttribute(6e9, 6e9, 100e3, 0.01, 2, true, true);
                table["Amplitude"] = new NumValueAttribute(-30, 17, -144, 0.01, 2, true, true);
                table["IQGainBalance"] = new NumValueAttribute(0.00m, 1.00m, -1.00m, 0.001m, 2, true, true);
                table["IOffset"] = new NumValueAttribute(0.000m, 20.000m, -20.000m, 0.025m, 3, true, true);
                table["QOffset"] = new NumValueAttribute(0.000m, 20.000m, -20.000m, 0.025m, 3, true, true);
                table["IQSkew"] = new NumValueAttribute(0e-9, 800e-9, -800e-9, 1e-12, 12, true, true);
                table["IQDelay"] = new NumValueAttribute(0e-9, 400e-9, -400e-9, 1e-12, 12, true, true);
                table["ExternalDelayTime"] = new NumValueAttribute(1e-3, 30.0, 8e-9, 8e-9, 2, true, true);
                table["CarrierBandwidth"] = new NumValueAttribute(1, 125e6, 1, 1, 1, true, true);
                table["SampleClock"] = new NumValueAttribute(100e6, 125e6, 1000, 1, 0, true, true);
            }
            else if (proxy.InstrumentModelNumber == InstrumentModelNumber.E8267D)      //E8627D
            {
                table["Frequency"] = new NumValueAttribute(6e9, 67e9, 100e3, 0.01, 2, true, true);
                table["Amplitude"] = new NumValueAttribute(-30, 35, -136, 0.01, 2, true, true);
                table["IQGainBalance"] = new NumValueAttribute(0.00m, 4.00m, -4.00m, 0.01m, 2, true, true);
                table["IOffset"] = new NumValueAttribute(0.000m, 50.000m, -50.000m, 0.025m, 3, true, true);
                table["QOffset"] = new NumValueAttribute(0.000m, 50.000m, -50.000m, 0.025m, 3, true, true);
                table["IQSkew"] = new NumValueAttribute(0e-9, 2.0, -2.0, 1e-12, 12, true, true);
                table["IQDelay"] = new NumValueAttribute(0e-9, 1, -1, 1e-12, 12, true, true);
                table["ExternalDelayTime"] = new NumValueAttribute(1e-3, 40.0, 1e-8, 1e-8, 2, true, true);
                table["CarrierBandwidth"] = new NumValueAttribute(1, 80e6, 1, 1, 1, true, true);
                table["SampleClock"] = new NumValueAttribute(100e6, 100e6, 1, 1, 0, true, true);
            }
            else                                            //ESG
            {
                table["Frequency"] = new NumValueAttribute(6e9, 6e9, 100e3, 0.01, 2, true, true);
                table["Amplitude"] = new NumValueAttribute(-30, 35, -136, 0.01, 2, true, true);
                table["IQGainBalance"] = new NumValueAttribute(0.00m, 4.00m, -4.00m, 0.01m, 2, true, true);
                table["IOffset"] = new NumValueAttribute(0.000m, 50.000m, -50.000m, 0.025m, 3, true, true);
                table["QOffset"] = new NumValueAttribute(0.000m, 50.000m, -50.000m, 0.025m, 3, true, true);
                table["IQSkew"] = new NumValueAttribute(0e-9, 2.0, -2.0, 1e-12, 12, true, true);
                table["IQDelay"] = new NumValueAttribute(0e-9, 1, -1, 1e-12, 12, true, true);
                table["ExternalDelayTime"] = new NumValueAttribute(1e-3, 40.0, 1e-8, 1e-8, 2, true, true);
                table["CarrierBandwidth"] = new NumValueAttribute(1, 80e6, 1, 1, 1, true, true);
                table["SampleClock"] = new NumValueAttribute(100e6, 100e6, 1, 1, 0, true, true);
            }
        }

        /// <summary>
        /// Walks every entry of the range table, which a Hashtable enumerates in no fixed order.
        /// For each property that is readable and writable on the proxy's base type, the current
        /// value is converted to decimal and assigned to the entry's Value. That Value is then
        /// converted back to the property's type and compared, and only when the two differ is the
        /// setter called again with the value read. For example, a double 5.0 becomes 5.0m and
        /// converts back to 5.0, so no write occurs.
        /// </summary>
        protected void UpdateValueByRange(SignalGenerator proxy)
        {
            Hashtable table = ((IInstrumentInterceptor)((IInterceptorProvider)proxy).GetInterceptor()).HashNameNumValue;

            Type type = proxy.GetType().BaseType;
            foreach (DictionaryEntry item in table)
            {
                string name = item.Key as String;
                // Entries whose key is not a string are skipped.
                if (name != null)
                {
                    PropertyInfo pInfo = type.GetProperty(name);
                    if (pInfo.CanRead && pInfo.CanWrite)
                    {
                        object currentValue = pInfo.GetValue(proxy, null);
                        NumValueAttribute numValue = item.Value as NumValueAttribute;
                        // Both conversions use the invariant culture, so the round trip does not
                        // depend on the current locale's number format.
                        numValue.Value = (decimal)Convert.ChangeType(currentValue, typeof(decimal), CultureInfo.InvariantCulture);
                        //reassign to instrument property to meet range criteria
                        if (!currentValue.Equals(Convert.ChangeType(numValue.Value, currentValue.GetType(), CultureInfo.InvariantCulture)))
                        {
                            pInfo.SetValue(proxy, currentValue, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns one flag per requested option, in request order. The result of GetOptions is
        /// split on commas, and each piece is compared by exact, case-sensitive equality with no
        /// trimming, so " HEC" would not match "HEC". For options "HEC,UNB" and a request of HEC,
        /// 403, UNB, the result is true, false, true. An empty request returns an empty array.
        /// </summary>
        protected static bool[] IsOptionInstalled(SignalGenerator sg, params string[] option)
        {
            bool[] ret = new bool[option.Length];
            string[] installedOptions = sg.GetOptions().Split(',');
            foreach (string s in installedOptions)
            {
                for (int i = 0; i < option.Length; i++)
                {
                    if (s == option[i])
                    {
                        ret[i] = true;
                    }
                }
            }

            return ret;
        }
    }
}
