/*
 * Keeps a signal generator's setting notes and numeric limits consistent with its current state.
 * GuiCouple reads the proxy's current settings and marks other properties as read-only, active or
 * bold. RangeChangeCouple replaces the per-model limit entries in the interceptor's
 * HashNameNumValue table. UpdateValueByRange then checks each current value against those entries.
 * The Pro factory runs GuiCouple after every data change, and runs the other two in that order
 * when InstrumentModelNumber changes, so values are checked against the new model's limits.
 */
using System;
using System.Collections;
using System.Reflection;

using Agilent.SignalStudio.PropertySupport;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	/// <summary>
	/// Summary description for SignalGeneratorFactoryBase.
	/// </summary>
	public abstract class SignalGeneratorFactoryBase : ISignalGeneratorFactory
	{
		/// <summary>
		/// Setup.
		/// </summary>
		protected IInstrumentSetup setup;

		#region ISignalGeneratorFactory Members

		/// <summary>
		/// Get any SignalGenerator IInstrumentSetup.
		/// </summary>
		/// <param name="address">Hardware GPIB address.</param>
		/// <returns>SignalGenerator IInstrumentSetup.</returns>
		public abstract IInstrumentSetup GetSignalGeneratorSetup(string address);

		/// <summary>
		/// Get any SignalGenerator IInstrumentSetup.
		/// </summary>
		/// <param name="signalGenerator">SignalGenerator target.</param>
		/// <returns>SignalGenerator IInstrumentSetup.</returns>
		public abstract IInstrumentSetup GetSignalGeneratorSetup(SignalGenerator signalGenerator);
		
		#endregion

		#region couple systems - additional through each InstrumentModelNumber

		protected static void GuiCouple(SignalGenerator proxy)
		{
			// The seven IQ adjustment fields below are read-only while IQ adjustments are
			// disabled.
			bool iqAdjointmentsEnabled	= proxy.IQAdjustmentsEnabled;
			
			#region IQAdjust
			ReadOnlyNote.SetValue(proxy,	"IOffset",					!iqAdjointmentsEnabled);
			ReadOnlyNote.SetValue(proxy,	"QOffset",					!iqAdjointmentsEnabled);
			ReadOnlyNote.SetValue(proxy,	"IQGainBalance",			!iqAdjointmentsEnabled);
			ReadOnlyNote.SetValue(proxy,	"QuadratureAngleAdjustment",!iqAdjointmentsEnabled);
			ReadOnlyNote.SetValue(proxy,	"IQTimingSkewPath",			!iqAdjointmentsEnabled);
			ReadOnlyNote.SetValue(proxy,	"IQSkew",					!iqAdjointmentsEnabled);
			ReadOnlyNote.SetValue(proxy,	"IQDelay",					!iqAdjointmentsEnabled);
			#endregion

			bool alcEnabled = proxy.AlcEnabled;
			#region ALC
			// These two fields become read-only when ALC is on, the opposite sense of the IQ block
			// above.
			ReadOnlyNote.SetValue(proxy,	"PowerSearchReference",		alcEnabled);
			ReadOnlyNote.SetValue(proxy,	"RFDuringPowerSearch", alcEnabled);
			#endregion

			bool iSInternal = proxy.ArbReference == Reference.Internal ? true : false;
			#region Reference
			ReadOnlyNote.SetValue(proxy,		"ReferenceFrequency",		iSInternal);
			#endregion

			// Each property below is active for exactly one side of this test: either only on
			// N5182A or only on other models.
			bool uPGModel = proxy.InstrumentModelNumber == InstrumentModelNumber.N5182A;
			#region by model
			ActiveNote.SetValue(proxy, "IQCorrectionOptimizedPath",	uPGModel);
			ActiveNote.SetValue(proxy, "IQTimingSkewPath",			!uPGModel);
			ActiveNote.SetValue(proxy, "IQModFilter",				!uPGModel);
			ActiveNote.SetValue(proxy, "IQOutputFilter",			!uPGModel);
			ActiveNote.SetValue(proxy, "MarkerRoutingAlternateAmplitude", !uPGModel);
			ActiveNote.SetValue(proxy, "HighCrestEnabled",          !uPGModel);
			ActiveNote.SetValue(proxy, "NoiseBandFactor",           !uPGModel);
			ActiveNote.SetValue(proxy, "NoiseBandwidth",            uPGModel);
			ActiveNote.SetValue(proxy, "ArbReference",              !uPGModel);
			ActiveNote.SetValue(proxy, "ReferenceFrequency",        !uPGModel);
			ActiveNote.SetValue(proxy,	"VcoClock",					!uPGModel);
			ActiveNote.SetValue(proxy,	"AlcLoopBandwidth",			!uPGModel);
			#endregion

			#region TriggerMode
			// At most one of the four trigger properties is active, the one matching TriggerType.
			ActiveNote.SetValue(proxy,	"Continuous",				proxy.TriggerType == TriggerType.Continuous);
			ActiveNote.SetValue(proxy,	"SingleTrigger",			proxy.TriggerType == TriggerType.Single);
			ActiveNote.SetValue(proxy,	"Gated",					proxy.TriggerType == TriggerType.Gate);
			ActiveNote.SetValue(proxy,	"SegmentAdvance",			proxy.TriggerType == TriggerType.SegmentAdvance);
			#endregion

			#region Bold Notes
			// The reference delays 8E-9 and 10E-9 equal each model's ExternalDelayTime minimum in
			// RangeChangeCouple; the field is bold only when the value differs exactly, as a
			// double, from that minimum.
			if (proxy.InstrumentModelNumber == InstrumentModelNumber.N5182A)
			{
				BoldNote.SetValue(proxy, "ExternalDelayTime", proxy.ExternalDelayTime != 8E-9);
			}
			else
			{
				BoldNote.SetValue(proxy, "ExternalDelayTime", proxy.ExternalDelayTime != 10E-9);
			}
			#endregion

		}

		protected void RangeChangeCouple(SignalGenerator proxy)
		{
			#region NumValueAttribute
			// The cast throws InvalidCastException if the proxy does not implement
			// IInterceptorProvider.
			Hashtable hash = ((IInstrumentInterceptor)((Agilent.SignalStudio.DynamicProxy.IInterceptorProvider)proxy).GetInterceptor()).HashNameNumValue;
			if (proxy.InstrumentModelNumber == InstrumentModelNumber.N5182A)
			{
				// Arguments are value, max, min, step, fraction, rangeCheck, stepCheck. Int and
				// double literals together select the double overload, and all-decimal literals
				// select the decimal one. Because stepCheck is true, the starting value is clamped
				// and snapped. For example, for IOffset below, (0 − (−0.030)) / 0.025 = 1.2, which
				// truncates to 1, so the stored value becomes −0.005.
				hash["Amplitude"]			= new NumValueAttribute(	-30,		17,			-144,		0.01,		2, true, true);
				hash["IQGainBalance"]		= new NumValueAttribute(	0.0M,		0.02M,		-0.02M,		0.001M,		2, true, true);
				hash["IOffset"]				= new NumValueAttribute(	0.000M,		0.030M,		-0.030M,	0.025M,		2, true, true);
				hash["QOffset"]				= new NumValueAttribute(	0.000M,		0.030M,		-0.030M,	0.025M,		2, true, true);
				hash["IQSkew"]				= new NumValueAttribute(	0,			800E-9,		-800E-9,	1E-12,		12, true, true);
				hash["IQDelay"]				= new NumValueAttribute(	0,			400E-9,		-400E-9,	1E-12,		12, true, true);
				hash["ExternalDelayTime"]	= new NumValueAttribute(	1E-3,		30,			8E-09,		1E-9,		2, true, true);
				// All arguments here are ints, so the Int32 overload is used.
				hash["CarrierBandwidth"]	= new NumValueAttribute(	1,			125000000,	1,			1,			1, true, true);
			}				  					                  
			else		  		 			            	  
			{				  					                  
				// Non-N5182A models get wider amplitude, IQ and delay ranges.
				hash["Amplitude"]			= new NumValueAttribute(	-30,		35,			-136,		0.01,		2, true, true);
				hash["IQGainBalance"]		= new NumValueAttribute(	0.00M,		4.00M,		-4.00M,		0.01M,		2, true, true);
				hash["IOffset"]				= new NumValueAttribute(	0.000M,		0.050M,		-0.050M,	0.025M,		2, true, true);
				hash["QOffset"]				= new NumValueAttribute(	0.000M,		0.050M,		-0.050M,	0.025M,		2, true, true);
				hash["IQSkew"]				= new NumValueAttribute(	0,			2,			-2,			1E-12,		12, true, true);
				hash["IQDelay"]				= new NumValueAttribute(	0,			1,			-1,			1E-12,		12, true, true);
				hash["ExternalDelayTime"]	= new NumValueAttribute(	1E-3,		40,			10E-09,		1E-9,		2, true, true);
				hash["CarrierBandwidth"]	= new NumValueAttribute(	1,			80000000,	1,			1,			1, true, true);	

			}
			#endregion
		}

		/// <summary>
		/// Runs after RangeChangeCouple so that each value is checked against the limits for the
		/// new model.
		/// </summary>
		protected void UpdateValueByRange(SignalGenerator proxy)
		{
			#region NumValueAttribute
			Hashtable hash = ((IInstrumentInterceptor)((Agilent.SignalStudio.DynamicProxy.IInterceptorProvider)proxy).GetInterceptor()).HashNameNumValue;
			// Properties are looked up on the base type of the proxy's runtime type.
			Type proxyType = proxy.GetType().BaseType;
			foreach(DictionaryEntry pair in hash)
			{
				string propertyName = pair.Key as string;
				if(propertyName != null)
				{
					PropertyInfo pi = proxyType.GetProperty(propertyName);
					if(pi.CanRead && pi.CanWrite)
					{
						object val = pi.GetValue(proxy, null);
						NumValueAttribute pa = pair.Value as NumValueAttribute;
						// Setting Value clamps the number and snaps it to the step. It also
						// changes the cached entry itself.
						pa.Value = (decimal) Convert.ChangeType(val, typeof(decimal));
						// The value is written back only when clamping changed it. The original
						// value is passed, not the clamped one, so any limiting on that write is
						// left to the proxy's set path.
						if (!val.Equals(Convert.ChangeType(pa.Value, val.GetType())))
						{
							pi.SetValue(proxy, val, null);
						}
					}
				}
			}
			#endregion
		}
		#endregion
	}
}
