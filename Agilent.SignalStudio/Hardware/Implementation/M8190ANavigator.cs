/*
 * Controls an M8190A through the signal generator navigator base and keeps per-channel settings in
 * the AxieAwgNavigator that the constructors create. Setting SampleClock also recomputes that
 * object's FrequencyRaster. DoCouplings takes the MethodContext of a property setter. It first
 * mirrors coupled clock sources and interpolated modes between the two channels, then clamps and
 * rounds carrier, delay, offset, reference, raster and voltage values into fixed ranges. The
 * differential offset clamp uses bounds that only UpdateDiffOffsetRange reads from the instrument,
 * so that call must come first for the clamp to apply.
 */
namespace Agilent.SignalStudio.Hardware.Implementation
{
    using System;
    using System.Windows.Forms;
    using Agilent.SignalStudio.DynamicProxy;
    using Agilent.SignalStudio.PropertySupport;

    public class M8190ANavigator : SignalGeneratorNavigator
    {
        #region - Constructor(s) -

        /// <summary>
        /// Both constructors mark the navigator as DUC, create its AxieAwgNavigator (bound to the
        /// given address in the second one) and record the model number.
        /// </summary>
        public M8190ANavigator()
        {
            this.IsDUC = true;
            this.AxieAwgNavigator = new AxieAwgNavigator();
            this.InstrumentModelNumber = InstrumentModelNumber.M8190A;
        }

        public M8190ANavigator(string address)
        {
            this.IsDUC = true;
            this.AxieAwgNavigator = new AxieAwgNavigator(address);
            this.InstrumentModelNumber = InstrumentModelNumber.M8190A;
        }

        #endregion - Constructor(s) -

        #region - AXIE Awg method / parameter -

        public virtual AxieAwgNavigator AxieAwgNavigator { get; set; }
        public virtual bool IsDUC { get; set; }

        /// <summary>
        /// Reads the maximum and minimum differential offsets of outputs 1 and 2 from the
        /// instrument into AxieAwgNavigator. With a null or empty address nothing is read and the
        /// earlier bounds stay.
        /// </summary>
        public virtual void UpdateDiffOffsetRange()
        {
            if (!string.IsNullOrEmpty(this.Address))
            {
                // The (int) cast truncates toward zero, so a reply of 12.9 is stored as 12.
                AxieAwgNavigator.MaxDiffOffset1 = (int)this.QueryNumber(":OUTP1:DIOF? MAX");
                AxieAwgNavigator.MaxDiffOffset2 = (int)this.QueryNumber(":OUTP2:DIOF? MAX");
                AxieAwgNavigator.MinDiffOffset1 = (int)this.QueryNumber(":OUTP1:DIOF? MIN");
                AxieAwgNavigator.MinDiffOffset2 = (int)this.QueryNumber(":OUTP2:DIOF? MIN");
            }
        }

        #endregion - AXIE Awg method / parameter -

        /// <summary>
        /// The getter reports M8190A whatever was assigned, while the setter still stores the value
        /// in the base class.
        /// </summary>
        public override InstrumentModelNumber InstrumentModelNumber
        {
            get { return InstrumentModelNumber.M8190A; }
            set { base.InstrumentModelNumber = value; }
        }


        public override double SampleClock
        {
            get { return base.SampleClock; }
            set
            {
                base.SampleClock = value;
                
                // After the base stores the new clock, FrequencyRaster becomes the clock times
                // GetFreqMultiplier of Trace1DWidth when channel 1's raster source is Internal,
                // and of Trace2DWidth otherwise.
                if (this.AxieAwgNavigator.FrequencyRasterSource1 == AxieAwgChannelClockSource.Internal)
                {
                    this.AxieAwgNavigator.FrequencyRaster = base.SampleClock * AxieAwgNavigator.GetFreqMultiplier(this.AxieAwgNavigator.Trace1DWidth);
                }
                else
                {
                    this.AxieAwgNavigator.FrequencyRaster = base.SampleClock * AxieAwgNavigator.GetFreqMultiplier(this.AxieAwgNavigator.Trace2DWidth);
                }
            }
        }

