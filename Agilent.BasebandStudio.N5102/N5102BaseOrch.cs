using System;
using System.Threading;

namespace Agilent.BasebandStudio.N5102
{
	/// <summary>
	/// Base of the N5102 orchestrators: writes and reads the registers of one FPGA page through
	/// the module's SSIO link. Derived classes set the FPGA, page and register size.
	/// </summary>
	public class N5102BaseOrch
	{
		protected N5102_DigBus_Device m_N5102DigBus;
		protected int m_fpgaId;
		protected uint m_pageAddress;
		protected uint m_registerSize;

		// DCM lock wait: polls of the I/O buffer DCM status, 1 ms apart.
		const int DCM_LOCK_POLLS = 20;

		public N5102BaseOrch(N5102_DigBus_Device device)
		{
			m_N5102DigBus = device;
		}

		protected void writeRegister(N5102ControlRegister reg, int value)
		{
			writeRegister((uint)reg, (uint)value);
		}

		protected void writeRegister(N5102ControlRegister reg, uint value)
		{
			writeRegister((uint)reg, value);
		}

		protected void writeRegister(uint reg, uint value)
		{
			m_N5102DigBus.writeRegister(m_fpgaId, m_pageAddress, m_registerSize, reg, value);
		}

		protected uint readRegister(N5102ControlRegister reg)
		{
			uint value;
			if (!m_N5102DigBus.readRegister(m_fpgaId, m_pageAddress, m_registerSize, (uint)reg, out value))
			{
				throw new ApplicationException("The N5102A did not answer the read of register " + reg + ".");
			}
			return value;
		}

		protected void ASSERT(bool b)
		{
			if (!b)
			{
				throw new Exception("ASSERT called in N5102 orchestrator.");
			}
		}

		/// <summary>
		/// Waits until no DCM of the I/O buffer FPGA reports unlocked, or gives up after
		/// DCM_LOCK_POLLS polls. A module that does not answer is not waited for.
		/// </summary>
		protected void waitForDcmLock()
		{
			uint status;
			for (int i = 0; i < DCM_LOCK_POLLS; i++)
			{
				if (!m_N5102DigBus.readRegister((int)N5102Fpgas.N5102_IO_BUFF_FPGA, m_pageAddress, m_registerSize,
					(uint)N5102IoBufferRegister.IOBUFF_DCM_STATUS_REGISTER, out status))
					return;
				if ((status & (uint)N5102IobuffStatusBits.EXPL_IOBUFF_ALL) == 0)
					return;
				Thread.Sleep(1);
			}
		}
	}
}
