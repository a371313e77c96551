/*
 * A Windows Forms DataGrid column style that edits and paints cells through a hosted CellEditor
 * control instead of a plain text box. Assigning a PropertyDescriptor fills in any missing
 * converter and editor from TypeDescriptor. Edit places the editor over the cell, loads the row's
 * value and subscribes to its ValueChanged. The first change marks the column as editing and tells
 * the grid; with Immediacy on, every change is also written straight to the row. Commit writes the
 * editor's value if an edit is in progress, while Abort and ConcedeFocus detach the handler. Paint
 * fills the cell background and lets CellEditor draw the value.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
    public class DataGridPropertyColumn : DataGridColumnStyle
    {
        /// <summary>
        /// When true, each editor change is pushed to the data source at once instead of waiting
        /// for Commit.
        /// </summary>
        private bool immediacy = true;
        /// <summary>
        /// Background for rows flagged in userSpecified.
        /// </summary>
        private Brush userBrush = new SolidBrush(Color.Orange);

        /// <summary>
        /// Editor and Converter are stored on cellEditor, so the column and its editor always share
        /// the same pair.
        /// </summary>
        public UITypeEditor Editor 
        {
            get { return cellEditor.Editor; }
            set { cellEditor.Editor = value; }
        }

        public TypeConverter Converter
        {
            get { return cellEditor.Converter; }
            set { cellEditor.Converter = value; }
        }

        public CellEditor CellEditor
        {
            get { return cellEditor; }
        }

        public bool Immediacy
        {
            get { return immediacy; }
            set { immediacy = value; }
        }

        private CellEditor cellEditor;
        /// <summary>
        /// Indexed by row number. Rows past the end of the array, or a null array, paint normally.
        /// </summary>
        private bool[] userSpecified;
        /// <summary>
        /// Set by the first editor change after Edit and cleared by Commit or Abort; Commit writes
        /// a value only while it is set.
        /// </summary>
        private bool isEditing;

        public Brush UserBrush
        {
            get { return userBrush; }
            set { userBrush = value; }
        }

        public bool[] UserSpecified 
        {
            get { return userSpecified; }
            set { userSpecified = value; }
        }

        public event EventHandler ValueChanged;

        public DataGridPropertyColumn()
        {
            // The editor keeps a back-reference to this column and stays hidden until Edit shows
            // it over a cell.
            cellEditor = new CellEditor();
            cellEditor.DataGridPropertyColumn = this;
            cellEditor.Visible = false;
        }

        /// <summary>
        /// Row last loaded into the visible editor; UpdateToTextBox refreshes only when the current
        /// cell is still on this row.
        /// </summary>
        private int lastEditRow = -1;

        public override PropertyDescriptor PropertyDescriptor
        {
            get
            {
                return base.PropertyDescriptor;
            }
            set
            {
                base.PropertyDescriptor = value;
                // Properties of type Object are skipped. Only null slots are filled, so a
                // converter or editor set explicitly beforehand is kept.
                if (PropertyDescriptor != null && PropertyDescriptor.PropertyType != typeof(System.Object)) {
                    if (Converter == null)
                        Converter = TypeDescriptor.GetConverter(PropertyDescriptor.PropertyType);
                    if (Editor == null)
                        Editor = (UITypeEditor) TypeDescriptor.GetEditor(PropertyDescriptor.PropertyType, typeof(UITypeEditor));
                    
                }

            }
        }
        protected override void SetDataGrid(DataGrid value)
        {
            base.SetDataGrid(value);
            cellEditor.SetDataGrid(value);
            // Font and colours are copied from the table style so the editor blends into the grid.
            cellEditor.Font = DataGridTableStyle.DataGrid.Font;
            cellEditor.ForeColor = DataGridTableStyle.ForeColor;
            cellEditor.BackColor = DataGridTableStyle.BackColor;
        }
        protected override void ConcedeFocus()
        {
            // Removing a newly constructed delegate works because delegate equality compares
            // target and method, so this detaches the handler Edit added.
            cellEditor.ValueChanged -= new EventHandler(cellEditorValueChanged);
            cellEditor.Visible = false;
            base.ConcedeFocus ();
        }

        protected override void Abort(int rowNum)
        {
            isEditing = false;
            cellEditor.ValueChanged -= new EventHandler(cellEditorValueChanged);
            Invalidate();
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
            // Empty bounds collapse the editor before the value is written back.
            cellEditor.Bounds = Rectangle.Empty;
            cellEditor.ValueChanged -= new EventHandler(cellEditorValueChanged);
			if (!isEditing)
				return true;
			isEditing = false;
			try
			{
        		object value = cellEditor.Value;
				SetColumnValueAtRow(dataSource, rowNum, value);
			}
			catch (Exception)
			{
				// A value the data source rejects aborts the edit, and returning false tells the
				// grid the commit failed.
				Abort(rowNum);
				return false;
			}
			Invalidate();
			return true;
        }

        /// <summary>
        /// Copies the object value to the text box.
        /// </summary>
        public void UpdateToTextBox()
        {
	        DataGrid dg = DataGridTableStyle.DataGrid;
            BindingContext bc = dg.BindingContext;

            // The refresh happens only when the current row exists in the source and is the row
            // the editor was opened on, so a stale editor is not loaded with another row's value.
            if (bc != null) {
                CurrencyManager source = bc[dg.DataSource] as CurrencyManager;
                int rowNum = dg.CurrentCell.RowNumber;
                if (source != null && rowNum < source.Count && rowNum == lastEditRow) {
                    object value = GetColumnValueAtRow(source, rowNum);
                    cellEditor.Value = value;
                }
            }
	    }


        protected override void Edit(CurrencyManager source, int rowNum, 
            Rectangle bounds, bool readOnly,
			string instantText, bool cellIsVisible)
        {

            // The editor is read-only if the call, the column or the table style says so.
            cellEditor.TextBox.ReadOnly = readOnly || ReadOnly || DataGridTableStyle.ReadOnly;
            cellEditor.SetDataGrid(DataGridTableStyle.DataGrid);
            object value = GetColumnValueAtRow(source, rowNum);
            cellEditor.Value = value;
            // The change handler and lastEditRow are set only when the cell is visible; a hidden
            // cell just keeps the editor hidden.
            if (cellIsVisible) {
                cellEditor.Bounds = bounds;
                cellEditor.Visible = true;
                cellEditor.ValueChanged += new EventHandler(cellEditorValueChanged);
                lastEditRow = rowNum;
            } else {
                cellEditor.Visible = false;
            }
            if (cellEditor.Visible)
            	DataGridTableStyle.DataGrid.Invalidate(bounds);
        }

        protected override Size GetPreferredSize(Graphics g, object value)
        {
            Size size = Size.Ceiling(g.MeasureString(GetText(value), DataGridTableStyle.DataGrid.Font));
            // 2 << 1 adds 4 pixels of padding. For example, text 50 wide and 16 high with an
            // editor that paints values and has a drop-down gives 50 + 4 + 20 + 16 = 90.
            size.Width += 2 << 1;
            if (Editor != null) {
                size.Width += Editor.GetPaintValueSupported() ? size.Height + 4 : 4;
                size.Width += Editor.GetEditStyle() == UITypeEditorEditStyle.None ? 0 : size.Height;
            } else if (Converter != null) {
                size.Width += Converter.GetStandardValuesSupported() ? size.Height : 0;
            }
            // The height is replaced by the editor's preferred height plus 4, matching
            // GetMinimumHeight and GetPreferredHeight.
            size.Height = cellEditor.PreferredHeight + 4;
            return size;
        }
        protected override int GetMinimumHeight()
        {
            return cellEditor.PreferredHeight + 4;
        }

        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return cellEditor.PreferredHeight + 4;
        }

        protected override void Paint(Graphics g, Rectangle bounds,
            CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds,
			CurrencyManager source, int rowNum, bool alignToRight)
        {

            Paint(g, bounds, source, rowNum, 
                new SolidBrush(DataGridTableStyle.BackColor),
                new SolidBrush(DataGridTableStyle.ForeColor),
                alignToRight);
        }
        
        protected override void Paint(Graphics g, Rectangle bounds,
            CurrencyManager source,	int rowNum, 
            Brush backBrush, Brush foreBrush, 
            bool alignToRight)
        {

            object value = GetColumnValueAtRow(source, rowNum);
            Rectangle paintBounds = bounds;
            StringFormat format = new StringFormat();
            if (alignToRight)
                format.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            switch (Alignment) {
                case HorizontalAlignment.Left:
                    format.Alignment = StringAlignment.Near;
                    break;
                case HorizontalAlignment.Right:
                    format.Alignment = StringAlignment.Far;
                    break;
                case HorizontalAlignment.Center:
                    format.Alignment = StringAlignment.Center;
                    break;
            }
            format.FormatFlags = StringFormatFlags.NoWrap;
// allow for user-specified value at this row
            if (userSpecified != null && userSpecified.Length > rowNum && userSpecified[rowNum]) {
                // Rows flagged as user-specified take userBrush regardless of selection or
                // read-only state.
                g.FillRectangle(userBrush, paintBounds);
            } else {
                bool selected = DataGridTableStyle.DataGrid.IsSelected(rowNum);
                if (!selected) {
                    // Unselected rows of a read-only column or table are filled with the system
                    // Control colour; selected rows keep the brush passed in.
                    if (ReadOnly || DataGridTableStyle.ReadOnly) {
                        backBrush = new System.Drawing.SolidBrush(SystemColors.Control);
                    }
                }
                g.FillRectangle(backBrush, paintBounds);
            }
            // The value is drawn by the editor itself, so painted cells look like the editor when
            // it is active.
            cellEditor.PaintData(g, paintBounds, value, foreBrush, format);
            format.Dispose();

        }

        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn(value);
            // The editor control is moved from its previous parent into the new grid, since it
            // must be a child of the grid it floats over. A null grid only detaches it.
            if (cellEditor.Parent != null) {
                cellEditor.Parent.Controls.Remove(cellEditor);
            }
            if (value != null) {
                value.Controls.Add(cellEditor);
            }
        }

        private void cellEditorValueChanged(object sender, EventArgs e)
        {
            if (immediacy) {
                // With immediacy on, the value is written to the grid's current row through its
                // CurrencyManager. Any exception is swallowed so a rejected value still lets the
                // event and the editing flag proceed.
                try {
                    object value = cellEditor.Value;
                	CurrencyManager cx = null;
                	DataGrid dg = DataGridTableStyle.DataGrid;
            		BindingContext bc = dg.BindingContext;

		            if (bc != null) {
			            cx = bc[dg.DataSource] as CurrencyManager;
		            }
                    int rowNum = dg.CurrentCell.RowNumber;
                    
                    SetColumnValueAtRow(cx, rowNum, value);
                }
                catch {

                }

            }
            ValueChanged?.Invoke(sender, e);
            if (isEditing)
                return;

            // Only the first change after Edit calls ColumnStartedEditing, which tells the grid
            // the cell is being edited so it will later call Commit.
            isEditing = true;
            ColumnStartedEditing(cellEditor);
        }

        /// <summary>
        /// Used only for measuring in GetPreferredSize. The converter's string form is preferred
        /// when it can produce one; otherwise ToString is used.
        /// </summary>
        private string GetText(object value)
        {
            if (Converter != null && Converter.CanConvertTo(typeof(string))) {
                return (string) Converter.ConvertTo(value, typeof(string));
            } else {
                return value.ToString();
            }

        }
    }
}
