/*
 * Edits a signed frequency shift per row. It is active only where the row's fading type, read
 * through the linked DataGridFadingTypeColumn, is RayleighWithFrequencyShift; other rows paint
 * blank and open read-only. The display unit is chosen from a context menu on this column's header
 * and saved in the channel's ExtendedProperties under UnitKey. Assigning a Channel therefore
 * restores the unit last chosen for it. SetDataGridInColumn attaches handlers to the owning grid
 * for colors, header clicks and the cursor, and builds the brushes that Paint uses. Edit keeps the
 * base value in TextBox.Tag, and Commit parses, clamps and stores it for the edited row.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridRayleighFrequencyShiftColumn.
	/// </summary>
	internal class DataGridRayleighFrequencyShiftColumn : DataGridTextBoxColumn
	{
		/// <summary>
		/// Key under which the unit choice is kept in the channel's ExtendedProperties.
		/// </summary>
		private const string UnitKey = "Agilent.BasebandStudio.Fading.Gui.DataGridRayleighFrequencyShiftColumn.FrequencyUnit";

		/// <summary>
		/// Built from the grid's colors and replaced when those change. The Paint overloads that
		/// receive no brushes use them.
		/// </summary>
		private Brush backBrush;
		private Brush foreBrush;
		/// <summary>
		/// Grid last passed to SetDataGridInColumn. The color, mouse and cursor handlers are
		/// attached to it.
		/// </summary>
		private DataGrid dataGrid;

		private DataGridFadingTypeColumn fadingTypeColumn;
		private MultipathFadingChannel channel;

		private ContextMenu frequencyUnitsContextMenu;
		private MenuItem hertzMenuItem;
		private MenuItem kiloHertzMenuItem;

		public MultipathFadingChannel Channel
		{
			get
			{
				return channel;
			}
			set
			{
				channel = value;
				if ( channel != null )
				{
					// A missing or non-FrequencyUnit entry makes the cast throw. The catch then
					// stores the current unit, so the key exists afterwards.
					object unitObject = this.Channel.ExtendedProperties[UnitKey];
					try 
					{
						this.Unit = (FrequencyUnit)unitObject;
					}
					catch 
					{
						this.Channel.ExtendedProperties[UnitKey] = Unit;
					}
				}
			}
		}

		public DataGridFadingTypeColumn FadingTypeColumn
		{
			get 
			{
				return fadingTypeColumn;
			}
			set 
			{
				// Moves the selection-changed subscription from the old column to the new one, so
				// only the linked column triggers repaints.
				if ( value != fadingTypeColumn ) 
				{
					if ( fadingTypeColumn != null ) 
					{
						fadingTypeColumn.ComboBoxSelectionChanged -= new EventHandler(FadingTypeComboBoxSelectionChanged);
					}
					fadingTypeColumn = value;
					if ( fadingTypeColumn != null ) 
					{
						fadingTypeColumn.ComboBoxSelectionChanged += new EventHandler(FadingTypeComboBoxSelectionChanged);
					}
				}
			}
		}

		/// <summary>
		/// Private. It changes only through the header menu or when a Channel is loaded.
		/// </summary>
		private FrequencyUnit Unit
		{
			get
			{
				return frequencyUnitsValue;
			}
			set
			{
				if (!Enum.IsDefined(typeof(FrequencyUnit), value))
				{
					string exceptionMessage = "Value does not exist within enumeration.";
					throw new ArgumentException(exceptionMessage, "value");
				}
             
				// End any data edits BEFORE changing the base Unit!
				if (this.dataGrid != null ) 
				{
					// Commits pending text in the old unit before reformatting.
					this.dataGrid.EndEdit(this, editRow, false);
				}
             
				// Convert the edited cell (in the datagrid)
				Frequency frequency;

				// Set format for different units
				switch (value) 
				{
					// Decimals grow with the unit so the smallest step stays 0.01 Hz. That is F2
					// in Hz, F5 in kHz (0.00001 kHz), F8 in MHz and F11 in GHz.
					case FrequencyUnit.Hertz:		this.Format = "F2"; break;
					case FrequencyUnit.KiloHertz:	this.Format = "F5"; break;
					case FrequencyUnit.MegaHertz:	this.Format = "F8"; break;
					case FrequencyUnit.GigaHertz:	this.Format = "F11"; break;
					default:						this.Format = "F2"; break;
				}
				try 
				{
					frequency = new Frequency(value);
					// Tag comes from Edit. Before any Edit the cast fails and the box is cleared.
					frequency.Value = (double)TextBox.Tag;
					TextBox.Text = frequency.ValueInUnits.ToString(Format);

					// Reset the text changed flag to false, since we manually adjusted the contents. This
					// prevents the contents from being committed during the next Edit
					textBoxTextChangedDuringEdit = false;
				} 
				catch (Exception) 
				{
					TextBox.Text = "";
				}
				frequencyUnitsValue = value;
				string unitString = Frequency.UnitString(this.Unit);
				this.HeaderText = string.Format("Shift ({0})", unitString);

				if (this.dataGrid != null) 
				{
					// Measures the header in the grid's font so the column can be widened to fit
					// it. The width is never reduced here.
					Graphics g = Graphics.FromHwnd(dataGrid.Handle);
					System.Drawing.Font font = dataGrid.Font;
					System.Drawing.SizeF sizeF = 
						g.MeasureString(this.HeaderText, font);

					// Adjust the width, add 5 for right border-- ceiling to insure enough space
					this.Width = Math.Max(this.Width, 5 + (int)Math.Ceiling(sizeF.Width));
						
					this.dataGrid.Invalidate(true);
					this.dataGrid.Update();
				}
			}
		}

		/// <summary>
		/// Starts at Hertz, matching the constructor's F2 format and "Shift (Hz)" header.
		/// </summary>
		private FrequencyUnit frequencyUnitsValue = FrequencyUnit.Hertz;
		
		/// <summary>
		/// Row opened by Edit, or -1 when none is open.
		/// </summary>
		private int editRow = -1;
		private bool textBoxTextChangedDuringEdit = false;

		public DataGridRayleighFrequencyShiftColumn() : base()
		{	
			this.Format = "F2";
			this.HeaderText = "Shift (Hz)"; 
			TextBox.TextChanged += new System.EventHandler(TextBox_TextChanged);

			// Create units context menu 
			hertzMenuItem = new MenuItem("Hz");
			hertzMenuItem.Click += new EventHandler(frequencyUnitsMenuItem_Click);
			kiloHertzMenuItem = new MenuItem("kHz");
			kiloHertzMenuItem.Click += new EventHandler(frequencyUnitsMenuItem_Click);
			
			// Only Hz and kHz are offered in the menu.
			frequencyUnitsContextMenu = new ContextMenu();
			frequencyUnitsContextMenu.MenuItems.Add(hertzMenuItem);
			frequencyUnitsContextMenu.MenuItems.Add(kiloHertzMenuItem);
			frequencyUnitsContextMenu.Popup += new EventHandler(frequencyUnitsContextMenu_Popup);
		}

		private void frequencyUnitsContextMenu_Popup(object sender, System.EventArgs e)
		{
			// The check marks are refreshed from the current unit each time the menu opens.
			hertzMenuItem.Checked = (this.Unit == FrequencyUnit.Hertz);
			kiloHertzMenuItem.Checked = (this.Unit == FrequencyUnit.KiloHertz);
		}

		private void frequencyUnitsMenuItem_Click(object sender, EventArgs e)
		{
			if ( object.ReferenceEquals(hertzMenuItem, sender) ) 
			{
				this.Unit = FrequencyUnit.Hertz;
			} 
			else if ( object.ReferenceEquals(kiloHertzMenuItem, sender) ) 
			{
				this.Unit = FrequencyUnit.KiloHertz;
			}
			// Saves the choice on the channel so it is restored the next time this channel is
			// assigned.
			if ( this.channel != null ) 
			{
				this.channel.ExtendedProperties[UnitKey] = this.Unit;
			}
		}

		protected override void Abort(int rowNum) 
		{
			// Hides the editor without calling base.Abort.
			editRow = -1;
			HideEditBox();
		}    

		protected override bool Commit(System.Windows.Forms.CurrencyManager dataSource, int rowNum) 
		{        
			bool result = true;
			if( editRow == rowNum && textBoxTextChangedDuringEdit )
			{
				Frequency frequency = new Frequency(Unit);
				try 
				{
					frequency.ValueInUnits = double.Parse(TextBox.Text, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingWhite);
					// Without a channel, the typed value is stored unclamped.
					if ( channel != null ) 
					{
						double absValue = Math.Abs(frequency.Value);
						int signValue = Math.Sign(frequency.Value);
						// Clamps only the magnitude and keeps the sign. With limits 1 and 100,
						// -250 becomes -100, 0.5 becomes 1, and 0 stays 0.
						if ( absValue != 0.0 )
						{
							absValue = Math.Max( absValue, channel.GetMinRayleighFrequencyShift() );
							absValue = Math.Min( absValue, channel.GetMaxRayleighFrequencyShift() );
							frequency.Value = signValue * absValue;
						}
					}
					// Shows the clamped value in the box.
					TextBox.Text = frequency.ValueInUnits.ToString(Format); 
					SetColumnValueAtRow(dataSource, rowNum,  frequency.Value);
				} 
				catch 
				{
					// On a parse failure, the box is refilled from the stored value and result
					// stays true.
					frequency.Value = (double)GetColumnValueAtRow(dataSource, rowNum);
					TextBox.Text = frequency.ValueInUnits.ToString(Format);
				}
			}
			editRow = -1;
			HideEditBox();
			return result;
		}
    
		protected override void Edit(CurrencyManager source,
			int rowNum,
			Rectangle bounds,
			bool readOnly,
			string instantText,
			bool cellIsVisible) 
		{
			editRow = rowNum;
			// Rows of any other fading type open read-only, whatever value the grid passed in.
			readOnly = !((this.GetFadingType(rowNum) == FadingType.RayleighWithFrequencyShift));
			base.Edit(source,rowNum,bounds, readOnly, instantText, cellIsVisible);

			Object value = GetColumnValueAtRow(source, rowNum);
			if (value != DBNull.Value) 
			{
				Frequency frequency = new Frequency(Unit);
				frequency.Value = (double)value;
				// Base value kept for the Unit setter to reconvert.
				TextBox.Tag = frequency.Value;
				TextBox.Text = frequency.ValueInUnits.ToString(Format);
			}
			else 
			{
				TextBox.Text = this.NullText;
			}
			TextBox.SelectAll();
			// Cleared last because the Text assignments above raise TextChanged.
			textBoxTextChangedDuringEdit = false;
		} // Edit

		private void TextBox_TextChanged(object sender, System.EventArgs e)
		{
			this.textBoxTextChangedDuringEdit = true;
		}

		private void FadingTypeComboBoxSelectionChanged(object sender, EventArgs e)
		{
			// Mono keeps the table style of a column removed from it (outside the Jakes method).
			if ( this.dataGrid != null && this.DataGridTableStyle != null && this.DataGridTableStyle.GridColumnStyles.Contains(this) ) 
			{
				int columnIndex = this.DataGridTableStyle.GridColumnStyles.IndexOf(this);
				// Repaints only this column's cell in the row the fading type column is editing,
				// so it switches between blank and the value.
				System.Drawing.Rectangle bounds = this.dataGrid.GetCellBounds( this.fadingTypeColumn.EditRow, columnIndex );
				this.dataGrid.Invalidate( bounds );
			}
		}

		private FadingType GetFadingType( int rowNum)
		{
			// Any exception in the lookup, including an unset FadingTypeColumn, returns FadingType
			// -1 instead.
			try 
			{
				return this.fadingTypeColumn.GetFadingType( rowNum );
			} 
			catch 
			{
				return (FadingType)(-1);
			}
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum) 
		{
			// Uses the grid-color brushes kept by SetDataGridInColumn.
			Paint(g,bounds, source, rowNum, backBrush, foreBrush, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum, 
			bool alignToRight) 
		{
			Paint(g,bounds,source,rowNum, backBrush, foreBrush, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum,
			Brush backBrush, Brush foreBrush,
			bool alignToRight)
		{
			// Rows of other fading types paint an empty string.
			string valueString = "";
			if ( GetFadingType(rowNum) == FadingType.RayleighWithFrequencyShift) 
			{
				Frequency frequency = new Frequency(Unit);
				frequency.Value = (double)GetColumnValueAtRow(source, rowNum);
				valueString = frequency.ValueInUnits.ToString(Format);
			}
			PaintText(g, bounds, valueString, backBrush, foreBrush, alignToRight);
		}

		protected override void SetDataGridInColumn(DataGrid dataGrid)
		{
			base.SetDataGridInColumn (dataGrid);
			// Rebinds only when the grid actually changes, so handlers are never attached twice to
			// the same grid.
			if ( dataGrid != this.dataGrid ) 
			{
				if ( this.dataGrid != null ) 
				{
					this.dataGrid.BackColorChanged -= new EventHandler(dataGrid_BackColorChanged);
					this.dataGrid.ForeColorChanged -= new EventHandler(dataGrid_ForeColorChanged);
					this.dataGrid.MouseDown -= new MouseEventHandler(dataGrid_MouseDown);
					this.dataGrid.MouseMove -= new MouseEventHandler(dataGrid_MouseMove);
				}
				this.dataGrid = dataGrid;
				if ( this.dataGrid != null )
				{
					this.dataGrid.BackColorChanged += new EventHandler(dataGrid_BackColorChanged);
					this.dataGrid.ForeColorChanged += new EventHandler(dataGrid_ForeColorChanged);
					this.dataGrid.MouseDown += new MouseEventHandler(dataGrid_MouseDown);
					this.dataGrid.MouseMove += new MouseEventHandler(dataGrid_MouseMove);
					// Brushes start from the new grid's current colors.
					this.backBrush = new SolidBrush( this.dataGrid.BackColor );
					this.foreBrush = new SolidBrush( this.dataGrid.ForeColor );
				}
			}
		}

		private void dataGrid_BackColorChanged(object sender, EventArgs e)
		{
			if ( this.dataGrid != null ) 
			{
				this.backBrush = new SolidBrush( this.dataGrid.BackColor );
			}
		}

		private void dataGrid_ForeColorChanged(object sender, EventArgs e)
		{
			if ( this.dataGrid != null ) 
			{
				this.foreBrush = new SolidBrush( this.dataGrid.ForeColor );
			}
		}
		
		private void dataGrid_MouseDown(object sender, MouseEventArgs e)
		{
			if ( this.dataGrid != null && this.DataGridTableStyle != null ) 
			{
				DataGrid.HitTestInfo info = this.dataGrid.HitTest(e.X, e.Y);

				// Any mouse button on this column's header opens the units menu at the pointer.
				if ( info.Type == DataGrid.HitTestType.ColumnHeader && object.ReferenceEquals(this, this.DataGridTableStyle.GridColumnStyles[info.Column])) 
				{
					this.frequencyUnitsContextMenu.Show(this.dataGrid, new System.Drawing.Point(e.X, e.Y));
				}
			}
		}

		private void dataGrid_MouseMove(object sender, MouseEventArgs e)
		{
			if ( this.dataGrid != null && this.DataGridTableStyle != null ) 
			{
				DataGrid.HitTestInfo info = this.dataGrid.HitTest(e.X, e.Y);

				if ( info.Type == DataGrid.HitTestType.ColumnHeader && object.ReferenceEquals(this, this.DataGridTableStyle.GridColumnStyles[info.Column])) 
				{
					// The following is a hack to re-display the hand cursor
					if ( this.dataGrid.Parent is MultipathFadingPathsDataGrid ) 
					{
						// On a MultipathFadingPathsDataGrid parent, the cursor is set on the
						// parent instead of on the grid.
						this.dataGrid.Parent.Cursor = Cursors.Hand;
					} 
					else 
					{
						this.dataGrid.Cursor = Cursors.Hand;
					}
				}
			}
		}

	}
}
