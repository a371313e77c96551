/*
 * Configures the relative-loss column, headed "Rel Loss (dB)", with Minimum 0, Maximum 99 and
 * CommitFormat F2, and lets the first row be disabled.
 */
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridLossColumn.
	/// </summary>
	internal class DataGridLossColumn : DataGridDoubleColumn
	{
		// first RowEnabled property value
		private bool firstRowEnabled;

		public DataGridLossColumn(bool firstRowIsEnabled)
		{
			Initialize();
			firstRowEnabled = firstRowIsEnabled;
		}

		public DataGridLossColumn()
		{
			Initialize();
			firstRowEnabled = true;
		}

		private void Initialize()
		{
			this.CommitFormat = "F2";			
			this.Minimum = 0.0;
			this.Maximum = 99;
			this.HeaderText = "Rel Loss (dB)";
			this.MappingName = "Loss";			
		}

		protected override bool IsEnabled(int rowNum) 
		{
			// Every row but the first is enabled. Row 0 follows the constructor flag, which
			// defaults to true.
			return rowNum!= 0 || firstRowEnabled;	
		}


	}
}
