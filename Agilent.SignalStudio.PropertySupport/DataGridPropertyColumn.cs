/*
 * A DataGrid column style that shows and edits a bound property through one reused CellEditor
 * control, taking its converter and UI editor from the property type when none was assigned. The
 * grid calls Edit to load the cell value into the editor and subscribe to the editor's
 * ValueChanged. While Immediacy is on, each change is written straight to the current row, and the
 * first change after Edit raises ColumnStartedEditing. Commit copies the editor value into the row
 * and Abort ends the edit without writing; both, like ConcedeFocus, unsubscribe the handler.
 * Painting draws through the editor's PaintData helper rather than showing the control.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

using System.ComponentModel;
using System.ComponentModel.Design;

namespace Agilent.SignalStudio.PropertySupport
{
    public class DataGridPropertyColumn : DataGridColumnStyle 
    {
        /// <summary>
        /// The single editor control used for every row of this column; SetDataGridInColumn adds it
        /// to the grid's Controls, and it is placed over a cell by setting Bounds.
        /// </summary>
        private CellEditor cellEditor = new CellEditor();
        public UITypeEditor Editor {
            get { return cellEditor.Editor; }
            set { cellEditor.Editor = value; }
        }
        public TypeConverter Converter {
            get { return cellEditor.Converter; }
            set { cellEditor.Converter = value; }
        }
        public CellEditor CellEditor {
            get { return cellEditor; }
        }

        /// <summary>
        /// When true, every editor change is written into the current row at once instead of
        /// waiting for Commit; defaults to true.
        /// </summary>
        private bool immediacy = true;
        public bool Immediacy {
            get { return immediacy; }
            set { immediacy = value; }
        }

        public DataGridPropertyColumn() {
            cellEditor.Visible = false;
        }

        #region DataGridColumnStyle
        public override PropertyDescriptor PropertyDescriptor
        {
            get
            {
                return base.PropertyDescriptor;
            }
            set
            {
                base.PropertyDescriptor = value;
                // Only a converter or editor that is still null is filled in, so values assigned
                // before binding are kept; properties typed as object are skipped.
                if((PropertyDescriptor!=null) && (PropertyDescriptor.PropertyType!=typeof(object))) {
                    if(Converter==null) Converter = TypeDescriptor.GetConverter(PropertyDescriptor.PropertyType);
                    if (Editor == null) Editor = (UITypeEditor)TypeDescriptor.GetEditor(PropertyDescriptor.PropertyType, typeof(UITypeEditor));
                }
            }
        }

        protected override void SetDataGrid(DataGrid value)
        {
            base.SetDataGrid(value);
            cellEditor.SetDataGrid(value);

            // Copies the table style's font and colours so the editor matches the painted cells;
            // DataGridTableStyle must already be set when this runs.
            cellEditor.Font		 = DataGridTableStyle.DataGrid.Font;
            cellEditor.ForeColor = DataGridTableStyle.ForeColor;
            cellEditor.BackColor = DataGridTableStyle.BackColor;
        }
        #endregion

        protected override void ConcedeFocus()
        {
            // Removing a new delegate instance works because delegates with the same target and
            // method compare equal, and removing one that was never added does nothing.
            cellEditor.ValueChanged -= new EventHandler(cellEditorValueChanged);
            cellEditor.Visible = false;
            base.ConcedeFocus();
        }

        /// <summary>
        /// Leaves the row's data untouched; clearing isEditing lets the next editor change raise
        /// ColumnStartedEditing again.
        /// </summary>
        protected override void Abort(int rowNum)
        {
            isEditing = false;
            cellEditor.ValueChanged -= new EventHandler(cellEditorValueChanged);
            Invalidate();
        }

        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            // hide editor
            cellEditor.Bounds = Rectangle.Empty;
            cellEditor.ValueChanged -= new EventHandler(cellEditorValueChanged);
            // If the editor raised no change since Edit, there is nothing to write and the commit
            // succeeds.
            if (!isEditing)
                return true;
            isEditing = false;

            // move value out of editor and into data element
            // alert listeners that the data has been altered if it errors, abort
            try {
                object o = cellEditor.Value;
                SetColumnValueAtRow(dataSource, rowNum, o);
            } catch(Exception) {
                // A failure while reading the editor value or storing it in the row ends the edit
                // through Abort and returns false to the grid.
                Abort(rowNum);
                return false;
            }
            Invalidate();
            return true;
        }
        
        /// <summary>
        /// Set by the first editor change after Edit and cleared by Commit or Abort; Commit writes
        /// only while it is set.
        /// </summary>
        bool isEditing;
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            // The text box is read-only if the grid call, the column or the table style asks for
            // it.
            cellEditor.TextBox.ReadOnly = readOnly || ReadOnly || DataGridTableStyle.ReadOnly;

            // pull value from cell
            object o = GetColumnValueAtRow(source, rowNum);
            cellEditor.Value = o;

            // show editor
            if(cellIsVisible) {
                cellEditor.Bounds = bounds;
                cellEditor.Visible = true;
                // The handler is attached only for visible cells, so an edit of a cell that isn't
                // visible never writes back or starts editing.
                cellEditor.ValueChanged += new EventHandler(cellEditorValueChanged);
            } else
                cellEditor.Visible = false;
            // invalidate the exposed area
            if (cellEditor.Visible == true)
                DataGridTableStyle.DataGrid.Invalidate(bounds);
        }

        protected override Size GetPreferredSize(Graphics g, object value)
        {
            // Example: text measuring 50x13 gives width 54, plus 17 if the editor paints a value
            // swatch (else 4), plus 13 if it has a drop-down or dialog style, so 84. With only a
            // converter, 13 is added when it offers standard values. The height is then replaced
            // by the editor's height plus 4.
            Size res = Size.Ceiling(g.MeasureString(GetText(value), DataGridTableStyle.DataGrid.Font));
            res.Width += 4;
            if(Editor!=null) {
                res.Width += Editor.GetPaintValueSupported() ? res.Height + 4 : 4;
                res.Width += (Editor.GetEditStyle()==UITypeEditorEditStyle.None) ? 0 : res.Height;
            } else if(Converter!=null) {
                res.Width += Converter.GetStandardValuesSupported() ? res.Height : 0;
            }
            res.Height = cellEditor.PreferredHeight+4;
            return res;
        }

        /// <summary>
        /// The minimum and preferred heights are the editor's height plus a 4-pixel margin, so the
        /// editor fits every row.
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return cellEditor.PreferredHeight + 4;
        }

        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return cellEditor.PreferredHeight + 4;
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }
        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            // The shorter overloads paint with the table style's colours and default to
            // left-to-right.
            Paint(g, bounds, source, rowNum, new SolidBrush(DataGridTableStyle.BackColor), new SolidBrush(DataGridTableStyle.ForeColor), alignToRight);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            object o = GetColumnValueAtRow(source, rowNum);

            Rectangle r = bounds;

            // prepare drawing context
            StringFormat p = new StringFormat();
            if (alignToRight)
            {
                p.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            }
            // Any alignment other than these three keeps StringFormat's default alignment.
            switch (Alignment)
            {
                case HorizontalAlignment.Left:
                    p.Alignment = StringAlignment.Near;
                    break;
                case HorizontalAlignment.Center:
                    p.Alignment = StringAlignment.Center;
                    break;
                case HorizontalAlignment.Right:
                    p.Alignment = StringAlignment.Far;
                    break;
            }

            p.FormatFlags = StringFormatFlags.NoWrap;
           
            // first: erase background
            g.FillRectangle(backBrush, r);

            // second: paint value
            cellEditor.PaintData(g, r, o, foreBrush, p);

            // release drawing context
            p.Dispose();
        }

        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn(value);
            // Moves the editor from any previous grid to the new one; a null grid leaves it
            // without a parent.
            if(cellEditor.Parent!=null) 
                cellEditor.Parent.Controls.Remove(cellEditor);
            if(value!=null) 
                value.Controls.Add(cellEditor);
        }

        public event EventHandler ValueChanged;
        /// <summary>
        /// With Immediacy on, the current row is found through the grid's BindingContext for its
        /// DataSource and written at once. Any exception there is swallowed, and the event is still
        /// passed on and editing still started.
        /// </summary>
        private void cellEditorValueChanged(object sender, EventArgs e)
        {
            if (immediacy)
            {
                try
                {
                    object o = cellEditor.Value;
                    CurrencyManager dataSource = null;
                    DataGrid dataGrid = DataGridTableStyle.DataGrid;
                    BindingContext bindingContext = dataGrid.BindingContext;
                    dataSource = bindingContext[dataGrid.DataSource] as CurrencyManager;
                    int rowNum = dataGrid.CurrentCell.RowNumber;
                    SetColumnValueAtRow(dataSource, rowNum, o);
                }
                catch
                {
                }
            }

            // propagate event
            if (ValueChanged != null) ValueChanged(sender, e);

            // alert datagrid
            if (isEditing) 
                return;
            // Only the first change after Edit reports to the grid; later changes just pass the
            // event on.
            isEditing = true;
            base.ColumnStartedEditing(cellEditor);
        }

        /// <summary>
        /// Uses the converter when it can produce strings, otherwise ToString; only
        /// GetPreferredSize calls it, to measure the text width.
        /// </summary>
        private string GetText(object value)
        {
            if (Converter != null && Converter.CanConvertTo(typeof(string)))
            {
                return (string)Converter.ConvertTo(value, typeof(string));
            }
            else return value.ToString();
        }
    }
}
