/*
 * Static helpers for signal-generation data handling. The conversions cover complex arrays and
 * interleaved doubles, bit/byte/symbol packing, binary and hex strings, and PN and random test
 * data. There are also sinc and Lagrange interpolation, power and RMS measures, and packed 16-bit
 * big-endian I/Q byte waveforms with marker bytes. A group of reflection helpers reads and writes
 * fields and properties, copies and resets property values, and invokes methods by name. The class
 * holds no static fields, so calls share no state; the only shared piece is the nested Sample
 * union, which the waveform methods use to split a signed 16-bit value into a high byte and a low
 * byte. Many overloads that return a new array only size it and then delegate to the overload that
 * fills a caller-supplied array, so the validation in the filling overload governs both.
 */
using System;
using System.Runtime.InteropServices;

using System.Reflection;
using System.Collections;
using System.ComponentModel;

using System.Text;


namespace Agilent.SignalStudio
{
    /// <summary>
    /// Holds only static methods and the nested Sample struct. Callers use it as
    /// Function.Method(...) and never create an instance.
    /// </summary>
    public sealed class Function
    {
        /// <summary>
        /// The private constructor blocks instantiation, since every method is static and there is
        /// no per-instance state.
        /// </summary>
        private Function()
        {
        }

        #region ConvertDouble

        /// <summary>
        /// Allocates a buffer exactly twice the input length and lets the two-argument overload
        /// fill it, e.g. {(1,2),(3,4)} becomes {1,2,3,4}.
        /// </summary>
        public static double[] ConvertComplexToDouble(Complex[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            // Shifting left by one doubles the count: 3 complex samples need 6 doubles, which is
            // the exact length the filling overload demands.
            double[] output = new double[input.Length << 1];
            ConvertComplexToDouble(input, output);
            return output;
        }

        /// <summary>
        /// Fills a caller-owned buffer with real and imaginary parts alternately, so a buffer can
        /// be reused across calls without reallocation.
        /// </summary>
        public static void ConvertComplexToDouble(Complex[] input, double[] output)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (output == null)
            {
                throw new ArgumentNullException("output");
            }
            // The lengths must match exactly, so an output buffer that is too long is rejected
            // just like one that is too short.
            if (input.Length << 1 != output.Length)
            {
                throw new ArgumentOutOfRangeException("input", "output length should be 2 times of input length");
            }

            // oi advances twice per sample, so sample i lands at positions 2i (real) and 2i+1
            // (imaginary).
            int oi = 0;
            for (int i = 0; i < input.Length; i++)
            {
                output[oi++] = input[i].Real;
                output[oi++] = input[i].Imag;
            }
        }

        /// <summary>
        /// The right shift floors the count, so 5 doubles give 2 samples. The filling overload then
        /// sees 5 != 4 and throws, which means odd-length input is rejected rather than truncated.
        /// </summary>
        public static Complex[] ConvertDoubleToComplex(double[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            Complex[] output = new Complex[input.Length >> 1];
            ConvertDoubleToComplex(input, output);
            return output;
        }

        /// <summary>
        /// Reads the interleaved layout written by ConvertComplexToDouble back into caller-supplied
        /// samples, pair by pair.
        /// </summary>
        public static void ConvertDoubleToComplex(double[] input, Complex[] output)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (output == null)
            {
                throw new ArgumentNullException("output");
            }
            // The input must hold exactly two doubles per output sample; a trailing unpaired value
            // causes ArgumentOutOfRangeException.
            if (input.Length != output.Length << 1)
            {
                throw new ArgumentOutOfRangeException("input", "input length should be 2 times of output length");
            }
            // index moves two steps per output element, so element i reads input[2i] as real and
            // input[2i+1] as imaginary.
            int index = 0;
            for (int i = 0; i < output.Length; i++)
            {
                output[i].Real = input[index++];
                output[i].Imag = input[index++];
            }
        }

        /// <summary>
        /// Allocates a float array of the same length and fills it through the overload below.
        /// </summary>
        public static float[] DoubleToSingle(double[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            float[] output = new float[input.Length];
            DoubleToSingle(input, output);
            return output;
        }

        /// <summary>
        /// Narrows each double to float, losing precision beyond about seven significant digits;
        /// doubles beyond the float range become infinity under the standard IEEE conversion.
        /// </summary>
        public static void DoubleToSingle(double[] input, float[] output)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (output == null)
            {
                throw new ArgumentNullException("output");
            }
            if (input.Length != output.Length)
            {
                throw new ArgumentOutOfRangeException("input");
            }
            // index runs in lockstep with i, so element i of output always comes from element i of
            // input.
            int index = 0;
            for (int i = 0; i < output.Length; i++)
            {
                output[i] = (float)input[index++];
            }
        }

        #endregion

        #region Get Functions

        /// <summary>
        /// Interleaves two equal-length arrays into one twice as long, e.g. a={1,2}, b={5,6} gives
        /// {1,5,2,6}. This is the same layout ConvertComplexToDouble produces when a holds real
        /// parts and b holds imaginary parts.
        /// </summary>
        public static double[] GetDouble(double[] a, double[] b)
        {
            if (a == null)
            {
                throw new ArgumentNullException("a");
            }
            if (b == null)
            {
                throw new ArgumentNullException("b");
            }
            if (a.Length != b.Length)
            {
                throw new ArgumentOutOfRangeException("a", "Array length doesn't match.");
            }
            // Each source element contributes one slot, so the result length is 2 × a.Length.
            double[] result = new double[a.Length << 1];
            int index = 0; ;
            for (int i = 0; i < a.Length; i++)
            {
                result[index++] = a[i];
                result[index++] = b[i];
            }
            return result;
        }

        /// <summary>
        /// Builds complex samples by pairing real[i] with imag[i]; both arrays must have the same
        /// length or ArgumentOutOfRangeException is thrown.
        /// </summary>
        public static Complex[] GetComplex(double[] real, double[] imag)
        {
            if (real == null)
            {
                throw new ArgumentNullException("real");
            }
            if (imag == null)
            {
                throw new ArgumentNullException("imag");
            }
            if (real.Length != imag.Length)
            {
                throw new ArgumentOutOfRangeException("real", "Array length doesn't match.");
            }
            Complex[] output = new Complex[real.Length];
            for (int i = 0; i < real.Length; i++)
            {
                output[i].Real = real[i];
                output[i].Imag = imag[i];
            }
            return output;
        }

        /// <summary>
        /// Extracts only the real part of each sample into a new array of the same length; an empty
        /// input yields an empty array.
        /// </summary>
        public static double[] GetReal(Complex[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            double[] output = new double[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                output[i] = input[i].Real;
            }
            return output;
        }

        /// <summary>
        /// Extracts only the imaginary part of each sample into a new array of the same length.
        /// </summary>
        public static double[] GetImag(Complex[] input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            double[] output = new double[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                output[i] = input[i].Imag;
            }
            return output;
        }
        #endregion

        #region Bit To Byte Convert
		/// <summary>
		/// Convert bits to byte array. The first bit will be converted to the first byte as the MSB
		/// </summary>
		/// <param name="input">input array is for one byte</param>
        public static byte[] BitToByteConvert(byte[] input)
        {
            // Only this overload checks for null; the two-argument version below indexes its
            // arrays directly.
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }
			// The count floors to whole bytes, so 20 bit elements give 2 bytes and the last 4
			// elements are ignored.
			int count = input.Length >> 3;
            byte[] output = new byte[count];
            BitToByteConvert(input, output);
            return output;
        }

		/// <summary>
		/// Convert bits to byte array. The first bit will be converted to the first byte as the LSB
		/// </summary>
        public static byte[] BitToByteConvertLastMSB(byte[] input)
        {
            // Unlike BitToByteConvert, this packs each group of eight with the first element as
            // bit 0 and the eighth as bit 7.
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }
			// Whole groups only: any trailing elements beyond a multiple of eight are dropped.
			int count = input.Length >> 3;
            byte[] output = new byte[count];
            for (int i = 0; i < output.Length; i++)
            {
                // Element group i starts at 8 × i in the input.
                int index = i << 3;  //(i * 8)
				// The first element of the group becomes bit 0 directly, without a shift.
				byte temp = input[index];
				for (int j = 1; j <= 7; j++)
                {
					// Element j is ORed in at bit position j. For example 1,0,1,1,0,0,0,1 gives
					// 1+4+8+128 = 0x8D. Elements must be 0 or 1, because a larger value would set
					// bits at other positions.
					temp = (byte)(temp | (input[index + j] << j));
                }
				output[i] = temp;
            }

            return output;
        }

		/// <summary>
		/// Convert bits to byte array. The first bit will be converted to the first byte as the MSB
		/// </summary>
		/// <param name="input">input array is for one byte</param>
        public static void BitToByteConvert(byte[] input, byte[] output)
        {
			// The loop length comes from output, so output decides how many groups are read, and
			// input must hold at least 8 × output.Length elements.
			for (int i = 0; i < output.Length; i++)
			{
				int index = i << 3;  //(i * 8)     
				// The first element of the group starts the accumulator and ends up as bit 7 after
				// seven left shifts.
				byte temp = input[index];
				for (int j = 1; j <= 7; j++)
				{
					// Each step shifts the earlier bits left and appends the next element at bit
					// 0, so 1,0,1,1,0,0,0,1 becomes 0xB1. As with the LSB-first variant, elements
					// must be 0 or 1.
					temp = (byte)((temp << 1) | input[index + j]);
				}
				output[i] = temp;
			}
        }


        /// <summary>
        /// Convert byte array to bits
        /// </summary>
        public static byte[] ByteToBitConvert(byte[] input)
        {
			// Eight output elements per input byte, so 3 bytes expand to 24 bit elements.
			int count = input.Length << 3;  // input.Length * 8, max interger = 536870912
			byte[] output = new byte[count];
            ByteToBitConvert(input, output);
            return output;
        }

        /// <summary>
        /// Convert byte array to bits
        /// </summary>
        public static void ByteToBitConvert(byte[] input, byte[] output)
        {
            // outputIndex runs continuously across bytes, so byte i fills elements 8i to 8i+7;
            // output must hold at least 8 × input.Length elements.
            int outputIndex = 0;
            for (int i = 0; i < input.Length; i++)
            {
                int temp = input[i];
                // Counts j down from 7, so the most significant bit is emitted first: 0xB1 gives
                // 1,0,1,1,0,0,0,1. This is the inverse of BitToByteConvert.
                for (int j = 7; j >= 0; j--)
                {
                    output[outputIndex++] = (byte)((temp >> j) & 1);
                }
            }
        }

        /// <summary>
        /// Convert byte array to bits using the last bit as the MSB
        /// </summary>
        public static byte[] ByteToBitConvertLastMSB(byte[] input)
        {
            // Same sizing as ByteToBitConvert, but bits come out least significant first.
            int count = input.Length << 3;
            byte[] output = new byte[count];
            ByteToBitConvertLastMSB(input, output);
            return output;
        }

        /// <summary>
        /// Convert byte array to bits using the last bit as the MSB
        /// </summary>
        public static void ByteToBitConvertLastMSB(byte[] input, byte[] output)
        {
            int outputIndex = 0;
            for (int i = 0; i < input.Length; i++)
            {
                int temp = input[i];
                // Counts j up from 0, so 0xB1 gives 1,0,0,0,1,1,0,1. This is the inverse of
                // BitToByteConvertLastMSB.
                for (int j = 0; j < 8; j++)
                {
                    output[outputIndex++] = (byte)((temp >> j) & 1);
                }
            }
        }
		#endregion

		#region BytesToSymbols and SymbolsToBytes
		/// <summary>
		/// Converts byte array to symbol. M is bit numbers per symbol
		/// </summary>
		/// <param name="input">input array. Each byte is a symbol. Each byte's MSB bit contains a symbol.</param>
		/// <param name="output">output array. Each byte is a symbol. Each symbol contains symbol.</param>
		/// <param name="m">The number of bits per symbol</param>
		public static void BytesToSymbols(byte[] input, byte[] output, int m)
		{
			
			// The total bit counts must match, e.g. 3 input bytes (24 bits) with m = 3 need
			// exactly 8 symbols. Any other pairing throws before a byte is read.
			if (input.Length * 8 != output.Length * m)
			{
				throw new System.ArgumentOutOfRangeException("input", "Input length doesn't match output length in Byte to Symbol conversion.");
			}
			// Builds a mask of the m low bits, 2^m − 1; m = 3 gives 7.
			int mask = 0;
			for (int i = 0; i < m; i++)
			{
				mask = mask + (1 << i);
			}
			// numUsedBits counts how many leading (most significant) bits of the current byte have
			// already been consumed.
			int numUsedBits = 0;
			int index = 0;
			// Reads the first byte before the loop, so empty arrays throw IndexOutOfRangeException
			// here even though the length check passes.
			int temp = input[index++];
			for (int i = 0; i < output.Length; i++)
			{
				// rest is how many bits of the current byte would remain to the right of the next
				// symbol; a negative value means the symbol straddles into the next byte.
				int rest = 8 - numUsedBits - m;
				if (rest >= 0)
				{
					// The symbol lies wholly inside the current byte: shift it down and mask. With
					// m = 2 and byte 0b11100100, the successive rests 6, 4, 2, 0 yield symbols 3,
					// 2, 1, 0.
					output[i] = (byte)((temp >> rest) & mask);
					// Wraps to 0 when the byte is exactly used up, which is the signal to load the
					// next byte.
					numUsedBits = (numUsedBits + m) % 8;

					// to avoid IndexOutOfRangeException
					if (numUsedBits == 0 && i!=(output.Length-1))
					{
						// Loads the next byte only when the current one is fully consumed and more
						// symbols remain.
						temp = input[index++];
					}
				}
				else
				{
					// After the split, numUsedBits becomes the number of bits this symbol takes
					// from the new byte; with m = 3 and 6 bits already used, rest = −1 and 1 bit
					// comes from the next byte.
					numUsedBits = - rest;
					// Moves the leftover low bits of the current byte into the symbol's upper
					// positions; with m = 3 and 1 bit to borrow, the byte's two low bits become
					// symbol bits 2 and 1.
					int higBits = (temp << numUsedBits) & mask;
					// Advances to the next byte, which supplies the remaining low bits of the
					// symbol.
					temp = input[index++];
					// Takes the top numUsedBits bits of the new byte as the symbol's low bits and
					// joins them with the high part.
					output[i] = (byte)(higBits | (temp >> (8 - numUsedBits)));
				}
			}

		}

		/// <summary>
		/// Converts a symbol array into a byte array. M is bit numbers per symbol
		/// </summary>
		/// <param name="input">The input array of symbols to be converted (where each byte contains the symbol)</param>
		/// <param name="output">The array of converted bytes</param>
		/// <param name="m">The number of bits per symbol</param>
		public static void SymbolsToBytes(byte[] input, byte[] output, int m)
		{
			// Mirrors the check in BytesToSymbols: output bytes × 8 must equal symbols × m, so the
			// last symbol always ends exactly on a byte boundary and the final byte gets written.
			if (output.Length * 8 != input.Length * m)
			{
				throw new ArgumentOutOfRangeException("input", "Input length doesn't match output length in Symbol to Byte conversion.");
			}
			int tempBits = 0;     // temporary bits, not more than 8 bits
			// occupiedBits counts how many most significant bits of the byte under construction
			// are already filled.
			int occupiedBits = 0;
			// outputIndex only advances when a byte is completed in the else branch.
			int outputIndex = 0;

			// Loop accross all symbols
			for (int i = 0; i < input.Length; i++)
			{
				// Get the current symbol
				int sym = input[i];

				// rest is the free space left to the right once this symbol is placed; zero or
				// less means the byte fills up with this symbol.
				int rest = 8 - m - occupiedBits;
				// if rest is more than 0, the symbol will be contained completelly (and maybe combined with some bits of the next symbol)
				if (rest > 0)
				{
					// Places the symbol just below the bits already present. Symbols must fit in m
					// bits, or their extra high bits overwrite earlier ones.
					tempBits |= (sym << rest);
					// The symbol is fully absorbed and the byte is still not full.
					occupiedBits += m;
				}
				else
				{
					// occupiedBits becomes the number of the symbol's low bits that spill into the
					// next byte, 0 when the symbol fills the byte exactly.
					occupiedBits = -rest;
					// Emits the completed byte with the symbol's high bits in its low positions.
					// With m = 3 and symbols 5, 3, 6: 10100000, then 10101100, then OR 011 gives
					// 0xAF.
					output[outputIndex++] = (byte)(tempBits | (sym >> occupiedBits));
					// Starts the next byte with the spilled low bits at its top. Bits pushed above
					// bit 7 are discarded by the byte cast when that byte is written.
					tempBits = (sym << (8 - occupiedBits));
				}
			}
		}
        
