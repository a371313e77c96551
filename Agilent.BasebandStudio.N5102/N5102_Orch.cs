/*
 * Programs the N5102 apps FPGA through writeRegister and readRegister inherited from
 * N5102BaseOrch, and passes VCO and resampler detail to two helper controllers built in the
 * constructor. Each setter turns a caller setting, such as clock source and rate, resampling
 * ratio, port mapping, polarity or trigger, into codes from the constant table at the end. Status
 * alarms are gated by two mask words kept on the shared m_N5102DigBus object. Each enable or
 * disable edits the cached word and rewrites its whole register, and the clock, resampler and
 * direction setters mask or unmask alarms to match their new mode. Several steps end in fixed
 * millisecond sleeps.
 */
using System;
using System.Threading;
namespace Agilent.BasebandStudio.N5102
{
	public class N5102_Orch: N5102BaseOrch
	{
		// Constructor
		public N5102_Orch(N5102_DigBus_Device device): base(device)
		{
			// Targets the apps FPGA, id 1 of the three ids declared below, with page 1 and 32-bit
			// registers; these base-class fields are set before any method here writes a register.
			m_fpgaId = FPGA_ID_APPS;
			m_pageAddress = 1;
			m_registerSize = 32;
			mClkSource = N5102ClockSource.Internal;

			// Both helpers are built on the same device object passed to the base class, so they
			// and this class drive one instrument.
			m_vcoControl = new N5102VCO_Control(device);
			m_resamplerControl= new N5102Resampler_Control(device);

			// Both cached masks start at 0, so every status bit is masked. Nothing reaches the
			// mask registers until a mask setter or reset() runs, and reset() then unmasks all
			// bits.
			m_N5102DigBus.m_appsStatusMask		= 0;
			m_N5102DigBus.m_iobuffStatusMask	= 0;
			
			// setClocksPerSample skips the write when the value equals m_cps, so starting at 0
			// makes the first call with any positive count reach the register; a call with 0 is
			// still skipped.
			m_cps= 0;		// forces writing of this register
		}

		/// <summary>
		/// Holds the master reset and the I/O-buffer output disable both at 1; no method in this
		/// class writes RESET_OFF to either register, and setLoopbackMode uses this for its OFF
		/// mode.
		/// </summary>
		public void disable()
		{
			//--- Set master reset on
			writeRegister(N5102ControlRegister.MASTER_RESET_REGISTER, RESET_ON);
			writeRegister(N5102ControlRegister.IOBUFF_DISABLE_OUTPUT_REGISTER, RESET_ON);
		}

		// --------------------------------------------------------
		// Clocking methods
		public bool isVcoLocked()
		{ 
			if (m_vcoControl != null) 
				return m_vcoControl.getLockStatus();
			else
			{
				throw new ApplicationException("checking VCO lock on null object.");
			}
		}
		
