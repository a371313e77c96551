/*
 * Edits a Nakagami m-factor per row, but only for rows whose fading type, read from the separate
 * FadingTypeColumn, is Nakagami. Other rows show NullText and get a disabled editor. Edit, Commit
 * and Paint all use IsNakagami as their test. FadingTypeColumn must therefore be set and belong to
 * the same table style, or every row counts as not Nakagami. Edit positions and shows the text box
 * itself and records the row. Commit writes the parsed value only for that row, and only after the
 * text changed.
 */
using System;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing;


namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Summary description for DataGridNakagamiMFactorColumn.
	/// </summary>
	internal class DataGridNakagamiMFactorColumn : DataGridTextBoxColumn
	{
		/// <summary>
		/// Must be one of this table style's columns, because IsNakagami looks up its index there.
		/// </summary>
		private DataGridColumnStyle fadingTypeColumn;
		private int editRow = -1;
		private bool textBoxTextChangedDuringEdit = false;

		public DataGridColumnStyle FadingTypeColumn
		{
			set
			{
				fadingTypeColumn = value;
			}
			get
			{
				return fadingTypeColumn;
			}
		}

		public DataGridNakagamiMFactorColumn() : base()
		{
			TextBox.TextChanged += new System.EventHandler(TextBox_TextChanged);
		}

		protected override void Abort(int rowNum) 
		{
			// Hides the editor directly instead of calling base.Abort.
			HideEditBox();
			editRow = -1;
		}   

		protected override bool Commit(System.Windows.Forms.CurrencyManager dataSource, int rowNum) 
		{        
			bool bResult = true;
            
			if (editRow == rowNum && textBoxTextChangedDuringEdit && IsNakagami(rowNum)) 
			{
				try 
				{
					double value = double.Parse(TextBox.Text, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowTrailingWhite | System.Globalization.NumberStyles.AllowLeadingWhite);
					// Values below 0.5 are raised to 0.5, so 0.2 is stored as 0.5. There is no
					// upper limit.
					if ( value < 0.5)
					{
						value = 0.5;
					}
					SetColumnValueAtRow(dataSource, rowNum, value);
				} 
				catch (Exception) 
				{
					// Unparseable text writes nothing and reports failure.
					bResult= false;
				}
			}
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
			if (IsNakagami(rowNum)) 
			{
				double value = (double)GetColumnValueAtRow(source, rowNum);
				TextBox.Text = value.ToString(Format);
				TextBox.Enabled = true;
			} 
			else 
			{
				// Non-Nakagami rows open with NullText and a disabled box, so nothing can be typed
				// into them.
				TextBox.Text = NullText;
				TextBox.Enabled = false;
			}
			// Places the box inside the cell, inset by 2 pixels at the top and left while the
			// right and bottom edges stay put.
			TextBox.Bounds = bounds;
			TextBox.Top += 2;
			TextBox.Height -= 2;
			TextBox.Left += 2;
			TextBox.Width -= 2;
			TextBox.SelectAll();
			TextBox.Show();
			TextBox.Focus();
			// Reset after the Text assignment so only later typing marks the cell as changed.
			textBoxTextChangedDuringEdit = false;
		} // Edit


		// return true if the cell value for the fading type is NAKAGAMI
		private bool IsNakagami( int rowNum ) 
		{
			// IndexOf returns -1 when the column is not in this table style, and the method then
			// returns false.
			int index = DataGridTableStyle.GridColumnStyles.IndexOf(FadingTypeColumn);

			if ( index >= 0 )
			{
				object fadingType = DataGridTableStyle.DataGrid[rowNum, index];

				try 
				{
					// A cell value that is not a FadingType makes the cast throw, and the row then
					// counts as not Nakagami.
					return (FadingType)fadingType == FadingType.Nakagami;
				}
				catch (Exception) 
				{
					// fall through
				}
			}
			return false;
		}

		private void TextBox_TextChanged(object sender, System.EventArgs e)
		{
			textBoxTextChangedDuringEdit = true;
		}


		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum) 
		{
			Paint(g,bounds,source,rowNum,false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum, 
			bool alignToRight) 
		{
			Brush backBrush = new SolidBrush(Control.DefaultBackColor);
			Brush foreBrush = new SolidBrush(Control.DefaultForeColor);
			Paint(g,bounds,source,rowNum,backBrush, foreBrush,alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source,
			int rowNum,
			Brush backBrush, Brush foreBrush,
			bool alignToRight)
		{
			string result;
			if ( IsNakagami(rowNum) )
			{
				result = ((double)GetColumnValueAtRow(source, rowNum)).ToString(Format);
			}
			else 
			{
				result = NullText;
			}
			PaintText(g, bounds, result, backBrush, foreBrush, alignToRight);
		}
	}
}
