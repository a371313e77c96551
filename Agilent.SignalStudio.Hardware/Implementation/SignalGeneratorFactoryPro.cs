using System;

using Agilent.SignalStudio.DynamicProxy;
using Agilent.SignalStudio.Hardware;
using Agilent.SignalStudio.Hardware.Implementation;
using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	/// <summary>
	/// Summary description for SignalGeneratorFactory.
	/// </summary>
	public class SignalGeneratorFactoryPro : SignalGeneratorFactoryBase
	{
		#region defualt constructor

		public SignalGeneratorFactoryPro()
		{
		}

		#endregion

		#region ISignalGeneratorFactory Members

		/// <summary>
		/// Get any SignalGenerator IInstrumentSetup.
		/// </summary>
		/// <param name="address">Hardware GPIB address.</param>
		/// <returns>SignalGenerator IInstrumentSetup.</returns>
		public override IInstrumentSetup GetSignalGeneratorSetup(string address)
		{
			return GetSignalGeneratorSetup(new SignalGeneratorNavigator(address));
		}


		/// <summary>
		/// Get any SignalGenerator IInstrumentSetup.
		/// </summary>
		/// <param name="signalGenerator">SignalGenerator target.</param>
		/// <returns>SignalGenerator IInstrumentSetup.</returns>
		public override IInstrumentSetup GetSignalGeneratorSetup(SignalGenerator signalGenerator)
		{
			// Each call replaces the setup field; the change handler is given the setup it was
			// made for.
			if (signalGenerator == null) throw new ArgumentNullException("signalGenerator");

			setup = new InstrumentSetupPro(signalGenerator);
			setup.Interceptor.BeforeDataChanged += new DataChangedEventHandler(this.Interceptor_BeforeDataChanged);
			IInstrumentSetup created = setup;
			setup.Interceptor.AfterDataChanged += delegate(object sender, DataChangedEventArgs e) { this.Interceptor_AfterDataChanged(created, e); };

			// Read-only and active marks are set once now, before any property change.
			SignalGeneratorFactoryBase.GuiCouple(setup.Proxy as SignalGenerator);

			return setup;
		}

		#endregion

		private void Interceptor_BeforeDataChanged(object sender, DataChangedEventArgs e)
		{
		}

		private void Interceptor_AfterDataChanged(IInstrumentSetup sender, DataChangedEventArgs e)
		{
			SignalGenerator proxy = sender.Proxy as SignalGenerator;

			// Coupling marks are rebuilt after every property set, whichever property changed.
			SignalGeneratorFactoryBase.GuiCouple(proxy);

			if (e.MemberName == "InstrumentModelNumber")
			{
				// Limits are swapped first so that UpdateValueByRange clamps existing values
				// against the new model's ranges.
				RangeChangeCouple(proxy);
				UpdateValueByRange(proxy);
			}
		}
	}
}
