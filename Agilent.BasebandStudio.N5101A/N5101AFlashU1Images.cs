using System;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// The U1 image slots of the flash, one per voltage and mode.
	/// </summary>
	public class N5101AFlashU1Images
	{
		/// <summary>
		/// Where the first slot starts.
		/// </summary>
		private const uint FirstSlotOffset = 0x100000;

		/// <summary>
		/// The flash.
		/// </summary>
		private N5101AFlash _Flash;

		/// <summary>
		/// Internal constructor.
		/// </summary>
		internal N5101AFlashU1Images(
			N5101AFlash flash
			)
		{
			_Flash = flash;
		}

		/// <summary>
		/// Searches for the slot of the supplied voltage and mode.
		/// </summary>
		/// <param name="voltage">The image voltage.</param>
		/// <param name="mode">The image mode.</param>
		/// <returns>The slot, or <c>null</c> if the flash has no such slot.</returns>
		public N5101AFlashU1Image Find(
			N5101AU1ImageVoltage voltage,
			N5101AU1ImageMode mode
			)
		{
			if (!Enum.IsDefined(typeof(N5101AU1ImageVoltage), voltage) ||
				!Enum.IsDefined(typeof(N5101AU1ImageMode), mode))
				return null;

			int modes = Enum.GetValues(typeof(N5101AU1ImageMode)).Length;
			uint slot = (uint)((int)voltage * modes + (int)mode);

			return new N5101AFlashU1Image(_Flash, FirstSlotOffset + slot * N5101AFlashU1Image.SlotLength);
		}
	}
}
