using System;

namespace Agilent.BasebandStudio.N5102
{
	/// <summary>
	/// The FIR resampler on the apps FPGA. Gains, offsets, scales and the time step are written as
	/// signed fixed point numbers with 16 fraction bits.
	/// </summary>
	public class N5102Resampler_Control : N5102BaseOrch
	{
		const int FRACTION_BITS = 16;
		// Time step: coarse (whole input samples) and fine (32-bit fraction) parts.
		const double FINE_TIME_SCALE = 4294967296.0;

		public N5102Resampler_Control(N5102_DigBus_Device device): base(device)
		{
			m_fpgaId = (int)N5102Fpgas.N5102_APPS_FPGA;
			m_pageAddress = 1;
			m_registerSize = 32;
		}

		static uint toFixed(double value)
		{
			return (uint)(int)Math.Round(value * (1 << FRACTION_BITS));
		}

		/// <summary>
		/// Unity gain, no offset, and the default scale (the resampler takes scales doubled).
		/// </summary>
		public void reset()
		{
			setGain(1.0, 1.0);
			setOffset(0.0, 0.0);
			setScale(2.0, 0.0);
		}

		public void setEnableState(bool enable)
		{
			// A disabled resampler is held in reset.
			writeRegister(N5102ControlRegister.RESAMPLER_RESET_REGISTER, enable ? 0 : 1);
		}

		public void setGain(double i_gain, double q_gain)
		{
			writeRegister(N5102ControlRegister.RESAMPLER_REAL_GAIN_REGISTER, toFixed(i_gain));
			writeRegister(N5102ControlRegister.RESAMPLER_IMAG_GAIN_REGISTER, toFixed(q_gain));
		}

		public void setOffset(double i_offset, double q_offset)
		{
			writeRegister(N5102ControlRegister.RESAMPLER_REAL_OFFSET_REGISTER, toFixed(i_offset));
			writeRegister(N5102ControlRegister.RESAMPLER_IMAG_OFFSET_REGISTER, toFixed(q_offset));
		}

		public void setScale(double real_scale, double imag_scale)
		{
			writeRegister(N5102ControlRegister.RESAMPLER_REAL_SCALE_REGISTER, toFixed(real_scale));
			writeRegister(N5102ControlRegister.RESAMPLER_IMAG_SCALE_REGISTER, toFixed(imag_scale));
		}

		/// <summary>
		/// The resampler steps through the input by in_rate / out_rate input samples per output
		/// sample. For example 75 MHz in, 100 MHz out gives coarse 0, fine 0.75 * 2^32.
		/// </summary>
		public void setOversampleRatio(double in_rate, double out_rate)
		{
			ASSERT(out_rate > 0);
			double step = in_rate / out_rate;
			double coarse = Math.Floor(step);
			writeRegister(N5102ControlRegister.RESAMPLER_COARSE_TIME_REGISTER, (uint)coarse);
			writeRegister(N5102ControlRegister.RESAMPLER_FINE_TIME_REGISTER, (uint)Math.Floor((step - coarse) * FINE_TIME_SCALE));
		}

		/// <summary>
		/// Drops the given number of low bits from the resampler's 21-bit output.
		/// </summary>
		public void setNoiseRoundingMask(uint bits)
		{
			writeRegister(N5102ControlRegister.RESAMPLER_MODE_REGISTER, bits);
		}
	}
}
