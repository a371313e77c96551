/*
 * Checks N5101ALicenseProvider through LicenseManager. A type with a LicensedFeature attribute is
 * refused because no license file is found, and the message ends with the licensing library's
 * error text. A type without the attribute makes IsLicensed throw rather than return false.
 */
using System.ComponentModel;
using Agilent.BasebandStudio.Licensing;
using Xunit;

public class LicensingTests
{
	[LicenseProvider(typeof(N5101ALicenseProvider))]
	[LicensedFeature("N5115B-101", "1.0")]
	class LicensedOption { }

	[LicenseProvider(typeof(N5101ALicenseProvider))]
	class OptionWithoutFeature { }

	[Fact]
	public void N5101ALicenceCheckIsRefusedWithTheLibraryError()
	{
		Assert.False(LicenseManager.IsLicensed(typeof(LicensedOption)));
		LicenseException e = Assert.Throws<LicenseException>(() => LicenseManager.Validate(typeof(LicensedOption)));
		Assert.StartsWith("Can not find valid license for feature \"N5115B-101\"", e.Message);
		Assert.EndsWith(FlexLM.Instance.GetErrorString(FlexLM.NO_LICENSE_FILE), e.Message);
	}

	[Fact]
	public void TypeWithoutFeatureAttributeIsRefused()
	{
		LicenseException e = Assert.Throws<LicenseException>(() => LicenseManager.IsLicensed(typeof(OptionWithoutFeature)));
		Assert.Contains("feature attribute", e.Message);
	}
}