		public void setSystemClock(
			double output_rate,
			N5102ClockSource clk_source,
			double ref_frequency,
			N5102ClockSource ref_source)
		{
			// The chosen source is recorded first; output_rate is the requested clock, while the
			// VCO is tuned to a doubled copy of it.
			mClkSource = clk_source;

			switch (clk_source)
			{
				case N5102ClockSource.Internal:
				{
					// --- Setup VCO
					if (m_vcoControl == null)
					{
						ASSERT (false);
						return;
					}
					
					// The VCO is reset before its divider, source and frequency are rewritten.
					m_vcoControl.reset();
					
					// If the clock rate is not above 200 MHz, we will divide the VCO by
					// the smallest power of two that brings out_rate above 200 MHz
					// Thus at the end of the next block out_rate will be between 200 MHz and 400 MHz
					double out_rate = output_rate;
					// output_rate must be positive, since 0 or a negative rate never doubles past
					// 200 MHz. Example: 50 MHz doubles to 100, 200 and then 400 MHz, because
					// exactly 200 MHz still loops, leaving powerOfTwo 3. 250 MHz skips the loop
					// with powerOfTwo 0, and a rate above 400 MHz also skips it and then fails the
					// range assert.
					int powerOfTwo = 0;
					while(out_rate <= 200e6)
					{
						out_rate *= 2.0;
						++powerOfTwo;
					}
					ASSERT(out_rate >= 200e6 && out_rate <= 400e6);

					// The register gets the exponent, not the divisor: the 3 from the example
					// above means divide by 8.
					writeRegister(N5102ControlRegister.VCO_CLK_DIVIDER_REGISTER, powerOfTwo);
					writeRegister(N5102ControlRegister.CLK_SOURCE_REGISTER, CLOCK_SOURCE_INTERNAL);
					m_vcoControl.setEnableState(true);

					// Only Internal and External are valid reference sources; any other value
					// asserts and leaves the reference register as it was.
					switch (ref_source)
					{
						case N5102ClockSource.Internal:
						{
							writeRegister(N5102ControlRegister.REFERENCE_SEL_REGISTER, REFERENCE_SOURCE_INTERNAL);
							break;
						}
						case N5102ClockSource.External:
						{
							writeRegister(N5102ControlRegister.REFERENCE_SEL_REGISTER, REFERENCE_SOURCE_EXTERNAL);
							break;
						}
						default:
						{
							ASSERT(false);
							break;
						}
					}

					// setFrequency requires CLK_SOURCE_REGISTER to be set correctly
					m_vcoControl.setFrequency(out_rate, ref_frequency);

					// The VCO unlock alarm is unmasked only with an external reference and masked
					// with the internal one.
					setAppsStatusBitEnable ((ref_source == N5102ClockSource.External), N5102StatusBits.EXPL_STAT_VCO_UNLOCK);
					break;
				}
				case N5102ClockSource.External:
				{
					// A divider of 0 and a disabled VCO are shared by every branch that does not
					// run the VCO.
					writeRegister(N5102ControlRegister.VCO_CLK_DIVIDER_REGISTER, 0);
					writeRegister(N5102ControlRegister.CLK_SOURCE_REGISTER, CLOCK_SOURCE_EXTERNAL);
					m_vcoControl.setEnableState(false);

					// On External Clock, ignore the VCO lock status
					setAppsStatusBitEnable (false, N5102StatusBits.EXPL_STAT_VCO_UNLOCK);
					break;
				}
				case N5102ClockSource.Device:
				{
					writeRegister(N5102ControlRegister.VCO_CLK_DIVIDER_REGISTER, 0);
					writeRegister(N5102ControlRegister.CLK_SOURCE_REGISTER, CLOCK_SOURCE_DUT);
					m_vcoControl.setEnableState(false);
					
					// On Device Clock, ignore the VCO lock status
					setAppsStatusBitEnable (false, N5102StatusBits.EXPL_STAT_VCO_UNLOCK);
					break;
				}
				default:
				{
					// An unknown source asserts, then falls back to the internal source code with
					// the VCO disabled and its unlock alarm masked.
					ASSERT(false);
					writeRegister(N5102ControlRegister.VCO_CLK_DIVIDER_REGISTER, 0);
					writeRegister(N5102ControlRegister.CLK_SOURCE_REGISTER, CLOCK_SOURCE_INTERNAL);
					m_vcoControl.setEnableState(false);

					// Ignore the VCO lock status
					setAppsStatusBitEnable (false, N5102StatusBits.EXPL_STAT_VCO_UNLOCK);
					break;
				}
			}
			
			// --- Setup the clock frequency band
			if (output_rate < 10e6)
			{
				// Bands are picked from the requested output_rate, not the doubled VCO rate; under
				// 10 MHz all three I/O-buffer clock alarms are masked.
				writeRegister (N5102ControlRegister.CLK_FREQ_BAND_REGISTER, CLOCK_FREQ_BAND_1KHZ_TO_10MHZ);
				setIobuffStatusBitEnable (false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM1_UNLOCK);
				setIobuffStatusBitEnable (false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM2_UNLOCK);
				setIobuffStatusBitEnable (false, N5102IobuffStatusBits.EXPL_IOBUFF_NO_CLOCK);
			}
			else if (output_rate < 25e6)
			{
				// From 10 MHz to under 25 MHz, for example 20 MHz, band 1 is selected and DCM2
				// unlock and no-clock are unmasked.
				writeRegister (N5102ControlRegister.CLK_FREQ_BAND_REGISTER, CLOCK_FREQ_BAND_10MHZ_TO_25MHZ);
				setIobuffStatusBitEnable (true, N5102IobuffStatusBits.EXPL_IOBUFF_DCM2_UNLOCK);
				setIobuffStatusBitEnable (false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM1_UNLOCK);
				setIobuffStatusBitEnable (true, N5102IobuffStatusBits.EXPL_IOBUFF_NO_CLOCK);
			}
			else if (output_rate <= 200e6)
			{
				// From 25 MHz up to and including 200 MHz, only DCM1 unlock is unmasked.
				writeRegister (N5102ControlRegister.CLK_FREQ_BAND_REGISTER, CLOCK_FREQ_BAND_25MHZ_TO_200MHZ);
				setIobuffStatusBitEnable (false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM2_UNLOCK);
				setIobuffStatusBitEnable (true, N5102IobuffStatusBits.EXPL_IOBUFF_DCM1_UNLOCK);
				setIobuffStatusBitEnable (false, N5102IobuffStatusBits.EXPL_IOBUFF_NO_CLOCK);
			}
			else
			{
				// Above 200 MHz all three alarms are masked again. Each mask call rewrites the
				// whole register, so every branch makes three mask writes.
				writeRegister (N5102ControlRegister.CLK_FREQ_BAND_REGISTER, CLOCK_FREQ_BAND_200MHZ_TO_400MHZ);
				setIobuffStatusBitEnable (false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM1_UNLOCK);
				setIobuffStatusBitEnable (false, N5102IobuffStatusBits.EXPL_IOBUFF_DCM2_UNLOCK);
				setIobuffStatusBitEnable (false, N5102IobuffStatusBits.EXPL_IOBUFF_NO_CLOCK);
			}
		}

