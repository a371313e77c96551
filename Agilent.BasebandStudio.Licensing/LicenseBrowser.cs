using System.Windows.Forms;

namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// This class is used to view the license of the system. You need to call
	/// Show to launch the browser.
	/// </summary>
	public class LicenseBrowser
	{
		/// <summary>
		/// Private constructor to avoid instancating this class.
		/// </summary>
		private LicenseBrowser()
		{}

		/// <summary>
		/// Gets the form for browsing.
		/// </summary>
		static LicenseBrowsingForm BrowsingForm
		{
			get
			{
				// One form is created lazily and reused by every Show call.
				if (_browsingForm == null)
				{
					_browsingForm = new LicenseBrowsingForm();			
				}
				return _browsingForm;
			}
		}
		#region public method
		/// <summary>
		/// Displays this browser.
		/// </summary>
		/// <param name="owner">Any object that implements the
		/// System.Windows.Forms.IWin32Window to own this browser.</param>
		public static void Show(IWin32Window owner)
		{
			// The form is refilled before each modal show, so content from the previous call does
			// not persist.
			BrowsingForm.FindPCLicense();
			BrowsingForm.ShowDialog(owner);
		}
		/// <summary>
		/// Displays this browser, which allows the user to select a feature and
		/// enable it.
		/// </summary>
		/// <param name="owner">Any object that implements the
		/// System.Windows.Forms.IWin32Window to own this browser.</param>
		/// <param name="features">An array of the features to choose from.</param>
		public static void Show(IWin32Window owner, LicensedFeatureAttribute[] features)
		{
			// The list is rebuilt from the features passed in, replacing whatever the form showed
			// before.
			BrowsingForm.FindFeatureLicense(features);
			BrowsingForm.ShowDialog(owner);
		}
		#endregion

		#region private fields
		static LicenseBrowsingForm _browsingForm;
		#endregion
	}
}
