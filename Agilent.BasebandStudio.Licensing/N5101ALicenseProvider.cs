namespace Agilent.BasebandStudio.Licensing
{
	/// <summary>
	/// Summary description for N5101A_LicenseProvider.
	/// </summary>
	public class N5101ALicenseProvider : BasebandLicenseProvider
	{
		/// <summary>
		/// Creates a new <see cref="N5101ALicenseProvider"/>.
		/// </summary>
		public N5101ALicenseProvider()
		{
		}

		/// <summary>
		/// Gets and sets the barcode of the product.
		/// </summary>
		public static string Barcode
		{
			get {return _barcode;}
			set {_barcode = value;}
		}

		/// <summary>
		/// Creates a baseband ID for the license.
		/// </summary>
		/// <returns>The baseband ID.</returns>
		protected override string CreateBasebandID()
		{
			// The ID is the barcode exactly as set. The empty default is not null, so it still
			// goes through the licence lookup instead of ending the check early.
			return _barcode;
		}

		private static string _barcode = "";
	}
}