		/// <summary>
		/// Keeps the resampler output FIFO in reset for the whole reprogramming and masks overflow
		/// while the resampler is off. The FIFO is released and a 30 ms wait follows in every case,
		/// even when the resampler stays disabled.
		/// </summary>
		public void setupResampler(
			double in_rate,
			double out_rate)
		{

			// divider stays 1 unless the loop below halves the input rate; it is the input
			// division written to DATA_DIVIDER_REGISTER at the end.
			int divider = 1;

			// reset output fifo
			writeRegister(N5102ControlRegister.RESAMPLER_OUT_FIFO_RESET, RESET_ON);

			// disable resampling
			m_resamplerControl.setEnableState(false);
			setAppsStatusBitEnable(false, N5102StatusBits.EXPL_STAT_RESAMP_OVFLW);

			// Equal rates, or a zero rate, leave the resampler disabled, its overflow alarm masked
			// and the divider at 1.
			if (out_rate != in_rate
				&&  in_rate != 0
				&&  out_rate != 0)
			{
				// While the output rate is <= 1/4 of the input rate, we will divide the input by 2
				// until input < 4*output
				while(in_rate / out_rate >= 4.0)
				{
					// Example: in 100 MHz, out 10 MHz gives ratio 10, so divider 2 and in 50 MHz.
					// Ratio 5 then gives divider 4 and in 25 MHz, and ratio 2.5 stops the loop, so
					// the resampler gets 25 MHz to 10 MHz and the register gets 4. Upsampling,
					// with in below out, never enters the loop.
					divider = divider * 2;
					in_rate /= 2.0; 
				}

				m_resamplerControl.setOversampleRatio( in_rate, out_rate);

				// enable resampler
				m_resamplerControl.setEnableState(true);

				// Overflow is unmasked only once the resampler is enabled.
				setAppsStatusBitEnable (true, N5102StatusBits.EXPL_STAT_RESAMP_OVFLW);
			}
			
			// A divider of 1 is written as 0
			if (divider == 1)
				divider = 0;
			// Other divider values go in as the divisor itself (2, 4, 8 and so on), unlike the VCO
			// divider register, which takes the exponent.
			writeRegister(N5102ControlRegister.DATA_DIVIDER_REGISTER, divider);
		
			// release resampler output FIFO
			writeRegister(N5102ControlRegister.RESAMPLER_OUT_FIFO_RESET, RESET_OFF);
			// Thread.Sleep takes milliseconds, so this waits 30 ms.
			System.Threading.Thread.Sleep(DELAY_AFTER_RESAMPLER_SETUP);
		}

		// Reset order: 1) Master reset and N5102_VCO_Control
		// 2) Resampler
		// 3) N5102_Resample_Control
		// 4) Status mask
		public void reset()
		{
			// Master reset and N5102_VCO_Control first
			writeRegister(N5102ControlRegister.MASTER_RESET_REGISTER, RESET_ON);
			// Master reset is set but not released here; the VCO helper is reset only if it
			// exists.
			if (m_vcoControl != null) 
				m_vcoControl.reset();

			// Resampler reset
			writeRegister(N5102ControlRegister.RESAMPLER_RESET_REGISTER, RESET_ON);
			// The resampler reset is a pulse, on then off, so the resampler leaves reset before
			// this method returns.
			writeRegister(N5102ControlRegister.RESAMPLER_RESET_REGISTER, RESET_OFF);
	
			// Resampler_Control
			if (m_resamplerControl != null)
				m_resamplerControl.reset();
			// Reset status masks
			setAppsStatusBitEnable (true, N5102StatusBits.EXPL_STAT_ALL);
			// Unmasking all bits writes both mask registers and undoes any masking done by earlier
			// clock, resampler or direction setup, so those setters must run again after a reset
			// for their masks to apply.
			setIobuffStatusBitEnable (true, N5102IobuffStatusBits.EXPL_IOBUFF_ALL);
		}

		/// <summary>
		/// bit_mask may combine several flags, as bypassResampler does. Enable ORs them into the
		/// cached word, disable clears only those bits, and the whole word is then written.
		/// Example: cached 0101 with 0100 disabled becomes 0001.
		/// </summary>
		public void setAppsStatusBitEnable (bool enable, N5102StatusBits bit_mask)
		{
			if (enable) 
			{
				m_N5102DigBus.m_appsStatusMask |= (uint) bit_mask;
			}
			else
			{ 
				m_N5102DigBus.m_appsStatusMask &= ~(uint) bit_mask;
			}
			setStatusMask (N5102ControlRegister.APPS_MASK_REGISTER, m_N5102DigBus.m_appsStatusMask);
		}

