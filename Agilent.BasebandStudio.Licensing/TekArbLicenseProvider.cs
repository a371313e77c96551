using Microsoft.Win32;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// Summary description for TekArb_LicenseProvider.
	/// </summary>
	public class TekArbLicenseProvider : BasebandInstrumentLicenseProvider
	{
		/// <summary>
		/// Creates a new <see cref="TekArbLicenseProvider"/>.
		/// </summary>
		public TekArbLicenseProvider()
		{
		}

		/// <summary>
		/// Activates all the license items on the PC and the instrument.
		/// </summary>
		protected override void SyncLicenseInfo()
		{
			// Only the PC side is synced here. The drop folder is reprocessed on every call, not
			// just once per process.
			ActivatePC();
		}

		/// <summary>
		/// Creates a baseband ID for the license.
		/// </summary>
		/// <returns>The baseband ID.</returns>
		protected override string CreateBasebandID()
		{
			// With a null ID, GetLicense returns null without throwing, after the session has
			// already been opened.
			return null;
		}

		private void ActivatePC()
		{
			LicenseFile.ProcessDropLicenses(LM);
		}

		private void MarkLicenseItemActivated(string feature, string version, string basebandID)
		{
			// The value name and the data are both feature, version and ID joined with no
			// separator.
			Registry.LocalMachine.CreateSubKey(RegPath).SetValue(feature + version + basebandID, feature + version + basebandID);
		}

		private bool LicenseItemActivated(string feature, string version, string basebandID)
		{
			object val = Registry.LocalMachine.OpenSubKey(RegPath).GetValue(feature + version + basebandID);
			return val == null? false : true;
		}

		private const string RegPath = @"SOFTWARE\Classes\CLSID\{D12026F6-0573-4c33-97B9-F1C2304A2DC5}";
	}
}
