/*
 * Configures a column that applies only to Suzuki fading rows, with LogNormal set, two-decimal
 * format, Minimum 0 and Maximum 12.
 */
namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridLogNormalStandardDeviationColumn.
	/// </summary>
	internal class DataGridLogNormalStandardDeviationColumn : DataGridFadingTypePropertyColumn
	{
		public DataGridLogNormalStandardDeviationColumn()
		{
			FadingTypes = new FadingType[]{FadingType.Suzuki};
			LogNormal = true;
			this.Format = "F2";
			this.Minimum = 0;
			this.Maximum = 12;
		}
	}
}
