using System;
using System.IO;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// One U1 image slot of the flash: a header {creation time ticks (8 bytes), length (4),
	/// CRC (2), voltage (1), mode (1)} followed by the image bytes.
	/// </summary>
	public class N5101AFlashU1Image
	{
		/// <summary>
		/// Size of a slot and of its header.
		/// </summary>
		internal const uint SlotLength = 0x40000;
		private const uint HeaderLength = 16;

		/// <summary>
		/// The flash.
		/// </summary>
		private N5101AFlash _Flash;

		/// <summary>
		/// Where the slot starts in the flash.
		/// </summary>
		private uint _Offset;

		/// <summary>
		/// Internal constructor.
		/// </summary>
		internal N5101AFlashU1Image(
			N5101AFlash flash,
			uint offset
			)
		{
			_Flash = flash;
			_Offset = offset;
		}

		/// <summary>
		/// Gets the creation time of the image in the slot; <c>DateTime.MinValue</c> for an
		/// erased slot.
		/// </summary>
		public DateTime CreationTime
		{
			get
			{
				long ticks = BitConverter.ToInt64(_Flash.Read(_Offset, 8), 0);
				return ticks == -1 ? DateTime.MinValue : new DateTime(ticks);
			}
		}

		/// <summary>
		/// Begins writing the supplied image into the slot.
		/// </summary>
		/// <returns>An IAsyncResult that references the asynchronous write.</returns>
		public IAsyncResult BeginWriteImage(
			N5101AU1Image image
			)
		{
			if (image == null)
				throw new ArgumentNullException("image");

			if (image.IsEmpty || image.Length > SlotLength - HeaderLength)
				throw new ArgumentOutOfRangeException("image", image.Length, "The image does not fit the flash slot");

			MemoryStream stream = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(image.CreationTime.Ticks);
			writer.Write(image.Length);
			writer.Write(image.Crc);
			writer.Write((byte)image.Voltage);
			writer.Write((byte)image.Mode);
			writer.Write(image.Bytes);
			writer.Close();

			byte[] bytes = stream.ToArray();
			return _Flash.Session.BeginWriteFlash(_Offset, (uint)bytes.Length, bytes, 0, image);
		}

		/// <summary>
		/// Waits for the write begun by <see cref="BeginWriteImage"/> to complete.
		/// </summary>
		public void EndWriteImage(
			IAsyncResult asyncResult
			)
		{
			_Flash.Session.EndWriteFlash(asyncResult);
		}

		/// <summary>
		/// Gets the progress of the write, a ratio between 0.0 and 1.0.
		/// </summary>
		public double GetWriteImageProgress(
			IAsyncResult asyncResult
			)
		{
			return _Flash.Session.GetWriteFlashProgress(asyncResult);
		}
	}
}
