using System;
using System.Collections;
using System.Reflection;
using Agilent.SignalStudio.DynamicProxy;
using Agilent.SignalStudio;
using Agilent.SignalStudio.Hardware;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	public class SignalGeneratorFactory : SignalGeneratorFactoryBase
	{
		/// <summary>
		/// True only while this handler is itself changing generator settings.
		/// </summary>
		private bool isCoupling = false;

		public SignalGeneratorFactory() : base()
		{
		}	

		/// <summary>
		/// Return the <see cref="IInstrumentSetup"/>which refers to a new <see cref="SignalGenerator"/> and intilizes asynchronous communication with hardware.
		/// </summary>
		/// <param name="address">The desired signal generator's address.</param>
		/// <returns>The <see cref="IInstrumentSetup"/>which refers to the new <see cref="SignalGenerator"/> instance and intilizes asynchronous communication with hardware.</returns>
		public override IInstrumentSetup GetSignalGeneratorSetup(string address)
		{
			return GetSignalGeneratorSetup(new SignalGenerator(address));
		}

		/// <summary>
		/// Return the <see cref="IInstrumentSetup"/>which refers to the given <see cref="SignalGenerator"/> and intilizes asynchronous communication with hardware.
		/// </summary>
		/// <param name="signalGenerator">The specific signal generator object.</param>
		/// <returns>The <see cref="IInstrumentSetup"/>which refers to the given <see cref="SignalGenerator"/> instance and intilizes asynchronous communication with hardware.</returns>
		public override IInstrumentSetup GetSignalGeneratorSetup(SignalGenerator signalGenerator)
		{
			if (signalGenerator == null)
				throw new ArgumentNullException("signalGenerator");

			setup = new InstrumentSetup(signalGenerator);

			// Add Intercepting handlers to instrument setup
			setup.Interceptor.BeforeDataChanged += new DataChangedEventHandler(Interceptor_BeforeDataChanged);
			setup.Interceptor.AfterDataChanged += new DataChangedEventHandler(Interceptor_AfterDataChanged);

			setup.BeforeFromInstrument += new UpdateInstrumentEventHandler(setup_BeforeFromInstrument); // fired event when read from instrument
			setup.BeforeToInstrument += new UpdateInstrumentEventHandler(setup_BeforeToInstrument); // fired event when write to instrument

			// Couple generator settings to SignalGenerator model
			SignalGeneratorFactoryBase.GuiCouple(setup.Proxy as SignalGenerator);

			return setup;
		}

		private void Interceptor_BeforeDataChanged(object proxy, DataChangedEventArgs e)
		{
		}

		private void Interceptor_AfterDataChanged(object proxy, DataChangedEventArgs e)
		{
			// Changes made below pass back through this handler. The flag stops them from being
			// coupled a second time while they are applied.
			if (isCoupling) return;

			// Couple generator settings to SignalGenerator model
			SignalGenerator generator = proxy as SignalGenerator;
			SignalGeneratorFactoryBase.GuiCouple(generator);

			// Set frequency, level, and output enable when model is changed (for instance real hardware is switched)
            if (e.MemberName == "InstrumentModelNumber")
			{
				// Ranges are coupled to the new model before UpdateValueByRange adjusts values
				// against them.
				RangeChangeCouple(generator);
				isCoupling = true;
				UpdateValueByRange(generator);
				isCoupling = false;
			}

			// This runs on every change, not only on a model change. Whenever the sample clock is
			// above 50e6, NoiseBandFactor is forced back to 1.
			if (generator.SampleClock > 50e6)
			{
				isCoupling = true;
				generator.NoiseBandFactor = 1;
				isCoupling = false;
			}
		}	

		private void setup_BeforeFromInstrument(IInstrumentSetup sender, UpdateInstrumentEventArgs e)
		{
			UpdateModel(sender);
		}

		private void setup_BeforeToInstrument(IInstrumentSetup sender, UpdateInstrumentEventArgs e)
		{
			UpdateModel(sender);

			// Remove InstrumentModelNumber from the list of items & resort List so RFOutputEnabled setting is last
			for (int i = 0; i < e.PropertyInfoList.Count; i++)
			{
            // The model number is not written to the hardware. UpdateModel has already copied it
            // from the target onto the proxy.
            if (((PropertyInfo)e.PropertyInfoList[i]).Name == "InstrumentModelNumber")
				{
					e.PropertyInfoList.RemoveAt(i);
				}
			}

			// RFOutputEnabled is sorted last, so the RF output switches on only after every other
			// setting has been sent.
			e.PropertyInfoList.Sort(new PropertySortComparer());
		}

		/// <summary>
		/// Updates the <paramref name="setup"/> model
		/// </summary>
		/// <param name="setup">The instrument setup.</param>
		private void UpdateModel(IInstrumentSetup setup)
		{
			// The target holds the model number, so the proxy is synced from it before every read
			// from or write to the instrument.
			SignalGenerator generator = setup.Proxy as SignalGenerator;
         SignalGenerator m = setup.Target as SignalGenerator;
			generator.InstrumentModelNumber = m.InstrumentModelNumber;
		}

		// A comparer class used to sort the array before sending it to the hardware
		// The RFOutputEnabled sthould be the last item since it will turn on the RF output
		private class PropertySortComparer : IComparer
		{
			/// <summary>
			/// RFOutputEnabled ranks after every other property. All other pairs compare equal, so
			/// this comparer gives them no order.
			/// </summary>
			public int Compare(object x, object y)
			{
				// Null entries, or entries that are not PropertyInfo, compare equal to anything.
				if (x == null || y == null) return 0;

				PropertyInfo pix = x as PropertyInfo;
				PropertyInfo piy = y as PropertyInfo;

				if (pix == null || piy == null) return 0;

				// Sort so these properties are last items turned on or off

				if (pix.Name == "RFOutputEnabled")  // x is RFOutputEnabled
					return 1;
				if (piy.Name == "RFOutputEnabled")  // y is RFOutputEnabled
					return -1;

				return 0;
			}
		}
	}
}
