/*
 * Mirrors the bit order inside each byte of an array, overwriting the input.
 */
using System;

namespace Agilent.Numerics.Utility
{
	internal class BitSwapper
	{
		internal BitSwapper()
		{
		}

		internal void ReverseBitsWithinByteInPlace(byte[] bytes)
		{
			int length = bytes.Length;
			
			uint temp = 0;
			uint result = 0;
			uint masked = 0;
			uint boxCarBit = 0x01;

			for(int i = 0 ; i < length ; ++i)
			{
				if(i == 128)
				{
					System.Console.WriteLine("line 128");
				}
				temp = bytes[i];
				masked = 0;
				result = 0;

				for(int j = 0 ; j < 8 ; ++j)
				{
					masked = (temp >> j) & boxCarBit;
					// Bit j moves to bit 7-j, so 0x0D (00001101) becomes 0xB0 (10110000).
					result = result | (masked << (7-j));
				}

				bytes[i] = (byte) result;
			}
		}
	}
}
