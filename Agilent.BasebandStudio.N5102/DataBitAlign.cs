/*
 * Shows one read-only row of sixteen narrow cells as a bit-position strip, with L in the first
 * column, M in the last, and blanks between. The constructor builds the backing DataTable after
 * InitializeComponent has created the grid, then binds the table as the grid's data source.
 */
namespace Agilent.BasebandStudio.N5102
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Data;
    
    /// <summary>
    /// Provides the column names and data bit orientation mapping.
    /// </summary>
	public class DataBitAlign : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.DataGrid dataGrid1;
		private System.ComponentModel.Container components = null;
        private System.Data.DataTable table;
		public DataBitAlign()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            table = new DataTable();
            // Columns are named "0" to "15", and the row array fills them in column order, so
            // index 0 gets L and index 15 gets M.
            for(int i = 0 ; i < 16 ; i++)
                table.Columns.Add(new DataColumn(i.ToString(), typeof(string)));
            table.Rows.Add(new object[] { "L","","","","","","","","","","","","","","","M" });
            dataGrid1.DataSource = table;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.dataGrid1 = new System.Windows.Forms.DataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGrid1
            // 
            this.dataGrid1.AllowSorting = false;
            this.dataGrid1.AlternatingBackColor = System.Drawing.SystemColors.Control;
            this.dataGrid1.BackColor = System.Drawing.SystemColors.Control;
            this.dataGrid1.CaptionForeColor = System.Drawing.SystemColors.Control;
            this.dataGrid1.CaptionVisible = false;
            this.dataGrid1.DataMember = "";
            this.dataGrid1.GridLineColor = System.Drawing.SystemColors.Desktop;
            this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid1.Location = new System.Drawing.Point(0, 0);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.PreferredColumnWidth = 20;
            this.dataGrid1.ReadOnly = true;
            this.dataGrid1.RowHeadersVisible = false;
            this.dataGrid1.SelectionForeColor = System.Drawing.SystemColors.Control;
            this.dataGrid1.Size = new System.Drawing.Size(330, 40);
            this.dataGrid1.TabIndex = 0;
            // 
            // DataBitAlign control
            // 
            this.Controls.Add(this.dataGrid1);
            this.Name = "DataBitAlign";
            this.Size = new System.Drawing.Size(328, 40);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	}
}
