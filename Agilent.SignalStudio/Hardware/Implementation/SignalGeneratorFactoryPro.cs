/*
 * Factory whose setup can target a SignalGeneratorNavigator and copies settings between it and a
 * separately opened SignalGenerator after each transfer. Property changes rerun GuiCouple, and a
 * model change reloads the ranges and revalidates values. After a read from the instrument, the
 * instrument's values are copied into the navigator; after a write, the navigator's values are
 * copied to the instrument. Both transfers first align the proxy's model with the connected
 * instrument and build an Option from the model and installed options, which decides which
 * properties DoUpdate touches.
 */
using System;
using System.Windows.Forms;
using Agilent.SignalStudio.DynamicProxy;

namespace Agilent.SignalStudio.Hardware.Implementation
{
    public class SignalGeneratorFactoryPro : SignalGeneratorFactoryBase
    {
        public SignalGeneratorFactoryPro()
        {
        }

        public override IInstrumentSetup GetSignalGeneratorSetup(string address)
        {
            // Only a navigator target gets the copying after each transfer, because both transfer
            // handlers below do nothing when the target is not a SignalGeneratorNavigator.
            return GetSignalGeneratorSetup(new SignalGeneratorNavigator(address));
        }

        public override IInstrumentSetup GetSignalGeneratorSetup(SignalGenerator signalGenerator)
        {
            if (signalGenerator == null)
            {
                throw new ArgumentNullException("signalGenerator");
            }

            setup = new InstrumentSetupPro(signalGenerator);
            setup.Interceptor.BeforeDataChanged += new DataChangedEventHandler(Interceptor_BeforeDataChanged);
            // The anonymous handler captures this local rather than the setup field, which the
            // next call overwrites, so each handler keeps working on the setup it was created for.
            IInstrumentSetup created = setup;
            setup.Interceptor.AfterDataChanged += delegate(object sender, DataChangedEventArgs e) { Interceptor_AfterDataChanged(created, e); };

            setup.AfterFromInstrument += new UpdateInstrumentEventHandler(setup_AfterFromInstrument);
            setup.AfterToInstrument += new UpdateInstrumentEventHandler(setup_AfterToInstrument);

            GuiCouple(setup.Proxy as SignalGenerator);

            return setup;
        }

        private void Interceptor_BeforeDataChanged(object sender, DataChangedEventArgs e)
        {
        }

        /// <summary>
        /// Receives the setup rather than the raw sender, so it can reach both the proxy and the
        /// target.
        /// </summary>
        private void Interceptor_AfterDataChanged(IInstrumentSetup sender, DataChangedEventArgs e)
        {
            SignalGenerator proxy = sender.Proxy as SignalGenerator;
            GuiCouple(proxy);

            if (e.MemberName == "InstrumentModelNumber")
            {
                RangeChangeCouple(proxy);
                UpdateValueByRange(proxy);                
            }

            SignalGeneratorNavigator navigator = sender.Target as SignalGeneratorNavigator;
            if (navigator != null)
            {
                // The navigator target is written directly, not through the proxy; a sample clock
                // of 100e6, for instance, sets NoiseBandFactor to 1.
                if (navigator.SampleClock > 50e6)
                    navigator.NoiseBandFactor = 1;
            }
        }

