namespace Agilent.BasebandStudio.IOConfig.Runtime
{
	/// <summary>
	/// Result codes of BasebandStudioLicenseManager.is_feature_licensed; get_error_string gives
	/// the text of each.
	/// </summary>
	public enum lm_status
	{
		license_valid_for_use = 0,
		license_not_found = 1
	}
}
