using System;
using System.IO;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// Turns an FPGA bit file into the image that configures U2: the bit file's header fields
	/// are dropped and the configuration data is padded to whole qwords.
	/// </summary>
	internal class N5101ABitFileToU2ImageConverter
	{
		/// <summary>
		/// The bit file starts with these bytes, followed by the fields 'a' to 'd' (16-bit
		/// big-endian length, then text) and the field 'e' (32-bit big-endian length, then the
		/// configuration data).
		/// </summary>
		private static readonly byte[] Preamble = { 0x00, 0x09, 0x0F, 0xF0, 0x0F, 0xF0, 0x0F, 0xF0, 0x0F, 0xF0, 0x00, 0x00, 0x01 };

		public static byte[] Convert(
			Stream stream,
			int length
			)
		{
			BinaryReader reader = new BinaryReader(stream);
			byte[] file = reader.ReadBytes(length);

			for (int i = 0; i < Preamble.Length; i++)
				if (i >= file.Length || file[i] != Preamble[i])
					throw new ArgumentException("Not an FPGA bit file", "stream");

			int position = Preamble.Length;

			while (position + 3 <= file.Length)
			{
				char field = (char)file[position];

				if (field == 'e' && position + 5 <= file.Length)
				{
					int dataLength = (file[position + 1] << 24) | (file[position + 2] << 16) | (file[position + 3] << 8) | file[position + 4];
					position += 5;

					if (dataLength < 0 || position + dataLength > file.Length)
						break;

					// The data goes to U2 in qwords; the padding is 0xFF, which U2 ignores.
					byte[] image = new byte[(dataLength + 7) / 8 * 8];
					for (int i = dataLength; i < image.Length; i++)
						image[i] = 0xFF;
					Array.Copy(file, position, image, 0, dataLength);
					return image;
				}

				if (field < 'a' || field > 'd')
					break;

				position += 3 + ((file[position + 1] << 8) | file[position + 2]);
			}

			throw new ArgumentException("The bit file holds no configuration data", "stream");
		}
	}
}