        private void setup_AfterFromInstrument(IInstrumentSetup sender, UpdateInstrumentEventArgs e)
        {
            SignalGeneratorNavigator nav = sender.Target as SignalGeneratorNavigator;
            // Runs only with a navigator target that has a non-empty address, because a second
            // SignalGenerator is opened on that address to read the instrument's model and
            // options.
            if (nav != null && nav.Address != null && nav.Address != String.Empty)
            {
                SignalGenerator sigGen = new SignalGenerator(nav.Address);
                Option option = new Option();
                // IsMXG is true only for N5182A; the three option flags follow the order of the
                // requested codes.
                option.IsMXG = (sigGen.InstrumentModelNumber == InstrumentModelNumber.N5182A);
                bool[] installed = IsOptionInstalled(sigGen, new string[] { "HEC", "403", "UNB" });
                option.IsHEC = installed[0];
                option.Is403 = installed[1];
                option.IsUNB = installed[2];
                // The model is set through the proxy before DoUpdate, so the change event applies
                // the new ranges and the navigator's coupling reflects the actual instrument.
                if (nav.InstrumentModelNumber != sigGen.InstrumentModelNumber)
                {
                    SignalGenerator proxy = sender.Proxy as SignalGenerator;
                    proxy.InstrumentModelNumber = sigGen.InstrumentModelNumber;
                }
                // Copies from the instrument to the navigator with toInstrument false, so every
                // group that option allows is copied, whatever the enable settings.
                DoUpdate(sigGen, nav, option);
            }
        }

        private void setup_AfterToInstrument(IInstrumentSetup sender, UpdateInstrumentEventArgs e)
        {
            SignalGeneratorNavigator nav = sender.Target as SignalGeneratorNavigator;
            if (nav != null && nav.Address != null && nav.Address != String.Empty)
            {
                SignalGenerator sigGen = new SignalGenerator(nav.Address);
                Option option = new Option();
                option.IsMXG = (sigGen.InstrumentModelNumber == InstrumentModelNumber.N5182A);
                bool[] installed = IsOptionInstalled(sigGen, new string[] { "HEC", "403", "UNB" });
                option.IsHEC = installed[0];
                option.Is403 = installed[1];
                option.IsUNB = installed[2];
                if (nav.InstrumentModelNumber != sigGen.InstrumentModelNumber)
                {
                    SignalGenerator proxy = sender.Proxy as SignalGenerator;
                    proxy.InstrumentModelNumber = sigGen.InstrumentModelNumber;
                }
                //Assume sampleclock is always sent before carrier bw, so need to check this
                if (nav.CarrierBandwidth > nav.SampleClock)
                {
                    // For example, a bandwidth of 80e6 with a clock of 50e6 becomes 50e6.
                    nav.CarrierBandwidth = nav.SampleClock;
                }

                // Holding Ctrl during the transfer selects the restricted copy, which does not
                // send settings that belong to a disabled feature.
                bool isCoupled = (Control.ModifierKeys & Keys.Control) == Keys.Control;
                DoUpdate(nav, sigGen, option, isCoupled);
            }
        }

        private static void DoUpdate(SignalGenerator src, SignalGenerator dest, Option option)
        {
            DoUpdate(src, dest, option, false);
        }

