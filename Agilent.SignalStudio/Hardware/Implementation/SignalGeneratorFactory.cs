/*
 * Builds an InstrumentSetup around a SignalGenerator and keeps its proxy's UI notes, value ranges
 * and dependent settings in step as properties change. Each change raised by the interceptor
 * reruns GuiCouple. A model change also reloads the range table and revalidates current values,
 * and the isCoupling flag stops this coupling's own writes from re-entering the handler. Before
 * values are read from or written to the instrument, the target's model number is copied onto the
 * proxy; on writes, the property list is also pruned and ordered.
 */
using System;
using System.Reflection;
using System.Collections;
using Agilent.SignalStudio.DynamicProxy;

namespace Agilent.SignalStudio.Hardware.Implementation
{
    public class SignalGeneratorFactory : SignalGeneratorFactoryBase
    {
        public SignalGeneratorFactory()
        {
        }

        public override IInstrumentSetup GetSignalGeneratorSetup(string address)
        {
            return GetSignalGeneratorSetup(new SignalGenerator(address));
        }

        public override IInstrumentSetup GetSignalGeneratorSetup(SignalGenerator signalGenerator)
        {
            if (signalGenerator == null)
            {
                throw new ArgumentNullException("signalGenerator");
            }

            // Assigns the shared setup field. The handlers below take the setup or proxy from
            // their arguments, so an earlier setup keeps working after this field is replaced.
            setup = new InstrumentSetup(signalGenerator);
            setup.Interceptor.BeforeDataChanged += new DataChangedEventHandler(Interceptor_BeforeDataChanged);
            setup.Interceptor.AfterDataChanged += new DataChangedEventHandler(Interceptor_AfterDataChanged);

            setup.BeforeFromInstrument += new UpdateInstrumentEventHandler(setup_BeforeFromInstrument);
            setup.BeforeToInstrument += new UpdateInstrumentEventHandler(setup_BeforeToInstrument);

            // Run once here so the notes match the initial property values before any change event
            // fires.
            GuiCouple(setup.Proxy as SignalGenerator);

            return setup;
        }

        /// <summary>
        /// True only while this class itself is writing proxy properties, so the change events
        /// those writes raise return early instead of recursing.
        /// </summary>
        private bool isCoupling = false;

        private void Interceptor_BeforeDataChanged(object proxy, DataChangedEventArgs e)
        {
        }

        private void Interceptor_AfterDataChanged(object proxy, DataChangedEventArgs e)
        {
            if (isCoupling)
            {
                return;
            }

            SignalGenerator sigGen = proxy as SignalGenerator;
            GuiCouple(sigGen);            

            if (e.MemberName == "InstrumentModelNumber")
            {
                RangeChangeCouple(sigGen);
                isCoupling = true;
                // UpdateValueByRange writes through the proxy, which can raise further change
                // events; the flag set above makes those return at once.
                UpdateValueByRange(sigGen);
                isCoupling = false;
            }

            // Whenever the clock is above 50e6, for example 100e6, NoiseBandFactor is forced to 1
            // on every change, not only on changes to SampleClock.
            if (sigGen.SampleClock > 50e6)
            {
                isCoupling = true;
                sigGen.NoiseBandFactor = 1;
                isCoupling = false;
            }
        }

        class PropertySortComparer : IComparer
        {
            /// <summary>
            /// Properties are sent in this order. A name not in the list gets index -1 from
            /// Array.IndexOf and so sorts ahead of every listed name; for example, Frequency (-1)
            /// comes before SampleClock (0).
            /// </summary>
            string[] order = new string[] {
                "SampleClock",
                "IQDelay",
                "IQSkew",
                "IQModulationAttenuation",
                "IQModulationAttenuationMode",
                "ArbReference",
                "ReferenceFrequency",
                "RealtimeNoiseEnabled",
                "CarrierToNoiseRatio",
                "CarrierBandwidth",
                "NoiseBandFactor",
                "NoiseBandwidth",
                "RFOutputEnabled"
            };

            public int Compare(object x, object y)
            {
                PropertyInfo x1 = x as PropertyInfo;
                PropertyInfo y1 = y as PropertyInfo;

                if (x1 == null || y1 == null)
                {
                    // Anything other than two PropertyInfo objects compares as equal.
                    return 0;
                }

                return (Array.IndexOf(order, x1.Name) - Array.IndexOf(order, y1.Name));
            }
        }

        private void setup_BeforeFromInstrument(IInstrumentSetup sender, UpdateInstrumentEventArgs e)
        {
            UpdateModel(sender);
        }

        private void setup_BeforeToInstrument(IInstrumentSetup sender, UpdateInstrumentEventArgs e)
        {
            UpdateModel(sender);
            // Drops InstrumentModelNumber from the list so it is not sent to the instrument, then
            // orders the rest with PropertySortComparer.
            for (int i = 0; i < e.PropertyInfoList.Count; i++)
            {
                if (((PropertyInfo)e.PropertyInfoList[i]).Name == "InstrumentModelNumber")
                {
                    e.PropertyInfoList.RemoveAt(i);
                }
            }
            e.PropertyInfoList.Sort(new PropertySortComparer());
        }

        private void UpdateModel(IInstrumentSetup setup)
        {
            SignalGenerator proxy = setup.Proxy as SignalGenerator;
            SignalGenerator target = setup.Target as SignalGenerator;

            // Writing through the proxy rather than the target raises the interceptor's change
            // events, so ranges and notes follow the target's model before the transfer.
            proxy.InstrumentModelNumber = target.InstrumentModelNumber;
        }
    }
}
