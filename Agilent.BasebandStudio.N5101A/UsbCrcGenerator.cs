/*
 * Computes a 16-bit CRC with polynomial 0x8005 and start value 0, feeding each byte's bits most
 * significant first through a shift register.
 */
namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// Internal class for calculating the USB-specific CRC.
	/// </summary>
	internal class UsbCrcGenerator
	{
		public ushort GenerateCrc(
			byte[] bytes
			)
		{
			int fCrc = 0;

			for( int i = 0; i < bytes.Length; i++ )
			for( int j = 7; j >= 0; j-- )
			{
				int data = bytes[i];
				int feedback = ((data >> j) ^ (fCrc >> 15)) & 1;

				fCrc <<= 1;

				if (feedback == 1)
					fCrc ^= 0x8005;
			}

			// The register keeps growing past bit 15 as it shifts left, so only the low 16 bits
			// are returned.
			return (ushort)(fCrc & 0xFFFF);
		}
	}
}