        /// <summary>
        /// Copies from src to dest one property at a time. SampleClock goes first, each enable or
        /// mode setting comes before its dependent values, and Amplitude, Frequency and
        /// RFOutputEnabled come last. When toInstrument is false, every group that option permits
        /// is copied. When it is true, dependent values are copied only if their controlling
        /// setting makes them apply; for example, IQAdjustmentsEnabled false skips the six IQ
        /// adjustment values.
        /// </summary>
        private static void DoUpdate(SignalGenerator src, SignalGenerator dest, Option option, bool toInstrument)
        {
            //arb param
            dest.SampleClock = src.SampleClock;

            //iq param
            dest.IQAdjustmentsEnabled = src.IQAdjustmentsEnabled;
            if (!toInstrument || src.IQAdjustmentsEnabled)
            {
                dest.IQDelay = src.IQDelay;
                dest.IQSkew = src.IQSkew;
                dest.IOffset = src.IOffset;
                dest.QOffset = src.QOffset;
                dest.IQGainBalance = src.IQGainBalance;
                dest.QuadratureAngleAdjustment = src.QuadratureAngleAdjustment;
            }
            dest.IQModulationAttenuation = src.IQModulationAttenuation;
            dest.IQModulationAttenuationMode = src.IQModulationAttenuationMode;
            // The option flags gate these model-specific groups in both directions of copying,
            // independent of toInstrument.
            if (option.IsMXG)
            {
                dest.IQCorrectionOptimizedPath = src.IQCorrectionOptimizedPath;
            }
            else
            {
                dest.ArbReference = src.ArbReference;
                dest.ReferenceFrequency = src.ReferenceFrequency;
                dest.IQTimingSkewPath = src.IQTimingSkewPath;
                dest.IQOutputFilter = src.IQOutputFilter;
                dest.IQModFilter = src.IQModFilter;
                dest.HighCrestEnabled = src.HighCrestEnabled;
                dest.AlcLoopBandwidth = src.AlcLoopBandwidth;
            }
            if (option.IsHEC)
            {
                dest.VcoClock = src.VcoClock;
            }
            if (option.Is403)
            {
                dest.RealtimeNoiseEnabled = src.RealtimeNoiseEnabled;
                if (!toInstrument || src.RealtimeNoiseEnabled)
                {
                    dest.CarrierToNoiseRatio = src.CarrierToNoiseRatio;
                    dest.CarrierBandwidth = src.CarrierBandwidth;
                    if (option.IsMXG)
                    {
                        dest.NoiseBandwidth = src.NoiseBandwidth;
                    }
                    else
                    {
                        dest.NoiseBandFactor = src.NoiseBandFactor;
                    }
                }
            }
            // MarkerRoutingAlternateAmplitude is copied only when the UNB option is absent.
            if (!option.IsUNB)
            {
                dest.MarkerRoutingAlternateAmplitude = src.MarkerRoutingAlternateAmplitude;
            }
            dest.AlcEnabled = src.AlcEnabled;
            // The power search pair is copied when ALC is off, the reverse of the other enable
            // gates.
            if (!toInstrument || !src.AlcEnabled)
            {
                dest.PowerSearchReference = src.PowerSearchReference;
                dest.RFDuringPowerSearch = src.RFDuringPowerSearch;
            }
            dest.Marker1Polarity = src.Marker1Polarity;
            dest.Marker2Polarity = src.Marker2Polarity;
            dest.Marker3Polarity = src.Marker3Polarity;
            dest.Marker4Polarity = src.Marker4Polarity;
            dest.MarkerRoutingAlcHold = src.MarkerRoutingAlcHold;
            dest.MarkerRoutingPulse = src.MarkerRoutingPulse;

            dest.RuntimeScaling = src.RuntimeScaling;

            dest.TriggerType = src.TriggerType;
            if (!toInstrument || src.TriggerType == TriggerType.Continuous)
            {
                dest.Continuous = src.Continuous;
            }
            if (!toInstrument || src.TriggerType == TriggerType.Gated)
            {
                dest.Gated = src.Gated;
            }
            if (!toInstrument || src.TriggerType == TriggerType.SegmentAdvance)
            {
                dest.SegmentAdvance = src.SegmentAdvance;
            }
            if (!toInstrument || src.TriggerType == TriggerType.Single)
            {
                dest.SingleTrigger = src.SingleTrigger;
            }
            // In restricted mode, the trigger source and external settings are skipped only for a
            // continuous trigger running free; any other trigger type or continuous mode copies
            // them.
            if (!toInstrument || src.TriggerType != TriggerType.Continuous || src.Continuous != Continuous.FreeRun)
            {
                dest.TriggerSource = src.TriggerSource;
                dest.ExternalDelayEnabled = src.ExternalDelayEnabled;
                if (!toInstrument || src.ExternalDelayEnabled)
                {
                    dest.ExternalDelayTime = src.ExternalDelayTime;
                }
                dest.ExternalSource = src.ExternalSource;
                dest.ExternalSourcePolarity = src.ExternalSourcePolarity;
            }
            dest.Amplitude = src.Amplitude;
            dest.Frequency = src.Frequency;
            dest.RFOutputEnabled = src.RFOutputEnabled;
        }
    }
}
