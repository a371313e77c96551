/*
 * Configures a two-decimal column used only for Rician fading rows, with Minimum -99 and Maximum
 * 99.
 */
namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridRicianKFactorColumn.
	/// </summary>
	internal class DataGridRicianKFactorColumn : DataGridFadingTypePropertyColumn
	{
		internal DataGridRicianKFactorColumn()
		{
			Minimum = -99;
			Maximum = 99;
			Format = "F2";
			FadingTypes = new FadingType[]{FadingType.Rician};
		}
	}
}