		private void setStatusMask (
			N5102ControlRegister reg, 
			uint mask)
		{
			// The register id goes to writeRegister as a ushort; Convert.ToUInt16 throws
			// OverflowException if the enum value does not fit.
			writeRegister(Convert.ToUInt16 (reg), mask);
		}

		/// <summary>
		/// Pulses the reverse FIFO reset and then waits 30 ms before returning.
		/// </summary>
		public void resetInputFifos()
		{
			writeRegister(N5102ControlRegister.REV_FIFO_RESET_REGISTER, RESET_ON);
			writeRegister(N5102ControlRegister.REV_FIFO_RESET_REGISTER, RESET_OFF);
			Thread.Sleep(DELAY_AFTER_REV_FIFO_RESET);
		}

		public void setIobuffStatusBitEnable (
			bool enable, 
			N5102IobuffStatusBits bit_mask)
		{
			// Same read-modify-write as setAppsStatusBitEnable, on the I/O-buffer mask word and
			// register.
			if (enable) 
			{
				m_N5102DigBus.m_iobuffStatusMask |= (uint) bit_mask;
			}
			else
			{ 
				m_N5102DigBus.m_iobuffStatusMask &= ~(uint) bit_mask;
			}
			setStatusMask (N5102ControlRegister.IOBUFF_MASK_REGISTER, m_N5102DigBus.m_iobuffStatusMask);
		}

		public void bypassResampler (bool bypass) 
		{
			if (bypass)
			{
				// Bypass masks the three resampler alarms in a single mask write.
				writeRegister(N5102ControlRegister.RESAMPLER_BYPASS_REGISTER, RESAMPLER_BYPASS_ON);
				setAppsStatusBitEnable (false, N5102StatusBits.EXPL_STAT_RESAMP_OVFLW | 
					N5102StatusBits.EXPL_STAT_RESAMP_BACKUP | 
					N5102StatusBits.EXPL_STAT_RESAMP_FIFO_EMPTY);
				// Force clock divider to divide by 1 when changing downconvert rate
				writeRegister(N5102ControlRegister.DATA_DIVIDER_REGISTER, 0);

			}
			else 
			{
				// Turning bypass off unmasks the same three alarms but leaves
				// DATA_DIVIDER_REGISTER untouched.
				writeRegister(N5102ControlRegister.RESAMPLER_BYPASS_REGISTER, RESAMPLER_BYPASS_OFF);
				setAppsStatusBitEnable (true, N5102StatusBits.EXPL_STAT_RESAMP_OVFLW | 
					N5102StatusBits.EXPL_STAT_RESAMP_BACKUP | 
					N5102StatusBits.EXPL_STAT_RESAMP_FIFO_EMPTY);
			}
		}

		public void setClockPhase(uint phase)
		{
			// The register codes are not in degree order: 90 degrees is 3 and 270 is 1. 360 is
			// treated as 0; any other angle asserts and leaves the register unchanged.
			switch (phase)
			{
				case 0:
				case 360:
					writeRegister(N5102ControlRegister.CLK_PHASE_REGISTER, CLOCK_PHASE_0_DEG);
					break;
				case 90:
					writeRegister(N5102ControlRegister.CLK_PHASE_REGISTER, CLOCK_PHASE_90_DEG);
					break;
				case 180:
					writeRegister(N5102ControlRegister.CLK_PHASE_REGISTER, CLOCK_PHASE_180_DEG);
					break;
				case 270:
					writeRegister(N5102ControlRegister.CLK_PHASE_REGISTER, CLOCK_PHASE_270_DEG);
					break;
				default:
					ASSERT(false);
					break;
			}
		}
		
		/// <summary>
		/// The DCMs are reset and relocked before the new skew is written, and a 10 ms wait follows
		/// the write.
		/// </summary>
		public void setClockSkew(
			double skew,
			double clockRate)
		{

			// Reset the DCMs before setting the skew
			resetDCMs();

			// skew times clockRate times 256, rounded half up by Floor(x + 0.5); with skew in
			// seconds and clockRate in hertz the unit is 1/256 of a clock period. Example: 2 ns at
			// 100 MHz gives 51.2, plus 0.5 is 51.7, floored to 51. Convert.ToInt32 throws
			// OverflowException if the result is outside int.
			int skewSetting = Convert.ToInt32(Math.Floor (skew * clockRate * 256.0 + 0.5));
			writeRegister(N5102ControlRegister.CLK_SKEW_REGISTER, skewSetting);

			System.Threading.Thread.Sleep(DELAY_AFTER_SKEW_SETTING);
		}

		public void setClocksPerSample (int cps) 
		{ 
			// m_cps caches the last written count so repeated calls do not rewrite the register;
			// reset() does not clear it.
			if (m_cps != cps) 
			{ 
				m_cps = cps;
				// The register holds the count minus one: 4 clocks per sample writes 3.
				writeRegister(N5102ControlRegister.CLKS_PER_SAMP_REGISTER, m_cps - 1);
			} 
		}

