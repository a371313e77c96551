/*
 * Shows a stored path delay in a chosen time unit inside a grid text box column. Edit loads the
 * value into the text box in the current unit and clears a change flag that typing sets again.
 * Commit parses the text only when it changed, clamps it and writes it back. Changing Unit commits
 * any open edit, then relabels the header and redisplays the text box and cells in the new unit.
 */
namespace Agilent.BasebandStudio.Fading.Gui {
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	internal class DataGridDelayColumn : DataGridTextBoxColumn {		
	
		public DataGridDelayColumn() : base() {
			TextBox.TextChanged += new EventHandler(TextBox_TextChanged);
			// Goes through the setter so the header starts out as "Path Delay (us)".
			Unit = DelayUnit.Microseconds;
		}

		protected override void Abort(int rowNum) {
			base.Abort(rowNum);
			editRow = -1;
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum) {
			bool result = true;
			if (editRow == rowNum && textBoxTextChangedDuringEdit) {
				Delay delayValue = new Delay(Unit);
				try {
					// An empty box is taken as zero instead of failing to parse.
					if (TextBox.Text == "") {
						TextBox.Text = "0";
					}
					delayValue.ValueInUnits = double.Parse(TextBox.Text, System.Globalization.NumberStyles.Float);
					// Clamps the stored value to 0..0.010, e.g. -5 becomes 0 and 0.2 becomes
					// 0.010, whatever unit the text was typed in.
					if (delayValue.Value < 0.0) {
						delayValue.Value = 0.0;
					}
					if (delayValue.Value > 0.010) {
						delayValue.Value = 0.010;
					}
					SetColumnValueAtRow(dataSource, rowNum, delayValue.Value);
				} catch {
					// just don't set the value
					result = false;
				}
			}
			editRow = -1;
			HideEditBox();
			return result;
		}

		protected override void Edit(CurrencyManager source, int rowNum, System.Drawing.Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible) {
			editRow = rowNum;
			base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
			object colValue = GetColumnValueAtRow(source, rowNum);
			if (colValue != DBNull.Value) {
				Delay delay = new Delay(Unit);
				delay.Value = (double) colValue;
				// Tag keeps the stored value so the Unit setter can redisplay it in another unit;
				// it is left unchanged for null cells.
				TextBox.Tag = delay.Value;
				TextBox.Text = delay.ValueInUnits.ToString(Format);
			} else {
				TextBox.Text = NullText;
			}
			TextBox.SelectAll();
			// Cleared after the Text assignments above, which fire TextChanged, so only the user's
			// typing counts.
			textBoxTextChangedDuringEdit = false;
		}

		private int editRow = -1;
		
		///<summary>
		///The DelayUnit to use when translating values into text
		///in the grid.
		///</summary>
		public DelayUnit Unit {
			get {return delayUnitsValue;}
			set {
				if (!Enum.IsDefined(typeof(DelayUnit), value)) {
					throw new ArgumentException("Value does not exist within enumeration.", "value");
				}

				if (this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null) {
                    // Commits any open edit in the old unit before the unit changes.
                    this.DataGridTableStyle.DataGrid.EndEdit(this, this.editRow, false);
                }

				string unit = null;
				switch (value) {
					case DelayUnit.Milliseconds: {
						unit = "ms";
						break;
					}
					case DelayUnit.Microseconds: {
						unit = "us";
						break;
					}
					case DelayUnit.Nanoseconds: {
						unit = "ns";
						break;
					}
					default: {
						throw new NotSupportedException("Specified delay unit is not supported");
					}
				}
				this.HeaderText     = string.Format("Path Delay ({0})", unit);

				try {
					Delay oldDelay   = new Delay(value);
					// If Tag holds no double, as before any edit, the cast throws and the box is
					// cleared.
					oldDelay.Value   = (double) TextBox.Tag;
					TextBox.Text     = oldDelay.ValueInUnits.ToString(Format);
				} catch (Exception) {
					TextBox.Text     = "";
				}
				
				delayUnitsValue  = value;

				if (this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null) {
					this.DataGridTableStyle.DataGrid.Invalidate(false);
					this.DataGridTableStyle.DataGrid.Update();
				}
			}
		}
		
		private DelayUnit delayUnitsValue;
		private bool textBoxTextChangedDuringEdit = false;

		private void TextBox_TextChanged(object sender, EventArgs e) {
			textBoxTextChangedDuringEdit = true;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) {
			Paint(g, bounds, source, rowNum, false);
		}
		
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight) {
			// This overload uses the default control colours, not the grid's.
			Brush backBrush = new SolidBrush(Control.DefaultBackColor);
			Brush foreBrush = new SolidBrush(Control.DefaultForeColor);
			Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) {
			string s;
			object cellValue = GetColumnValueAtRow(source, rowNum);
			if (cellValue.GetType() == typeof(System.DBNull)) {
				s = NullText;
			} else {
				Delay delay = new Delay(Unit);
				delay.Value = (double) cellValue;
				s = delay.ValueInUnits.ToString(Format); 
			}
			
			PaintText(g, bounds, s, backBrush, foreBrush, alignToRight);
		}
	}
}
