using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// A U1 firmware image.
	/// </summary>
	public class N5101AU1Image
	{
		/// <summary>
		/// The image voltage.
		/// </summary>
		private N5101AU1ImageVoltage _Voltage;
		
		/// <summary>
		/// The image mode.
		/// </summary>
		private N5101AU1ImageMode _Mode;
		
		/// <summary>
		/// The image bytes.
		/// </summary>
		private byte[] _Bytes;
		
		/// <summary>
		/// The CRC of the bytes.
		/// </summary>
		private ushort _Crc;

		/// <summary>
		/// Creates an empty image.
		/// </summary>
		public N5101AU1Image()
		{
			// An empty image uses the current time, 3 V and Production. Its bytes are null and its
			// CRC is 0.
			Create(DateTime.Now, N5101AU1ImageVoltage.ThreeVolts, N5101AU1ImageMode.Production, null);
		}

		/// <summary>
		/// Creates an image from the contents of the specified binary file.
		/// </summary>
		public N5101AU1Image(
			N5101AU1ImageVoltage voltage,
			N5101AU1ImageMode mode,
			string binFile
			)
		{
			Create(voltage, mode, binFile);
		}

		/// <summary>
		/// Creates an image with the supplied values.
		/// </summary>
		public N5101AU1Image(
			DateTime creationTime,
			N5101AU1ImageVoltage voltage,
			N5101AU1ImageMode mode,
			byte[] bytes
			)
		{
			Create(creationTime, voltage, mode, bytes);
		}

		/// <summary>
		/// Creates an image from the contents of the specified binary file.
		/// </summary>
		public void Create(
			N5101AU1ImageVoltage voltage,
			N5101AU1ImageMode mode,
			string binFile
			)
		{
			// The CreationTime is taken from the file system's creation time, not from when it was
			// last written.
			DateTime creationTime = File.GetCreationTime(binFile);
			
			FileStream file = File.OpenRead(binFile);

			byte[] bytes = new byte[file.Length];

			// A single Read call is relied on to fill the whole array. The return value is not
			// checked.
			file.Read(bytes, 0, bytes.Length);
			
			file.Close();
			
			Create(creationTime, voltage, mode, bytes);
		}

		/// <summary>
		/// Creates an image with the supplied values.
		/// </summary>
		public void Create(
			DateTime creationTime,
			N5101AU1ImageVoltage voltage,
			N5101AU1ImageMode mode,
			byte[] bytes
			)
		{
			// All fields are overwritten, so Create can be used to reinitialise an existing image.
			_CreationTime = creationTime;
			
			_Voltage = voltage;
			
			_Mode = mode;
			
			if (bytes == null)
			{
				_Bytes = null;
				_Crc = 0;
			}
			else
			{
				// The array is stored by reference, so changing it later makes the stored CRC
				// stale.
				_Bytes = bytes;
				// The CRC is recomputed from the bytes. A CRC read from XML is never used.
				_Crc = (new UsbCrcGenerator()).GenerateCrc(_Bytes);
			}
		}

		/// <summary>
		/// Gets the voltage associated with this image.
		/// </summary>
		public N5101AU1ImageVoltage Voltage
		{
			get
			{
				return _Voltage;
			}
		}

		/// <summary>
		/// Gets the mode associated with this image.
		/// </summary>
		public N5101AU1ImageMode Mode
		{
			get
			{
				return _Mode;
			}
		}

		/// <summary>
		/// Gets whether the image is empty.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return _Bytes == null;
			}
		}

		/// <summary>
		/// Gets the length of the image bytes.
		/// </summary>
		public int Length
		{
			get
			{
				return _Bytes == null ? 0 : _Bytes.Length;
			}
		}

		/// <summary>
		/// Gets the image bytes.
		/// </summary>
		public byte[] Bytes
		{
			get
			{
				return _Bytes;
			}
		}

		/// <summary>
		/// Gets the CRC of the image.
		/// </summary>
		public ushort Crc
		{
			get
			{
				return _Crc;
			}
		}

		/// <summary>
		/// Gets the date and time the original file was created.
		/// </summary>
		public DateTime CreationTime
		{
			get
			{
				return _CreationTime;
			}
		}
		private DateTime _CreationTime;

		public void ToXml(XmlTextWriter writer)
		{
			writer.WriteStartElement("U1Image");

			// The time is written in the culture-independent sortable format of the update files.
			// FromXml also accepts older files written under the current culture.
			writer.WriteElementString("CreationTime", _CreationTime.ToString("s", CultureInfo.InvariantCulture));

			// The CRC is written as lowercase hex with no padding, for information only.
			writer.WriteElementString("Crc", string.Format("{0:x}", Crc));

			writer.WriteStartElement("Voltage");
			// The numeric Value is what FromXml reads back. FriendlyValue is skipped on load.
			writer.WriteElementString("Value", ((int)Voltage).ToString());
			writer.WriteElementString("FriendlyValue", Voltage.ToString());
			writer.WriteEndElement();

			writer.WriteStartElement("Mode");
			writer.WriteElementString("Value", ((int)Mode).ToString());
			writer.WriteElementString("FriendlyValue", Mode.ToString());
			writer.WriteEndElement();

			// Length comes before Bytes because FromXml sizes its array from it before decoding
			// the base64.
			writer.WriteElementString("Length", Length.ToString());

			writer.WriteStartElement("Bytes");
			// For an empty image, Length is 0, so no base64 is written.
			writer.WriteBase64(Bytes == null ? new byte[0] : Bytes, 0, Length);
			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		/// <summary>
		/// The elements must appear in exactly the order ToXml writes them; each Read call expects
		/// the next element by name.
		/// </summary>
		public void FromXml(XmlTextReader reader)
		{
			reader.ReadStartElement("U1Image");

			string creationText = reader.ReadElementString("CreationTime");
			DateTime creationTime;
			if (!DateTime.TryParseExact(creationText, "s", CultureInfo.InvariantCulture, DateTimeStyles.None, out creationTime))
			{
				creationTime = DateTime.Parse(creationText);
			}

			// The stored CRC is discarded. Create computes it again from the decoded bytes.
			reader.ReadElementString("Crc");

			reader.ReadStartElement("Voltage");
			N5101AU1ImageVoltage voltage = (N5101AU1ImageVoltage)int.Parse(reader.ReadElementString("Value"));
			reader.ReadElementString("FriendlyValue");
			reader.ReadEndElement();

			reader.ReadStartElement("Mode");
			N5101AU1ImageMode mode = (N5101AU1ImageMode)int.Parse(reader.ReadElementString("Value"));
			reader.ReadElementString("FriendlyValue");
			reader.ReadEndElement();

			int length = int.Parse(reader.ReadElementString("Length"));

			// An image loaded from XML is never empty, even when Length is 0, because a
			// zero-length array is not null.
			byte[] bytes = new byte[length];

			// This positions the reader on the Bytes element so ReadBase64 can decode its content.
			reader.MoveToContent();
			reader.ReadBase64(bytes, 0, bytes.Length);
			// These calls step past the remaining content of Bytes and its end tag, leaving the
			// reader at the end of U1Image.
			reader.Read();
			reader.ReadEndElement();

			Create(creationTime, voltage, mode, bytes);
		}
	}
}
