using System.ComponentModel;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// Grants a license for a specified baseband architecture.
	/// </summary>
	public class BasebandLicense : License
	{
		/// <summary>
		/// Creates a <see cref="BasebandLicense"/> for a specified baseband feature, version, and baseband ID.
		/// </summary>
		/// <param name="feature">The baseband feature of the license.</param>
		/// <param name="version">The baseband version of the license.</param>
		/// <param name="basebandID">The baseband ID of the license.</param>
		/// <param name="daysRemain">The days remaining until the license expires.</param>
		public BasebandLicense(string feature, string version, string basebandID, int daysRemain)
		{
			_feature = feature;
			_version = version;
			// An ID with no dash leaves both the model and the serial empty.
			BasebandID.Parse(basebandID, out _model, out _serial);
			_daysRemaining = daysRemain;
		}

		/// <summary>
		/// Frees all resources owned by the license.
		/// </summary>
		public override void Dispose()
		{
			_feature = null;
			_version = null;
			_model = null;
			_serial = null;
		}

		/// <summary>
		/// Gets the baseband license key for the license.
		/// </summary>
		public override string LicenseKey
		{
			get
			{
				// For example, feature F, version 1.0 and ID M-S give "F-1.0-M-S".
				return _feature + "-" + _version + "-" + _model + "-" + _serial;
			}
		}
		/// <summary>
		/// Gets the days remaining until the license expires.
		/// </summary>
		public int DaysRemaining
		{
			get
			{
				return _daysRemaining;
			}
		}

		#region private field
		private string _feature;
		private string _version;
		private string _model;
		private string _serial;
		/// <summary>
		/// The value is -1 until the constructor sets it.
		/// </summary>
		private int _daysRemaining = -1;
		#endregion
	}
}
