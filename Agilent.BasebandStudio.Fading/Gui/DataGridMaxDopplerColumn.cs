/*
 * Shows and edits a per-row Doppler frequency that is stored as a base value but displayed in a
 * selectable FrequencyUnit. Edit converts the stored number into the current unit and keeps the
 * base value in TextBox.Tag. The Unit setter uses that Tag to re-express an open edit when the
 * unit changes. Commit parses the typed text in the current unit, clamps it and writes the base
 * value back. It does this only when the committed row is the one Edit opened and the user changed
 * the text. Paint repeats the same conversion for display.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridMaxDopplerColumn.
	/// </summary>
	internal class DataGridMaxDopplerColumn : DataGridTextBoxColumn
	{
		/// <summary>
		/// Optional. When null, Commit skips the channel's minimum and maximum limits.
		/// </summary>
		private MultipathFadingChannel channel;

		public FrequencyUnit Unit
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
				if (this.DataGridTableStyle != null 
					&& this.DataGridTableStyle.DataGrid != null) 
				{
					// Ending the edit first commits any typed text in the old unit, so that text
					// is not reread in the new one.
					this.DataGridTableStyle.DataGrid.EndEdit(this, editRow, false);
				}
             
				// Convert the edited cell (in the datagrid)
				Frequency frequency;
				try 
				{
					frequency = new Frequency(value);
					// Tag holds the base value saved by Edit. Before any Edit has stored it, the
					// cast fails and the catch clears the box.
					frequency.Value = (double)TextBox.Tag;
					TextBox.Text = frequency.ValueInUnits.ToString(Format);
				} 
				catch (Exception) 
				{
					TextBox.Text = "";
				}
				frequencyUnitsValue = value;
				string unitString = Frequency.UnitString(this.Unit);
				this.HeaderText = string.Format("Doppler Freq. ({0})", unitString);

				if (this.DataGridTableStyle != null 
					&& this.DataGridTableStyle.DataGrid != null) 
				{
					// Forces an immediate repaint of the grid and its child controls, so every
					// displayed value uses the new unit.
					this.DataGridTableStyle.DataGrid.Invalidate(true);
					this.DataGridTableStyle.DataGrid.Update();
				}
			}
		}

		public MultipathFadingChannel Channel
		{
			get 
			{ 
				return channel; 
			}
			set 
			{ 
				channel = value; 
			}
		}

		private FrequencyUnit frequencyUnitsValue;

		/// <summary>
		/// Row opened by Edit, or -1 when no edit is open. Commit writes only when its row matches.
		/// </summary>
		private int editRow = -1;
		/// <summary>
		/// Set by every TextChanged and reset at the end of Edit, so only changes made after the
		/// box is filled count.
		/// </summary>
		private bool textBoxTextChangedDuringEdit = false;

		public DataGridMaxDopplerColumn() : base()
		{	
			TextBox.TextChanged += new System.EventHandler(TextBox_TextChanged);
			// Runs the Unit setter, which also builds the header text.
			this.Unit = FrequencyUnit.Hertz;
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
				Frequency dopplerFreq = new Frequency(Unit);
				try {
					// An emptied box commits as zero.
					if (TextBox.Text == "")
					{
						TextBox.Text = "0";
					}
					dopplerFreq.ValueInUnits = double.Parse(TextBox.Text, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingWhite);

					// Doppler frequency must be >= 0
					dopplerFreq.Value = Math.Max(0, dopplerFreq.Value);
					
					if (this.Channel != null)
					{
						double minValue = this.Channel.GetMinDopplerFrequency();
						double maxValue = this.Channel.GetMaxDopplerFrequency();

						// if doppler shift ~= 0 then set to 0
						if ( dopplerFreq.Value != 0 )
						{
							// Nonzero values are clamped into the channel's range while zero stays
							// zero. With limits 1 and 500, 0.2 becomes 1, 700 becomes 500 and 0 is
							// kept.
							dopplerFreq.Value = Math.Max( minValue, dopplerFreq.Value );
							dopplerFreq.Value = Math.Min( dopplerFreq.Value, maxValue );
						}
					}
					
					SetColumnValueAtRow(dataSource, rowNum,  dopplerFreq.Value);
				} 
				catch 
				{
					// A parse or conversion failure leaves the stored value untouched and reports
					// failure to the grid.
					bResult = false;
				}
			}
			// The edit is closed whether or not anything was written.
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
			// Recorded before base.Edit so Commit can recognise this edit's row.
			editRow = rowNum;   
			base.Edit(source,rowNum,bounds, readOnly, instantText, cellIsVisible);

			Object value = GetColumnValueAtRow(source, rowNum);
			if (value != DBNull.Value) 
			{
				Frequency frequency = new Frequency(Unit);
				frequency.Value = (double)value;
				// Saved in base units so the Unit setter can redisplay an open edit after a unit
				// change.
				TextBox.Tag = frequency.Value;
				TextBox.Text = frequency.ValueInUnits.ToString(Format);
			}
			else 
			{
				TextBox.Text = this.NullText;
			}
			TextBox.SelectAll();
			// Reset last because the Text assignments above raise TextChanged. Without this, an
			// untouched cell would be rewritten on Commit.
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
			// Fresh brushes in the default control colors are used, not the grid's own colors.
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
			if (obj.GetType() == typeof(DBNull) )
			{
				valueString = this.NullText;
			}
			else
			{
				// Converts the stored base value into the current unit for display, as Edit does.
				Frequency frequency = new Frequency(Unit);
				frequency.Value = (double)obj;
				valueString = frequency.ValueInUnits.ToString(Format);
			}
			
			PaintText(g, bounds, valueString, backBrush, foreBrush, alignToRight);
 
		}
	}
}
