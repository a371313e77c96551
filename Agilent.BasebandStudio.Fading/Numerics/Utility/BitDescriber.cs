/*
 * Formats the low count bits of a value as a string of 0s and 1s, most significant bit first,
 * optionally with a space every eight bits.
 */
using System.Text;

namespace Agilent.Numerics.Utility
{
	internal class BitDescriber
	{
		internal BitDescriber()
		{
		}

		// Starting at bit 0, how many bits starting from bit 0?
		internal string Describe(ulong target, int count, bool separateBytes)
		{
			StringBuilder sb = new StringBuilder(71);
			ulong temp = 0;
			ulong maskBit0Only = 0x01;

			for(int i = 1 ; i <= count ; ++i)
			{
				temp = target;
				temp = temp >> (i-1);

				sb.Append(maskBit0Only & temp);

				if(separateBytes)
				{
					if(i%8 == 0)
					{
						sb.Append(" ");
					}
				}
			}

			string strOrder = sb.ToString();
			StringBuilder stringBuilderCorrectedOrder = new StringBuilder(71);
			int orderLength = strOrder.Length;

			// Bits were appended starting from bit 0, so reversing puts the most significant bit
			// first: target 11 with count 4 builds "1101" and returns "1011".
			for(int i = (orderLength-1) ; i >= 0 ; --i)
			{
				stringBuilderCorrectedOrder.Append(strOrder[i]);
			}

			return stringBuilderCorrectedOrder.ToString();

		}
	}
}
