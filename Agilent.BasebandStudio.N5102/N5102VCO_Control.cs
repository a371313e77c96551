using System;

namespace Agilent.BasebandStudio.N5102
{
	/// <summary>
	/// The module's clock synthesizer (VCO, 200-400 MHz) on the apps FPGA. Its frequency is the
	/// reference times a fixed point multiplier held in four 16-bit registers.
	/// </summary>
	public class N5102VCO_Control : N5102BaseOrch
	{
		// Multiplier word: 16 integer bits and 48 fraction bits.
		const int FREQ_FRACTION_BITS = 48;
		const uint LOCKED = 1;

		public N5102VCO_Control(N5102_DigBus_Device device): base(device)
		{
			m_fpgaId = (int)N5102Fpgas.N5102_APPS_FPGA;
			m_pageAddress = 1;
			m_registerSize = 32;
		}

		public void reset()
		{
			writeRegister(N5102ControlRegister.TIMEBASE_RESET_REGISTER, 1);
			writeRegister(N5102ControlRegister.TIMEBASE_RESET_REGISTER, 0);
		}

		public void setEnableState(bool on)
		{
			writeRegister(N5102ControlRegister.VCO_ON_OFF_REGISTER, on ? 1 : 0);
		}

		/// <summary>
		/// Sets the VCO to out_rate from a reference of ref_frequency (undivided). For example 400
		/// MHz from 10 MHz is the multiplier 40.
		/// </summary>
		public void setFrequency(double out_rate, double ref_frequency)
		{
			ASSERT(ref_frequency > 0);
			ulong word = (ulong)Math.Round(out_rate / ref_frequency * Math.Pow(2, FREQ_FRACTION_BITS));

			writeRegister(N5102ControlRegister.REF_DIVIDER_REGISTER, 1);
			writeRegister(N5102ControlRegister.PAREN_FREQ_0_REGISTER, (uint)(word & 0xFFFF));
			writeRegister(N5102ControlRegister.PAREN_FREQ_1_REGISTER, (uint)((word >> 16) & 0xFFFF));
			writeRegister(N5102ControlRegister.PAREN_FREQ_2_REGISTER, (uint)((word >> 32) & 0xFFFF));
			writeRegister(N5102ControlRegister.PAREN_FREQ_3_REGISTER, (uint)((word >> 48) & 0xFFFF));
			// The four parts take effect together on the load strobe.
			writeRegister(N5102ControlRegister.PAREN_FREQ_LOAD_REGISTER, 1);
			writeRegister(N5102ControlRegister.PAREN_FREQ_LOAD_REGISTER, 0);
		}

		/// <summary>
		/// False when the module does not answer.
		/// </summary>
		public bool getLockStatus()
		{
			uint status;
			return m_N5102DigBus.readRegister(m_fpgaId, m_pageAddress, m_registerSize,
				(uint)N5102ControlRegister.TIMEBASE_LOCK_REGISTER, out status) && (status & LOCKED) == LOCKED;
		}
	}
}
