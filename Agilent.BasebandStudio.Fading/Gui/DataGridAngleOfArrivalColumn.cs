/*
 * Shows a stored angle in a chosen unit inside a grid cell that can only be edited on Rician or
 * pure Doppler rows, the read-only rule coming from the base column. Edit loads the stored value
 * into the text box in the current unit, typing sets a change flag, and Commit parses the text,
 * wraps it into 0 to 360 and writes it back. Changing Unit first ends any open edit, then
 * reformats the header, the text box and the painted cells in the new unit.
 */
namespace Agilent.BasebandStudio.Fading.Gui {
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	internal class DataGridAngleOfArrivalColumn : DataGridFadingTypePropertyColumn {
		private AngleUnit angleUnitsValue;
		private int editRow = -1;
		private bool textBoxTextChangedDuringEdit = false;

		public DataGridAngleOfArrivalColumn() : base() {
			// Rows whose fading type is not in this list paint as NullText and open read-only.
			FadingTypes = new FadingType[] {
					FadingType.Rician,
					FadingType.PureDoppler};
			TextBox.TextChanged += new EventHandler(TextBox_TextChanged);
			// Goes through the setter so the header text and Format are set from the start.
			Unit = AngleUnit.Degree;
		}

		protected override void Abort(int rowNum) {
			base.Abort(rowNum);
			editRow = -1;
		}

		/// <summary>
		/// Replaces the base Commit, so Minimum and Maximum are not applied here. Only text typed
		/// since Edit is parsed; otherwise the cell keeps its value.
		/// </summary>
		protected override bool Commit(CurrencyManager dataSource, int rowNum) {
			bool result = true;
			if (editRow == rowNum && textBoxTextChangedDuringEdit) {
				Angle angleValue = new Angle(Unit);
				try {
					angleValue.ValueInUnits = double.Parse(TextBox.Text, System.Globalization.NumberStyles.Float);
					if (double.IsNaN(angleValue.Value)) {
						angleValue.Value = 0;
					} else if (angleValue.Value < 0) {
						angleValue.Value = 360.0 - ((angleValue.Value * -1.0) % 360.0);
					} else if (angleValue.Value > 360) {
						angleValue.Value = angleValue.Value % 360.0;
					}
					SetColumnValueAtRow(dataSource, rowNum, angleValue.Value);
				} catch (Exception) {
					// just don't set the value
				}
			}
			editRow = -1;
			HideEditBox();
			return result;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible) {
			// Set before base.Edit so Commit can tell that this row is the one being edited.
			editRow = rowNum;
			base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
			object colValue = GetColumnValueAtRow(source, rowNum);
			if (colValue != DBNull.Value) {
				Angle angle = new Angle(Unit);
				angle.Value = (double) colValue;
				TextBox.Text = angle.ValueInUnits.ToString(Format);
				// Tag keeps the stored value so the Unit setter can redisplay it in another unit.
				TextBox.Tag = angle.Value;
			} else {
				TextBox.Text = NullText;
				TextBox.Tag = 0.0;
			}			
			TextBox.SelectAll();
			// Cleared after the Text assignments above, which fire TextChanged, so only the user's
			// typing marks a change.
			textBoxTextChangedDuringEdit = false;
		}
		
		///<summary>
		///Angle unit into which values will be converted before being sent to the DataGrid.
		///</summary>
		public AngleUnit Unit {
			get {return angleUnitsValue;}
			set {
				if (!Enum.IsDefined(typeof(AngleUnit), value)) {
					throw new InvalidEnumArgumentException("Unit", (int)value, typeof(AngleUnit));
				}
			
				if (this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null) {
                    // Commits any open edit while the old unit is still in effect, so the typed
                    // text is parsed in the unit it was entered in.
                    this.DataGridTableStyle.DataGrid.EndEdit(this, this.editRow, false);
                }

				switch (value) {
					case AngleUnit.Degree: {
						HeaderText = "AOA (deg)";
						Format = "F2";
						break;
					}
					case AngleUnit.Radian: {
						HeaderText = "AOA (rad)";
						Format = "F5";
						break;
					}
					case AngleUnit.Cosine: {
						HeaderText = "AOA (cos(α))";
						Format = "F5";
						break;
					}
					default: {
						throw new NotSupportedException("Specified angle unit is not supported");
					}					
				}
				
				try {
					Angle oldAngle   = new Angle(value);
					// If Tag holds no double, as before any edit, the cast throws and the box is
					// cleared.
					oldAngle.Value   = (double) TextBox.Tag;
					TextBox.Text     = oldAngle.ValueInUnits.ToString(Format);
				} catch (Exception) {
					TextBox.Text     = "";
				}

				angleUnitsValue = value;

				if (this.DataGridTableStyle != null && this.DataGridTableStyle.DataGrid != null) {
					this.DataGridTableStyle.DataGrid.Invalidate(false);
					this.DataGridTableStyle.DataGrid.Update();
				}
			}
		}

		private void TextBox_TextChanged(object sender, EventArgs e) {
			textBoxTextChangedDuringEdit = true;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) {
			Paint(g, bounds, source, rowNum, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight) {
			Paint(g, bounds, source, rowNum, backBrush, foreBrush, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight) {
			string s = NullText;
			object cellValue = GetColumnValueAtRow(source, rowNum);

			// Read-only rows show NullText instead of their stored value.
			if (!IsReadOnly(rowNum) && cellValue != DBNull.Value) {
				Angle angle = new Angle(Unit);
				angle.Value = (double) cellValue;
				s = angle.ValueInUnits.ToString(Format);
			} 
			
			PaintText(g, bounds, s, backBrush, foreBrush, alignToRight);
		}
	}
}
