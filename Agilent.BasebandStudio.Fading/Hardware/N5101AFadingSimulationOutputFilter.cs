/*
 * Sets up a channel's output filter chain through a register-write delegate, using the channel's
 * current fader bandwidth table row. SetFilter stores the I/O object, channel, row and delegate in
 * static fields, runs the setup steps in a fixed order, does two required readbacks, then clears
 * those fields. Calls must not overlap, because that state is static. Alongside the register
 * writes it builds a GPIO4 word from the decimation and interpolation factors, which is kept in a
 * static property after the call. FirCoefficient supplies the coefficient sets from an embedded
 * resource.
 */
using System;
namespace Agilent.BasebandStudio.Fading.Hardware
{
	internal class N5101AFadingSimulationOutputFilter
	{
		public N5101AFadingSimulationOutputFilter()
		{
		}

		private const uint OUTFILT_BYPASS = 0xFFF154F8;
		private const uint OUTFILT_GAIN = 0xFFF154FC;
		private const uint RUBY_MODE = 0xFFF15600;
		private const uint RUBY_COEFF = 0xFFF15604;
		private const uint RUBY_TRIGGER = 0xFFF15E14;
		private const uint RUBY_IOFFSET  = 0xFFF15E0C;
		private const uint RUBY_QOFFSET = 0xFFF15E10;
		private const uint RUBY_GAIN = 0xFFF154F4;

		

		private static etherCommunications _io;
		private static Channel _channel;
		private static FaderBandwidthTable.FaderBandwidthRow _row;
		private static SetEtherRegsDelegate _setEtherRegs;

		/// <summary>
		/// Reset to zero in Init on each SetFilter call; SetDecimation and SetRubyInterpolation
		/// then fill in their bit fields.
		/// </summary>
		private static uint gpio4_val = 0;
		internal static uint GPIO4_Val 
		{
			get { return gpio4_val; }
			set { gpio4_val = value; }
		}

		private static byte cICOffset = 3; //2^-cICOffset = 0.125 - 3 bits of CIC padding

		internal static void SetFilter(etherCommunications communication
			, Channel channel
			, SetEtherRegsDelegate setEtherRegs)
		{
			Init(communication, channel, setEtherRegs);
			SetDecimation();
			SetRubyTrigger();
			SetRubyGain();
			SetRubyInterpolation();
			SetRubyIQOffset();
			SetCIC();
			SetCICGain();
			SetFirCoefficient();

			// Read registers as required by software running in the FPGA
			int r;
			_io.readWord(0xFFF15E08, out r);
			_io.readWord(OUTFILT_BYPASS, out r);

			Dispose();
		}
		private static void Init(etherCommunications io
			, Channel channel
			, SetEtherRegsDelegate setEtherRegs)
		{
			_io = io;
			_channel = channel;
			int i = _channel.FaderBandwidthTable.CurrentRow;
			_row = _channel.FaderBandwidthTable[i];
			_setEtherRegs = setEtherRegs;
			gpio4_val = 0x00000000; //Don't use |=
			// Writes a starting mode word, which SetRubyInterpolation later replaces with one that
			// carries the interpolation field.
			setEtherRegister(RUBY_MODE, 0xC0800407);
		}
		private static void Dispose()
		{
			_io = null;
			_channel = null;
			_row = null;
			_setEtherRegs = null;
		}
		private static void SetDecimation()
		{
			uint val = (uint)((_row.DecimationFactor - 1) << 4);
			uint mask = 0xFFC0000F;

			// The field is bits 4–21. A DecimationFactor of 8 puts 7<<4 = 0x70 there and leaves
			// the other bits as they were.
			GPIO4_Val = GPIO4_Val & mask | (val & ~mask);
		}
		private static void SetRubyInterpolation()
		{
			uint mode = 0xC0803407;
			uint gpio = (uint)(_row.RubyInterpolationFactor - 1);
			uint modeMask = 0xFFFF0FFF;
			uint gpioMask = 0xF0FFFFFF;

			// Bits 12–15 of the mode word take (factor−1). A factor of 4 gives 0x3000, so the mode
			// becomes 0xC0803407.
			mode &= modeMask;
			gpio = (gpio << 12) & ~modeMask;
			mode |= gpio;
			setEtherRegister(RUBY_MODE, mode);

			// The same factor−1 also goes into GPIO4 bits 24–27; only its low four bits are kept.
			GPIO4_Val = GPIO4_Val & gpioMask 
				| ((uint)(_row.RubyInterpolationFactor - 1) << 24) & ~gpioMask;
		}
		private static void SetRubyTrigger()
		{
			setEtherRegister(RUBY_TRIGGER, 0xE0000001);
		}
		private static void SetRubyIQOffset()
		{
			setEtherRegister(RUBY_IOFFSET, 0x80000000);
			setEtherRegister(RUBY_QOFFSET, 0xA0000000);
		}
		private static void SetRubyGain()
		{
			setEtherRegister(RUBY_GAIN, (uint)_row.RubyBitShifter);
		}
		private static void SetCIC()
		{
			uint regVal;
			int temp;
			// This is a read-modify-write: only bit 0 of the bypass register changes, and all
			// other bits keep their current values.
			regVal = _io.readWord(OUTFILT_BYPASS, out temp);

			if(ShouldPassCIC)
			{
				regVal = regVal | 0x00000001;
			}
			else
			{
				regVal = regVal & 0xFFFFFFFE;
			}

			setEtherRegister(OUTFILT_BYPASS, regVal);
		}
		private static void SetCICGain()
		{
			// The gain is factor to the power −3. A factor of 2 gives 0.125, which is converted
			// with the three-bit CIC offset.
			double r = Math.Pow(_row.CicFilterInterpolationFactor, -3);
			uint val = N5101AFadingSimulationTranslator.toDuaineFloat(r, cICOffset);

			setEtherRegister(OUTFILT_GAIN, val);
		}
		private static void SetFirCoefficient()
		{
			uint[] coefficients = FirCoefficient.Instance[_row.RubyFilterCoefficientSet];
			// Writes the selected set into consecutive words starting at RUBY_COEFF.
			setEtherRegister(RUBY_COEFF, coefficients);
		}
		private static bool ShouldPassCIC
		{
			get
			{
				// Returns true only when the CIC interpolation factor is 0, which sets bit 0 of
				// the bypass register.
				if(_row.CicFilterInterpolationFactor != 0)
					return false;
				else
					return true;
			}
		}