        #endregion

        #region Bit and Int Converter

        /// <summary>
        /// Reads the bit elements with the first one as the most significant bit, e.g. {1,0,1}
        /// gives 5.
        /// </summary>
        public static void BitsToIntLastLSB(byte[] input, out uint output)
        {
            output = 0;
            for (int i = 0; i < input.Length; i++)
            {
                // Each step shifts earlier bits up, so with more than 32 elements the earliest
                // bits fall off the top. Elements must be 0 or 1 or they corrupt higher bits.
                output = (output << 1) | input[i];
            }
        }

        /// <summary>
        /// Writes input as a bit pattern whose width is output.Length, most significant bit first.
        /// </summary>
        public static void IntToBitsLastLSB(uint input, byte[] output)
        {
            int index = 0;
            // i starts at the top bit position of the chosen width, so 5 into a 4-element array
            // gives 0,1,0,1.
            for (int i = output.Length - 1; i >= 0; i--)
            {
                output[index++] = (byte)((input >> i) & 1);
            }
        }

        /// <summary>
        /// Writes bit 0 first, so 5 into a 4-element array gives 1,0,1,0.
        /// </summary>
        public static void IntToBitsLastMSB(uint input, byte[] output)
        {
            int index = 0;
            for (int i = 0; i < output.Length; i++)
            {
                output[index++] = (byte)((input >> i) & 1);
            }
        }

        /// <summary>
        /// Converts an unsigned integer into an array of bits (using a specified outputIndex and length),
        /// with the LSB first (MSB last).
        /// </summary>
        /// <param name="input">Input (decimal) number</param>
        /// <param name="output">The output (bit) array</param>
        /// <param name="outputIndex">The index in the output array to start adding bits</param>
        /// <param name="length">The number of bits to convert</param>
        public static void IntToBitsLastMSB(uint input, byte[] output, ref int outputIndex, int length)
        {
            for (int i = 0; i < length; i++)
            {
                output[outputIndex++] = (byte)((input >> i) & 1);
            }
        }

        /// <summary>
        /// Same as the byte overload but with int elements; each element is cast to uint before
        /// being ORed in, so only 0 and 1 keep the result meaningful.
        /// </summary>
        public static void BitsToIntLastLSB(int[] input, out uint output)
        {
            output = 0;
            for (int i = 0; i < input.Length; i++)
            {
                output = (output << 1) | (uint)input[i];
            }
        }

        /// <summary>
        /// int-element version of IntToBitsLastLSB; 5 with a 3-element array gives 1,0,1.
        /// </summary>
        public static void IntToBitsLastLSB(uint input, int[] output)
        {
            int index = 0;
            for (int i = output.Length - 1; i >= 0; i--)
            {
                output[index++] = (int)((input >> i) & 1);
            }
        }

        /// <summary>
        /// int-element version of IntToBitsLastMSB; 6 with a 3-element array gives 0,1,1.
        /// </summary>
        public static void IntToBitsLastMSB(uint input, int[] output)
        {
            int index = 0;
            for (int i = 0; i < output.Length; i++)
            {
                output[index++] = (int)((input >> i) & 1);
            }
        }

        #endregion

        #region Bit and Hex Format Convert

        /// <summary>
        /// Convert string of '0' and '1' (up to 32 bits max) to integer. The MSB is the first '1' or '0'
        /// </summary>
        /// <returns>the integer</returns>
        public static int StrBinToInt(string bin)
        {
            if (bin == null)
            {
                throw new System.ArgumentNullException("bin");
            }

            // Only the first 32 characters count. A 32-character string beginning with '1' sets
            // the sign bit and yields a negative int.
            int count = Math.Min(32, bin.Length);
            int result = 0;
            for (int i = 0; i < count; i++)
            {
                // Each character is parsed on its own as a decimal digit and then masked to bit 0.
                // So "1011" gives 11, a '2' counts as 0, and a non-digit such as a space makes
                // int.Parse throw FormatException.
                string stemp = new string(bin[i], 1);
                result = (result << 1) | (int.Parse(stemp, System.Globalization.CultureInfo.InvariantCulture) & 0x01);
            }
            return result;
        }

        /// <summary>
        ///  convert integer to binary string expression
        /// </summary>
        /// <param name="length">the length of output string, up to 32</param>
        public static string IntToStrBin(uint input, int length)
        {
            // Clamps the width to 32, the number of bits in a uint.
            int len = Math.Min(32, length);
            char[] output = new char[len];
            int index = 0;
            // Emits from the highest requested bit down, so (5, 4) gives "0101" and (5, 2) gives
            // "01" because higher bits are not shown.
            for (int i = len - 1; i >= 0; i--)
            {
                int temp = (int)((input >> i) & 1);
                output[index++] = temp == 1 ? '1' : '0';
            }
            return new string(output);
        }

        #endregion

        #region Bit64 And String transfer Method

        /// <summary>
        /// 64-bit version of BitsToIntLastLSB: the first element is the most significant bit,
        /// {1,1,0} gives 6, and beyond 64 elements the earliest bits are shifted out.
        /// </summary>
        public static void BitsToInt64LastLSB(byte[] input, out Int64 output)
        {
            output = 0;
            for (int i = 0; i < input.Length; i++)
            {
                output = (output << 1) | input[i];
            }
        }

        /// <summary>
        /// Writes the low output.Length bits of input, most significant first; 6 with 4 elements
        /// gives 0,1,1,0.
        /// </summary>
        public static void Int64ToBitsLastLSB(Int64 input, byte[] output)
        {
            int index = 0;
            for (int i = output.Length - 1; i >= 0; i--)
            {
                output[index++] = (byte)((input >> i) & 1);
            }
        }

        /// <summary>
        /// Writes the low output.Length bits of input, least significant first; 6 with 4 elements
        /// gives 0,1,1,0 reversed as 0,1,1,0 read from bit 0, i.e. bit0=0, bit1=1, bit2=1, bit3=0.
        /// </summary>
        public static void Int64ToBitsLastMSB(Int64 input, byte[] output)
        {
            int index = 0;
            for (int i = 0; i < output.Length; i++)
            {
                output[index++] = (byte)((input >> i) & 1);
            }
        }

        #endregion

        #region MSB and LSB 
        /// <summary>
        /// Exchange 2 bits or Exchange high-4 bits and low-4 bits
        /// </summary>
        /// <param name="isBits">if true, exchange every 2 bits, or exchange each nerbered 4 bits</param>
        public static void LsbToMsb(byte[] input, bool isBits)
        {
            // Works in place. The true branch treats the array as one bit per element in groups of
            // eight; the false branch treats each element as a packed byte.
            if (isBits)
            {
                // Every byte only contains one bit
                if (input.Length % 8 != 0)
                {
                    // In bit mode the length must be a multiple of 8, since each group of eight
                    // elements is reversed as a unit.
                    throw new ArgumentOutOfRangeException("input", "input length not match");
                }

                byte temp = 0;
                // i steps over whole groups of eight elements.
                for (int i = 0; i < input.Length; i += 8)
                {
                    // Swaps element j with element 7 − j for j = 0 to 3, reversing the group:
                    // 1,0,0,0,0,0,1,1 becomes 1,1,0,0,0,0,0,1.
                    for (int j = 0; j < 4; j++)
                    {
                        temp = input[i + j];
                        input[i + j] = input[i + 7 - j];
                        input[i + 7 - j] = temp;
                    }
                } 
            }
            else
            {
                // Every byte includes 2 halves (4 bits each)
                int tempIndex0 = 0;
                int tempIndex1 = 0;

                // In packed mode every byte is handled separately and any length is accepted.
                for (int i = 0; i < input.Length; i++)
                {
                    // For j = 0 to 3 the loop swaps bit j with bit 7 − j, which reverses the bit
                    // order of the whole byte: 0xB1 (10110001) becomes 0x8D (10001101), and 0x01
                    // becomes 0x80.
                    for (int j = 0; j < 4; j++)
                    {
                        // Shift binds tighter than &, so this isolates bit 7 − j (mask 0x80 >> j).
                        tempIndex0 = input[i] & 0x80 >> j;
                        // Likewise isolates bit j (mask 1 << j). Both bits are read before either
                        // is written in this iteration, so the swap uses the original values.
                        tempIndex1 = input[i] & 1 << j;

                        // Bit 7 − j was clear, so bit j is cleared: 255 − (1 << j) is a mask with
                        // only bit j off.
                        if (tempIndex0 == 0)
                        {
                            tempIndex0 = 255 - (1 << j);
                            input[i] &= (byte)tempIndex0;
                        }
                        else
                        {
                            // Bit 7 − j was set; shifting right by 7 − 2j moves it onto bit j (for
                            // j = 0, bit 7 moves down 7 places).
                            tempIndex0 = tempIndex0 >> (7 - 2 * j);
                            input[i] |= (byte)tempIndex0;
                        }

                        // Same pattern for the other direction: the original bit j now decides bit
                        // 7 − j.
                        if (tempIndex1 == 0)
                        {
                            tempIndex1 = 255 - (1 << (7 - j));
                            input[i] &= (byte)tempIndex1;
                        }
                        else
                        {
                            // Shifting left by 7 − 2j moves bit j up to bit 7 − j.
                            tempIndex1 = tempIndex1 << (7 - 2 * j);
                            input[i] |= (byte)tempIndex1;
                        }
                    }
                }
            }
        }

        #endregion

        #region BinStringToHexString
        /// <summary>
        /// Convert a string of bit to string of hex value
        /// </summary>
        /// <param name="bin">input string containing only '0' and '1'</param>
        public static string BinStringToHexString(string bin)
        {
            if (bin == null)
            {
                throw new System.ArgumentNullException("bin");
            }

            // An empty string is returned as is, before spaces are stripped.
            if (bin.Length == 0)
            {
                return bin;
            }

            // Spaces are removed before grouping, so "1010 1010" is treated as "10101010" and
            // gives "AA".
            bin = bin.Replace(" ", "");

            System.Text.StringBuilder output = new System.Text.StringBuilder();
            // Walks the bit string in groups of eight characters; each group becomes one two-digit
            // hex pair.
            for (int i = 0; i < bin.Length; i = i + 8)
            {
                string temp;
                // Full group of eight characters.
                if (i + 8 <= bin.Length)
                {
                    temp = bin.Substring(i, 8);
                }
                else
                {
                    // A short final group is padded with trailing zeros to eight bits, so "101"
                    // becomes "10100000" and gives "A0".
                    temp = bin.Substring(i, bin.Length - i);
                    temp = temp + new string('0', 8 - ((bin.Length - i)));
                }

                // StrBinToInt parses each character as a decimal digit, so a non-digit character
                // throws FormatException.
                int temp_int = StrBinToInt(temp);
                // X2 always writes two upper-case digits, so 5 becomes "05" and each group of 8
                // bits maps to exactly two characters.
                output.Append(string.Format("{0:X2}", temp_int));
            }
            return output.ToString();
        }
        #endregion

        #region HexStringToBinString
        /// <summary>
        /// Convert 16 radix integer to string of bits
        /// </summary>
        /// <param name="hex">Hexadecimal string</param>
        public static string HexStringToBinString(string hex)
        {
            if (hex == null)
            {
                throw new System.ArgumentNullException("hex");
            }

            // Empty input returns the same empty string before spaces are stripped.
            if (hex.Length == 0)
            {
                return hex;
            }

            // Spaces are removed, so "A 3" is processed as "A3".
            hex = hex.Replace(" ", "");

            System.Text.StringBuilder output = new System.Text.StringBuilder();
            for (int i = 0; i < hex.Length; i++)
            {
                // Parses a single character as base 16; a character that is not a hex digit makes
                // Convert.ToInt32 throw FormatException.
                int temp = Convert.ToInt32(hex.Substring(i, 1), 16);
                // Each hex digit expands to exactly four bits, so "A3" gives "10100011".
                string result = IntToStrBin((uint)temp, 4);
                output.Append(result);
            }

            return output.ToString();
        }
        #endregion

        #region BytesToHexString
        /// <summary>
        /// Convert from byte string into hexadecimal
        /// </summary>
        /// <param name="data">Binary string</param>
        public static string BytesToHexString(byte[] data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Empty input returns an empty string without allocating the character buffer.
            if (data.Length == 0)
            {
                return string.Empty;
            }

            // Two characters per byte.
            char[] chars = new char[data.Length << 1];
            int index = 0;
            for (int i = 0; i < chars.Length; i += 2)
            {
                // index moves one byte per pair of characters. For 0xB1 = 177, 177 / 16 = 11 gives
                // 'B' and 177 % 16 = 1 gives '1', so the output is upper-case "B1".
                byte curByte = data[index++];
                chars[i] = GetHexValue(curByte / 16);
                chars[i + 1] = GetHexValue(curByte % 16);
            }
            return new string(chars, 0, chars.Length);
        }
        /// <summary>
        /// Get the value of the input parameter in Hex
        /// </summary>
        private static char GetHexValue(int i)
        {
            // Digits 0 to 9 map to '0' to '9'; 10 to 15 map to 'A' to 'F' by offset from 'A'. Only
            // values 0 to 15 are passed in from BytesToHexString.
            if (i < 10)
            {
                return (char)(i + '0');
            }
            return (char)(i - 10 + 'A');
        }
        #endregion

        #region Hex String Convertion
        /// <summary>
        /// Convert a hex string into a byte array
        /// </summary>
        /// <param name="hex">String containing hex characters, 0-F in either case</param>
        public static byte[] HexStringToBytes(string hex)
        {
            if (hex == null)
            {
                throw new System.ArgumentNullException("hex");
            }
            // An empty string gives an empty byte array.
            if (hex.Length == 0)
            {
                return new byte[] { };
            }

            byte[] buf = new byte[(hex.Length + 1) >> 1];  //might be one byte larger than necessary, but won't matter; will fix before exiting
            int bufIndex = 0;
            // highNibble alternates with each accepted digit; characters that are not hex digits,
            // such as spaces or a "0x" prefix's 'x', are skipped without toggling it.
            bool highNibble = true;
            // curByte holds the high nibble until its partner digit arrives.
            int curByte = 0;

            for (int i = 0; i < hex.Length; i++)
            {
                char digit = hex[i];
                // Each of the three branches decodes one digit range the same way; only the offset
                // differs ('0', 'A' − 10, 'a' − 10).
                if ((digit >= '0') && (digit <= '9'))
                {
                    if (highNibble)
                    {
                        // A high digit starts a new byte in the upper four bits, e.g. 'B' gives
                        // 0xB0.
                        curByte = (digit - '0') << 4;
                    }
                    else
                    {
                        // A low digit completes the byte and stores it, so "B1" gives 0xB1.
                        curByte |= (digit - '0');
                        buf[bufIndex++] = (byte)curByte;
                    }
                    // Toggling here, and only for accepted digits, keeps pairing aligned across
                    // skipped characters: "B 1" still gives 0xB1.
                    highNibble = !highNibble;
                }
                else if ((digit >= 'A') && (digit <= 'F'))
                {
                    if (highNibble)
                    {
                        curByte = (digit - 'A' + 10) << 4;
                    }
                    else
                    {
                        curByte |= (digit - 'A' + 10);
                        buf[bufIndex++] = (byte)curByte;
                    }
                    highNibble = !highNibble;
                }
                else if ((digit >= 'a') && (digit <= 'f'))
                {
                    if (highNibble)
                    {
                        curByte = (digit - 'a' + 10) << 4;
                    }
                    else
                    {
                        curByte |= (digit - 'a' + 10);
                        buf[bufIndex++] = (byte)curByte;
                    }
                    highNibble = !highNibble;
                }
            }

            // Make sure the returning buffer has no extra element
            byte[] outBuffer = new byte[bufIndex];
            // With an odd number of digits the last high nibble never gets a partner and is
            // dropped, so "ABC" gives {0xAB}; this copy also trims the unused slot.
            Buffer.BlockCopy(buf, 0, outBuffer, 0, outBuffer.Length);

            return outBuffer;
        }

