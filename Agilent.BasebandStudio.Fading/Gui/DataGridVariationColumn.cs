namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridVariationColumn.
	/// </summary>
	internal class DataGridVariationColumn : DataGridDoubleColumn
	{
		protected override bool IsEnabled(int rowNum) 
		{
			// Row 0 is never editable for the variation.
			return rowNum != 0;
		}
		public DataGridVariationColumn() : base(){}
	}
}
