/*
 * Holds four licence strings given to the constructor (feature, barcode, version and expiration
 * date) and exposes them through getters only, so an instance never changes after construction.
 */
namespace Agilent.BasebandStudio.IOConfig.Runtime
{
	public class BasebandStudioLicenseInfo
	{
		private string m_barcode = null;
		private string m_feature = null;
		private string m_version = null;
		private string m_expiration_date = null;

		/// <summary>
		/// Values are stored as given; null is accepted for any of them and returned unchanged.
		/// </summary>
		public BasebandStudioLicenseInfo(string feature, string barcode, string version, string expiration_date)
		{
			this.m_feature = feature;
			this.m_barcode = barcode;
			this.m_version = version;
			this.m_expiration_date = expiration_date;
		}

		public string Feature
		{
			get
			{
				return this.m_feature;
			}
		}

		public string N5101ABarcode
		{
			get
			{
				return this.m_barcode;
			}
		}

		public string Version
		{
			get
			{
				return this.m_version;
			}
		}

		public string ExpirationDate
		{
			get
			{
				return this.m_expiration_date;
			}
		}
	}
}
