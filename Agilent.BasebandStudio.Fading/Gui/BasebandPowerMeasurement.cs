/*
 * Drives a baseband power measurement through registers of an N5101A session. The constructor
 * opens the session if needed, and the setters hold the averaging mode, exponent N and blanking
 * settings until StartMeasurement. StartMeasurement writes the settings, starts the run and stores
 * the expected sample count in endCount. GetProgressPercentage compares the hardware's sample
 * counters against that count, and ReadAveragePower fetches the result.
 */
using System;
using System.ComponentModel;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.Fading;

namespace Agilent.BasebandStudio.Fading.Gui
{
	internal class BasebandPowerMeasurement
	{
		private const ushort MODE = 0xF0;
		private const ushort EXPONENT = 0xF1;
		private const ushort BLANK_LEVEL = 0xF2;
		private const ushort BLANK_TRIG = 0xF3;
		private const ushort FINE = 0xF4;
		private const ushort COARSE = 0xF5;
		private const ushort P_OUT = 0xF6;
    
		private readonly N5101ASession n5101ASession;

		private BasebandPowerAveragingMode averagingMode = BasebandPowerAveragingMode.Mean;
		public BasebandPowerAveragingMode AveragingMode
		{
			get
			{
				return averagingMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(BasebandPowerAveragingMode), value))
				{
					throw new InvalidEnumArgumentException("AveragingMode", (int)value, typeof(BasebandPowerAveragingMode));
				}
				averagingMode = value;
			}
		}
		
		/// <summary>
		/// Exponent used for averaging and as a shift amount; the setter keeps it in 0..30 so 1
		/// &lt;&lt; N always fits in a ulong.
		/// </summary>
		private int n = 29;
		public int N
		{
			get
			{
				return n;
			}
			set
			{
				if (value < 0 || value > 30)
				{
					string message = "N must be greater than or equal to zero and less than or equal to 30.";
					throw new ArgumentOutOfRangeException("N", value , message);
				}
				n = value;
			}
		}

		private BasebandPowerBlankingMode blankingMode = BasebandPowerBlankingMode.Threshold;
		public BasebandPowerBlankingMode BlankingMode
		{
			get
			{
				return blankingMode;
			}
			set
			{
				if (!Enum.IsDefined(typeof(BasebandPowerBlankingMode), value))
				{
					throw new InvalidEnumArgumentException("BlankingMode", (int)value, typeof(BasebandPowerBlankingMode));
				}
				blankingMode = value;
			}
		}

		private uint blankingThreshold = 0;
		public uint BlankingThreshold
		{
			get
			{
				return blankingThreshold;
			}
			set
			{
				if (value < 0 || value > 2147483648)
				{
					string message = "Blanking threshould must be greater than or equal to zero and less than or equal to 2147483648.";
					throw new ArgumentOutOfRangeException("BlankingThreshold", value , message);
				}
				blankingThreshold = value;
			}
		}

		/// <summary>
		/// Expected number of samples for the current run, set by StartMeasurement; it stays 1
		/// until then, so progress read before a start is measured against 1.
		/// </summary>
		private ulong endCount = 1;

		/// <summary>
		/// Throws on a null session and opens a closed one, so later register reads and writes need
		/// no open check.
		/// </summary>
		public BasebandPowerMeasurement(N5101ASession n5101ASession)
		{
			if (n5101ASession == null)
			{
				throw new ArgumentNullException("n5101ASession");
			}
			if (!n5101ASession.IsOpen)
			{
				n5101ASession.Open();
			}
			this.n5101ASession = n5101ASession;
		}

		public uint ReadAveragePower()
		{
			ulong averagePower = n5101ASession.ReadU2Register(P_OUT);
			// Drops the two low bits of the raw register, e.g. a raw value of 0x10 yields 4.
			return (uint)(averagePower >> 2);
		}

		public void StartMeasurement()
		{
			// Bit 0 starts set and is cleared at the end to begin the run. Bit 1 selects
			// exponential averaging, and bits 2–3 hold the blanking mode.
			int mode = 1;
			switch (averagingMode)
			{
				case BasebandPowerAveragingMode.Exponential:
					mode |= 2;
					break;
				case BasebandPowerAveragingMode.Mean:
					mode &= ~2;
					break;
				default:
					throw new InvalidOperationException("Unsupported averaging mode.");
			}
			switch (blankingMode)
			{
				case BasebandPowerBlankingMode.None:
					mode &= ~0xC;
					break;
				case BasebandPowerBlankingMode.Threshold:
					mode &= ~0xC;
					mode |= 0x8;
					break;
				default:
					throw new InvalidOperationException("Unsupported blanking mode.");
			}
			// The mode is first written with bit 0 still set, so the exponent and blanking
			// registers are loaded before the run starts.
			n5101ASession.WriteU2Register(MODE, (ulong)mode);
			n5101ASession.WriteU2Register(EXPONENT, (ulong)n);
			// The register takes twice the threshold, e.g. a threshold of 100 is written as 200.
			n5101ASession.WriteU2Register(BLANK_LEVEL, 2ul * blankingThreshold);
			n5101ASession.WriteU2Register(BLANK_TRIG, 0);
			// start measurement
			mode &= ~0x1;
			n5101ASession.WriteU2Register(MODE, (ulong)mode);
			
			// With mean averaging, or with N of zero, progress ends at 2^N samples.
			endCount = (ulong)1 << N;
			if (averagingMode == BasebandPowerAveragingMode.Exponential && N != 0)
			{
				// With exponential averaging the end is the sample count at which (1 - 2^-N)^k drops to
				// 10^-3; for N = 1 that is k = ceil(3 / log10 2) = 10.
				endCount = (ulong)Math.Ceiling(-3.0 / Math.Log10(1 - Math.Pow(2, -N)));
			}
		}

		public int GetProgressPercentage()
		{
			// FINE is read on both sides of COARSE. If FINE rose in between, COARSE is read again
			// and paired with the newer FINE value, so the two counters come from the same moment.
			ulong fine1 = n5101ASession.ReadU2Register(FINE);
			ulong coarse1 = n5101ASession.ReadU2Register(COARSE);
			ulong fine2 = n5101ASession.ReadU2Register(FINE);
			if (fine2 > fine1)
			{
				coarse1 = n5101ASession.ReadU2Register(COARSE);
				fine1 = fine2;
			}
			// For a nonzero fine count, e.g. N = 3, coarse = 0 and fine = 2, this gives (1 << 3) -
			// (2 << 1) = 4 samples. With mean averaging endCount is 8, so the result is 50%.
			ulong measCount = (fine1 != 0) ? ((coarse1 + 1) << N) - (fine1 << 1) : (ulong)1 << N;
			int progressPercentage = (int)(100 * measCount / endCount);
			return progressPercentage;
		}
	}
}
