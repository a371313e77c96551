using System;
using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// Access to the MGA/U2 flash: the utility area at the start, then one slot per U1 image
	/// voltage and mode.
	/// </summary>
	public class N5101AFlash
	{
		/// <summary>
		/// The session to the native API.
		/// </summary>
		private InternalN5101ASession _Session;

		/// <summary>
		/// The utility area.
		/// </summary>
		private N5101AFlashUtilityArea _UtilityArea;

		/// <summary>
		/// The U1 image slots.
		/// </summary>
		private N5101AFlashU1Images _U1Images;

		/// <summary>
		/// Internal constructor.
		/// </summary>
		/// <param name="session">The internal session.</param>
		public N5101AFlash(
			InternalN5101ASession session
			)
		{
			_Session = session;
			_UtilityArea = new N5101AFlashUtilityArea(this);
			_U1Images = new N5101AFlashU1Images(this);
		}

		/// <summary>
		/// Gets the utility area.
		/// </summary>
		public N5101AFlashUtilityArea UtilityArea
		{
			get
			{
				return _UtilityArea;
			}
		}

		/// <summary>
		/// Gets the U1 image slots.
		/// </summary>
		public N5101AFlashU1Images U1Images
		{
			get
			{
				return _U1Images;
			}
		}

		/// <summary>
		/// Gets the session to the native API.
		/// </summary>
		internal InternalN5101ASession Session
		{
			get
			{
				return _Session;
			}
		}

		/// <summary>
		/// Reads the supplied number of bytes from the flash.
		/// </summary>
		internal byte[] Read(
			uint offset,
			uint count
			)
		{
			byte[] bytes = new byte[count];
			IAsyncResult asyncResult = _Session.BeginReadFlash(offset, count, bytes, 0, null);
			_Session.EndReadFlash(asyncResult);
			return bytes;
		}
	}
}