		/// <summary>
		/// Steps the DCM reset register through 3 and 2, waits in waitForDcmLock, then writes 0 to
		/// release it; setClockSkew relies on this finishing before its skew write.
		/// </summary>
		private void resetDCMs()
		{
			// Let's go into reset mode
			writeRegister(N5102ControlRegister.DCM_RESET_REGISTER, 3);
			writeRegister(N5102ControlRegister.DCM_RESET_REGISTER, 2);
			waitForDcmLock();
			// Release the DCM out of the reset
			writeRegister(N5102ControlRegister.DCM_RESET_REGISTER, 0);
		}

		public void setDataSize(uint size)
		{
			// size must not exceed 21: the mask argument 21u - size is unsigned, so 16 gives 5 but
			// 22 wraps to 4294967295.
			writeRegister(N5102ControlRegister.WORD_SIZE_REGISTER, size);
			
			// Mask off the un-needed data lines for the FIR resampler
			// Data size mask
			m_resamplerControl.setNoiseRoundingMask(21u - size);
		}

		public void setNumericFormat(N5102NumericFormat format)
		{
			// Any value other than Twos_Complement, including one outside the enum, writes offset
			// binary.
			switch(format)
			{
				case N5102NumericFormat.Twos_Complement:
					writeRegister(N5102ControlRegister.NUMERIC_FORMAT_REGISTER, NUMERIC_FORMAT_TWOS_COMPLEMENT);
					break;
				case N5102NumericFormat.Offset_Binary:
				default:
					writeRegister(N5102ControlRegister.NUMERIC_FORMAT_REGISTER, NUMERIC_FORMAT_OFFSET_BINARY);
					break;
			}
		}

		public void setDataSignalType (bool iq, N5102DataIfFormat format)
		{
			// The IF format register is written only for IF data; for IQ it keeps its last value.
			// The signal type register is written last in both cases, even after an asserted
			// unknown format.
			if (!iq)
			{
				switch (format)
				{
					case N5102DataIfFormat.FS4:
					{
						writeRegister (N5102ControlRegister.IF_FORMAT_REGISTER, IF_FORMAT_FS4);
						break;
					}
					case N5102DataIfFormat.FS8:
					{
						writeRegister (N5102ControlRegister.IF_FORMAT_REGISTER, IF_FORMAT_FS8);
						break;
					}
					case N5102DataIfFormat.ThreeFS8:
					{
						writeRegister (N5102ControlRegister.IF_FORMAT_REGISTER, IF_FORMAT_3FS8);
						break;
					}
					default:
					{
						ASSERT(false);
						break;
					}
				}
			}
			writeRegister (N5102ControlRegister.SIGNAL_TYPE_REGISTER, 
				iq ? SIGNAL_TYPE_IQ : SIGNAL_TYPE_IF);
		}

