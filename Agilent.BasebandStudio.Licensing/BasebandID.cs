using System;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// Summary description for BasebandID.
	/// </summary>
	internal class BasebandID
	{
		/// <summary>
		/// Creates a baseband ID with model and serial number.
		/// </summary>
		/// <param name="model">The instrument model.</param>
		/// <param name="serial">The instrument serial number.</param>
		public BasebandID(string model, string serial)
		{
			_model = model;
			_serial = serial;
			_basebandID = MakeBasebandID(model, serial);
		}
		/// <summary>
		/// Creates a baseband ID with a baseband ID string.
		/// </summary>
		/// <param name="id">The baseband ID string.</param>
		public BasebandID(string id)
		{
			_basebandID = id;
			// An ID without a dash leaves the model and serial empty while ID keeps the full
			// string.
			Parse(id, out _model, out _serial);
		}

		/// <summary>
		/// Indicates the model number of the indstrument the
		/// baseband ID represents.
		/// </summary>
		public string ModelNumber
		{
			get
			{
				return _model;
			}
		}
		/// <summary>
		/// Indicates the serial number of the indstrument the
		/// baseband ID represents.
		/// </summary>
		public string SerialNumber
		{
			get
			{
				return _serial;
			}
		}
		/// <summary>
		/// Indicates the baseband ID string.
		/// </summary>
		public string ID
		{
			get
			{
				return _basebandID;
			}
		}

		/// <summary>
		/// Parses the baseband ID and returns the model number and serial number.
		/// </summary>
		/// <param name="id">The input baseband ID string to be parsed.</param>
		/// <param name="model">The model string parsed from the input.</param>
		/// <param name="serial">The serial string parsed from the input.</param>
		public static void Parse(string id, out string model, out string serial)
		{
			model = "";
			serial = "";
			// The split is at the first dash, so the model cannot contain a dash, but the serial
			// may.
			int pos = id.IndexOf("-");
			if (pos < 0)
				return;
			model = id.Substring(0, pos);
			serial = id.Substring(pos + 1);
		}
		/// <summary>
		/// Makes a baseband ID with model string and serial string.
		/// </summary>
		/// <param name="model">The model string.</param>
		/// <param name="serial">The serial string.</param>
		/// <returns>The baseband ID string.</returns>
		public static string MakeBasebandID(string model, string serial)
		{
			return model + "-" + serial;
		}
		/// <summary>
		/// Returns the baseband ID.
		/// </summary>
		/// <returns>The baseband ID string.</returns>
		public override string ToString()
		{
			// The result is rebuilt from the parts, so an ID parsed without a dash becomes "-"
			// here rather than the stored ID.
			return MakeBasebandID(_model, _serial);
		}
		private string _basebandID = "";
		private string _model = "";
		private string _serial = "";
	}
}
