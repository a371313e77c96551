/*
 * Wraps an M8190ANavigator in an InstrumentSetupPro and wires its events so that GUI notes are
 * recomputed after every data change. Transfers to and from the hardware at the navigator's
 * address also keep the model number and the channel run state in step. The string overload builds
 * a new navigator from the address and delegates to the navigator overload. The protected setup
 * field is replaced on each call.
 */
using System;
using System.Windows.Forms;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware.Implementation
{        
    public class AxieAwgFactory : IAxieAwgFactory
    {
        /// <summary>
        /// Holds the most recently created setup.
        /// </summary>
        protected IInstrumentSetup setup;
        public AxieAwgFactory()
        {
        }

        public IInstrumentSetup GetAxieAwgSetup(string address)
        {
            return GetAxieAwgSetup(new M8190ANavigator(address));
        }

        public IInstrumentSetup GetAxieAwgSetup(M8190ANavigator awg)
        {
            if (awg == null)
            {
                throw new ArgumentNullException("awg");
            }

            // Overwrites the field, so after a second call it no longer refers to the first setup.
            setup = new InstrumentSetupPro(awg);


            setup.Interceptor.BeforeDataChanged += Interceptor_BeforeDataChanged;
            // Captured in a local so the after-change handler recouples this particular setup even
            // after a later call has replaced the field.
            IInstrumentSetup created = setup;
            setup.Interceptor.AfterDataChanged += delegate(object sender, DynamicProxy.DataChangedEventArgs e) { Interceptor_AfterDataChanged(created, e); };

            setup.AfterFromInstrument += setup_AfterFromInstrument;
            setup.AfterToInstrument += setup_AfterToInstrument;

            // Runs the coupling once now so the notes match the initial values before any data
            // change has fired.
            GuiCouple(setup.Proxy as M8190ANavigator);

            return setup;
        }

        /// <summary>
        /// Frequency is always inactive and FrequencyRaster always read-only. Each arm's delays are
        /// read-only while that arm's reduced-noise-floor flag is set, and each DAC voltage offset
        /// is read-only while its output route is AC.
        /// </summary>
        protected static void GuiCouple(M8190ANavigator proxy)
        {
            ActiveNote.SetValue(proxy, "Frequency", false);
            ReadOnlyNote.SetValue(proxy.AxieAwgNavigator, "ArmDelay1", proxy.AxieAwgNavigator.Arm1ReducedNoiseFloor);
            ReadOnlyNote.SetValue(proxy.AxieAwgNavigator, "ArmCoarseDelay1", proxy.AxieAwgNavigator.Arm1ReducedNoiseFloor);

            ReadOnlyNote.SetValue(proxy.AxieAwgNavigator, "ArmDelay2", proxy.AxieAwgNavigator.Arm2ReducedNoiseFloor);
            ReadOnlyNote.SetValue(proxy.AxieAwgNavigator, "ArmCoarseDelay2", proxy.AxieAwgNavigator.Arm2ReducedNoiseFloor);

            ReadOnlyNote.SetValue(proxy.AxieAwgNavigator, "FrequencyRaster", true);
            ReadOnlyNote.SetValue(proxy.AxieAwgNavigator, "Dac1VoltageOffset", proxy.AxieAwgNavigator.Output1Route == AxieAwgOutputRoute.AC);
            ReadOnlyNote.SetValue(proxy.AxieAwgNavigator, "Dac2VoltageOffset", proxy.AxieAwgNavigator.Output2Route == AxieAwgOutputRoute.AC);

        }

        /// <summary>
        /// Subscribed in GetAxieAwgSetup but performs no action.
        /// </summary>
        void Interceptor_BeforeDataChanged(object sender, DynamicProxy.DataChangedEventArgs e)
        {
        }

        void Interceptor_AfterDataChanged(IInstrumentSetup sender, DynamicProxy.DataChangedEventArgs e)
        {

            M8190ANavigator proxy = sender.Proxy as M8190ANavigator;
            GuiCouple(proxy);
        }

        /// <summary>
        /// Does nothing unless the target is an M8190ANavigator with a non-empty address. Otherwise
        /// it stores the model number read from the hardware on the target, then reads the
        /// instrument state into its AxieAwgNavigator.
        /// </summary>
        void setup_AfterFromInstrument(IInstrumentSetup sender, UpdateInstrumentEventArgs e)
        {
            M8190ANavigator proxy = sender.Target as M8190ANavigator;

            if (proxy != null)
            {
                if ((proxy.Address != null) && (proxy.Address != string.Empty))
                {
                    AxieAwg awg = new AxieAwg(proxy.Address);
                    string model = awg.GetModel();
                    InstrumentModelNumber instModel = SignalGenerator.GetInstrumentType(model);
                    proxy.InstrumentModelNumber = instModel;
                    awg.UpdateModelFromInstrument(proxy.AxieAwgNavigator);
                }
            }
        }

        void setup_AfterToInstrument(IInstrumentSetup sender, UpdateInstrumentEventArgs e)
        {
            M8190ANavigator proxy = sender.Target as M8190ANavigator;

            if (proxy != null)
            {
                if ((proxy.Address != null) && (proxy.Address != string.Empty))
                {
                    AxieAwg awg = new AxieAwg(proxy.Address);
                    string model = awg.GetModel();
                    InstrumentModelNumber instrumentModel = SignalGenerator.GetInstrumentType(model);
                    // Compares against the target's model number, but the new value is written
                    // through the proxy.
                    if (proxy.InstrumentModelNumber != instrumentModel)
                    {
                        SignalGenerator esg = sender.Proxy as SignalGenerator;
                        esg.InstrumentModelNumber = instrumentModel;
                    }
                    // Read before the settings are sent, so channels running beforehand can be
                    // restarted afterwards.
                    int status = awg.GetRunningStatus();

                    awg.UpdateModelToInstrument(proxy.AxieAwgNavigator);

                    // Coupled: any positive status restarts only channel 1, so status 2 enables
                    // channel 1. Uncoupled: bit 0 restarts channel 1 and bit 1 restarts channel 2,
                    // so status 3 enables both and status 2 only channel 2.
                    if (proxy.AxieAwgNavigator.InstrumentCoupleState == true)
                    {
                        if (status > 0)
                        {
                            awg.EnableChannelRunning(1);
                        }
                    }
                    else
                    {
                        if ((status & 1) == 1)
                            awg.EnableChannelRunning(1);

                        if ((status & 2) == 2)
                            awg.EnableChannelRunning(2);
                    }
                }
            }
        }
    }
}
