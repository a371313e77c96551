using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;



namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// A column in a data grid that holds doubles.
	/// </summary>
	internal class DataGridDoubleColumn : DataGridTextBoxColumn
	{
		/// <summary>
		/// Commit clamps every saved value into [Minimum, Maximum]; both bounds are in stored
		/// units, after the prefix is applied.
		/// </summary>
		private double maximum = double.MaxValue;
		private double minimum = double.MinValue;
		/// <summary>
		/// Never null: the SIPrefix setter swaps null for SIPrefix.Zero, so Power can always be
		/// read.
		/// </summary>
		private SIPrefix prefix = SIPrefix.Zero;
		private string commitFormat;
		private DataGrid dataGrid;
		private Brush backBrush;
		private Brush foreBrush;
		private int editRow = -1;
		/// <summary>
		/// Set by the text box TextChanged handler and cleared at the end of Edit, so only typing
		/// done after the edit opened counts as a change.
		/// </summary>
		private bool textBoxTextChangedDuringEdit = false;
		private bool firstRowEnabled;

		// Convenience accessors.
		public double Maximum
		{
			get
			{
				return this.maximum;
			}
			set
			{
				this.maximum = value;
			}
		}
		public double Minimum
		{
			get
			{
				return this.minimum;
			}
			set
			{
				this.minimum = value;
			}
		}
		public string CommitFormat
		{
			get
			{
				return this.commitFormat;
			}
			set
			{
				this.commitFormat = value;
			}
		}


		public SIPrefix SIPrefix
		{
			get
			{
				return this.prefix;
			}
			set
			{
				if (value !=null)
				{
					this.prefix = value;
				}
				else
				{
					this.prefix = SIPrefix.Zero;
				}
			}
		}


		/// <summary>
		/// Both constructors hook TextChanged; without it Commit would never save anything.
		/// </summary>
		public DataGridDoubleColumn()
		{
			this.TextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
			this.firstRowEnabled = true;
		}
		public DataGridDoubleColumn(bool enableFirstRow)
		{
			this.TextBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
			this.firstRowEnabled = enableFirstRow;
		}


		protected override void Abort(int rowNum)
		{
			this.editRow = -1;
			HideEditBox();
		}

		/// <summary>
		/// Saves only when this row is the one being edited and its text changed, so leaving an
		/// untouched cell keeps its exact stored value instead of a rounded copy.
		/// </summary>
		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			bool success = true;

			// only save if the user changed it.
			if ((rowNum == this.editRow) && this.textBoxTextChangedDuringEdit)
			{
				try
				{
					double val;
					// Text that does not parse throws here and is caught below, making Commit
					// return false with the stored value unchanged.
					val = double.Parse(TextBox.Text, NumberStyles.Float);

					// Clean it up.
					val = double.Parse(val.ToString(this.CommitFormat), NumberStyles.Float);
					// The text is in prefixed units, so it is scaled to stored units: with a Power
					// of 1000, typing 2.5 stores 2500.
					val *= SIPrefix.Power;

					// Max/min.
					val = Math.Max( val, this.Minimum );
					// Applied after scaling, so the limits compare against the stored value and
					// not the typed one.
					val = Math.Min( val, this.Maximum );

					// Save it back.
					this.SetColumnValueAtRow( dataSource, rowNum, val );
				}
				catch
				{
					success = false;
				}
			}

			this.editRow = -1;
			HideEditBox();

			return(success);
		}

		protected override void Edit(CurrencyManager source,
			int rowNum, 
			Rectangle bounds, 
			bool readOnly, 
			string instantText, 
			bool cellIsVisible)
		{
			// Figure out where the chosen cell is and set the text box bounds accordingly.
			Object val = this.GetColumnValueAtRow( source, rowNum );
			// Shifts the editor 2 pixels right and down inside the cell, but only when the cell is
			// wider or taller than 2 pixels so the size never goes below zero.
			if (bounds.Width > 2)
			{
				bounds.X += 2;
				bounds.Width -= 2;
			}
			if ( bounds.Height > 2)
			{
				bounds.Y += 2;
				bounds.Height -= 2;
			}
			this.TextBox.Bounds = bounds;
			this.TextBox.Enabled = IsEnabled(rowNum);
			this.TextBox.ReadOnly = IsReadOnly(rowNum);

			// Fill the text box with the data in the cell to be edited.
			if ( val != System.DBNull.Value )
			{
				double valAsDouble = (double)val;
				// The reverse of the scaling in Commit: with a Power of 1000, a stored 2500 is
				// shown as 2.5.
				valAsDouble /= SIPrefix.Power;
				this.TextBox.Text = valAsDouble.ToString( this.Format );
			}
			else
			{
				this.TextBox.Text = this.NullText;
			}
			this.TextBox.SelectAll();
			

			// Show it.
			this.TextBox.Show();
			this.TextBox.Focus();

			// Record for later.
			this.editRow = rowNum;
			// Cleared last because setting Text above raises TextChanged, which would otherwise
			// mark the edit as changed before the user types.
			this.textBoxTextChangedDuringEdit = false;
		}

		private void TextBox_TextChanged(object sender, System.EventArgs e)
		{
			this.textBoxTextChangedDuringEdit = true;
		}

		/// <summary>
		/// Row 0 is disabled only when the column was built with enableFirstRow set to false.
		/// </summary>
		protected virtual bool IsEnabled(int rowNum)
		{
			return rowNum != 0 || this.firstRowEnabled;
		}

		protected virtual bool IsReadOnly(int rowNum)
		{
			return false;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			this.Paint(g, bounds, source, rowNum, this.backBrush, this.foreBrush, false);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			this.Paint(g, bounds, source, rowNum, this.backBrush, this.foreBrush, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			// Figure out the text that need to be display in the cell
			Object val = this.GetColumnValueAtRow( source, rowNum );
			string text;

			if (val != System.DBNull.Value )
			{
				double valAsDouble = (double) val;
				valAsDouble /= SIPrefix.Power;
				text = valAsDouble.ToString( this.Format );
			}
			else
			{
				text = this.NullText;
			}


			// A disabled cell shows no text, only a control-coloured box 2 pixels inside the cell.
			if (IsEnabled(rowNum))
			{
				// Do default painting.
				PaintText(g, bounds, text, backBrush, foreBrush, alignToRight);
			}
			else
			{
				// When disabled, paint background only.
				g.FillRectangle(backBrush, bounds);

				bounds.X += 2;
				bounds.Y += 2;
				bounds.Width -= 2;
				bounds.Height -= 2;
				if (bounds.Width > 0 && bounds.Height > 0)
				{
					g.FillRectangle(SystemBrushes.Control, bounds);
				}
			}
		}

		protected override void SetDataGridInColumn(DataGrid dataGrid)
		{
			// Mono hands the column a null grid while its table style is on no grid yet, and the grid
			// itself once the style is added to one.
			if (dataGrid == null) return;
			base.SetDataGridInColumn(dataGrid);

			// Make sure to track colors changes on this datagrid, so we can update
			// our brushes.
			if (dataGrid != this.dataGrid)
			{
				if (this.dataGrid != null)
				{
					this.dataGrid.BackColorChanged -= new System.EventHandler(this.dataGrid_BackColorChanged);
					this.dataGrid.ForeColorChanged -= new System.EventHandler(this.dataGrid_ForeColorChanged);
				}
				this.dataGrid = dataGrid;
				if (this.dataGrid != null)
				{
					this.dataGrid.BackColorChanged += new System.EventHandler(this.dataGrid_BackColorChanged);
					this.dataGrid.ForeColorChanged += new System.EventHandler(this.dataGrid_ForeColorChanged);
				}
			}

			// Setup our brushes.
			this.backBrush = new SolidBrush(dataGrid.BackColor);
			this.foreBrush = new SolidBrush(dataGrid.ForeColor);
		}

		private void dataGrid_BackColorChanged(object sender, System.EventArgs e)
		{
			// Need to update our brushes again.
			this.backBrush = new SolidBrush(this.dataGrid.BackColor);
		}

		private void dataGrid_ForeColorChanged(object sender, System.EventArgs e)
		{
			// Need to update our brushes again.
			this.foreBrush = new SolidBrush(this.dataGrid.ForeColor);
		}
	}
}
