/*
 * Drop-down-list combo box that adds itself to a DataGrid's controls and takes on the grid's font.
 */
namespace Agilent.BasebandStudio.Fading.Gui {
	using System.Drawing;
	using System.Windows.Forms;

	internal class DataGridComboBox : ComboBox {

		public DataGridComboBox() : base() {
			this.DropDownStyle = ComboBoxStyle.DropDownList;
		}

		public void SetDataGrid(DataGrid parentGrid) {			
			parentGrid.Controls.Add(this);
			this.Font = parentGrid.Font;
		}
	}
}
