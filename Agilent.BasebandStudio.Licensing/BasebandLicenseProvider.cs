using System;
using System.ComponentModel;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// Summary description for BasebandLicenseProvider.
	/// </summary>
	public abstract class BasebandLicenseProvider : LicenseProvider
	{
		/// <summary>
		/// Creates a new <see cref="BasebandLicenseProvider"/>.
		/// </summary>
		public BasebandLicenseProvider()
		{
			// The directories are created first because drop processing writes into the per-device
			// folders and the history folder.
			LicenseFile.InitDirectory();
			// This runs only once per process. The guard flag is static, so it is shared by every
			// provider instance and every subclass.
			CleanDropDirectory();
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
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			// Feature and version come from the LicensedFeatureAttribute on the requesting type. A
			// type without that attribute makes this throw LicenseException even when
			// allowExceptions is false.
			GetFeatureAndVersion(type, out _feature, out _version);

			// A null ID ends the check with no license and no exception.
			_basebandID = CreateBasebandID();
			if (_basebandID == null)
				return null;
			string licPathName = LicenseFile.GetLicenseFileDirectory(_basebandID);
			// The licence files are looked up in the folder named after the baseband ID under the
			// licence root.
			FeatureLicensedResult licenseResult = LM.IsFeatureLicensed(_basebandID, _feature, _version, licPathName);
			if (licenseResult.Result == FlexLM.NO_ERROR)
			{
				return new BasebandLicense(_feature, _version, _basebandID, licenseResult.DaysRemain);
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
		/// Gets the error message when license verification failed.
		/// </summary>
		/// <returns>The error message.</returns>
		protected string GetLicenseInvalidMessage()
		{
			// The message ends with a space so the error string from the licence library can be
			// appended directly.
			return "Can not find valid license for feature \"" + _feature + "\" for \"" + _basebandID + "\". ";
		}
		/// <summary>
		/// Gets feature and version from the attributes of a class.
		/// </summary>
		/// <param name="type">The class to get feature and version from.</param>
		/// <param name="feature">The out parameter to hold the feature.</param>
		/// <param name="version">The out parameter to hold the version.</param>
		protected static void GetFeatureAndVersion(System.Type type, out string feature, out string version)
		{
			LicensedFeatureAttribute.GetFeatureAndVersion(type, null, out feature, out version);
		}

		/// <summary>
		/// Creates a baseband ID for the license.
		/// </summary>
		/// <returns>The baseband ID.</returns>
		protected abstract string CreateBasebandID();

		/// <summary>
		/// Gets the license verification tool.
		/// </summary>
		protected FlexLM LM
		{
			get 
			{
				return FlexLM.Instance;
			}
		}

		/// <summary>
		/// Checks the drop directory to see if there is any feature need to be accepted.
		/// </summary>
		private void CleanDropDirectory()
		{
			// The flag is static, so only the first provider built in the process processes the
			// drop folder.
			if (_dropDirectoryCleaned)
				return;
			LicenseFile.ProcessDropLicenses(LM);
			_dropDirectoryCleaned = true;
		}
		#region private fields
		private static bool _dropDirectoryCleaned = false;
		#endregion

		#region protected fields
		/// <summary>
		/// The baseband feature.
		/// </summary>
		protected string _feature;
		/// <summary>
		/// The version of the feature.
		/// </summary>
		protected string _version;
		private string _basebandID;
		/// <summary>
		/// Gets or sets the baseband ID for license.
		/// </summary>
		protected string BasebandID
		{
			get { return _basebandID; }
			set { _basebandID = value; }
		}
		#endregion

	}
}
