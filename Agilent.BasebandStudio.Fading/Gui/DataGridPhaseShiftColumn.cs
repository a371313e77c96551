/*
 * Shows and edits a per-row phase shift stored as an Angle base value and displayed in degrees or
 * radians. The Unit setter ends any open edit and picks the header text and number format for the
 * unit. It then re-expresses the edit box from the base value that Edit saved in TextBox.Tag.
 * Commit parses the typed text in the current unit, wraps the result and writes it back. It does
 * so only for the row Edit opened, and only if the text changed. Paint converts each stored value
 * to the current unit in the same way.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridPhaseShiftColumn.
	/// </summary>
	internal class DataGridPhaseShiftColumn : DataGridTextBoxColumn
	{
		public AngleUnit Unit
		{
			get
			{
				return angleUnitsValue;
			}
			set
			{
				if (!Enum.IsDefined(typeof(AngleUnit), value))
				{
					throw new InvalidEnumArgumentException("Unit",(int)value, typeof(AngleUnit)); 
				}
             
				// End any data edits BEFORE changing the base Unit!
				if (this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null) 
				{
					// Commits pending text in the old unit before the format and unit change.
					this.DataGridTableStyle.DataGrid.EndEdit(this, editRow, false);
				}
             
				// Convert the edited cell (in the datagrid)
				Angle angle;
				// Any unit other than degrees or radians throws here, before the stored unit is
				// changed.
				switch (value) 
				{
					case AngleUnit.Degree:
						this.HeaderText = "Phase Shift (deg)";
						Format = "F2";
						break;
					case AngleUnit.Radian:
						this.HeaderText = "Phase Shift (rad)";
						Format = "F4";
						break;
					default:
						throw new NotSupportedException("Specified angle unit is not supported");
				}
				try 
				{
					angle = new Angle(value);
					// Tag is set only by Edit. Without it the cast fails and the box is cleared.
					angle.Value = (double)TextBox.Tag;
					TextBox.Text = angle.ValueInUnits.ToString(Format);
				} 
				catch (Exception) 
				{
					TextBox.Text = "";
				}
				angleUnitsValue = value;

				if (this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null) 
				{
					// Invalidate(false) repaints the grid but not its child controls.
					this.DataGridTableStyle.DataGrid.Invalidate(false);
					this.DataGridTableStyle.DataGrid.Update();
				}
			}
		}
		
		/// <summary>
		/// -1 means no edit is open. Commit writes only when this matches its row.
		/// </summary>
		private int editRow = -1;
		/// <summary>
		/// Records typing since Edit filled the box.
		/// </summary>
		private bool textBoxTextChangedDuringEdit = false;

		public DataGridPhaseShiftColumn() : base()
		{
			TextBox.TextChanged += new System.EventHandler(TextBox_TextChanged);
			// Sets the degree header and F2 format through the Unit setter.
			this.Unit = AngleUnit.Degree;
		}

		protected override void Abort(int rowNum) 
		{
			base.Abort (rowNum);
			editRow = -1;
		}   

		protected override bool Commit(System.Windows.Forms.CurrencyManager dataSource, int rowNum) 
		{        
			bool bResult = true;
			if( editRow == rowNum && textBoxTextChangedDuringEdit )
			{
				Angle angle = new Angle(Unit);
				try {
					angle.ValueInUnits = double.Parse(TextBox.Text, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingWhite);
					// Wrap the phase shift into the range 0 to 360
					if ( angle.Value == Double.NaN )
					{
						angle.Value = 0;
					} 
					else if (angle.Value < 0) 
					{
						// Negative values wrap upward. For example, -90 becomes 360 - 90 = 270,
						// and -450 also becomes 360 - 90 = 270.
						angle.Value = 360 - (angle.Value*-1)%360;
					} 
					else if ( angle.Value > 360 ) 
					{
						// Values above 360 keep the remainder, so 450 becomes 90. Exactly 360 is
						// kept.
						angle.Value = angle.Value % 360;
					}
					SetColumnValueAtRow(dataSource, rowNum,  angle.Value);
				} 
				catch (Exception)
				{
				}
			}
			// Parse failures are swallowed above, so the previous value remains and bResult stays
			// true.
			editRow = -1;
			HideEditBox();
			return bResult;
		}
    
		protected override void Edit(CurrencyManager source,
			int rowNum,
			Rectangle bounds,
			bool readOnly,
			string instantText,
			bool cellIsVisible) 
		{
			editRow = rowNum;   
			// editRow is set before base.Edit so Commit can match this row.
			base.Edit(source,rowNum,bounds, readOnly, instantText, cellIsVisible);

			Object value = GetColumnValueAtRow(source, rowNum);
			if (value != DBNull.Value) 
			{
				Angle angle = new Angle(Unit);
				angle.Value = (double)value;
				TextBox.Text = angle.ValueInUnits.ToString(Format);
				// Saved as the base value for the Unit setter to reconvert.
				TextBox.Tag = angle.Value;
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
			textBoxTextChangedDuringEdit = true;
		}


		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum) 
		{
			Paint(g,bounds,source,rowNum,false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum, 
			bool alignToRight) 
		{
			// Default control colors are used, not the grid's own colors.
			Brush backBrush = new SolidBrush(Control.DefaultBackColor);
			Brush foreBrush = new SolidBrush(Control.DefaultForeColor);
			Paint(g,bounds,source,rowNum,backBrush,foreBrush,alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum,
			Brush backBrush, Brush foreBrush,
			bool alignToRight)
		{
			string valueString;
			object obj = GetColumnValueAtRow(source, rowNum);
			if (obj.GetType() == typeof(DBNull))
			{
				valueString = this.NullText;
			}
			else
			{
				Angle angle = new Angle(Unit);
				angle.Value = (double)obj;
				valueString = angle.ValueInUnits.ToString(Format);
			}
			
			
			PaintText(g, bounds, valueString, backBrush, foreBrush, alignToRight);
 
		}

		private AngleUnit angleUnitsValue;
	}
}