		public void setPortConfiguration(
			N5102PortConfiguration connection_type,
			N5102ParallelSignalMapping par_map,
			N5102SerialSignalMapping ser_map)
		{
			// INTERLEAVE_REGISTER is written up to three times and the last write wins. The
			// connection type sets it off, a recognised parallel mapping then overrides that, and
			// a recognised serial mapping overrides both, whatever the connection type. Example:
			// Parallel with IQ_to_Interleaved_QI and an unlisted serial mapping ends at Q first
			// (2).
			switch (connection_type)
			{
				case N5102PortConfiguration.Parallel:
					writeRegister(N5102ControlRegister.PORT_CONFIG_REGISTER, PORT_CONFIG_PARALLEL);
					writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_OFF);
					break;
				case N5102PortConfiguration.Serial:
					writeRegister(N5102ControlRegister.PORT_CONFIG_REGISTER, PORT_CONFIG_SERIAL);
					writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_OFF);
					break;
				// An unknown connection type leaves PORT_CONFIG_REGISTER unchanged.
				default:
					writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_OFF);
					ASSERT (false);
					break;
			}

			// Setup additional modes for parallel mode
			switch (par_map)
			{
				// Real IF to real IF writes the same Q-first code as IQ_to_Interleaved_QI.
				case N5102ParallelSignalMapping.Real_IF_to_Real_IF:
				{
					writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_Q_FIRST);
					break;
				}
				case N5102ParallelSignalMapping.IQ_to_Interleaved_IQ:
				{
					writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_I_FIRST);
					break;
				}
				case N5102ParallelSignalMapping.IQ_to_Interleaved_QI:
				{
					writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_Q_FIRST);
					break;
				}
				default:
				{
					break;
				}
			}

			// Setup additional modes for serial mode
			switch (ser_map)
			{
				case N5102SerialSignalMapping.IQ_to_Sample_Interleaved_IQ:
				{
					writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_INTERLEAVE_I_FIRST);
					break;
				}
				case N5102SerialSignalMapping.IQ_to_Bit_Interleaved_IQ:
				{
					writeRegister(N5102ControlRegister.INTERLEAVE_REGISTER, IQ_BIT_INTERLEAVE);
					break;
				}
				default:
				{
					break;
				}
			}
		}

		public void setPhysicalInterface(N5102IoBufferFpgaType fpga_type)
		{
			// IN and OUT variants of a logic family get the same voltage code, and all DigBus
			// variants share the 2.5 V code with CMOS25.
			switch(fpga_type)
			{
				case N5102IoBufferFpgaType.CMOS15_OUT:
				case N5102IoBufferFpgaType.CMOS15_IN:
					writeRegister(N5102ControlRegister.VOUT_SELECT_REGISTER, LOGIC_VOLTAGE_15);
					break;
				case N5102IoBufferFpgaType.CMOS18_OUT:
				case N5102IoBufferFpgaType.CMOS18_IN:
					writeRegister(N5102ControlRegister.VOUT_SELECT_REGISTER, LOGIC_VOLTAGE_18);
					break;
				case N5102IoBufferFpgaType.DigBus_OUT:
				case N5102IoBufferFpgaType.CMOS25_OUT:
				case N5102IoBufferFpgaType.DigBusIF_OUT:
				case N5102IoBufferFpgaType.DigBusSER_OUT:
				case N5102IoBufferFpgaType.DigBus_IN:
				case N5102IoBufferFpgaType.CMOS25_IN:
					writeRegister(N5102ControlRegister.VOUT_SELECT_REGISTER, LOGIC_VOLTAGE_25);
					break;
				case N5102IoBufferFpgaType.LVTTL_OUT:
				case N5102IoBufferFpgaType.CMOS33_OUT:
				case N5102IoBufferFpgaType.LVTTL_IN:
				case N5102IoBufferFpgaType.CMOS33_IN:
					writeRegister(N5102ControlRegister.VOUT_SELECT_REGISTER, LOGIC_VOLTAGE_33);
					break;
				default:
					ASSERT(false);
					break;
			}
		}

		public void setBitOrder(bool bit_order_msb)
		{
			writeRegister(N5102ControlRegister.BIT_ORDER_REGISTER, 
				bit_order_msb ? BIT_ORDER_MSB : BIT_ORDER_LSB);
		}

		public void setWordAlignment(bool align_to_msb)
		{
			writeRegister(N5102ControlRegister.BIT_ALIGNMENT_REGISTER, 
				align_to_msb ? BIT_ALIGN_MSB : BIT_ALIGN_LSB);
		}

		public void setDataIqPolarity(bool i_pos, bool q_pos)
		{
			// A false flag selects inversion of that channel, so both false writes
			// DATA_INVERT_BOTH; the four branches cover every pair.
			if (i_pos && q_pos)
				writeRegister(N5102ControlRegister.DATA_INVERT_REGISTER, DATA_INVERT_NONE);
			else if (!i_pos && q_pos)
				writeRegister(N5102ControlRegister.DATA_INVERT_REGISTER, DATA_INVERT_I);
			else if (i_pos && !q_pos)
				writeRegister(N5102ControlRegister.DATA_INVERT_REGISTER, DATA_INVERT_Q);
			else if (!i_pos && !q_pos)
				writeRegister(N5102ControlRegister.DATA_INVERT_REGISTER, DATA_INVERT_BOTH);
			else 
				ASSERT (false);
		}
		
		public void setDataNegation(bool i_negative, bool q_negative)
		{
			// Here the sense is the reverse of setDataIqPolarity: true selects negation of that
			// channel.
			if (!i_negative && !q_negative)
				writeRegister(N5102ControlRegister.DATA_NEGATE_REGISTER, DATA_NEGATE_NONE);
			else if (i_negative && !q_negative)
				writeRegister(N5102ControlRegister.DATA_NEGATE_REGISTER, DATA_NEGATE_I);
			else if (!i_negative && q_negative)
				writeRegister(N5102ControlRegister.DATA_NEGATE_REGISTER, DATA_NEGATE_Q);
			else if (i_negative && q_negative)
				writeRegister(N5102ControlRegister.DATA_NEGATE_REGISTER, DATA_NEGATE_BOTH);
			else
				ASSERT (false);
		}

		public void setFrameDelay(int _delay)
		{
			// The delay goes to the register unchanged, with no range check.
			writeRegister(N5102ControlRegister.FRAME_DELAY_REGISTER, _delay);
		}

		public void setFramePolarity(bool positive)
		{
			writeRegister(N5102ControlRegister.FRAME_POLARITY_REGISTER, 
				positive ? FRAME_POLARITY_POSITIVE : FRAME_POLARITY_NEGATIVE);
		}

		public void setDataIqSwap (bool iq_swap)
		{
			writeRegister(N5102ControlRegister.IQ_SWAP_REGISTER, 
				iq_swap ? IQ_DATA_SWAP_ON : IQ_DATA_SWAP_OFF);
		}

		public void setScale(double real_scale, double imag_scale)
		{
			// The resampler takes the client provided scales doubled
			real_scale = real_scale * 2.0;
			imag_scale = imag_scale * 2.0;

			// Example: 0.5 and 0.25 from the caller reach the resampler as 1.0 and 0.5.
			m_resamplerControl.setScale( real_scale, imag_scale);
		}

		public void setOffset(double i_offset, double q_offset)
		{
			// Offsets and gains pass to the resampler unchanged, unlike setScale.
			m_resamplerControl.setOffset(i_offset, q_offset);
		}

		public void setGain(double i_gain, double q_gain) 
		{
			m_resamplerControl.setGain(i_gain, q_gain);
		}

		public void setDataDirection(bool input)
		{
			// Input direction unmasks the I/O-buffer underflow and overflow alarms and output
			// masks them; the mask is written before the direction register.
			this.setAppsStatusBitEnable (input, N5102StatusBits.EXPL_STAT_IOBUF_UFLOW | N5102StatusBits.EXPL_STAT_IOBUF_OFLOW);
			writeRegister(N5102ControlRegister.DATA_DIRECTION_REGISTER, 
				input ? DATA_DIRECTION_INPUT : DATA_DIRECTION_OUTPUT);
		}

		public void setLoopbackMode(N5102LoopbackModeType mode)
		{
			// Modes without a case write nothing.
			switch(mode)
			{
				// OFF calls disable(), which holds master reset and output disable, rather than
				// writing LOOPBACK_MODE_OFF.
				case N5102LoopbackModeType.LoopbackModeType_OFF:
					this.disable();
					break;
				case N5102LoopbackModeType.LoopbackModeType_DIGBUS:
					writeRegister(N5102ControlRegister.LOOPBACK_MODE_REGISTER, LOOPBACK_MODE_AT_HOST);
					break;
				case N5102LoopbackModeType.LoopbackModeType_DEVICE_I:
					// Device loopback forces resampler bypass directly, without the status-mask
					// changes bypassResampler makes, and sets the data direction to both.
					writeRegister(N5102ControlRegister.RESAMPLER_BYPASS_REGISTER, RESAMPLER_BYPASS_ON);
					writeRegister(N5102ControlRegister.LOOPBACK_MODE_REGISTER, LOOPBACK_MODE_I);
					writeRegister(N5102ControlRegister.DATA_DIRECTION_REGISTER, DATA_DIRECTION_BOTH);
					break;
				case N5102LoopbackModeType.LoopbackModeType_DEVICE_Q:
					writeRegister(N5102ControlRegister.RESAMPLER_BYPASS_REGISTER, RESAMPLER_BYPASS_ON);
					writeRegister(N5102ControlRegister.LOOPBACK_MODE_REGISTER, LOOPBACK_MODE_Q);
					writeRegister(N5102ControlRegister.DATA_DIRECTION_REGISTER, DATA_DIRECTION_BOTH);
					break;
			}
		}

		public void setTriggerReset(bool resetEnable) 
		{
			writeRegister(N5102ControlRegister.TRIGGER_RESET_REGISTER, resetEnable ? 1 : 0);
		}

		public void setTriggerSelectHw(bool isHwTrigger)
		{
			// The code is inverted: hardware trigger writes 0, software trigger writes 1.
			writeRegister(N5102ControlRegister.TRIGGER_SELECT_REGISTER, isHwTrigger ? 0 : 1);
		}

		public void SetSoftwareTrigger(bool value)
		{
			writeRegister(N5102ControlRegister.SOFTWARE_TRIGGER_REGISTER, value ? 1 : 0);
		}

		public void setTriggerDelay(int delayInSamples)
		{	
			writeRegister(N5102ControlRegister.TRIGGER_DELAY_REGISTER, delayInSamples);
		}
	
		public uint MarkerOffset
		{
			// The getter reads the register back through readRegister rather than returning a
			// cached value.
			get {return readRegister(N5102ControlRegister.MARKER_OFFSET_REGISTER);}
			set {writeRegister(N5102ControlRegister.MARKER_OFFSET_REGISTER, value);}
		}

		/// <summary>
		/// Ids for the three FPGAs; the constructor selects FPGA_ID_APPS.
		/// </summary>
		const int FPGA_ID_SSIO = 0;
		const int FPGA_ID_APPS	= 1;
		const int FPGA_ID_Buffer	= 2;

		const ushort RESET_ON = 1;
		const ushort RESET_OFF = 0;

		// loopback modes
		const ushort LOOPBACK_MODE_OFF = 0;
		const ushort LOOPBACK_MODE_AT_HOST = 1;
		const ushort LOOPBACK_MODE_I = 2;
		const ushort LOOPBACK_MODE_Q = 3;
		const ushort LOOPBACK_MODE_AT_IOBUF = 4;
		const ushort LOOPBACK_MODE_FORMAT = 5;
		const ushort LOOPBACK_MODE_RESAMPLER = 6;

		// Data Directions
		const ushort DATA_DIRECTION_OUTPUT = 0;
		const ushort DATA_DIRECTION_INPUT = 1;
		const ushort DATA_DIRECTION_BOTH = 2;

		// numeric formats
		const ushort NUMERIC_FORMAT_TWOS_COMPLEMENT = 0;
		const ushort NUMERIC_FORMAT_OFFSET_BINARY = 1;

		// bit orders
		const ushort BIT_ORDER_LSB = 0;
		const ushort BIT_ORDER_MSB = 1;

		// bit order in word
		const ushort BIT_ALIGN_LSB = 0;
		const ushort BIT_ALIGN_MSB = 1;

		// interleave modes
		const ushort IQ_INTERLEAVE_OFF = 0;	
		const ushort IQ_INTERLEAVE_I_FIRST = 1;
		const ushort IQ_INTERLEAVE_Q_FIRST = 2;
		const ushort IQ_BIT_INTERLEAVE = 3;

		// signal types
		const ushort SIGNAL_TYPE_IQ = 0;
		const ushort SIGNAL_TYPE_IF = 1;

		// IF data types
		const ushort IF_FORMAT_FS4 = 0;
		const ushort IF_FORMAT_FS8 = 1;
		const ushort IF_FORMAT_3FS8 = 2;

		// I/Q data negation settings
		const ushort DATA_NEGATE_NONE = 0;
		const ushort DATA_NEGATE_I = 1;
		const ushort DATA_NEGATE_Q = 2;
		const ushort DATA_NEGATE_BOTH = 3;

		// I/Q data inversion settings
		const ushort DATA_INVERT_NONE = 0;
		const ushort DATA_INVERT_I = 1;
		const ushort DATA_INVERT_Q = 2;
		const ushort DATA_INVERT_BOTH = 3;

		// port configuration types
		const ushort PORT_CONFIG_PARALLEL = 0;
		const ushort PORT_CONFIG_SERIAL	= 1;

		// clock sources
		const ushort CLOCK_SOURCE_EXTERNAL = 0;
		const ushort CLOCK_SOURCE_INTERNAL = 1;
		const ushort CLOCK_SOURCE_DUT	= 2;

		// clock phases
		const ushort CLOCK_PHASE_0_DEG	= 0;
		const ushort CLOCK_PHASE_90_DEG = 3;
		const ushort CLOCK_PHASE_180_DEG = 2;
		const ushort CLOCK_PHASE_270_DEG = 1;

		// clock skew
		const ushort CLOCK_SKEW_POLARITY_POSITIVE = 0;
		const ushort CLOCK_SKEW_POLARITY_NEGATIVE = 1;

		// clock frequency bands
		const ushort CLOCK_FREQ_BAND_1KHZ_TO_10MHZ = 0;		
		const ushort CLOCK_FREQ_BAND_10MHZ_TO_25MHZ = 1;	
		const ushort CLOCK_FREQ_BAND_25MHZ_TO_200MHZ = 2;	
		const ushort CLOCK_FREQ_BAND_200MHZ_TO_400MHZ = 3;	

		// reference source selection
		const ushort REFERENCE_SOURCE_INTERNAL = 0;
		const ushort REFERENCE_SOURCE_EXTERNAL = 1;

		// power on/off resampler
		const ushort RESAMPLER_BYPASS_ON = 1;
		const ushort RESAMPLER_BYPASS_OFF = 0;

		// Voltage Output Select Settings
		const ushort LOGIC_VOLTAGE_33 = 3;	// 3.3 V
		const ushort LOGIC_VOLTAGE_25 = 2;	// 2.5 V
		const ushort LOGIC_VOLTAGE_18 = 1;	// 1.8 V
		const ushort LOGIC_VOLTAGE_15 = 0;	// 1.5 V

		// Output sensing
		const ushort OUTPUT_SENSE_LOOPBACK = 0;				// MOD_OUT connected to MOD_IN
		const ushort OUTPUT_SENSE_DIFFERENTIAL = 1;			// NOT SUPPORTED
		const ushort OUTPUT_SENSE_SINGLE_ENDED = 2;			// MOD_OUT connected to a single ended load
		const ushort OUTPUT_SENSE_NO_CONNECT = 3;			// No load is connected to MOD_OUT

		// Frame Polarity Setting
		const ushort FRAME_POLARITY_POSITIVE = 0;
		const ushort FRAME_POLARITY_NEGATIVE = 1;

		// Data I/Q Swap Setting
		const ushort IQ_DATA_SWAP_OFF = 0;
		const ushort IQ_DATA_SWAP_ON = 1;

		/// <summary>
		/// Set once in the constructor and shared by the clock, scale, gain, offset and data-size
		/// setters.
		/// </summary>
		N5102VCO_Control m_vcoControl;
		N5102Resampler_Control m_resamplerControl;
		N5102ClockSource mClkSource;
		int m_cps;									// Clocks per sample

		// Delay times for N5102_Orch
		int DELAY_AFTER_SKEW_SETTING = 10;
		int DELAY_AFTER_RESAMPLER_SETUP = 30;
		int DELAY_AFTER_REV_FIFO_RESET = 30;

	}
}
