using System.ComponentModel;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// Summary description for BasebandInstrumentLicenseProvider.
	/// </summary>
	public abstract class BasebandInstrumentLicenseProvider : BasebandLicenseProvider
	{
		/// <summary>
		/// Creates a new <see cref="BasebandInstrumentLicenseProvider"/>.
		/// </summary>
		public BasebandInstrumentLicenseProvider()
		{
		}
		/// <summary>
		/// Gets a license for the instance of the class.
		/// </summary>
		/// <param name="context">A <see cref="LicenseContext"/> that specifies where you can use the licensed object.</param>
		/// <param name="type">A <see cref="Type"/> that represents the component requesting the license.</param>
		/// <param name="instance">An <see cref="Object"/> that the the license is requested for.</param>
		/// <param name="allowExceptions"><c>true</c> if a <see cref="LicenseException"/> should be thrown
		/// when the component cannot be granted a license; otherwise, <c>false</c>.</param>
		/// <returns>A valid <see cref="License"/>, or <c>null</c> if no license can be granted.</returns>
		public override License GetLicense(LicenseContext context, System.Type type, object instance, bool allowExceptions)
		{
			GetFeatureAndVersion(type, out _feature, out _version);

			// The session is static and shared by all instrument providers. Any session left by an
			// earlier call is closed before a new one opens to the current address.
			if (_io != null)
				_io.Close();
			_io = InstrumentIOManager.CreateSession(_address);
			_io.Connect();
			// The ID is created after connecting because a subclass may query the instrument to
			// build it.
			this.BasebandID = CreateBasebandID();
			if (this.BasebandID == null)
				return null;
			// The sync runs before the check, so licences read from the instrument are already on
			// the PC when the lookup runs.
			SyncLicenseInfo();
			string licPathName = LicenseFile.GetLicenseFileDirectory(this.BasebandID);
			FeatureLicensedResult licenseResult = LM.IsFeatureLicensed(this.BasebandID, _feature, _version, licPathName);
			if (licenseResult.Result == FlexLM.NO_ERROR)
			{
				return new BasebandLicense(_feature, _version, this.BasebandID, licenseResult.DaysRemain);
			}
			else
			{
				if (allowExceptions)
					throw new LicenseException(type, instance,
						GetLicenseInvalidMessage() + LM.GetErrorString(licenseResult.Result));
			}
			return null;
		}
		/// <summary>
		/// Gets or sets the instrument address.
		/// </summary>
		public static string LicensePath
		{
			// This holds the instrument address used for the next session, not a file path. It is
			// static and shared by every instrument provider.
			get { return _address; }
			set
			{
				if (_address!=value)
				{
					_address = value;
				}
			}
		}
		#region private fields
		private static string _address = "";
		#endregion

		#region protected fields
		/// <summary>
		/// The instrument address.
		/// </summary>
		protected string Address
		{
			get { return _address;}
		}
		/// <summary>
		/// The baseband feature.
		/// </summary>
		protected string Feature
		{
			get { return _feature; }
		}
		/// <summary>
		/// The version of the feature.
		/// </summary>
		protected string Version
		{
			get { return _version; }
		}
		/// <summary>
		/// The IO session of the instrument.
		/// </summary>
		protected static InstrumentIOSession _io;
		#endregion

		/// <summary>
		/// Synchronizes the license information between the PC and the instrument.
		/// </summary>
		protected abstract void SyncLicenseInfo();
	}
}
