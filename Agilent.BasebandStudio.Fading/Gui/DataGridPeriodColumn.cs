namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridPeriodColumn.
	/// </summary>
	internal class DataGridPeriodColumn : DataGridDoubleColumn
	{
		protected override bool IsEnabled(int rowNum) 
		{
			// Row 0 is never editable for the period.
			return rowNum != 0;
		}
		public DataGridPeriodColumn():base(){}
	}
}
