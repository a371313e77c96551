namespace Agilent.BasebandStudio.IOConfig.Runtime
{
	/// <summary>
	/// Result of BasebandStudioLicenseManager.is_feature_licensed that grants the feature; any other
	/// code refuses it, and get_error_string gives its text.
	/// </summary>
	public enum lm_status
	{
		license_valid_for_use = 0
	}
}