		#region private static void setEtherRegister
		private static void setEtherRegister(uint addr, uint val)
		{
			_setEtherRegs(addr, val);
		}
		private static void setEtherRegister(uint addr, uint[] vals)
		{
			foreach(uint val in vals)
			{
				setEtherRegister(addr, val);
				// Each value goes to the next 32-bit address. Three values land at RUBY_COEFF, +4
				// and +8.
				addr = addr + 4;
			}
		}
		#endregion private static void setEtherRegister
	}

	/// <summary>
	/// Lazily created single instance holding the 64 coefficient sets, loaded once on first access.
	/// </summary>
	internal class FirCoefficient
	{
		private FirCoefficient()
		{
			LoadResource();
		}
		private static FirCoefficient _instance = null;
		internal static FirCoefficient Instance
		{
			get
			{
				if(_instance == null)
				{
					_instance = new FirCoefficient();
				}
				return _instance;
			}
		}

		System.Collections.ArrayList _list; // of uint[]
		int _nFilterSet = 64;

		internal uint[] this[int index]
		{
			get
			{
				// An index outside 0–63 makes ArrayList throw; an entry that is not a uint[] comes
				// back as null.
				return _list[index] as uint[];
			}
		}
		private void LoadResource()
		{
			System.Reflection.Assembly assembly = System.Reflection.Assembly.GetAssembly(typeof(FirCoefficient));
			string assemblyName = assembly.FullName;
			// Splitting the assembly's full name on quotes and commas leaves the simple assembly
			// name in the first piece, which prefixes the resource name.
			string[] assemblyArray = assemblyName.Split("\",".ToCharArray());
			System.Resources.ResourceManager resourceManager 
				= new System.Resources.ResourceManager(
				assemblyArray[0] + ".RubyCoefficientResource.rubyfir", assembly);

			_list = new System.Collections.ArrayList();
			for(int i = 0; i < _nFilterSet; i ++)
			{
				// Sets are stored under the keys "0" to "63", so list index i holds the set with
				// key i.
				uint[] coefficients = (uint[]) resourceManager.GetObject(
					i.ToString());
				_list.Add(coefficients);
			}
		}
	}
}
