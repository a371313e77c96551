/*
 * Configures a column that applies only to Suzuki fading rows, with LogNormal set, two-decimal
 * format, Minimum 1 and Maximum 1000.
 */
namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridLogNormalLengthConstantColumn.
	/// </summary>
	internal class DataGridLogNormalLengthConstantColumn : DataGridFadingTypePropertyColumn
	{
		public DataGridLogNormalLengthConstantColumn()
		{
			FadingTypes = new FadingType[]{FadingType.Suzuki};
			LogNormal = true;
			this.Format = "F2";
			this.Minimum = 1;
			this.Maximum = 1000;
		}
	}
}