        #endregion

        #region Parse, Format and Validation

        public static double[] ParseDoubleArray(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            // Keeps only digits, signs, decimal point, exponent letters, comma, space and tab;
            // every other character is removed before tokenizing.
            string valid = FormatString(input, "+-1234567890,. Ee\t");
            // Only the space character separates tokens, so a comma or tab stays inside a token.
            string[] parts = valid.Split(' ');
            System.Collections.ArrayList l = new System.Collections.ArrayList(parts.Length);
            for (int i = 0; i < parts.Length; i++)
            {
                if (parts[i].Length > 0)
                {
                    // A token that the invariant parser rejects, such as "1,2", is silently
                    // skipped rather than failing the whole parse.
                    try
                    {
                        // NumberStyles.Float with the invariant format accepts forms like "-1.5e3"
                        // with a '.' decimal point regardless of the current culture.
                        double t = double.Parse(parts[i], 
                            System.Globalization.NumberStyles.Float, 
                            System.Globalization.NumberFormatInfo.InvariantInfo);
                        l.Add(t);   
                    }
                    catch
                    {
                    }
                }
            }
            // Converts the boxed values to a double[]; empty or all-invalid input gives an empty
            // array.
            return l.ToArray(typeof(double)) as double[];
        }

        public static string DoubleArrayToString(double[] array, int precision)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            // The precision is clamped to between 5 and 15 significant digits, so 2 becomes 5 and
            // 20 becomes 15.
            int _precision = Math.Max(5, Math.Min(15, precision));
            // With 5 digits, 3.14159265 becomes "3.1416" under the "G5" format.
            string format = "G" + _precision.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
            System.Text.StringBuilder output = new System.Text.StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                // Invariant formatting writes '.' as the decimal point, so the output can be read
                // back by ParseDoubleArray.
                output.Append(array[i].ToString(format, System.Globalization.NumberFormatInfo.InvariantInfo));
                // Values are separated by single spaces with no trailing space.
                if (i < array.Length - 1)
                {
                    output.Append(' ');
                }
            }
            return output.ToString();
        }

        /// <summary>
        /// (p233) Returns a filterd string of input that consists of only valid characters.
        /// </summary>
        public static string FormatString(string input, string validChars)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }
            if (validChars == null)
            {
                throw new ArgumentNullException("validChars");
            }

            // Keeps characters in their original order; matching is exact and case-sensitive, so
            // "e" in validChars does not admit 'E'.
            System.Text.StringBuilder sb = new System.Text.StringBuilder(input.Length);
            for (int i = 0; i < input.Length; i++)
            {
                if (validChars.IndexOf(input[i]) >= 0)
                {
                    sb.Append(input[i]);
                }
            }
            return sb.ToString();
        }

        public static string FormatHex(string input)
        {
            if (input == null)
            {
                throw new System.ArgumentNullException("length");
            }

            // Upper-casing first means 'a' to 'f' survive as 'A' to 'F'.
            string upperInput = input.ToUpper();
            System.Text.StringBuilder output = new System.Text.StringBuilder();
            for (int i = 0; i < upperInput.Length; i++)
            {
                char temp = upperInput[i];
                // Any other character is dropped, so "0x1f-2" becomes "01F2" because the 'X' is
                // not a hex digit.
                if ((temp >= '0' && temp <= '9') || (temp >= 'A' && temp <= 'F'))
                {
                    output.Append(temp);
                }
            }

            return output.ToString();
        }

        public static string FormatHexWithLength(string input, int length)
        {
            // A negative length is rejected. input itself must be non-null because ToUpper is
            // called on it directly.
            if (length < 0)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }

            // Same filtering as FormatHex: upper-case, then keep 0 to 9 and A to F.
            string upperInput = input.ToUpper();
            System.Text.StringBuilder output = new System.Text.StringBuilder();
            for (int i = 0; i < upperInput.Length; i++)
            {
                char temp = upperInput[i];
                if ((temp >= '0' && temp <= '9') || (temp >= 'A' && temp <= 'F'))
                {
                    output.Append(temp);
                }
            }

            string returnString = output.ToString();
            // Too many digits: the leading ones are kept, so "12345" with length 3 gives "123".
            if (returnString.Length > length)
            {
                returnString = returnString.Substring(0, length);
            }
            // Too few digits: zeros are added at the front, so "1g2" with length 4 gives "0012".
            if (returnString.Length < length)
            {
                returnString = new string('0', length - returnString.Length) + returnString;
            }

            return returnString;
        }

        public static string FormatBits(string input)
        {
            // Null is treated as an empty string, which yields "".
            if (input == null)
            {
                input = string.Empty;
            }
            System.Text.StringBuilder output = new System.Text.StringBuilder(input.Length);
            for (int i = 0; i < input.Length; i++)
            {
                // Only '0' and '1' pass; spaces and other characters are dropped, so "10 1x1"
                // gives "1011".
                if (input[i] == '0' || input[i] == '1')
                {
                    output.Append(input[i]);
                }
            }
            return output.ToString();
        }

        public static string FormatBitsWithLength(string input, int length)
        {
            // Negative lengths are rejected, but null input is accepted and treated as empty.
            if (length < 0)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            if (input == null)
            {
                input = string.Empty;
            }
            System.Text.StringBuilder output = new System.Text.StringBuilder(input.Length);
            // Only the first `length` characters are examined before filtering, so removed
            // characters shrink the result, which is then padded.
            int count = Math.Min(input.Length, length);
            for (int i = 0; i < count; i++)
            {
                // Filters the examined characters: "1a01" with length 3 examines "1a0" and keeps
                // "10".
                if (input[i] == '0' || input[i] == '1')
                {
                    output.Append(input[i]);
                }
            }
            // Pads with trailing zeros, unlike FormatHexWithLength which pads at the front: "10"
            // with length 3 becomes "100".
            while (output.Length < length)
            {
                output.Append('0');
            }
           
            return output.ToString();
        }

        #endregion

        #region Data

        public static byte[] OneZeroToBits(string input)
        {
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }
            byte[] output = new byte[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                // Every character must be '0' or '1'; anything else, including a space, throws
                // ArgumentOutOfRangeException.
                if (input[i] == '1')
                {
                    output[i] = 1;
                }
                else if (input[i] == '0')
                {
                    output[i] = 0;
                }
                else
                {
                    throw new System.ArgumentOutOfRangeException("input");
                }
            }

            return output;
        }

        public static string BitsToOneZero(byte[] inputBits)
        {
            StringBuilder output = new StringBuilder(inputBits.Length);
            for (int i = 0; i < inputBits.Length; i++)
            {
                // Elements other than 0 and 1 are skipped, so the string can be shorter than the
                // array: {1,2,0} gives "10".
                if (inputBits[i] == 0)
                {
                    output.Append('0');
                }
                else if (inputBits[i] == 1)
                {
                    output.Append('1');
                }
            }

            return output.ToString();
        }

        /// <summary>
        /// (p233) Combines a param array of byte array into a single array. If there is no input, there returns an empty array.
        /// </summary>
        /// <param name="input">Arrays to combine</param>
        public static byte[] Combine(params byte[][] input)
        {
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }

            // First pass sums the lengths and rejects any null member before anything is
            // allocated.
            int c = 0;
            for (int i = 0; i < input.Length; i++)
            {
                if (input[i] == null)
                {
                    throw new System.ArgumentNullException("input");
                }
                c += input[i].Length;
            }
            // An empty params list gives total 0 and an empty array.
            byte[] output = new byte[c];
            c = 0;
            for (int i = 0; i < input.Length; i++)
            {
                // Second pass appends each array at running offset c, keeping argument order:
                // {1,2} and {3} give {1,2,3}.
                System.Array.Copy(input[i], 0, output, c, input[i].Length);
                c += input[i].Length;
            }
            return output;
        }

        /// <summary>
        /// (p233) Combines a param array of arrays into a single array.
        /// </summary>
        /// <param name="input">Arrays to combine</param>
        public static System.Array Combine(params System.Array[] input)
        {
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }

            int c = 0;
            for (int i = 0; i < input.Length; i++)
            {
                if (input[i] == null)
                {
                    throw new System.ArgumentNullException("input");
                }
                c += input[i].Length;
            }
            // The result's array type comes from the first argument, so at least one array is
            // needed, and the others must be copyable into that element type.
            System.Type t = input[0].GetType();
            // Activator with a length argument constructs a new array of that type with c
            // elements.
            System.Array output = Activator.CreateInstance(t, c) as System.Array;
            c = 0;
            for (int i = 0; i < input.Length; i++)
            {
                // Array.Copy performs any element conversion the runtime allows and throws for
                // incompatible element types.
                System.Array.Copy(input[i], 0, output, c, input[i].Length);
                c += input[i].Length;
            }
            return output;
        }

        /// <summary>
        /// (p233) Combines a param array of Complex arrays into a single array. If there is no input, there returns an empty array.
        /// </summary>
        /// <param name="input">Arrays to combine</param>
        public static Complex[] Combine(params Complex[][] input)
        {
            if (input == null)
            {
                throw new System.ArgumentNullException("input");
            }

            int c = 0;
            for (int i = 0; i < input.Length; i++)
            {
                if (input[i] == null)
                {
                    throw new System.ArgumentNullException("input");
                }
                c += input[i].Length;
            }
            // Complex-typed version of the same two-pass concatenation.
            Complex[] output = new Complex[c];
            c = 0;
            for (int i = 0; i < input.Length; i++)
            {
                System.Array.Copy(input[i], 0, output, c, input[i].Length);
                c += input[i].Length;
            }
            return output;
        }

        public static string Complex2Text(Complex input)
        {
            // Parts smaller than 1e-9 in magnitude are treated as zero when choosing the format.
            double eps = 1e-9;
            // A negligible imaginary part prints as a plain real number, e.g. (3, 1e-12) gives
            // "3".
            if (Math.Abs(input.Imag) < eps)
            {
                if (Math.Abs(input.Real) < eps)
                {
                    // Forces a negligible real part to exactly 0 so the text is "0" rather than a
                    // tiny value such as "1E-10".
                    input.Real = 0;
                }
                return input.Real.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            // A negligible real part prints only the imaginary term, e.g. (0, −2) gives "-2i".
            if (Math.Abs(input.Real) < eps)
            {
                return input.Imag.ToString(System.Globalization.CultureInfo.InvariantCulture) + "i";
            }
            // A positive imaginary part needs an explicit '+': (1, 2) gives "1+2i".
            if (input.Imag > 0)
            {
                return input.Real.ToString(System.Globalization.CultureInfo.InvariantCulture)
                        + "+" + input.Imag.ToString(System.Globalization.CultureInfo.InvariantCulture) + "i";
            }
            // A negative imaginary part already carries its '-' sign: (1, −2) gives "1-2i".
            return input.Real.ToString(System.Globalization.CultureInfo.InvariantCulture)
                    + input.Imag.ToString(System.Globalization.CultureInfo.InvariantCulture) + "i";
        }

        /// <summary>
        /// (p233) Generates a PN sequence and return it as a byte array where every byte is either 0 or 1.
        /// </summary>
        public static byte[] PNgenerate(int n, int dataLength, bool userInvert, byte[] userSeed, int shift)
        {
            // Register lengths from 3 to 31 are accepted.
            if (n < 3 || n > 31)
            {
                throw new ArgumentOutOfRangeException("n");
            }

            // parts is 2^n, so a full sequence period is parts − 1 bits.
            int parts = 1 << n;
            // A dataLength shorter than the register is replaced by one full period, e.g. n = 9
            // gives 511 bits.
            if (dataLength < n)
            {
                dataLength = parts - 1;
            }

            // The register holds n bits, one per byte element.
            byte[] seed = new byte[n];  // Start Register Seed
            // A one-element userSeed selects a preset: 1 means all ones, anything else means all
            // zeros with a 1 in the last position; longer seeds are copied directly.
            if (userSeed.Length == 1)
            {
                if (userSeed[0] == 1)
                {
                    for (int i = 0; i <= n - 1; i++)
                    {
                        seed[i] = 1;
                    }
                }
                else
                {
                    // Clears the first n − 1 elements before setting the last one, so the register
                    // is never all zeros.
                    for (int i = 0; i <= n - 2; i++)
                    {
                        seed[i] = 0; //user fixed seed
                    }
                    seed[n - 1] = 1; //MSB is always 1
                }
            }
            else
            {
                // Copies the first n elements of the user seed; a shorter seed makes Array.Copy
                // throw.
                Array.Copy(userSeed, seed, n);
            }

            // recurrence is fixed at 0 here, so the n = 20 case below always takes the { 20, 3 }
            // branch.
            int recurrence = 0;  // Maximal length or inverse maximal length sequence
            int[] rfc;           // taps with different n value
            bool invert = false;

            // Each case gives the feedback taps for its register length as distances back in the
            // sequence, plus an invert flag that is XORed with userInvert at the end.
            switch (n)
            {
                case 3:
                    rfc = new int[] { 3, 1 };
                    invert = false;
                    break;
                case 4:
                    rfc = new int[] { 4, 1 };
                    invert = false;
                    break;
                case 5:
                    rfc = new int[] { 5, 2 };
                    invert = false;
                    break;
                case 6:
                    rfc = new int[] { 6, 1 };
                    invert = false;
                    break;
                case 7:
                    rfc = new int[] { 7, 1 };
                    invert = false;
                    break;
                case 8:
                    rfc = new int[] { 8, 4, 3, 2 };
                    invert = false;
                    break;
                case 9:
                    rfc = new int[] { 9, 5 };
                    invert = false;
                    break;
                case 10:
                    rfc = new int[] { 10, 3 };
                    invert = false;
                    break;
                case 11:
                    rfc = new int[] { 11, 9 };
                    invert = false;
                    break;
                case 12:
                    rfc = new int[] { 12, 6, 4, 1 };
                    invert = false;
                    break;
                case 13:
                    rfc = new int[] { 13, 4, 3, 1 };
                    invert = false;
                    break;
                case 14:
                    rfc = new int[] { 14, 12, 2, 1 };
                    invert = false;
                    break;
                case 15:
                    rfc = new int[] { 15, 14 };
                    // This length sets invert, so its output is complemented unless userInvert is
                    // also true.
                    invert = true;
                    break;
                case 16:
                    rfc = new int[] { 16, 12, 3, 1 };
                    invert = false;
                    break;
                case 17:
                    rfc = new int[] { 17, 3 };
                    invert = false;
                    break;
                case 18:
                    rfc = new int[] { 18, 7 };
                    invert = false;
                    break;
                case 19:
                    rfc = new int[] { 19, 5, 2, 1 };
                    invert = false;
                    break;
                case 20:
                    if (recurrence == 1)
                    {
                        rfc = new int[] { 20, 17 };  // Maximal length
                        invert = false;
                    }
                    else
                    {
                        rfc = new int[] { 20, 3 };  // inverse maximal length
                        invert = false;
                    }
                    break;
                case 21:
                    rfc = new int[] { 21, 2 };
                    invert = false;
                    break;
                case 22:
                    rfc = new int[] { 22, 1 };
                    invert = false;
                    break;
                case 23:
                    rfc = new int[] { 23, 18 };
                    invert = true;
                    break;
                case 24:
                    rfc = new int[] { 24, 7, 2 };
                    invert = false;
                    break;
                case 25:
                    rfc = new int[] { 25, 3 };
                    invert = false;
                    break;
                case 26:
                    rfc = new int[] { 26, 6, 2, 1 };
                    invert = false;
                    break;
                case 27:
                    rfc = new int[] { 27, 5, 2, 1 };
                    invert = false;
                    break;
                case 28:
                    rfc = new int[] { 28, 3 };
                    invert = false;
                    break;
                case 29:
                    rfc = new int[] { 29, 27 };
                    invert = true;
                    break;
                case 30:
                    rfc = new int[] { 30, 23, 2, 1 };
                    invert = false;
                    break;
                case 31:
                    rfc = new int[] { 31, 28 };
                    invert = true;
                    break;
                default:
                    n = 9;
                    rfc = new int[] { 9, 5 };
                    invert = false;
                    break;
            }

            // Converts each tap distance into an offset inside the n-bit window ending just before
            // the bit being computed.
            int[] rf = new int[rfc.Length];  // Reverse Feedback coefficients
            for (int i = 0; i < rfc.Length; i++)
            {
                // With n = 3 and taps {3, 1} the offsets are {0, 2}, so bit i becomes bit (i − 3)
                // XOR bit (i − 1).
                rf[i] = n - rfc[i];  //reverse feedback coefficients
            }

            // The sequence buffer starts with the seed; every later bit is derived from the n bits
            // before it.
            byte[] rdata = new byte[dataLength];
            Array.Copy(seed, rdata, n);      // Start Register with a data (n bits) 

            // A positive shift advances the register by shift steps before output begins. The
            // buffer must hold n + shift bits for this.
            if (shift > 0) //extra short shift
            {
                // Runs the same recurrence as the main loop for shift extra bits beyond the seed.
                for (int i = n; i < n + shift; i++)
                {
                    byte temp = 0;
                    foreach (int j in rf)
                    {
                        temp ^= rdata[j + i - n];
                    }
                    rdata[i] = temp;
                }

                // Copies bits shift to shift + n − 1 back to the front, so the register now starts
                // shift steps further along; the bits written past n are overwritten by the main
                // loop.
                for (int i = 0; i < n; i++)  //move n-bit seed to the front
                {
                    rdata[i] = rdata[i + shift];
                }
            }

            // Calculate data from rdata with bit n~m
            for (int i = n; i < dataLength; i++)
            {
                // Each new bit is the XOR of the tapped bits. With n = 3, taps {3, 1} and an
                // all-ones seed the output is 1,1,1,0,1,0,0 and then repeats with period 7.
                byte temp = 0;
                foreach (int j in rf)
                {
                    temp ^= rdata[j + i - n];
                }
                rdata[i] = temp;
            }

            // Inverts only when exactly one of userInvert and the table's invert flag is true.
            if (userInvert ^ invert)
            {
                for (int i = 0; i < rdata.Length; i++)
                {
                    // Flips bit 0 of each element, turning 0 into 1 and 1 into 0.
                    rdata[i] = (byte)(rdata[i] ^ 0x01);
                }
            }

            return rdata;
        }

        public static byte[] RandByte(int length, int numStates, int seed)
        {
            // numStates above 256 would produce values a byte cannot hold, so it is rejected.
            if (numStates > 256)
            {
                throw new ArgumentOutOfRangeException("numStates");
            }
            Random generator;
            // A seed of 0 means a time-based Random, so each call differs; any other seed gives a
            // repeatable sequence.
            if (seed == 0)
            {
                generator = new Random();
            }
            else
            {
                generator = new Random(seed);
            }
            byte[] output = new byte[length];
            for (int i = 0; i < length; i++)
            {
                // Next(numStates) returns 0 to numStates − 1, so numStates = 2 yields random bits.
                output[i] = (byte)generator.Next(numStates);
            }
            return output;
        }

        /// <summary>
        /// Always uses a time-based generator, so results are not repeatable between calls.
        /// </summary>
        public static byte[] RandByte(int length, int numStates)
        {
            return RandByte(length, numStates, 0);
        }

        /// <summary>
        /// Same seeding rule as RandByte, but with no upper limit on numStates; each value lies in
        /// 0 to numStates − 1.
        /// </summary>
        public static int[] RandInt(int length, int numStates, int seed)
        {
            Random generator;
            if (seed == 0)
            {
                generator = new Random();
            }
            else
            {
                generator = new Random(seed);
            }
            int[] output = new int[length];
            for (int i = 0; i < length; i++)
            {
                output[i] = generator.Next(numStates);
            }
            return output;
        }

        /// <summary>
        /// Always uses a time-based generator.
        /// </summary>
        public static int[] RandInt(int length, int numStates)
        {
            return RandInt(length, numStates, 0);
        }

        public static UInt64[] RandUInt64(int length, int seed)
        {
            // Draws eight random bytes per value, all 256 states, with the same seeding rule as
            // RandByte.
            byte[] temp = RandByte(length * 8, 256, seed);
            UInt64[] ret = new UInt64[length];
            // BlockCopy reinterprets the bytes in the host's byte order; with a nonzero seed the
            // values are repeatable only on hosts with the same byte order.
            Buffer.BlockCopy(temp, 0, ret, 0, temp.Length);
            return ret;
        }

        public static double[] RandDouble(int length, double factor, int seed)
        {
            Random generator;
            if (seed == 0)
            {
                generator = new Random();
            }
            else
            {
                generator = new Random(seed);
            }
            double[] output = new double[length];
            for (int i = 0; i < length; i++)
            {
                // NextDouble lies in [0, 1), so values lie in [0, factor); a negative factor gives
                // the range (factor, 0].
                output[i] = factor * generator.NextDouble();
            }
            return output;
        }

        public static Complex[] RandComplex(int length, double factor, int seed)
        {
            Random generator;
            if (seed == 0)
            {
                generator = new Random();
            }
            else
            {
                generator = new Random(seed);
            }
            Complex[] output = new Complex[length];
            for (int i = 0; i < length; i++)
            {
                // Real and imaginary parts are drawn one after the other from one generator, so
                // each part lies in [0, factor).
                output[i].Real = factor * generator.NextDouble();
                output[i].Imag = factor * generator.NextDouble();
            }

            return output;
        }

        /// <summary>
        /// Returns an array of the given length with every element set to 1.
        /// </summary>
        public static byte[] OnesByte(int length)
        {
            byte[] output = new byte[length];
            for (int i = 0; i < output.Length; i++)
            {
                output[i] = 1;
            }
            return output;
        }

        /// <summary>
        /// Returns an int array of the given length with every element set to 1.
        /// </summary>
        public static int[] OnesInt32(int length)
        {
            int[] output = new int[length];
            for (int i = 0; i < output.Length; i++)
            {
                output[i] = 1;
            }
            return output;
        }

        /// <summary>
        /// Make an array of IQ samples from Real samples.
        /// </summary>
        public static Complex[] MakeFromReal(double[] real)
        {
            if (real == null)
            {
                throw new ArgumentNullException("real");
            }
            Complex[] output = new Complex[real.Length];
            for (int i = 0; i < output.Length; i++)
            {
                // Only the real part is set; the imaginary parts keep their default value from the
                // array allocation.
                output[i].Real = real[i];
            }
            return output;
        }

        /// <summary>
        /// Make an array of IQ samples from Imaginary samples
        /// </summary>
        public static Complex[] MakeFromImag(double[] imag)
        {
            if (imag == null)
            {
                throw new ArgumentNullException("imag");
            }
            Complex[] output = new Complex[imag.Length];
            for (int i = 0; i < output.Length; i++)
            {
                // Only the imaginary part is set; the real parts keep their default value from the
                // array allocation.
                output[i].Imag = imag[i];
            }
            return output;
        }
        #endregion

        #region Marker

        public static void SetBitsInArray(byte[] byteData, int position, byte[] bits)
        {
            if (byteData == null)
            {
                throw new ArgumentNullException("byteData");
            }
            if (bits == null)
            {
                throw new ArgumentNullException("bits");
            }
            // The marker array and bit array must have the same length, one bit per marker byte.
            if (byteData.Length != bits.Length)
            {
                throw new ArgumentOutOfRangeException("bits");
            }
            for (int i = 0; i < byteData.Length; i++)
            {
                // ORs bit 0 of bits[i] into byteData[i] at the given position without clearing
                // anything, e.g. position 2 with bit 1 adds 4. A 0 bit leaves an already-set bit
                // set.
                byteData[i] |= (byte)((bits[i] & 1) << position);
            }
        }


        #endregion

        #region Array Composition and Decomposition

        /// <summary>
        /// (p234) Compares two arrays from the specified position. It compares only the lesser length of the two.
        /// </summary>
        public static int[] Compare(System.Array a, int ia, System.Array b, int ib, int length)
        {
            if (a == null)
            {
                throw new System.ArgumentNullException("a");
            }
            if (b == null)
            {
                throw new System.ArgumentNullException("b");
            }
            // Rejects a length larger than what remains after ia in a; the check is against
            // a.Length − ia + 1.
            if (a.Length - ia + 1 < length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            if (b.Length - ib + 1 < length)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            // A negative length is rejected.
            if (length < 0)
            {
                throw new System.ArgumentOutOfRangeException("length");
            }
            // Sized for the worst case where every position differs; trimmed after the loop.
            int[] temp = new int[length];
            int errs = 0;
            for (int i = 0; i < length; i++)
            {
                // Compares boxed values with Equals, so element types must match: a boxed int 1
                // does not equal a boxed byte 1.
                if (!a.GetValue(ia++).Equals(b.GetValue(ib++)))
                {
                    // Records the mismatch position relative to the start of the comparison, not
                    // the absolute index in a or b.
                    temp[errs++] = i;
                }
            }
            // Copies out only the recorded mismatches; an empty result means the ranges are equal.
            int[] output = new int[errs];
            Array.Copy(temp, 0, output, 0, errs);
            // Each call also writes a summary line to the console with the mismatch count and the
            // lengths.
            Console.WriteLine("errs {0} in {1}  and {2}  (length = {3})", output.Length, a.Length, b.Length, length);
            return output;
        }

        /// <summary>
        /// (p235) Compares two arrays and returns the error positions. If the arrays are not of the same length, it will be compared as much as the length of the shorter between the two.
        /// </summary>
        public static int[] Compare(System.Array a, System.Array b)
        {
            if (a == null)
            {
                throw new System.ArgumentNullException("a");
            }
            if (b == null)
            {
                throw new System.ArgumentNullException("b");
            }
            // Starts both arrays at their lower bounds and compares only the length of the shorter
            // array, so extra trailing elements are never reported.
            return Compare(a, a.GetLowerBound(0), b, b.GetLowerBound(0), Math.Min(a.Length, b.Length));
        }

        /// <summary>
        /// (p235) Finds a key from a data array.
        /// </summary>
        public static int[] BinaryFind(byte[] data, byte[] key, int numDifference)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException("data");
            }
            if (key == null)
            {
                throw new System.ArgumentNullException("key");
            }
            // Searches from the start of data.
            return BinaryFind(data, 0, key, numDifference);
        }

        /// <summary>
        /// (p234) Finds a key from a data array.
        /// </summary>
        public static int[] BinaryFind(byte[] data, int index, byte[] key, int numDifference)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException("data");
            }
            if (key == null)
            {
                throw new System.ArgumentNullException("key");
            }
            // A key longer than the data cannot fit anywhere and is rejected.
            if (key.Length > data.Length)
            {
                string temp = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "data length too short.");

                throw new ArgumentOutOfRangeException("data", temp);
            }
            ArrayList al = new ArrayList();
            // Slides the key over every start position from index up to the last position where it
            // still fits.
            for (int i = index; i <= data.Length - key.Length; i++)
            {
                int errs = 0;
                for (int j = 0; j < key.Length; j++)
                {
                    // Sums the XOR of corresponding bytes. For arrays of 0/1 elements this is the
                    // number of differing bits; for general bytes it adds the XOR values.
                    errs += data[i + j] ^ key[j];
                }
                // Accepts a position whose error sum is at most numDifference. With data
                // 0,1,1,0,1, key 1,1 and numDifference 0 only position 1 matches; with
                // numDifference 1 positions 0 to 3 match.
                if (errs <= numDifference)
                {
                    al.Add(i);
                }
            }
            int[] output = new int[al.Count];
            al.CopyTo(output);
            return output;
        }

        /// <summary>
        /// (p236) Circular-shifts the array elements by replacing its elements by the previous element.
        /// </summary>
        public static void CircularShift(System.Array data, int offset)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException("data");
            }
            // Offsets larger than the length are reduced modulo it; an offset equal to the length
            // is not reduced, but that case leaves the array unchanged.
            if (data.Length > 0 && Math.Abs(offset) > data.Length)
            {
                offset = offset % data.Length;
            }
            // A zero offset or an empty array needs no work.
            if (offset == 0 || data.Length == 0)
            {
                return;
            }
            // The temporary buffer takes the runtime type of element 0, so that element must be
            // non-null.
            System.Array temp = System.Array.CreateInstance(data.GetValue(0).GetType(), Math.Abs(offset));
            // A positive offset rotates toward higher indices: {1,2,3,4,5} with 2 becomes
            // {4,5,1,2,3}.
            if (offset > 0)
            {
                // The last `offset` elements wrap to the front, so they are saved first.
                int start = data.Length - offset;
                int copyLength = offset;
                System.Array.Copy(data, start, temp, 0, copyLength);
                // Moves elements back to front so none is overwritten before it is moved.
                for (int i = start - 1; i >= 0; i--)
                {
                    data.SetValue(data.GetValue(i), i + copyLength);
                }
                // Puts the saved tail at the front.
                System.Array.Copy(temp, 0, data, 0, copyLength);
            }
            else
            {
                // A negative offset rotates toward lower indices: {1,2,3,4,5} with −2 becomes
                // {3,4,5,1,2}; the first −offset elements are saved.
                int copyLength = -offset;
                int copyTo = data.Length - copyLength;
                System.Array.Copy(data, 0, temp, 0, copyLength);
                // Moves elements front to back, so each source is read before it is overwritten.
                for (int i = 0; i < copyTo; i++)
                {
                    data.SetValue(data.GetValue(i + copyLength), i);
                }
                // Puts the saved head at the end.
                System.Array.Copy(temp, 0, data, copyTo, copyLength);
            }
        }

        /// <summary>
        /// (p236) Circular-shifts the array elements by replacing its elements by the previous element.
        /// </summary>
        public static void CircularShift(byte[] data, int offset)
        {
            if (data == null)
            {
                throw new System.ArgumentNullException("data");
            }
            // byte[] version of the rotation with the same offset rules, using direct indexing
            // instead of GetValue and SetValue.
            if (data.Length > 0 && Math.Abs(offset) > data.Length)
            {
                offset = offset % data.Length;
            }
            if (offset == 0 || data.Length == 0)
            {
                return;
            }
            // The temporary holds the elements that wrap around.
            byte[] temp = new byte[Math.Abs(offset)];
            if (offset > 0)
            {
                int start = data.Length - offset;
                int copyLength = offset;
                Array.Copy(data, start, temp, 0, copyLength);
                // Back to front so shifting right does not overwrite unread elements.
                for (int i = start - 1; i >= 0; i--)
                {
                    data[i + copyLength] = data[i];
                }
                Array.Copy(temp, 0, data, 0, copyLength);
            }
            else
            {
                int copyLength = -offset;
                int copyTo = data.Length - copyLength;
                Array.Copy(data, 0, temp, 0, copyLength);
                // Front to back for the left rotation.
                for (int i = 0; i < copyTo; i++)
                {
                    data[i] = data[i + copyLength];
                }
                Array.Copy(temp, 0, data, copyTo, copyLength);
            }
        }

        #endregion

        #region Interpolation

        public static double Sinc(double x)
        {
            // Near zero the ratio is 0/0, so the limit value 1 is returned instead.
            if (Math.Abs(x) < 1e-13)
            {
                return 1;
            }
            // Normalized sinc: zero at every nonzero integer, and sinc(0.5) = 2/π ≈ 0.6366.
            return Math.Sin(Math.PI * x) / (Math.PI * x);
        }

        public static Complex SincInterpolate(Complex[] input, int index, int length, double offset)
        {
            // The cast truncates toward zero, so this test recognizes an offset that is a whole
            // number.
            int temp = (int)offset;
            // At a whole-number offset the sample itself is returned, e.g. offset 1.0 gives
            // input[index + 1], skipping the sum.
            if (Math.Abs(temp - offset) < 1e-12)
            {
                return input[index + temp];
            }
            // Sums `length` samples starting at index, each weighted by sinc of its distance from
            // the offset; index + length must stay within the array.
            Complex output = new Complex(0, 0);
            for (int i = 0; i < length; i++)
            {
                int curIndex = i + index;
                // With length 2 and offset 0.5 both weights are sinc(±0.5) ≈ 0.6366.
                output += input[curIndex] * Sinc(offset - i);
            }
            return output;
        }

        public static double SincInterpolate(double[] input, int index, int length, double offset)
        {
            // Real-valued version with the same shortcut for whole-number offsets.
            int temp = (int)offset;
            if (Math.Abs(temp - offset) < 1e-12)
            {
                return input[index + temp];
            }
            double output = 0;
            for (int i = 0; i < length; i++)
            {
                int curIndex = i + index;
                // Same weighting as the complex version: sample i gets sinc(offset − i).
                output += input[curIndex] * Sinc(offset - i);
            }
            return output;
        }

        /// <summary>Does a Lagrange Interpolation</summary>
        /// <param name="input">The array to interpolate</param>
        /// <param name="index">The starting index</param>
        /// <param name="length">The number of samples to use to determine the interpolation</param>
        /// <param name="offset">The Sample Delay from the start of the set to the desired interpolation (0 is same as index, 1 is index+1, etc.)</param>
        /// <returns>Interpolated Complex value</returns>
        /// <remarks>
        /// <para>The left-most sample is index 0 and representing the array as 'f[x]', Lagrange's Interpolation formula is:</para>
        /// <code>
        /// f[offset] = SUM{f[x_i] * PRODUCT{(offset - x_j) / (x_i - x_j)}},
        /// where 0 &lt;= i &lt;= n, 0 &lt;= j &lt;= n and i!= j
        /// </code>
        /// </remarks>
        public static Complex LagrangeInterpolate(Complex[] input, int index, int length, double offset)
        {
            // A whole-number offset returns the stored sample directly instead of evaluating the
            // polynomial.
            int temp = (int)offset;
            if (Math.Abs(temp - offset) < 1e-12)
            {
                return input[index + temp];
            }
            Complex output = new Complex(0, 0);
            for (int i = 0; i < length; i++)
            {
                // coeff becomes the Lagrange basis weight for sample i, built as a running
                // product.
                double coeff = 1;
                //PRODUCT to my left
                for (int j = 0; j < i; j++)
                {
                    // For each earlier node j the factor (offset − j)/(i − j) is multiplied in.
                    coeff *= (offset - j);
                    coeff /= (i - j);
                }
                //PRODUCT to my right
                for (int j = i + 1; j < length; j++)
                {
                    // Later nodes give negative denominators. With length 3 and offset 0.5 the
                    // weights are 0.375, 0.75 and −0.125, which sum to 1.
                    coeff *= (offset - j);
                    coeff /= (i - j);
                }
                //add to the output
                int curIndex = i + index;
                // Adds the weighted sample; with length 2 and offset 0.5 both weights are 0.5,
                // which is linear interpolation.
                output += input[curIndex] * coeff;
            }
            return output;
        }

        /// <summary>
        /// (p237) Does a Lagrange Interpolation.
        /// </summary>
        /// <remarks>
        /// <para>The left-most sample is index 0 and representing the array as 'f[x]', Lagrange's Interpolation formula is:
        /// f[offset] = SUM{f[x_i] * PRODUCT{(offset - x_j) / (x_i - x_j)}},
        /// where 0 &lt;= i &lt;= n, 0 &lt;= j &lt;= n and i!= j.</para>
        /// </remarks>
        public static double LagrangeInterpolate(double[] input, int index, int length, double offset)
        {
            // Real-valued version with the same whole-number shortcut.
            int temp = (int)offset;
            if (Math.Abs(temp - offset) < 1e-12)
            {
                return input[index + temp];
            }
            double output = 0;
            for (int i = 0; i < length; i++)
            {
                // Same basis weight computation as the complex version.
                double coeff = 1;
                //PRODUCT to my left
                for (int j = 0; j < i; j++)
                {
                    coeff *= (offset - j);
                    coeff /= (i - j);
                }
                //PRODUCT to my right
                for (int j = i + 1; j < length; j++)
                {
                    coeff *= (offset - j);
                    coeff /= (i - j);
                }
                //add to the output
                int curIndex = i + index;
                // Weights are applied to input[index + i], so index + length must stay within the
                // array.
                output += input[curIndex] * coeff;
            }
            return output;
        }

        #endregion

        #region Math

        /// <summary>
        /// (p237) Gets the position of maximum value in a double array.
        /// </summary>
        public static double MaxIndex(double[] data)
        {
            // Starts with element 0 as the maximum, so an empty array throws
            // IndexOutOfRangeException.
            int maxIndex = 0;
            double currentMax = data[0];
            for (int i = 0; i < data.Length; i++)
            {
                // Strict comparison keeps the first index among equal maxima: {1, 3, 3} gives 1.
                if (currentMax < data[i])
                {
                    currentMax = data[i];
                    maxIndex = i;
                }
            }
            // The int index is returned as a double.
            return maxIndex;
        }

        /// <summary>
        /// (p238) Gets the maximum value in a double array
        /// </summary>
        public static double MaxValue(double[] data)
        {
            // Starts from element 0, so the array must contain at least one element.
            double currentMax = data[0];
            for (int i = 0; i < data.Length; i++)
            {
                if (currentMax < data[i])
                {
                    currentMax = data[i];
                }
            }
            return currentMax;
        }

        public static double CalculateRms(byte[] waveform, byte[] marker, int markerIndex)
        {
            if (waveform == null)
            {
                throw new System.ArgumentNullException("waveform");
            }

            if ((waveform.Length & 3) != 0)
            {
                throw new System.ArgumentOutOfRangeException("waveform", "The length should be divided by 4 exactly.");
            }

            if (marker != null)
            {
                // When a marker array is given it needs exactly one byte per sample.
                if (waveform.Length != (marker.Length << 2))
                {
                    throw new System.ArgumentOutOfRangeException("waveform", string.Format(System.Globalization.CultureInfo.InvariantCulture, "Length doesn't match."));
                }
            }
            // Number of I/Q samples.
            int length = waveform.Length >> 2;
            double temp = 0;
            Sample sample = new Sample();
            int index = 0;
            // No marker, or a markerIndex outside 0 to 3, means every sample counts.
            if ((marker == null) || (markerIndex < 0) || (markerIndex > 3))
            {
                int waveformIndex = 0;
                for (int i = 0; i < length; i++)
                {
                    sample.HighByte = waveform[waveformIndex++];
                    sample.LowByte = waveform[waveformIndex++];
                    int iValue = sample.value;

                    sample.HighByte = waveform[waveformIndex++];
                    sample.LowByte = waveform[waveformIndex++];

                    int qValue = sample.value;

                    // Accumulates |I|² + |Q|² in raw counts as an int expression before it is
                    // added to the double total.
                    temp += iValue * iValue + qValue * qValue;
                }
                // index is the number of samples included in the mean.
                index = length;
            }
            else
            {
                // Selects one marker bit, e.g. markerIndex 2 gives mask 4.
                int mask = 1 << markerIndex;
				int waveformIndex = 0;
                for (int i = 0; i < length; i++)
                {
                    // Only samples whose marker byte has the chosen bit set are included.
                    if ((marker[i] & mask) != 0)
                    {
                        sample.HighByte = waveform[waveformIndex++];
                        sample.LowByte = waveform[waveformIndex++];
                        int iValue = sample.value;

                        sample.HighByte = waveform[waveformIndex++];
                        sample.LowByte = waveform[waveformIndex++];
                        int qValue = sample.value;

                        temp += iValue * iValue + qValue * qValue;
                        index++;
                    }
					else
					{
						// Skipping a sample must still advance past its four bytes so the waveform
						// stays aligned with the marker array.
						waveformIndex += 4;
					}
                }
            }

            // RMS magnitude normalized to full scale: one sample with I = 32767 and Q = 0 gives
            // 1.0. If no sample was selected the division is 0/0 and the result is NaN.
            return Math.Sqrt(temp / index) / 32767;
        }
        #endregion

        #region Compare, Check ,Get and Set

        public static int DoubleArrayEqual(double[] a, double[] b, double eps)
        {
            // Different lengths throw instead of returning an index.
            if (a.Length != b.Length)
            {
                throw new System.ArgumentOutOfRangeException("a", 
                    string.Format(System.Globalization.CultureInfo.InvariantCulture, 
                    "Length doesn't match a.Length = {0} b.Length = {1}", a.Length, b.Length));
            }
            for (int i = 0; i < a.Length; i++)
            {
                // Returns the first index whose difference exceeds eps. A NaN difference never
                // compares greater, so NaN entries count as equal.
                if (Math.Abs(a[i] - b[i]) > eps)
                {
                    return i;
                }
            }
            // −1 means all elements agree within eps.
            return -1;
        }

        public static int ComplexArrayEqual(Complex[] a, Complex[] b, double eps)
        {
            if (a.Length != b.Length)
            {
                throw new System.ArgumentOutOfRangeException("a",
                    string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Length doesn't match a.Length = {0} b.Length = {1}", a.Length, b.Length));
            }
            double seps = eps * eps;  // use square instead of sqrt to get better performance.
            for (int i = 0; i < a.Length; i++)
            {
                // Compares the squared distance with eps², so eps = 0.01 allows a squared distance
                // of up to 0.0001.
                if ((a[i] - b[i]).MagnitudeSquared > seps)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Single-value form of the ComplexArrayEqual test: true when a and b lie within eps of
        /// each other.
        /// </summary>
        public static bool ComplexEqual(Complex a, Complex b, double eps)
        {
            double seps = eps * eps;  // use square instead of sqrt to get better performance.
            if ((a - b).MagnitudeSquared > seps)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Operations

        /// <summary>
        /// Remove the mean of the complex array
        /// </summary>
        public static void RemoveDC(Complex[] x)
        {
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }

            // First pass sums all samples.
            Complex sum = new Complex(0, 0);
            for (int i = 0; i < x.Length; i++)
            {
                sum += x[i];
            }

            // The mean, e.g. {(1,1),(3,1)} gives (2,1).
            Complex dc = sum / (double)x.Length;

            for (int i = 0; i < x.Length; i++)
            {
                // Second pass subtracts the mean in place, so the caller's array ends with a zero
                // mean: the example becomes {(−1,0),(1,0)}.
                x[i] -= dc;
            }
        }

        /// <summary>
        /// Get the power/energy of the whole complex array
        /// </summary>
        public static double GetPower(Complex[] x)
        {
            // Averages over the whole array; x must be non-null because x.Length is read before
            // the checks in the overload.
            return GetPower(x, 0, x.Length);
        }

        /// <summary>
        /// Get the power/energy of the specified part of the complex array
        /// </summary>
        /// <param name="start">The start position of calculation</param>
        /// <param name="length">The number of points to be calculated</param>
        public static double GetPower(Complex[] x, int start, int length)
        {
            if (x == null)
            {
                throw new ArgumentNullException("x");
            }
            // An empty array is rejected outright.
            if (x.Length == 0)
            {
                throw new ArgumentOutOfRangeException("x", x, string.Format(System.Globalization.CultureInfo.InvariantCulture, "x.Length should not be 0"));
            }

            if (start < 0)
            {
                throw new ArgumentOutOfRangeException("start");
            }

            // start + length must not run past the end of the array.
            if (length > x.Length - start)
            {
                throw new ArgumentOutOfRangeException("length");
            }

            double power = 0;
            int end = start + length;
            for (int i = start; i < end; i++)
            {
                // Adds real² + imag² directly rather than taking a magnitude and squaring it.
                power += x[i].Real * x[i].Real + x[i].Imag * x[i].Imag;
            }
            // Mean power: {(1,0),(0,1),(1,1)} gives (1 + 1 + 2) / 3 ≈ 1.333. A length of 0 gives
            // 0/0.
            return power / length;
        }

        /// <summary>
        /// Element-wise sum into a new array; neither input is modified.
        /// </summary>
        public static Complex[] Add(Complex[] a, Complex[] b)
        {
            if (a.Length != b.Length)
            {
                throw new ArgumentOutOfRangeException("a");
            }
            Complex[] output = new Complex[a.Length];

            for (int i = 0; i < a.Length; i++)
            {
                output[i] = a[i] + b[i];
            }

            return output;
        }

        /// <summary>
        /// Add a variaty of complex data array
        /// </summary>
        /// <remarks>
        /// Develped from Add(a,b).
        /// </remarks>
        public static Complex[] Add(params Complex[][] data)
        {
            // At least one non-null array is needed, and all must have the same length.
            if (data == null)
                throw new ArgumentNullException("data");
            
            if (data.Length == 0)
                throw new ArgumentOutOfRangeException("data","the length of data can not be zero");
            
            for (int i = 0; i < data.Length; ++i)
            {
                if (data[i] == null)
                    throw new ArgumentNullException("data", "one or more array in data is null reference");
            }

            // The first array sets the common length for the rest.
            int n = data[0].Length;
            for (int i = 1; i < data.Length; ++i)
            {
                if (n != data[i].Length)
                    throw new ArgumentOutOfRangeException("data","the array's length are not equal");
            }

            // Starts from default elements and accumulates each input array in turn.
            Complex[] output = new Complex[n];
            for (int i = 0; i < data.Length; ++i)
            {
                for (int j = 0; j < n; ++j)
                {
                    // After all arrays are added, output[j] is the sum of data[i][j] over every i.
                    output[j] += data[i][j];
                }
            }
            return output;
        }

        /// <summary>
        /// Element-wise complex product into a new array; the inputs must have equal length.
        /// </summary>
        public static Complex[] Multiply(Complex[] a, Complex[] b)
        {
            if (a.Length != b.Length)
            {
                throw new ArgumentOutOfRangeException("a");
            }
            Complex[] output = new Complex[a.Length];

            for (int i = 0; i < a.Length; i++)
            {
                output[i] = a[i] * b[i];
            }

            return output;
        }

       
        /// <summary>
        /// Scales every sample by a real factor into a new array; the input is unchanged.
        /// </summary>
        public static Complex[] Multiply(Complex[] data, double factor)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            Complex[] output = new Complex[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                output[i] = data[i] * factor;
            }

            return output;
        }

        /// <summary>
        /// Multiplies every sample by one complex factor, which scales and rotates each sample.
        /// </summary>
        public static Complex[] Multiply(Complex[] data, Complex factor)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            Complex[] output = new Complex[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                output[i] = data[i] * factor;
            }

            return output;
        }
        #endregion

        #region Sub Array

        /// <summary>
        /// Get a sub array (a part) of the arrary of interest
        /// </summary>
        /// <param name="data">The arrary with orifinal data</param>
        /// <param name="offset">The index of the array and the start position of the copy</param>
        /// <param name="length">The number of samples just copied from the data array and add to the returned output array</param>
        public static Complex[] SubArray(Complex[] data, int offset, int length)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            // The range offset to offset + length must lie inside data.
            if (data.Length < offset + length)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            Complex[] output = new Complex[length];
            // Copies the range into a new array, so later changes to one array do not affect the
            // other.
            Array.Copy(data, offset, output, 0, output.Length);

            return output;
        }

        /// <summary>
        /// double[] version with the same range checks and copy.
        /// </summary>
        public static double[] SubArray(double[] data, int offset, int length)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            if (data.Length < offset + length)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            double[] output = new double[length];
            Array.Copy(data, offset, output, 0, output.Length);

            return output;
        }

        /// <summary>
        /// byte[] version with the same range checks and copy.
        /// </summary>
        public static byte[] SubArray(byte[] data, int offset, int length)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            if (data.Length < offset + length)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            byte[] output = new byte[length];
            Array.Copy(data, offset, output, 0, output.Length);

            return output;
        }

        public static Array SubArray(Array data, int offset, int length)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            if (offset < 0)
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException("length");
            }
            if (data.Length < offset + length)
            {
                throw new ArgumentOutOfRangeException("data");
            }
            // The result has the same array type as data, so the element type is preserved.
            System.Type t = data.GetType();
            // Activator with a length argument creates a new array of that type with `length`
            // elements.
            Array output = Activator.CreateInstance(t, length) as Array;
            Array.Copy(data, offset, output, 0, output.Length);

            return output;
        }
        #endregion

        #region ESG Wave

        public static byte[] ComplexToEsgWave(Complex[] src)
        {
            if (src == null)
            {
                throw new System.ArgumentNullException("src");
            }
            byte[] output = new byte[src.Length << 2];
            // Finds the largest absolute real or imaginary component over all samples.
            double max = 0;
            for (int i = 0; i < src.Length; i++)
            {
                max = Math.Max(max, Math.Max(Math.Abs(src[i].Real), Math.Abs(src[i].Imag)));
            }
            // Scales by 1/max so the largest component maps to ±32767. With max = 1, sample (0.5,
            // −1.0) gives I = 16383 (0x3F 0xFF) and Q = −32767 (0x80 0x01).
            ComplexToEsgWave(src, output, 0, 1 / max);

            return output;
        }

        public static void ComplexToEsgWave(Complex[] src, int srcOffset, byte[] dst, int dstOffset, int srcLength, double factor)
        {
            if (src == null)
            {
                throw new System.ArgumentNullException("src");
            }

            if (dst == null)
            {
                throw new System.ArgumentNullException("dst");
            }

            // dstOffset must fall on a 4-byte sample boundary.
            if ((dstOffset & 3) != 0)
            {
                throw new System.ArgumentOutOfRangeException("dstOffset");
            }

            if ((srcOffset < 0))
            {
                throw new System.ArgumentOutOfRangeException("srcOffset");
            }

            if ((dstOffset < 0))
            {
                throw new System.ArgumentOutOfRangeException("dstOffset");
            }

            // Sample is reused for each value to split it into high and low bytes.
            Sample sample = new Sample();
            int index = dstOffset;
            // srcLength samples starting at srcOffset are written; dst must hold 4 × srcLength
            // bytes from dstOffset on.
            int srcEnd = srcOffset + srcLength;
            for (int i = srcOffset; i < srcEnd; i++)
            {
                // The cast truncates toward zero, so value × factor should stay within ±1 to keep
                // the result inside the short range.
                sample.value = (short)(src[i].Real * factor * 32767);
                // The high byte goes first, giving big-endian order in the byte stream.
                dst[index++] = sample.HighByte;
                dst[index++] = sample.LowByte;

                sample.value = (short)(src[i].Imag * factor * 32767);
                dst[index++] = sample.HighByte;
                dst[index++] = sample.LowByte;
            }
        }

        public static void ComplexToEsgWave(Complex[] src, byte[] dst, int dstOffset, double factor)
        {
            if (src == null)
            {
                throw new System.ArgumentNullException("src");
            }

            if (dst == null)
            {
                throw new System.ArgumentNullException("dst");
            }

            // Converts the whole source array starting at source sample 0.
            ComplexToEsgWave(src, 0, dst, dstOffset, src.Length, factor);
        }

        public static void EsgWaveToComplex(byte[] src, int srcOffset, Complex[] dst, int dstOffset, int dstLength)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }

            if (dst == null)
            {
                throw new ArgumentNullException("dst");
            }

            // srcOffset must fall on a 4-byte sample boundary.
            if ((srcOffset & 3) != 0)
            {
                throw new ArgumentOutOfRangeException("srcOffset");
            }

            if ((srcOffset < 0))
            {
                throw new ArgumentOutOfRangeException("srcOffset");
            }

            if ((dstOffset < 0))
            {
                throw new ArgumentOutOfRangeException("dstOffset");
            }

            Sample sample = new Sample();
            int index = srcOffset;
            // dstLength samples are read; src must hold 4 × dstLength bytes from srcOffset on.
            int dstEnd = dstOffset + dstLength;
            for (int i = dstOffset; i < dstEnd; i++)
            {
                // Rebuilds each big-endian pair into a signed 16-bit value through the union.
                sample.HighByte = src[index++];
                sample.LowByte = src[index++];
                // Stores raw counts without scaling, so bytes 0x3F 0xFF become 16383.0, unlike
                // EsgWaveToDouble which divides by 32768.
                dst[i].Real = sample.value;

                sample.HighByte = src[index++];
                sample.LowByte = src[index++];
                dst[i].Imag = sample.value;
            }
        }

        public static void EsgWaveToComplex(byte[] src, int srcOffset, Complex[] dst)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }

            if (dst == null)
            {
                throw new ArgumentNullException("dst");
            }

            // Fills all of dst starting at dst index 0.
            EsgWaveToComplex(src, srcOffset, dst, 0, dst.Length);
        }
        #endregion

        #region ComplexF

        /// <summary>
        /// ComplexF version of ComplexToEsgWave with the same layout, checks and truncating
        /// conversion.
        /// </summary>
        public static void ComplexFToEsgWave(ComplexF[] src, int srcOffset, byte[] dst, int dstOffset, int srcLength, double factor)
        {
            if (src == null)
            {
                throw new System.ArgumentNullException("src");
            }

            if (dst == null)
            {
                throw new System.ArgumentNullException("dst");
            }

            if ((dstOffset & 3) != 0)
            {
                throw new System.ArgumentOutOfRangeException("dstOffset");
            }

            if ((srcOffset < 0))
            {
                throw new System.ArgumentOutOfRangeException("srcOffset");
            }

            if ((dstOffset < 0))
            {
                throw new System.ArgumentOutOfRangeException("dstOffset");
            }

            Sample sample = new Sample();
            int index = dstOffset;
            int srcEnd = srcOffset + srcLength;
            for (int i = srcOffset; i < srcEnd; i++)
            {
                // The float parts are scaled by factor and 32767, then truncated to short.
                sample.value = (short)(src[i].Real * factor * 32767);
                dst[index++] = sample.HighByte;
                dst[index++] = sample.LowByte;

                sample.value = (short)(src[i].Imag * factor * 32767);
                dst[index++] = sample.HighByte;
                dst[index++] = sample.LowByte;
            }
        }

        /// <summary>
        /// Converts the whole ComplexF array from source sample 0.
        /// </summary>
        public static void ComplexFToEsgWave(ComplexF[] src, byte[] dst, int dstOffset, double factor)
        {
            if (src == null)
            {
                throw new System.ArgumentNullException("src");
            }

            if (dst == null)
            {
                throw new System.ArgumentNullException("dst");
            }
            ComplexFToEsgWave(src, 0, dst, dstOffset, src.Length, factor);
        }

        /// <summary>
        /// Reads packed samples back into ComplexF values as raw counts, like EsgWaveToComplex.
        /// </summary>
        public static void EsgWaveToComplexF(byte[] src, int srcOffset, ComplexF[] dst, int dstOffset, int dstLength)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }

            if (dst == null)
            {
                throw new ArgumentNullException("dst");
            }

            // srcOffset must fall on a 4-byte sample boundary.
            if ((srcOffset & 3) != 0)
            {
                throw new ArgumentOutOfRangeException("srcOffset");
            }
            Sample sample = new Sample();
            int index = srcOffset;
            int dstEnd = dstOffset + dstLength;
            for (int i = dstOffset; i < dstEnd; i++)
            {
                sample.HighByte = src[index++];
                sample.LowByte = src[index++];
                // Stores the unscaled signed value, e.g. 0x80 0x01 becomes −32767.
                dst[i].Real = sample.value;

                sample.HighByte = src[index++];
                sample.LowByte = src[index++];
                dst[i].Imag = sample.value;
            }
        }

        public static void EsgWaveToComplexF(byte[] src, int srcOffset, ComplexF[] dst)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }

            if (dst == null)
            {
                throw new ArgumentNullException("dst");
            }

            // Fills all of dst starting at dst index 0.
            EsgWaveToComplexF(src, srcOffset, dst, 0, dst.Length);
        }
        #endregion

        #region Double and Single

        public static void DoubleToEsgWave(double[] src, byte[] dst, int dstOffset, double factor)
        {
            if (src == null)
            {
                throw new System.ArgumentNullException("src");
            }

            if (dst == null)
            {
                throw new System.ArgumentNullException("dst");
            }

            // The offset is still required to be a multiple of 4, the sample-record size.
            if ((dstOffset & 3) != 0)
            {
                throw new System.ArgumentOutOfRangeException("dstOffset");
            }

            Sample sample = new Sample();
            int index = dstOffset;
            for (int i = 0; i < src.Length; i++)
            {
                // 0.5 with factor 1 becomes 16383 after truncation.
                sample.value = (short)(src[i] * factor * 32767);
                dst[index++] = sample.HighByte;
                dst[index++] = sample.LowByte;
            }
        }

        /// <summary>
        /// float version of DoubleToEsgWave with the same layout and offset rule.
        /// </summary>
        public static void SingleToEsgWave(float[] src, byte[] dst, int dstOffset, double factor)
        {
            if (src == null)
            {
                throw new System.ArgumentNullException("src");
            }

            if (dst == null)
            {
                throw new System.ArgumentNullException("dst");
            }

            if ((dstOffset & 3) != 0)
            {
                throw new System.ArgumentOutOfRangeException("dstOffset");
            }

            Sample sample = new Sample();
            int index = dstOffset;
            for (int i = 0; i < src.Length; i++)
            {
                // Each float is promoted to double before scaling and truncation.
                sample.value = (short)(src[i] * factor * 32767);
                dst[index++] = sample.HighByte;
                dst[index++] = sample.LowByte;
            }
        }

        public static void EsgWaveToDouble(byte[] src, int srcOffset, double[] dstI, double[] dstQ, int dstOffset, int dstLength)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }

            if (dstI == null)
            {
                throw new ArgumentNullException("dstI");
            }

            if (dstQ == null)
            {
                throw new ArgumentNullException("dstQ");
            }

            // srcOffset must fall on a 4-byte sample boundary.
            if ((srcOffset & 3) != 0)
            {
                throw new ArgumentOutOfRangeException("srcOffset");
            }

            // Only dstI is checked against dstOffset + dstLength. dstQ is indexed over the same range, so it
            // must be at least as long.
            if (dstI.Length < dstOffset + dstLength)
            {
                throw new ArgumentOutOfRangeException("dstLength");
            }

            Sample sample = new Sample();
            int index = srcOffset;
            int dstEnd = dstOffset + dstLength;
            for (int i = dstOffset; i < dstEnd; i++)
            {
                sample.HighByte = src[index++];
                sample.LowByte = src[index++];
                // Dividing by 32768 maps −32768 to exactly −1.0 and 32767 to about 0.99997. A
                // round trip through ComplexToEsgWave with factor 1 turns 1.0 into 0.99997.
                dstI[i] = sample.value / 32768.0;

                sample.HighByte = src[index++];
                sample.LowByte = src[index++];
                dstQ[i] = sample.value / 32768.0;
            }
        }

        public static void EsgWaveToDouble(byte[] src, int srcOffset, double[] dstI, double[] dstQ)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }

            // Converts one sample per element of dstI, starting at destination index 0.
            EsgWaveToDouble(src, srcOffset, dstI, dstQ, 0, dstI.Length);
        }
        #endregion

        #region Myself

        /// <summary>
        /// Keeps output as a running peak: it only grows, so calling this over several waveforms
        /// leaves the largest absolute value seen.
        /// </summary>
        public static void FindStretchFactor(double[] waveform, ref double output)
        {
            if (waveform == null)
            {
                throw new System.ArgumentNullException("waveform");
            }

            // Records the incoming peak before the scan.
            double previousOutput = output;
            int length = waveform.GetLength(0);
            int i;

            // Starts min and max at element 0, so an empty array throws.
            double max = waveform[0];
            double min = waveform[0];

            // The loop compares element i + 1, so starting from element 0 every element is visited
            // exactly once.
            for (i = 0; i < length - 1; i++)
            {
                if (max < waveform[i + 1])
                {
                    max = waveform[i + 1];
                }
                if (min > waveform[i + 1])
                {
                    min = waveform[i + 1];
                }
            }

            double stretch;
            // The larger of max and −min is the peak magnitude: {−0.9, 0.5} gives 0.9.
            if (max >= -min)
            {
                stretch = max;
            }
            else
            {
                stretch = -min;
            }

            // Raises output only if this waveform's peak is at least as large, e.g. 0.8 becomes
            // 0.9 but stays 0.8 for a peak of 0.7.
            if (stretch >= output)
            {
                output = stretch;
            }
            else
            {
                output = previousOutput;
            }

        }

        /// <summary>
        /// Complex version: the peak is the largest absolute value among all real and imaginary
        /// parts.
        /// </summary>
        public static void FindStretchFactor(Complex[] waveform, ref double output)
        {
            double previousOutput = output;
            int length = waveform.Length;
            int i;

            // Starting min and max at 0 means an empty array gives a peak of 0, and output is then
            // kept unless it is negative.
            double max = 0.0;
            double min = 0.0;

            // Each sample updates max and min from both of its parts.
            for (i = 0; i < length; i++)
            {
                if (max < waveform[i].Real)
                {
                    max = waveform[i].Real;
                }

                if (max < waveform[i].Imag)
                {
                    max = waveform[i].Imag;
                }

                if (min > waveform[i].Real)
                {
                    min = waveform[i].Real;
                }

                if (min > waveform[i].Imag)
                {
                    min = waveform[i].Imag;
                }
            }

            double stretch;
            if (max >= -min)
            {
                stretch = max;
            }
            else
            {
                stretch = -min;
            }

            if (stretch >= output)
            {
                output = stretch;
            }
            else
            {
                output = previousOutput;
            }

        }

        /// <summary>
        /// Packs up to four marker bit arrays into marker bytes, with array i becoming bit i of
        /// every byte.
        /// </summary>
        public static byte[] GetMarker(params byte[][] markerBits)
        {
            if (markerBits == null)
            {
                throw new System.ArgumentNullException("markerBits");
            }
            // Between one and four marker arrays are accepted.
            if (markerBits.Length == 0 || markerBits.Length > 4)
            {
                throw new System.ArgumentOutOfRangeException("markerBits");
            }
            // The result is as long as the longest non-null array; null entries are skipped, so
            // all-null input gives an empty array.
            int length = 0;
            for (int i = 0; i < markerBits.Length; i++)
            {
                byte[] temp = markerBits[i];
                if (temp != null)
                {
                    length = Math.Max(length, temp.Length);
                }
            }

            byte[] markerBytes = new byte[length];
            // MakeMarker fills the freshly sized array.
            MakeMarker(markerBytes, markerBits);

            return markerBytes;
        }

        public static void MakeMarker(byte[] markerBytes, params byte[][] markerBits)
        {
            if (markerBits == null)
            {
                throw new System.ArgumentNullException("markerBits");
            }
            if (markerBits.Length == 0 || markerBits.Length > 4)
            {
                throw new System.ArgumentOutOfRangeException("markerBits");
            }

            if (markerBytes == null)
            {
                throw new System.ArgumentNullException("markerBytes");
            }

            // Clears the buffer first, so stale marker bits from earlier use never survive.
            Array.Clear(markerBytes, 0, markerBytes.Length);
            for (int i = 0; i < markerBits.Length; i++)
            {
                byte[] temp = markerBits[i];
                if (temp != null)
                {
                    // Sets bit i of markerBytes[j] from bit 0 of temp[j]. For example {1,0} and
                    // {1,1} give {3, 2}. markerBytes must be at least as long as every array
                    // passed in.
                    for (int j = 0; j < temp.Length; j++)
                    {
                        int tempByte = markerBytes[j];
                        tempByte |= (temp[j] & 1) << i;
                        markerBytes[j] = (byte)tempByte;
                    }
                }
            }

        }

        public static void MirrorSpectrum(byte[] waveBytes)
        {
            if (waveBytes == null)
            {
                throw new System.ArgumentNullException("waveBytes");
            }

            // The buffer must hold whole 4-byte I/Q sample records.
            if ((waveBytes.Length & 3) != 0)
            {
                throw new System.ArgumentOutOfRangeException("waveBytes");
            }

            Sample sample = new Sample();
            for (int i = 2; i < waveBytes.Length; i += 4)
            {
                sample.HighByte = waveBytes[i];
                sample.LowByte = waveBytes[i + 1];
                // +32768 does not fit in a short, so the most negative value maps to the largest
                // positive one instead.
                if (sample.value == -32768) // == -2^15
                {
                    sample.value = 32767;
                }
                else
                {
                    // Negates Q, which conjugates each sample: bytes 0x00 0x05 (5) become 0xFF
                    // 0xFB (−5).
                    sample.value = (short)(-sample.value);
                }
                waveBytes[i] = sample.HighByte;
                waveBytes[i + 1] = sample.LowByte;
            }
        }

        #endregion Myself

        #region Get Private Field Or Specified-Type Field

        /// <summary>
        /// Sets a field in an object.
        /// </summary>
        public static void SetField(object obj, string fieldName, object value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // Uses the object's runtime type, so only instance fields that type lookup can see are
            // reachable; private fields declared in base classes are not.
            SetField(obj.GetType(), obj, fieldName, value);
        }

        /// <summary>
        /// Sets a field in an object.
        /// </summary>
        public static void SetField(Type type, object obj, string fieldName, object value)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (obj == null)
            {
                throw new ArgumentOutOfRangeException("obj");
            }
            // obj must be an instance of type or a type derived from it.
            if (!type.IsAssignableFrom(obj.GetType()))
            {
                throw new ArgumentOutOfRangeException("obj", "obj's type doesn't match");
            }
            if (fieldName == null)
            {
                throw new ArgumentNullException("fieldName");
            }
            if (fieldName.Length == 0)
            {
                throw new ArgumentOutOfRangeException("fieldName");
            }
            // Finds public or non-public instance fields declared on type, as well as public and
            // protected ones it inherits.
            FieldInfo fi = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi == null)
            {
                throw new ArgumentOutOfRangeException("fieldName", "field not found");
            }

            fi.SetValue(obj, value);
        }

        /// <summary>
        /// Gets a field of an object.
        /// </summary>
        public static object GetField(object obj, string fieldName)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            // Starts with the runtime type and walks up to base classes only if needed.
            Type type = obj.GetType();
            object result = DoGetField(type, obj, fieldName);
            // A null result covers both a missing field and a field that holds null, so a
            // null-valued field also makes the search continue upward.
            if (result == null)
            {
                // Walks through each base type up to and including System.Object, so private
                // fields declared in base classes are found too.
                while (type.Equals(typeof(object)) == false)
                {
                    type = type.BaseType;
                    result = DoGetField(type, obj, fieldName);
                    if (result != null)
                    {
                        break;
                    }
                }
            }

            // Null when no type in the chain has a non-null field with that name.
            return result;
        }

        /// <summary>
        /// Returns null instead of throwing when type has no such field.
        /// </summary>
        private static object DoGetField(Type type, object obj, string fieldName)
        {
            FieldInfo fi = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi == null)
            {
                return null;
            }

            return fi.GetValue(obj);
        }

        /// <summary>
        /// Gets a field of an object.
        /// </summary>
        public static object GetField(Type type, object obj, string fieldName)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            // type must be obj's type or one of its base types, which allows reading a base
            // class's private field directly.
            if (type.IsAssignableFrom(obj.GetType()) == false)
            {
                throw new ArgumentOutOfRangeException("obj", "obj type doesn't match");
            }
            if (fieldName == null)
            {
                throw new ArgumentNullException("fieldName");
            }
            if (fieldName.Length == 0)
            {
                throw new ArgumentOutOfRangeException("fieldName");
            }
            // Unlike GetField(obj, fieldName), a missing field throws instead of returning null.
            FieldInfo fi = type.GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (fi == null)
            {
                throw new ArgumentOutOfRangeException("fieldName", "FieldInfo not found");
            }

            return fi.GetValue(obj);
        }

        public static object GetProperty(object obj, string propertyName)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }
            if (propertyName.Length == 0)
            {
                throw new ArgumentOutOfRangeException("propertyName");
            }
            Type type = obj.GetType();
            // DeclaredOnly limits this lookup to properties declared on the current type, so the
            // base types are searched one level at a time below.
            PropertyInfo pi = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (pi == null)
            {
                // Searches each base type in turn but never System.Object itself.
                while (type.BaseType != typeof(object) && type != typeof(object))
                {
                    type = type.BaseType;
                    pi = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                    if (pi != null)
                    {
                        break;
                    }
                }

                if (pi == null)
                {
                    throw new ArgumentOutOfRangeException("propertyName", "PropertyInfo not found");
                }
            }
            // Reads the property with no index arguments.
            return pi.GetValue(obj, null);

        }

        public static object GetProperty(Type type, object obj, string propertyName)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (type.IsAssignableFrom(obj.GetType()) == false)
            {
                throw new ArgumentOutOfRangeException("obj", "obj type doesn't match");
            }
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }
            if (propertyName.Length == 0)
            {
                throw new ArgumentOutOfRangeException("propertyName");
            }

            // Looks only at properties declared directly on type, not inherited ones.
            PropertyInfo pi = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (pi == null)
            {
                throw new ArgumentOutOfRangeException("propertyName", "PropertyInfo not found");
            }
            return pi.GetValue(obj, null);
        }

        public static void SetProperty(object obj, string propertyName, object value)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }
            if (propertyName.Length == 0)
            {
                throw new ArgumentOutOfRangeException("propertyName");
            }
            Type type = obj.GetType();
            // Unlike GetProperty(obj, ...), only the runtime type's own declared properties are
            // searched; an inherited property throws.
            PropertyInfo pi = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (pi == null)
            {
                throw new ArgumentOutOfRangeException("propertyName", "PropertyInfo not found");
            }
            pi.SetValue(obj, value, null);
        }

        public static void SetProperty(Type type, object obj, string propertyName, object value)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (type.IsAssignableFrom(obj.GetType()) == false)
            {
                throw new ArgumentOutOfRangeException("obj", "obj type doesn't match");
            }
            if (propertyName == null)
            {
                throw new ArgumentNullException("propertyName");
            }
            if (propertyName.Length == 0)
            {
                throw new ArgumentOutOfRangeException("propertyName");
            }
            // Declared-only lookup on the given type; type must be obj's type or a base of it.
            PropertyInfo pi = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (pi == null)
            {
                throw new ArgumentOutOfRangeException("propertyName", "PropertyInfo not found");
            }
            pi.SetValue(obj, value, null);
        }
        #endregion

        #region Clone And Reset
        /// <summary>
        /// (p239) Copies all the publuic properties in the source object to another object.
        /// </summary>
        /// <param name="src">the original object</param>
        /// <param name="dest">the destination object</param>
        public static void CopyProperty(object src, object dest)
        {
            // Copies only value-type and string properties; properties of other reference types
            // are skipped.
            CopyProperty(src, dest, true);
        }

        public static void CopyProperty(object src, object dest, bool excludeClass)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }
            if (dest == null)
            {
                throw new ArgumentNullException("dest");
            }

            // Chooses which type's properties to copy from the relation between the two runtime
            // types.
            Type srcType = src.GetType();
            Type destType = dest.GetType();
            Type sharedType;
            // dest is the same type as src or derives from it, so src's properties all exist on
            // dest.
            if (srcType.IsAssignableFrom(destType))
            {
                sharedType = srcType;
            }
            else if (destType.IsAssignableFrom(srcType))
            {
                sharedType = destType;
            }
            else if (srcType.BaseType.Equals(destType.BaseType) && srcType.BaseType.Equals(typeof(object)) == false)
            {
                // src and dest are siblings with a common base type other than System.Object; only
                // the base's properties are copied.
                sharedType = srcType.BaseType;
            }
            else
            {
                // Unrelated types, or siblings whose only common base is System.Object, are
                // rejected.
                throw new ArgumentOutOfRangeException("src", "Type doesn't match");
            }

            // Only public instance properties of the shared type are considered.
            PropertyInfo[] srcPIs = sharedType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            for (int i = 0; i < srcPIs.Length; i++)
            {
                PropertyInfo pi = srcPIs[i];
                // Properties that cannot be both read and written are skipped.
                if (pi.CanRead == false || pi.CanWrite == false)
                {
                    continue;
                }
                // Value types and strings are copied by assignment.
                if (pi.PropertyType.IsValueType || pi.PropertyType.Equals(typeof(string)))
                {
                    object curValue = pi.GetValue(src, null);
                    // A null string in src leaves dest's current value untouched.
                    if (curValue != null)
                    {
                        pi.SetValue(dest, curValue, null);
                    }
                }
                else
                {
                    // When excludeClass is true, properties of any other reference type are
                    // skipped.
                    if (excludeClass)
                    {
                        continue;
                    }
                    object objSrc = pi.GetValue(src, null);
                    object objDest = pi.GetValue(dest, null);
                    System.Array arraySrc = objSrc as System.Array;
                    System.Array arrayDest = objDest as System.Array;
                    // Arrays are copied element by element into a dest array of the same length.
                    if (arraySrc != null)
                    {
                        // If dest has no array or one of another length, a new array is created
                        // and assigned, using dest's existing array type when there is one,
                        // otherwise src's.
                        if (arrayDest == null || arraySrc.Length != arrayDest.Length)
                        {
                            arrayDest = Activator.CreateInstance((arrayDest == null ? objSrc : objDest).GetType(), new object[] { arraySrc.Length }) as System.Array;
                            objDest = arrayDest;
                            pi.SetValue(dest, arrayDest, null);
                        }
                        Type type = objSrc.GetType();
                        Type elementType = type.GetElementType();
                        // Arrays of value types or strings are copied directly.
                        if (elementType.IsValueType || elementType.Equals(typeof(string)))
                        {
                            Array.Copy(arraySrc, 0, arrayDest, 0, arraySrc.Length);
                        }
                        else
                        {
                            // Arrays of objects are deep-copied: null source elements are skipped
                            // and their dest slots keep their current value.
                            for (int j = 0; j < arraySrc.Length; j++)
                            {
                                object curSrc = arraySrc.GetValue(j);
                                if (curSrc == null)
                                {
                                    continue;
                                }
                                object curDest = arrayDest.GetValue(j);
                                if (curDest == null)
                                {
                                    // A missing dest element is created with its source element's
                                    // type, which needs a public parameterless constructor.
                                    curDest = Activator.CreateInstance(curSrc.GetType());
                                    arrayDest.SetValue(curDest, j);
                                }
                                // Recurses with excludeClass false, so nested objects are copied
                                // in full.
                                CopyProperty(curSrc, curDest, false);
                            }
                        }
                    }
                    else
                    {
                        // Non-array collections are handled through IList.
                        IList listSrc = objSrc as IList;
                        IList listDest = objDest as IList;
                        if (listSrc != null) // deep copy is made only when the element of the list is of value type
                        {
                            Type type = objSrc.GetType();
                            // GetElementType returns null for a type that is not an array, so the
                            // element type is taken from the first non-null element below.
                            Type elementType = type.GetElementType();
                            // Creates a dest list of the source list's type when dest has none.
                            if (listDest == null)
                            {
                                listDest = Activator.CreateInstance(objSrc.GetType()) as IList;
                                objDest = listDest;
                                pi.SetValue(dest, listDest, null);
                            }
                            // A count mismatch rebuilds dest by clearing it and re-adding every
                            // non-null source element.
                            if (listSrc.Count != listDest.Count)
                            {
                                listDest.Clear();
                                for (int j = 0; j < listSrc.Count; j++)
                                {
                                    object curSrc = listSrc[j];
                                    if (curSrc != null)
                                    {
                                        // Once set from the first non-null element, elementType
                                        // decides the copy mode for all later elements.
                                        if (elementType == null)
                                        {
                                            elementType = curSrc.GetType();
                                        }
                                        if (elementType.IsValueType || elementType.Equals(typeof(string)))
                                        {
                                            listDest.Add(curSrc);
                                        }
                                        else
                                        {
                                            object curDest = Activator.CreateInstance(curSrc.GetType());
                                            listDest.Add(curDest);
                                            CopyProperty(curSrc, curDest, false);
                                        }
                                    }
                                }
                            }
                            // A second pass assigns each non-null element at its own index, so
                            // reference elements get a fresh copy even when the counts already
                            // matched.
                            for (int j = 0; j < listSrc.Count; j++)
                            {
                                object curSrc = listSrc[j];
                                if (curSrc != null)
                                {
                                    if (elementType == null)
                                    {
                                        elementType = curSrc.GetType();
                                    }
                                    if (elementType.IsValueType || elementType.Equals(typeof(string)))
                                    {
                                        // Value types and strings are stored directly.
                                        listDest[j] = curSrc;
                                    }
                                    else
                                    {
                                        // Reference elements are replaced with a new instance of
                                        // the source element's type and deep-copied.
                                        object curDest = Activator.CreateInstance(curSrc.GetType());
                                        listDest[j] = curDest;
                                        CopyProperty(curSrc, curDest, false);
                                    }
                                }
                            }

                        }
                        else if (objSrc != null && arraySrc == null && listSrc == null) //deep copy is made for common property
                        {
                            // Any other non-null object is deep-copied into dest's existing
                            // object, or into a new one created with the source's type.
                            if (objDest == null)
                            {
                                objDest = Activator.CreateInstance(objSrc.GetType());
                                pi.SetValue(dest, objDest, null);
                            }
                            // Recursion copies that object's properties, including its nested
                            // objects.
                            CopyProperty(objSrc, objDest, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets all the properties to their default values except readonly properties to their default values.
        /// </summary>
        public static void ResetValue(object obj)
        {
            // A null object is ignored, which also ends recursion on null child properties.
            if (obj == null)
            {
                return;
            }
            // A collection is not reset itself; each element is reset in turn.
            ICollection col = obj as System.Collections.ICollection;
            if (col != null)
            {
                foreach (object child in col)
                {
                    ResetValue(child);
                }
                return;
            }

            // Uses TypeDescriptor with noCustomTypeDesc set to true, so the properties come from
            // the type itself.
            PropertyDescriptorCollection properties = System.ComponentModel.TypeDescriptor.GetProperties(obj, true);
            foreach (PropertyDescriptor property in properties)
            {
                System.ComponentModel.DefaultValueAttribute attribute
                    =
                    property.Attributes[typeof(System.ComponentModel.DefaultValueAttribute)] as System.ComponentModel.DefaultValueAttribute;

                // Only properties that carry a DefaultValueAttribute with a non-null value are
                // reset.
                if (attribute != null && attribute.Value != null)
                {
                    // Properties already at their default are left alone.
                    bool notEqual = !attribute.Value.Equals(property.GetValue(obj));
                    if (notEqual)
                    {
                        System.ComponentModel.ReadOnlyAttribute readOnlyAttribute
                            =
                            property.Attributes[typeof(System.ComponentModel.ReadOnlyAttribute)]
                                as System.ComponentModel.ReadOnlyAttribute;
                        // Properties marked ReadOnly are set through reflection, and only when the
                        // property has a setter.
                        if (readOnlyAttribute != null && readOnlyAttribute.IsReadOnly)
                        {
                            Type type = obj.GetType();
                            PropertyInfo info = type.GetProperty(property.Name);
                            if (info != null && info.CanWrite)
                            {
                                info.SetValue(obj, attribute.Value, null);
                            }
                        }
                        else
                        {
                            // Other properties are reset through the descriptor's own ResetValue.
                            property.ResetValue(obj);
                        }
                    }
                }
                else if (property.PropertyType.IsValueType == false
                    &&
                    property.PropertyType != typeof(string))
                {
                    // for children
                    PropertyDescriptorCollection cpties = property.GetChildProperties();
                    // Reference-typed properties without a default are recursed into only when the
                    // descriptor reports child properties.
                    if (cpties.Count > 0)
                    {
                        ResetValue(property.GetValue(obj));
                    }
                }
            }
        }

        /// <summary>
        /// Resets the specified property to its default value
        /// </summary>
        public static bool ResetValue(object component, string memberName)
        {
            // memberName must name a public property of the component's runtime type.
            Type t = component.GetType();
            PropertyInfo property = t.GetProperty(memberName);

            // GetCustomAttributes returns an array typed as the requested attribute, so the cast
            // succeeds; inherited attributes are included.
            object[] atts = property.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), true) as System.ComponentModel.DefaultValueAttribute[];
            if (atts.Length > 0)
            {
                // Applies the first default found; returns false and changes nothing when there is
                // none.
                property.SetValue(component, (atts[0] as System.ComponentModel.DefaultValueAttribute).Value, null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the specified property default value.
        /// </summary>
        public static object GetDefaultValue(Type type, string propertyName)
        {
            // Only public properties are found by this lookup.
            PropertyInfo property = type.GetProperty(propertyName);
            if (property != null)
            {
                System.ComponentModel.DefaultValueAttribute[] atts = property.GetCustomAttributes(typeof(System.ComponentModel.DefaultValueAttribute), true) as System.ComponentModel.DefaultValueAttribute[];

                if (atts != null && atts.Length > 0)
                {
                    return atts[0].Value;
                }
            }

            // Null covers a missing property, a property with no default and a default whose value
            // is null.
            return null;
        }

        #endregion

        #region Invoke

        /// <summary>
        /// Invokes a non-static method on the specified object.
        /// </summary>
        /// <returns>the returned value of the method if the method has a returned value, or null if method has no returned value</returns>
        public static object Invoke(object obj, string methodName, object[] parameters)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (methodName == null)
            {
                throw new ArgumentNullException("methodName");
            }
            if (methodName.Length == 0)
            {
                throw new ArgumentOutOfRangeException("methodName");
            }
            // Method lookup runs against obj's runtime type.
            Type type = obj.GetType();
            if (parameters == null || parameters.Length == 0)
            {
                // With no parameters, only a public method that takes no arguments is looked up.
                MethodInfo mi = type.GetMethod(methodName, Type.EmptyTypes);
                if (mi == null)
                {
                    // Null is returned both when no such method exists and when the method returns
                    // void.
                    return null;
                }
                return mi.Invoke(obj, new object[0]);
            }
            else
            {
                // With parameters, public and non-public instance methods are scanned; the first
                // overload whose parameters match is invoked.
                MethodInfo[] methodInfos = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (MethodInfo methodInfo in methodInfos)
                {
                    if (methodInfo.Name.Equals(methodName))
                    {
                        ParameterInfo[] pis = methodInfo.GetParameters();
                        // Only overloads with the same number of parameters are considered;
                        // optional parameters are not filled in.
                        if (pis.Length == parameters.Length)
                        {
                            bool assignable = true;
                            for (int j = 0; j < pis.Length; j++)
                            {
                                // A null argument matches any parameter type.
                                if (parameters[j] != null)
                                {
                                    Type pType = pis[j].ParameterType;
                                    Type pType1 = parameters[j].GetType();
                                    // A non-null argument must be assignable to the parameter's
                                    // type; no other conversion is attempted, so an int does not
                                    // match a long parameter.
                                    if (pType.IsAssignableFrom(pType1) == false)
                                    {
                                        // A string also matches an enum parameter if it equals the
                                        // name of one of the enum's values, compared
                                        // case-sensitively: "Red" matches Color.Red.
                                        if (pType.IsEnum && pType1.Equals(typeof(string))) //suppor enum parameter
                                        {
                                            bool find = false;
                                            Array aArray = Enum.GetValues(pType);
                                            foreach (object obj1 in aArray)
                                            {
                                                if (obj1.ToString().Equals(parameters[j]))
                                                {
                                                    find = true;
                                                    break;
                                                }
                                            }
                                            if (find == false)
                                            {
                                                assignable = false;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            assignable = false;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (assignable)
                            {
                                // Builds the final argument list; null arguments stay null in it.
                                object[] ps = new object[parameters.Length];
                                for (int j = 0; j < pis.Length; j++)
                                {
                                    if (parameters[j] != null)
                                    {
                                        Type pType = pis[j].ParameterType;
                                        string param = parameters[j] as string;
                                        // Enum-name strings are converted to enum values with
                                        // EnumConverter.
                                        if (pType.IsEnum && param != null)
                                        {
                                            System.ComponentModel.EnumConverter ec = new System.ComponentModel.EnumConverter(pType);
                                            object enumValue = ec.ConvertFromString(param);
                                            ps[j] = enumValue;
                                        }
                                        else
                                        {
                                            ps[j] = parameters[j];
                                        }
                                    }
                                }
                                // Invokes the first overload that matched and returns its result.
                                return methodInfo.Invoke(obj, ps);
                            }
                        }
                    }
                }
                // Null when no overload with that name and parameter count accepts the arguments.
                return null;
            }
        }

        /// <summary>
        /// Invokes a static method of the specified object.
        /// </summary>
        /// <param name="type">The type that declares the method.</param>
        /// <param name="methodName">The name of a static method to invoke.</param>
        /// <param name="parameters">The parameters of the method.</param>
        /// <returns>the returned value of the method if the method has a returned value, or null if method has no returned value</returns>
        public static object StaticInvoke(Type type, string methodName, object[] parameters)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (methodName == null)
            {
                throw new ArgumentNullException("methodName");
            }
            if (methodName.Length == 0)
            {
                throw new ArgumentOutOfRangeException("methodName");
            }

            if (parameters == null || parameters.Length == 0)
            {
                // With no parameters, a public or non-public static method without arguments is
                // looked up.
                MethodInfo mi = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic
                    , null, Type.EmptyTypes, null);
                if (mi == null)
                {
                    return null;
                }
                return mi.Invoke(null, new object[0]);
            }
            else
            {
                // With parameters, public and non-public static methods are scanned in the order
                // reflection returns them.
                MethodInfo[] methodInfos = type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
                foreach (MethodInfo methodInfo in methodInfos)
                {
                    if (methodInfo.Name.Equals(methodName))
                    {
                        ParameterInfo[] pis = methodInfo.GetParameters();
                        if (pis.Length == parameters.Length)
                        {
                            bool assignable = true;
                            for (int j = 0; j < pis.Length; j++)
                            {
                                if (parameters[j] != null)
                                {
                                    Type pType = pis[j].ParameterType;
                                    Type pType1 = parameters[j].GetType();
                                    if (pType.IsAssignableFrom(pType1) == false)
                                    {
                                        // Unlike Invoke, any string is accepted here for an enum
                                        // parameter without checking the name; the conversion
                                        // below decides.
                                        if (pType.IsEnum == false || pType1.Equals(typeof(string)) == false)
                                        {
                                            assignable = false;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (assignable)
                            {
                                object[] ps = new object[parameters.Length];
                                for (int j = 0; j < pis.Length; j++)
                                {
                                    if (parameters[j] != null)
                                    {
                                        Type pType = pis[j].ParameterType;
                                        string param = parameters[j] as string;
                                        if (pType.IsEnum && param != null)
                                        {
                                            // Converts the string to the enum value before the
                                            // call.
                                            System.ComponentModel.EnumConverter ec = new System.ComponentModel.EnumConverter(pType);
                                            object obj = ec.ConvertFromString(param);
                                            ps[j] = obj;
                                        }
                                        else
                                        {
                                            ps[j] = parameters[j];
                                        }
                                    }
                                }
                                // A null target is passed because the method is static.
                                return methodInfo.Invoke(null, ps);
                            }

                        }
                    }
                }
                return null;
            }
        }

        #endregion

        #region GC

        /// <summary>
        /// Collects all the generation of the garbage collectors.
        /// </summary>
        public static void GC()
        {
            // Collects generations 0, 1 and 2 in turn.
            System.GC.Collect(0);
            System.GC.Collect(1);
            System.GC.Collect(2);
            // Waits for finalizers queued by those collections to finish.
            System.GC.WaitForPendingFinalizers();
            // GetTotalMemory(true) waits for another collection to complete before returning.
            System.GC.GetTotalMemory(true);
        }

        #endregion

        #region Memory Copy

        /// <summary>
        /// Copies the specified memory block to another location.(byte as the unit)
        /// </summary>
        /// <param name="src">The source memory block to be copied.</param>
        /// <param name="srcOffset">The offset from which the source memory block is copied,in Complex elements.</param>
        /// <param name="dst">The destination memory block to be copied to.</param>
        /// <param name="dstOffset">The offset from which the destination memory block is coped,in bytes.</param>
        /// <param name="countByte">The length of the memory block to be copied.</param>
        public static unsafe void Copy(Complex[] src, int srcOffset, byte[] dst, int dstOffset, int countByte)
        {
            // Pins both arrays so their addresses stay fixed while raw pointers are in use.
            fixed (Complex* pSrcFixed = src)
            fixed (byte* pDstFixed = dst)
            {
                // srcOffset counts whole Complex elements and is applied before the cast to a byte
                // pointer, while dstOffset counts bytes.
                byte* pSrc = (byte*)(pSrcFixed + srcOffset);
                byte* pDst = pDstFixed + dstOffset;
                // No bounds are checked on this path, so the caller must keep both ranges inside
                // their arrays.
                InternalMemCopy(pSrc, pDst, countByte);
            }
        }

        /// <summary>
        /// Copies the specified memory block to another location.(byte as the unit)
        /// </summary>
        /// <param name="src">The source memory block to be copied.</param>
        /// <param name="srcOffset">The offset from which the source memory block is copied,in bytes.</param>
        /// <param name="dst">The destination memory block to be copied to.</param>
        /// <param name="dstOffset">The offset from which the destination memory block is coped,in Complex elements.</param>
        /// <param name="countByte">The length of the memory block to be copied.</param>
        public static unsafe void Copy(byte[] src, int srcOffset, Complex[] dst, int dstOffset, int countByte)
        {
            // Pins both arrays for the duration of the pointer copy.
            fixed (byte* pSrcFixed = src)
            fixed (Complex* pDstFixed = dst)
            {
                byte* pSrc = pSrcFixed + srcOffset;
                // Here dstOffset counts Complex elements and srcOffset counts bytes, the reverse
                // of the other overload.
                byte* pDst = (byte*)(pDstFixed + dstOffset);
                InternalMemCopy(pSrc, pDst, countByte);
            }
        }

        //use pointer
        internal static unsafe void InternalMemCopy(byte* src, byte* dest, int len)
        {
            // Copies 16 bytes per loop iteration while at least 16 remain.
            if (len >= 16)
            {
                do
                {
                    dest[0] = src[0];
                    dest[1] = src[1];
                    dest[2] = src[2];
                    dest[3] = src[3];
                    dest[4] = src[4];
                    dest[5] = src[5];
                    dest[6] = src[6];
                    dest[7] = src[7];
                    dest[8] = src[8];
                    dest[9] = src[9];
                    dest[10] = src[10];
                    dest[11] = src[11];
                    dest[12] = src[12];
                    dest[13] = src[13];
                    dest[14] = src[14];
                    dest[15] = src[15];

                    dest += 16;
                    src += 16;
                }
                while ((len -= 16) >= 16);
            }
            // The remaining 0 to 15 bytes are split by their binary digits: 29 bytes are one
            // 16-byte block followed by 8 + 4 + 1.
            if (len > 0)
            {
                // Each set bit of the remainder copies that many bytes and advances both pointers,
                // so all four tests together cover any remainder.
                if ((len & 8) != 0)
                {
                    dest[0] = src[0];
                    dest[1] = src[1];
                    dest[2] = src[2];
                    dest[3] = src[3];
                    dest[4] = src[4];
                    dest[5] = src[5];
                    dest[6] = src[6];
                    dest[7] = src[7];
                    dest += 8;
                    src += 8;
                }
                if ((len & 4) != 0)
                {
                    dest[0] = src[0];
                    dest[1] = src[1];
                    dest[2] = src[2];
                    dest[3] = src[3];
                    dest += 4;
                    src += 4;
                }
                if ((len & 2) != 0)
                {
                    dest[0] = src[0];
                    dest[1] = src[1];
                    dest += 2;
                    src += 2;
                }
                if ((len & 1) != 0)
                {
                    *dest = *src;
                }
            }
        }

        #endregion

        /// <summary>
        /// Explicit layout overlays two bytes on one short, which lets the waveform methods move
        /// between a signed 16-bit value and its byte pair without shifting.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct Sample
        {
            /// <summary>
            /// On a little-endian host, offset 0 holds the short's low-order byte.
            /// </summary>
            [FieldOffset(0)]
            public byte LowByte;
            /// <summary>
            /// On a little-endian host, offset 1 holds the high-order byte, so HighByte 0xFF and
            /// LowByte 0xFB read as −5.
            /// </summary>
            [FieldOffset(1)]
            public byte HighByte;
            /// <summary>
            /// Shares storage with both bytes; writing value updates both, and writing either byte
            /// changes value.
            /// </summary>
            [FieldOffset(0)]
            public short value;
        }
    }
}
