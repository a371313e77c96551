/*
 * Edits FadingType cells with a combo box placed over the cell. A static constructor builds one
 * read-only list of seven selections, plus lookups from type to selection and to display name.
 * Each column copies a subset of that list as its choices. Nakagami is always left out, and
 * Rayleigh Shift is left out unless the Jakes method is on. The same subset also fills the "Set
 * All" context menu. Edit shows the combo box, each choice is written to the grid at once and
 * raises ComboBoxSelectionChanged, Commit stores the choice, and Abort writes back the original
 * value.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridFadingTypeColumn.
	/// </summary>
	internal class DataGridFadingTypeColumn : DataGridColumnStyle
	{
		/// <summary>
		/// Its order is the order the comparer restores when a list is sorted.
		/// </summary>
		private static readonly ArrayList fadingTypeSelectionList;
		private static readonly Hashtable fadingTypeSelectionTable;
		private static readonly Hashtable fadingTypesToDisplayNames;

		private DataGridComboBox comboBox = new DataGridComboBox();
		/// <summary>
		/// Starts as a copy of the full list; InitializeFadingTypeSelections then cuts it down to
		/// this column's choices.
		/// </summary>
		private readonly ArrayList comboBoxDataSource = new ArrayList(fadingTypeSelectionList);
		private DataGrid dataGrid;
		private Color backColor, foreColor;
		private Font font;
		private StringFormat stringFormat;
		/// <summary>
		/// Set only by the selection handler while an edit row is recorded.
		/// </summary>
		private bool hasChange = false;
		private int editRow = -1;
		/// <summary>
		/// The cast -1 is used throughout as "no fading type".
		/// </summary>
		private FadingType originalValue = (FadingType) (-1);  //indicating not value have been original value.

		private bool usingJakesMethod = false;
		private ContextMenu setAllContextMenu = new ContextMenu();

		private class FadingTypeSelection
		{
			private FadingType fadingType;
			private string displayName;
			public FadingType FadingType
			{
				get{return fadingType;}
			}
			public string DisplayName
			{
				get{return displayName;}
			}

			public FadingTypeSelection(FadingType fadingType, string displayName)
			{
				this.fadingType = fadingType;
				this.displayName = displayName;
			}
		}

		private class FadingTypeSelectionComparer : IComparer
		{ 
			// Orders selections by their position in the full selection list.
			public int Compare(Object x, Object y)
			{
				// Example: Rayleigh (index 0) against Rician (index 2) gives -2, so Rayleigh sorts
				// first; anything not in the list gets -1 and sorts before every listed entry.
				int ix = fadingTypeSelectionList.IndexOf(x);
				int iy = fadingTypeSelectionList.IndexOf(y);
				return ix - iy;
			}
		}

		private class FadingTypeMenuItem : MenuItem
		{
			private FadingType fadingType;
			public FadingType FadingType
			{
				get{return fadingType;}
			}

			public FadingTypeMenuItem(FadingTypeSelection fadingTypeSelection)
			{
				this.fadingType = fadingTypeSelection.FadingType;
			}
		}

		static DataGridFadingTypeColumn()
		{
			ArrayList arrayList = new ArrayList();
			arrayList.Add(new FadingTypeSelection(FadingType.Rayleigh, "Rayleigh"));
			arrayList.Add(new FadingTypeSelection(FadingType.RayleighWithFrequencyShift, "Rayleigh Shift"));
			arrayList.Add(new FadingTypeSelection(FadingType.Rician, "Rician"));
			arrayList.Add(new FadingTypeSelection(FadingType.PureDoppler, "Pure Doppler"));
			arrayList.Add(new FadingTypeSelection(FadingType.Suzuki, "Suzuki"));
			arrayList.Add(new FadingTypeSelection(FadingType.ConstantPhase, "Const. Phase"));
			// Nakagami fading type.
			arrayList.Add(new FadingTypeSelection(FadingType.Nakagami, "Nakagami"));
			// Wrapped read-only, so instances copy from it but cannot change it.
			fadingTypeSelectionList = ArrayList.ReadOnly(arrayList);

			fadingTypeSelectionTable = new Hashtable();
			fadingTypesToDisplayNames = new Hashtable();

			foreach (FadingTypeSelection fadingTypeSelection in fadingTypeSelectionList)
			{
				// Hashtable.Add throws on a duplicate key, so each FadingType may appear only once
				// in the list.
				fadingTypeSelectionTable.Add(fadingTypeSelection.FadingType, fadingTypeSelection);
				fadingTypesToDisplayNames.Add(fadingTypeSelection.FadingType, fadingTypeSelection.DisplayName);
			}
		}




		internal int EditRow 
		{
			get{return this.editRow;}
		}

		public ContextMenu SetAllContextMenu
		{
			get{return setAllContextMenu;}
		}

		#region Set All support
		////////////////////////////////////////////////////////////////////////
		//for 'Set All' cmd of combobox hearder
		public event EventHandler ComboBoxSelectionChanged;

		
		internal bool UsingJakesMethod 
		{
			
			get{return this.usingJakesMethod;}
			set
			{
				this.usingJakesMethod = value;
				// Rebuilds the choices, which adds or drops Rayleigh Shift.
				this.InitializeFadingTypeSelections ();
				int row = this.editRow;
				// The edit row is cleared while rebinding, so the selection events raised by
				// binding are not taken as user edits; it is restored afterwards.
				this.editRow = -1;
				this.BindChoices();
				this.editRow = row;
			}
			
		}
		#endregion


		public DataGridFadingTypeColumn()
		{
			this.InitializeFadingTypeSelections();
			this.comboBox.SelectedValueChanged+=new EventHandler(comboBox_SelectedValueChanged);
			this.comboBox.Visible= false;
			this.stringFormat = new StringFormat(StringFormatFlags.NoWrap | StringFormatFlags.FitBlackBox);
		}


		protected override void Abort(int rowNum)
		{
			if (this.editRow == rowNum)
			{
				//only reset the origianl value, when changed
				if(hasChange)
				{
					int column = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
					// Writing through the grid indexer undoes the value the selection handler
					// already wrote into the grid during the edit.
					this.dataGrid[rowNum, column] = this.originalValue;	
					this.comboBox.SelectedValue = originalValue;
					this.RaiseComboBoxSelectionChanged();
				}
				this.editRow = -1;
				// Rebinding to the column's own list drops any extra entry Edit added for an
				// unlisted type.
				this.comboBox.DataSource = this.comboBoxDataSource;
				this.comboBox.DisplayMember = "DisplayName";
				this.comboBox.ValueMember = "FadingType";
			}
			this.editRow = -1;
			this.originalValue = (FadingType) (-1);
			this.hasChange = false;

			if(this.comboBox.Visible)
			{
				this.HideComboBox();
			}
			Invalidate();
			// Update repaints the invalidated area at once instead of waiting for the next paint
			// message.
			this.dataGrid.Update();
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			if (this.editRow == rowNum)
			{
				if (hasChange)
				{
					// The grid already holds this value from the selection handler; storing it
					// here commits it through the data source.
					this.SetColumnValueAtRow(dataSource, rowNum, this.comboBox.SelectedValue);
				}
				this.editRow = -1;
				this.comboBox.DataSource = this.comboBoxDataSource;
				this.comboBox.DisplayMember = "DisplayName";
				this.comboBox.ValueMember = "FadingType";
			}
			this.editRow = -1;
			this.originalValue= (FadingType) (-1);
			this.hasChange = false;
			
			if(this.comboBox.Visible)
			{
				this.HideComboBox();
			}
			Invalidate();
			this.dataGrid.Update();
			// Always reports success, even when nothing was stored.
			return true;
		}

		
		protected override void Edit(CurrencyManager source, 
			int rowNum, 
			Rectangle bounds, 
			bool readOnly, 
			string instantText, 
			bool cellIsVisible)
		{
			// Cleared first, so setting DataSource and SelectedValue below neither marks a change
			// nor writes to the grid.
			this.editRow = -1;
			Object val = this.GetColumnValueAtRow( source, rowNum );

			FadingType currentValue =  (FadingType) val;
			originalValue = currentValue;
			FadingTypeSelection currentFadingType = (FadingTypeSelection) fadingTypeSelectionTable[currentValue];
			// A cell can hold a type that is not offered, e.g. Nakagami, or Rayleigh Shift without
			// the Jakes method. A temporary list with that type added in master-list order is
			// bound, so the combo box can still show the current value.
			if(!this.comboBoxDataSource.Contains(currentFadingType))
			{
				ArrayList newComboBoxDataSource = new ArrayList(this.comboBoxDataSource);
				newComboBoxDataSource.Add(currentFadingType);
				newComboBoxDataSource.Sort(new FadingTypeSelectionComparer());
				this.comboBox.DataSource = newComboBoxDataSource;
				this.comboBox.DisplayMember = "DisplayName";
				this.comboBox.ValueMember = "FadingType";

			}
			this.comboBox.SelectedValue = currentValue;


			// Set only after the initial selection, so later selection changes count as user
			// edits.
			editRow = rowNum;
			this.comboBox.Bounds = bounds;
			this.comboBox.Show();
			this.comboBox.BringToFront();

			hasChange = false;
			Invalidate();
			this.dataGrid.Update();
		}

		private void InitializeFadingTypeSelections()
		{
			this.comboBoxDataSource.Clear();
			this.comboBoxDataSource.AddRange(fadingTypeSelectionList);
			// Nakagami is never offered, whatever the method.
			this.comboBoxDataSource.Remove(fadingTypeSelectionTable[FadingType.Nakagami]);

			if(!this.usingJakesMethod)
			{
				this.comboBoxDataSource.Remove(fadingTypeSelectionTable[FadingType.RayleighWithFrequencyShift]);
			}

			// The menu is rebuilt to match the choices, one item labelled "All " plus the display
			// name for each.
			this.SetAllContextMenu.MenuItems.Clear();
			foreach(FadingTypeSelection fadingSelection in comboBoxDataSource)
			{
				FadingTypeMenuItem fadingItem = new FadingTypeMenuItem(fadingSelection);
				fadingItem.Click+=new EventHandler(this.SetAllContextMenuItem_Click);
				fadingItem.Text = "All " + fadingSelection.DisplayName;
				this.SetAllContextMenu.MenuItems.Add(fadingItem);
			}
		}

		private void SetAllContextMenuItem_Click(object sender, System.EventArgs e)
		{
			FadingTypeMenuItem fadingTypeMenuItem = (FadingTypeMenuItem) sender;
			DataGridCell originalDataGridCell;
			DataGridColumnStyle currentColumn;
			DataGrid ownerDataGrid = this.DataGridTableStyle.DataGrid;
			// The current cell is saved so that it can be restored after every row has been
			// overwritten.
			originalDataGridCell = ownerDataGrid.CurrentCell;
			currentColumn = DataGridTableStyle.GridColumnStyles[originalDataGridCell.ColumnNumber];
			//	finish currently editing
			ownerDataGrid.EndEdit(currentColumn, originalDataGridCell.RowNumber, false);

			// The row count comes from the grid's currency manager for its data source.
			int rows = ownerDataGrid.BindingContext[ownerDataGrid.DataSource].Count;
			int currentColumnIndex = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
			for(int i = 0 ; i < rows ; i++)
			{
				ownerDataGrid[i,currentColumnIndex] = fadingTypeMenuItem.FadingType;
			}
			ownerDataGrid.Invalidate();
			ownerDataGrid.CurrentCell = originalDataGridCell;
		}

		/// <summary>
		/// return the current selected value of combo box, but note if a cell almost be abort , will reset the fading type
		/// of cell in the bool value of 'hasChange'
		/// </summary>
		/// <param name="rowNum"></param>
		/// <returns></returns>
		internal FadingType GetFadingType(int rowNum)
		{
			// Stays -1 when the column is not on a grid yet.
			FadingType fadingType = (FadingType) (-1);
			
			if(this.dataGrid != null)
			{
				int columeNum = DataGridTableStyle.GridColumnStyles.IndexOf(this)  ;

				// The combo box's choice wins only while this row is being edited, has changed and
				// the box is shown; otherwise the stored cell value is read.
				if (this.editRow == rowNum && this.hasChange&& this.comboBox.Visible)
				{
					fadingType = (FadingType) this.comboBox.SelectedValue;
				}
				else
				{
					fadingType  = (FadingType) this.dataGrid[rowNum, columeNum];
				}
			}
			return fadingType;
		}

		private void comboBox_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// Selection events raised while no edit row is recorded, such as those during binding,
			// are ignored.
			if (this.editRow != -1)
			{
				this.hasChange = true;
				// Tells the grid that this cell is being edited, so a later Commit or Abort
				// follows.
				this.ColumnStartedEditing(this.comboBox);
				this.RaiseComboBoxSelectionChanged();
				int column = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
				// Writes the choice at once, so other columns that read this cell can repaint with
				// it.
				this.dataGrid[editRow, column] = this.comboBox.SelectedValue;
			}
		}

		private void RaiseComboBoxSelectionChanged()
		{
			if(ComboBoxSelectionChanged != null)
			{
				ComboBoxSelectionChanged(this,EventArgs.Empty);
			}
		}

		private void HideComboBox()
		{
			this.comboBox.Hide();
			// Focus returns to the grid once the combo box is gone.
			this.dataGrid.Focus();
		}
		protected override void ConcedeFocus()
		{
			this.HideComboBox();
		}

		protected override int GetMinimumHeight()
		{
			// Rows are kept at least as tall as the combo box that covers them during editing.
			return comboBox.Height;
		}

		protected override int GetPreferredHeight(Graphics g, Object value)
		{
			return comboBox.Height;
		}

		protected override Size GetPreferredSize(Graphics g, Object value) 
		{			
			SizeF size = g.MeasureString(value.ToString(), DataGridTableStyle.DataGrid.Font);
			// The measured size is rounded up, e.g. 40.2 by 13.1 becomes 41 by 14.
			return new Size((int) Math.Ceiling(size.Width), (int) Math.Ceiling(size.Height));
		}


		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			this.Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			// The colours are the ones taken from the grid in SetDataGridInColumn.
			Brush backBrush = new SolidBrush(this.backColor);
			Brush foreBrush = new SolidBrush(this.foreColor);
			this.Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) 
		{		
			Object val = this.GetColumnValueAtRow( source, rowNum );
            
            FadingType currentValue = (FadingType) val;
            string text = ( string ) fadingTypesToDisplayNames[ currentValue ];

			// Draw background.
			g.FillRectangle(backBrush, bounds);
			bounds.Y += 2;
			// The text is drawn 2 pixels lower than the background it sits on.
			bounds.Height -=2 ;

			// A type that is not among this column's choices is drawn in red.
			if(!this.comboBoxDataSource.Contains(fadingTypeSelectionTable[currentValue]))
			{
				foreBrush = Brushes.Red;
			}
			stringFormat.Alignment = alignToRight ? StringAlignment.Far : StringAlignment.Near;
			g.DrawString(text, this.font, foreBrush, bounds, stringFormat);			
		}

		/// <summary>
		/// Binds the combo box to the shared list anew, so that it shows the current choices (they
		/// change with the simulation method).
		/// </summary>
		private void BindChoices()
		{
			// Clearing DataSource first makes the combo box bind the same list object again and
			// show its changed contents.
			this.comboBox.DataSource = null;
			this.comboBox.DataSource = this.comboBoxDataSource;
			this.comboBox.DisplayMember = "DisplayName";
			this.comboBox.ValueMember = "FadingType";
		}

		protected override void SetDataGridInColumn(DataGrid dataGrid) 
		{
			// Mono hands the column a null grid while its table style is on no grid yet, and the grid
			// itself once the style is added to one.
			if (dataGrid == null) return;
			this.dataGrid = dataGrid;
			// The combo box is placed on the grid before the list is bound.
			this.comboBox.SetDataGrid(dataGrid);
			// The list is bound once the combo box is on the grid (Mono fills no list bound before).
			this.BindChoices();
			// The font and colours are copied once here; Paint uses these copies.
			this.font = dataGrid.Font;
			this.backColor = dataGrid.BackColor;
			this.foreColor = dataGrid.ForeColor;
		}

	}
}
