/*
 * Grants licenses whose feature is the instance's ToString text at the fixed version "1.0",
 * checked against the barcode ID from N5101ALicenseProvider; unlike the base GetLicense, it reads
 * no feature attribute.
 */
using System;
using System.ComponentModel;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// Summary description for CustomLicenseProvider.
	/// </summary>
	public class CustomLicenseProvider : N5101ALicenseProvider
	{
		/// <summary>
		/// Creates a new <see cref="CustomLicenseProvider"/>.
		/// </summary>
		public CustomLicenseProvider()
		{
			_version = "1.0";
		}
		
		public override License GetLicense(LicenseContext context, System.Type type, object instance, bool allowExceptions)
		{
			// The instance must be non-null; since the barcode defaults to an empty string, the
			// null check below returns null only when Barcode was set to null.
			_feature = instance.ToString();
			this.BasebandID = CreateBasebandID();
			if (this.BasebandID == null)
				return null;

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
	}
}
