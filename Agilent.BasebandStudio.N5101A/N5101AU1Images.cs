using System.Collections;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// A collection of U1 firmware images.
	/// </summary>
	public class N5101AU1Images : IEnumerable
	{
		/// <summary>
		/// The collection of images.
		/// </summary>
		private ArrayList _Images;
		
		/// <summary>
		/// Creates an empty collection.
		/// </summary>
		public N5101AU1Images()
		{
			_Images = new ArrayList();
		}

		/// <summary>
		/// Creates a new enumerator.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return _Images.GetEnumerator();
		}

		/// <summary>
		/// Gets the number of images in this collection.
		/// </summary>
		public int Count
		{
			get
			{
				return _Images.Count;
			}
		}

		/// <summary>
		/// Adds a new image to this collection.
		/// </summary>
		public void Add(N5101AU1Image image)
		{
			// Duplicates and null are accepted. Find returns the first match in insertion order.
			_Images.Add(image);
		}

		/// <summary>
		/// Searches for the image that matches the supplied criteria.
		/// </summary>
		/// <param name="voltage">The image voltage.</param>
		/// <param name="mode">The image mode.</param>
		/// <returns>The image that matches the supplied criteria, or <c>null</c> if there's no such image.</returns>
		public N5101AU1Image Find(
			N5101AU1ImageVoltage voltage,
			N5101AU1ImageMode mode
			)
		{
			N5101AU1Image foundImage = null;
			
			foreach (N5101AU1Image image in _Images)
			{
				// Only voltage and mode are matched, so a later image with the same pair is never
				// returned.
				if (image.Voltage == voltage && image.Mode == mode)
				{
					foundImage = image;
					break;
				}
			}
			
			return foundImage;
		}
	}
}
