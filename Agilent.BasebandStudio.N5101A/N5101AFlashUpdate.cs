using System.IO;
using System.Xml;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// A flash update file: a <c>U1Images</c> element holding the <c>U1Image</c> elements
	/// written by <see cref="N5101AU1Image.ToXml"/>.
	/// </summary>
	public class N5101AFlashUpdate
	{
		/// <summary>
		/// The images of the update.
		/// </summary>
		private N5101AU1Images _Images;

		/// <summary>
		/// Reads the update from the specified file.
		/// </summary>
		public N5101AFlashUpdate(
			string fileName
			)
		{
			Stream stream = File.OpenRead(fileName);

			try
			{
				Read(stream);
			}
			finally
			{
				stream.Close();
			}
		}

		/// <summary>
		/// Reads the update from the specified stream.
		/// </summary>
		public N5101AFlashUpdate(
			Stream stream
			)
		{
			Read(stream);
		}

		/// <summary>
		/// Gets the images of the update, in file order.
		/// </summary>
		public N5101AU1Images Images
		{
			get
			{
				return _Images;
			}
		}

		private void Read(
			Stream stream
			)
		{
			_Images = new N5101AU1Images();

			XmlTextReader reader = new XmlTextReader(stream);
			reader.WhitespaceHandling = WhitespaceHandling.None;
			reader.MoveToContent();
			reader.ReadStartElement("U1Images");

			while (reader.IsStartElement("U1Image"))
			{
				N5101AU1Image image = new N5101AU1Image();
				image.FromXml(reader);
				_Images.Add(image);
			}

			reader.ReadEndElement();
		}
	}
}
