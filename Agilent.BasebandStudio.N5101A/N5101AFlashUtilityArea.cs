using System.Text;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// The utility area of the flash, holding the card's bar code.
	/// </summary>
	public class N5101AFlashUtilityArea
	{
		/// <summary>
		/// Offset and length of the bar code; an erased flash reads 0xFF.
		/// </summary>
		private const uint BarCodeOffset = 0x0;
		private const uint BarCodeLength = 32;

		/// <summary>
		/// The flash.
		/// </summary>
		private N5101AFlash _Flash;

		/// <summary>
		/// Internal constructor.
		/// </summary>
		internal N5101AFlashUtilityArea(
			N5101AFlash flash
			)
		{
			_Flash = flash;
		}

		/// <summary>
		/// Gets the bar code of the card; empty when none was programmed.
		/// </summary>
		public string BarCode
		{
			get
			{
				byte[] bytes = _Flash.Read(BarCodeOffset, BarCodeLength);

				int length = 0;
				// The text ends at the first NUL or erased byte.
				while (length < bytes.Length && bytes[length] != 0x00 && bytes[length] != 0xFF)
					length++;

				return Encoding.ASCII.GetString(bytes, 0, length);
			}
		}
	}
}