        /// <summary>
        /// Runs only with a non-empty address: *RST resets the instrument, and the *OPC? query
        /// follows so that completion is reported before Preset returns.
        /// </summary>
        public override void Preset()
        {
            if (this.Address != null && this.Address != string.Empty)
            {
                this.Send("*RST");
                this.Query("*OPC?");
            }
        }

        /// <summary>
        /// context.Method names the setter just called, for example "set_FrequencyRasterSource1",
        /// and it is matched by exact string, so renaming a property silently drops its coupling.
        /// Only one name can match per call, and the range clamps further down run for every call,
        /// even when context.Method is null.
        /// </summary>
        public virtual void DoCouplings(MethodContext context)
        {
            // While coupling is on, raster source 1, raster source 2 and the output sample clock
            // source are kept equal by copying the one just set into the other two.
            if (this.AxieAwgNavigator.InstrumentCoupleState)
            {
                if (context.Method != null && context.Method.Name == "set_FrequencyRasterSource1")
                {
                    this.AxieAwgNavigator.FrequencyRasterSource2 = this.AxieAwgNavigator.FrequencyRasterSource1;
                    this.AxieAwgNavigator.OutputSampleClockSource = this.AxieAwgNavigator.FrequencyRasterSource1;
                }

                if (context.Method != null && context.Method.Name == "set_FrequencyRasterSource2")
                {
                    this.AxieAwgNavigator.FrequencyRasterSource1 = this.AxieAwgNavigator.FrequencyRasterSource2;
                    this.AxieAwgNavigator.OutputSampleClockSource = this.AxieAwgNavigator.FrequencyRasterSource1;
                }

                // Source 2 is assigned first and source 1 is then copied from it, so all three end
                // with the output sample clock source's value.
                if (context.Method != null && context.Method.Name == "set_OutputSampleClockSource")
                {
                    this.AxieAwgNavigator.FrequencyRasterSource2 = this.AxieAwgNavigator.OutputSampleClockSource;
                    this.AxieAwgNavigator.FrequencyRasterSource1 = this.AxieAwgNavigator.FrequencyRasterSource2;
                }

                // Turning coupling on makes channel 1's raster source the value that the other two
                // adopt.
                if (context.Method != null && context.Method.Name == "set_InstrumentCoupleState")
                {
                    this.AxieAwgNavigator.FrequencyRasterSource2 = this.AxieAwgNavigator.FrequencyRasterSource1;
                    this.AxieAwgNavigator.OutputSampleClockSource = this.AxieAwgNavigator.FrequencyRasterSource1;
                }
            }

            // Interpolated modes are shared when coupling is on or when both channels already use
            // the same raster source, and the mode just set is copied to the other channel.
            if (this.AxieAwgNavigator.InstrumentCoupleState || this.AxieAwgNavigator.FrequencyRasterSource1 == this.AxieAwgNavigator.FrequencyRasterSource2)
            {
                if (context.Method != null && context.Method.Name == "set_InterpolatedMode1")
                {
                    this.AxieAwgNavigator.InterpolatedMode2 = this.AxieAwgNavigator.InterpolatedMode1;
                }

                if (context.Method != null && context.Method.Name == "set_InterpolatedMode2")
                {
                    this.AxieAwgNavigator.InterpolatedMode1 = this.AxieAwgNavigator.InterpolatedMode2;
                }

                // After a coupling or raster source change, channel 2's interpolated mode is made
                // to follow channel 1's.
                if (context.Method != null && (context.Method.Name == "set_InstrumentCoupleState" || context.Method.Name == "set_FrequencyRasterSource1" || context.Method.Name == "set_FrequencyRasterSource2"))
                {
                    this.AxieAwgNavigator.InterpolatedMode2 = this.AxieAwgNavigator.InterpolatedMode1;
                }
            }

            // Need to check range limit for M8190A parameters
            #region === Range limit check ===

            if (this.AxieAwgNavigator.Carrier1Frequency < 0.0)
            {
                // Carrier frequencies of both channels are held within 0 to 12 GHz.
                this.AxieAwgNavigator.Carrier1Frequency = 0.0;
            }

            if (this.AxieAwgNavigator.Carrier2Frequency < 0.0)
            {
                this.AxieAwgNavigator.Carrier2Frequency = 0.0;
            }

            if (this.AxieAwgNavigator.Carrier1Frequency > 12000000000.0)
            {
                this.AxieAwgNavigator.Carrier1Frequency = 12000000000.0;
            }

            if (this.AxieAwgNavigator.Carrier2Frequency > 12000000000.0)
            {
                this.AxieAwgNavigator.Carrier2Frequency = 12000000000.0;
            }

            if (this.AxieAwgNavigator.CarrierScale1 < 0.0)
            {
                // Carrier scales are clamped to 0 to 2.82843 and then rounded to five decimals.
                this.AxieAwgNavigator.CarrierScale1 = 0.0;
            }

            if (this.AxieAwgNavigator.CarrierScale2 < 0.0)
            {
                this.AxieAwgNavigator.CarrierScale2 = 0.0;
            }

            if (this.AxieAwgNavigator.CarrierScale1 > 2.828430)
            {
                this.AxieAwgNavigator.CarrierScale1 = 2.828430;
            }

            if (this.AxieAwgNavigator.CarrierScale2 > 2.828430)
            {
                this.AxieAwgNavigator.CarrierScale2 = 2.828430;
            }

            // Example: 1.2345678 * 100000 = 123456.78, which rounds to 123457 and gives 1.23457.
            // Math.Round rounds midpoints to even by default.
            this.AxieAwgNavigator.CarrierScale1 = Math.Round(this.AxieAwgNavigator.CarrierScale1 * 100000.0) / 100000.0;
            this.AxieAwgNavigator.CarrierScale2 = Math.Round(this.AxieAwgNavigator.CarrierScale2 * 100000.0) / 100000.0;

            if (this.AxieAwgNavigator.ArmDelay1 < 0.0)
            {
                // Fine arm delays may not be negative, and coarse arm delays are held within 0 to
                // 1e-8 s.
                this.AxieAwgNavigator.ArmDelay1 = 0.0;
            }

            if (this.AxieAwgNavigator.ArmDelay2 < 0.0)
            {
                this.AxieAwgNavigator.ArmDelay2 = 0.0;
            }

            if (this.AxieAwgNavigator.ArmCoarseDelay1 < 0.0)
            {
                this.AxieAwgNavigator.ArmCoarseDelay1 = 0.0;
            }

            if (this.AxieAwgNavigator.ArmCoarseDelay2 < 0.0)
            {
                this.AxieAwgNavigator.ArmCoarseDelay2 = 0.0;
            }

            if (this.AxieAwgNavigator.ArmCoarseDelay1 > 0.00000001)
            {
                this.AxieAwgNavigator.ArmCoarseDelay1 = 0.00000001;
            }

            if (this.AxieAwgNavigator.ArmCoarseDelay2 > 0.00000001)
            {
                this.AxieAwgNavigator.ArmCoarseDelay2 = 0.00000001;
            }

            double delayLimit = 0.0;
            double stepLimit = 0.0;
            // Channel 1's clock is FrequencyRaster when its source is Internal and
            // ExternalFrequencyRaster otherwise, read before that value's own clamp below. At 6.25
            // GHz or more the fine-delay limit is 30 ps with a coarse step of 10. From 2.5 GHz it
            // is 60 ps with a step of 20, and below that 150 ps with a step of 50.
            double freq = (this.AxieAwgNavigator.FrequencyRasterSource1 == AxieAwgChannelClockSource.Internal) ? this.AxieAwgNavigator.FrequencyRaster : this.AxieAwgNavigator.ExternalFrequencyRaster;
            if (freq >= 6.25E9)
            {
                delayLimit = 3.000000E-11;
                stepLimit = 10.0;
            }
            else if (freq < 6.25E9 && freq >= 2.5E9)
            {
                delayLimit = 6.000000E-11;
                stepLimit = 20.0;
            }
            else
            {
                delayLimit = 1.500000E-10;
                stepLimit = 50.0;
            }

            if (this.AxieAwgNavigator.ArmDelay1 > delayLimit)
            {
                this.AxieAwgNavigator.ArmDelay1 = delayLimit;
            }

            // 10E+11 is 1e12, so the coarse delay is turned into picoseconds and snapped to a
            // multiple of the step. For example, 1.234e-9 s with step 20 gives 1234 / 20 = 61.7,
            // which rounds to 62, so the delay becomes 1240 ps or 1.24e-9 s.
            this.AxieAwgNavigator.ArmCoarseDelay1 = Math.Round(this.AxieAwgNavigator.ArmCoarseDelay1 * 10E+11 / stepLimit) * stepLimit / 10E+11;
            // 10E+13 is 1e14, so the fine delay is rounded to 0.01 ps. For example, 1.23456e-11 s
            // gives 1234.56, which rounds to 1235, so the delay becomes 1.235e-11 s.
            this.AxieAwgNavigator.ArmDelay1 = Math.Round(this.AxieAwgNavigator.ArmDelay1 * 10E+13) / 10E+13;

            // Channel 2 repeats the same tier choice and rounding, based on its own raster source.
            freq = (this.AxieAwgNavigator.FrequencyRasterSource2 == AxieAwgChannelClockSource.Internal) ? this.AxieAwgNavigator.FrequencyRaster : this.AxieAwgNavigator.ExternalFrequencyRaster;
            if (freq >= 6.25E9)
            {
                delayLimit = 3.000000E-11;
                stepLimit = 10.0;
            }
            else if (freq < 6.25E9 && freq >= 2.5E9)
            {
                delayLimit = 6.000000E-11;
                stepLimit = 20.0;
            }
            else
            {
                delayLimit = 1.500000E-10;
                stepLimit = 50.0;
            }

            if (this.AxieAwgNavigator.ArmDelay2 > delayLimit)
            {
                this.AxieAwgNavigator.ArmDelay2 = delayLimit;
            }

            this.AxieAwgNavigator.ArmCoarseDelay2 = Math.Round(this.AxieAwgNavigator.ArmCoarseDelay2 * 10E+11 / stepLimit) * stepLimit / 10E+11;
            this.AxieAwgNavigator.ArmDelay2 = Math.Round(this.AxieAwgNavigator.ArmDelay2 * 10E+13) / 10E+13;

            // Offsets of both outputs are clamped to the queried bounds only when an address is
            // set and MaxDiffOffset1 is nonzero. While MaxDiffOffset1 is 0, the offsets are left
            // as they are.
            if (!string.IsNullOrEmpty(this.Address) && AxieAwgNavigator.MaxDiffOffset1 != 0)
            {
                if (this.AxieAwgNavigator.Output1DiffOffset < AxieAwgNavigator.MinDiffOffset1)
                {
                    this.AxieAwgNavigator.Output1DiffOffset = AxieAwgNavigator.MinDiffOffset1;
                }

                if (this.AxieAwgNavigator.Output1DiffOffset > AxieAwgNavigator.MaxDiffOffset1)
                {
                    this.AxieAwgNavigator.Output1DiffOffset = AxieAwgNavigator.MaxDiffOffset1;
                }

                if (this.AxieAwgNavigator.Output2DiffOffset < AxieAwgNavigator.MinDiffOffset2)
                {
                    this.AxieAwgNavigator.Output2DiffOffset = AxieAwgNavigator.MinDiffOffset2;
                }

                if (this.AxieAwgNavigator.Output2DiffOffset > AxieAwgNavigator.MaxDiffOffset2)
                {
                    this.AxieAwgNavigator.Output2DiffOffset = AxieAwgNavigator.MaxDiffOffset2;
                }
            }

            // The reference frequency is held within 1 MHz to 200 MHz, and the external raster
            // below within 1 GHz to 7.2 GHz.
            if (this.AxieAwgNavigator.ReferenceFrequency < 1000000.0)
            {
                this.AxieAwgNavigator.ReferenceFrequency = 1000000.0;
            }

            if (this.AxieAwgNavigator.ReferenceFrequency > 200000000.0)
            {
                this.AxieAwgNavigator.ReferenceFrequency = 200000000.0;
            }

            if (this.AxieAwgNavigator.ExternalFrequencyRaster < 1e9)
            {
                this.AxieAwgNavigator.ExternalFrequencyRaster = 1e9;
            }

            if (this.AxieAwgNavigator.ExternalFrequencyRaster > 7.2e9)
            {
                this.AxieAwgNavigator.ExternalFrequencyRaster = 7.2e9;
            }

            double lowerLimit;
            double upperLimit; 

            // 1.4 / 0.2 apply only if the route is none of the three listed.
            upperLimit = 1.4;
            lowerLimit = 0.2;

            // The voltage bounds depend only on output 1's route but are applied to both DAC
            // voltages: Direct 0.1 to 0.7, DC 0.15 to 1.0, AC 0.2 to 2.0.
            AxieAwgOutputRoute route = this.AxieAwgNavigator.Output1Route;

            switch (route)
            {
                case AxieAwgOutputRoute.Direct:
                    upperLimit = 0.7;
                    lowerLimit = 0.1;
                    break;
                case AxieAwgOutputRoute.DC:
                    upperLimit = 1.0;
                    lowerLimit = 0.15;
                    break;
                case AxieAwgOutputRoute.AC:
                    upperLimit = 2.0;
                    lowerLimit = 0.2;
                    break;
            }

            // The lower bound is applied before the upper one, and every pair has lower below
            // upper, so the result always lands in range. For example, with Direct a voltage of
            // 0.9 becomes 0.7.
            if (this.AxieAwgNavigator.Dac1Voltage < lowerLimit)
            {
                this.AxieAwgNavigator.Dac1Voltage = lowerLimit;
            }

            if (this.AxieAwgNavigator.Dac1Voltage > upperLimit)
            {
                this.AxieAwgNavigator.Dac1Voltage = upperLimit;
            }

            if (this.AxieAwgNavigator.Dac2Voltage < lowerLimit)
            {
                this.AxieAwgNavigator.Dac2Voltage = lowerLimit;
            }

            if (this.AxieAwgNavigator.Dac2Voltage > upperLimit)
            {
                this.AxieAwgNavigator.Dac2Voltage = upperLimit;
            }

            // The offset bounds reuse upperLimit and lowerLimit; a route that is not listed keeps
            // the voltage bounds set above.
            switch (this.AxieAwgNavigator.Output1Route)
            {
                case AxieAwgOutputRoute.Direct:
                    upperLimit = 0.02;
                    lowerLimit = -0.02;
                    break;
                case AxieAwgOutputRoute.DC:
                    upperLimit = 1.0;
                    lowerLimit = -0.5;
                    break;
                case AxieAwgOutputRoute.AC:
                    upperLimit = 2.0;
                    lowerLimit = 0.2;
                    break;
            }

            // Both offsets are clamped only when output 1's route is not AC. For example, with
            // Direct an offset of 0.05 becomes 0.02, and with DC -0.8 becomes -0.5.
            if (this.AxieAwgNavigator.Output1Route != AxieAwgOutputRoute.AC)
            {
                if (this.AxieAwgNavigator.Dac1VoltageOffset < lowerLimit)
                {
                    this.AxieAwgNavigator.Dac1VoltageOffset = lowerLimit;
                }

                if (this.AxieAwgNavigator.Dac1VoltageOffset > upperLimit)
                {
                    this.AxieAwgNavigator.Dac1VoltageOffset = upperLimit;
                }

                if (this.AxieAwgNavigator.Dac2VoltageOffset < lowerLimit)
                {
                    this.AxieAwgNavigator.Dac2VoltageOffset = lowerLimit;
                }

                if (this.AxieAwgNavigator.Dac2VoltageOffset > upperLimit)
                {
                    this.AxieAwgNavigator.Dac2VoltageOffset = upperLimit;
                }
            }

            #endregion === Range limit check ===
        }
    }
}
