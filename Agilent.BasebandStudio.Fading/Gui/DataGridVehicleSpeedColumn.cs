/*
 * Shows and edits vehicle speeds in a DataGrid column, keeping the underlying value in one fixed
 * unit while the user sees it in the chosen unit. Edit loads a row's value into the text box and
 * remembers the row. Commit parses the text back, clamps it, and writes it to the row only if that
 * same row is being edited and its text changed. Paint formats each cell the same way without a
 * text box. Changing Unit re-expresses any in-progress text and retitles the header.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.BasebandStudio.Framework;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Represents a <see cref="DataGridTextBoxColumn">DataGridTextBoxColumn</see> column specific
	/// to <see cref="DataGridVehicleSpeedColumn">DataGridVehicleSpeedColumn</see> columns.
	/// </summary>
	/// <remarks>Requires a double[] as the data source table for this column.</remarks>
	internal class DataGridVehicleSpeedColumn : DataGridTextBoxColumn
	{
		/// <summary>
		/// Current display unit. It is set through Unit so that the header and text box stay in
		/// step with it.
		/// </summary>
		private SpeedUnit speedUnitsValue;
		/// <summary>
		/// Optional source of speed limits for Commit; when null, only the lower bound of zero
		/// applies.
		/// </summary>
		private MultipathFadingChannel channel;
		/// <summary>
		/// Gets or sets the <see cref="Channel">Channel</see> from which minimum and maximum vehicle
		/// speed constraints are taken.
		/// </summary>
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

		/// <summary>
		/// Gets or sets the unit of speed measurement used to display and edit speed values.
		/// </summary>
		/// <exception cref="NotSupportedException">The speed unit is not one of the supported value.</exception>
		public SpeedUnit Unit
		{
			get
			{
				return speedUnitsValue;
			}
			set
			{
				if (!Enum.IsDefined(typeof(SpeedUnit), value))
				{
					string msg = "Value does not exist within enumeration.";
					throw new ArgumentException(msg, "value");
				}

				// Closes any open edit before switching units, so text typed in the old unit is
				// not parsed in the new one.
				if (DataGridTableStyle != null && DataGridTableStyle.DataGrid != null)
					DataGridTableStyle.DataGrid.EndEdit(this, editRow, false);
				string unitString = null;
				switch (value)
				{
					case SpeedUnit.MetersPerSecond:
						unitString = "m/s";
						break;
					case SpeedUnit.KilometersPerHour:
						unitString = "km/h";
						break;
					case SpeedUnit.MilesPerHour:
						unitString = "mph";
						break;
					default:
						throw new NotSupportedException("Specified speed unit is not supported");
				}
				// TextBox.Tag holds the stored value saved by Edit. If Tag is not a double (for
				// example, before any edit), the cast throws and the text is cleared instead.
				try
				{
					Speed oldSpeed = new Speed(value);
					oldSpeed.Value = (double)TextBox.Tag;
					TextBox.Text = oldSpeed.ValueInUnits.ToString(Format);
				}
				catch (Exception)
				{
					TextBox.Text = "";
				}
				speedUnitsValue = value;
				this.HeaderText = String.Format("Speed ({0})", unitString);
				if (DataGridTableStyle != null && DataGridTableStyle.DataGrid != null)
				{
					DataGridTableStyle.DataGrid.Invalidate(false);
					DataGridTableStyle.DataGrid.Update();;
				}
			}
		}

		/// <summary>
		/// Row currently in edit, or -1 when none; Commit writes only when its row matches this.
		/// </summary>
		private int editRow = -1;
		/// <summary>
		/// Set by any text change and cleared at the end of Edit, so Commit can skip rows the user
		/// never typed in.
		/// </summary>
		private bool textBoxTextChangedDuringEdit = false;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataGridVehicleSpeedColumn">DataGridVehicleSpeedColumn</see> class.
		/// </summary>
		public DataGridVehicleSpeedColumn() : base()
		{
			// The handler is attached before Unit is set so that every later text change is
			// tracked.
			TextBox.TextChanged += new EventHandler(TextBox_TextChanged);
			Unit = SpeedUnit.KilometersPerHour;
		}

		protected override void Abort(int rowNum)
		{
			base.Abort(rowNum);
			this.editRow = -1;
		}

		protected override bool Commit(CurrencyManager dataSource, int rowNum)
		{
			bool ok = true;
			// An unchanged or foreign row is not written back, but the edit state is still reset
			// below.
			if (this.editRow == rowNum && textBoxTextChangedDuringEdit)
			{
				Speed val = new Speed(this.Unit);
				try
				{
					// Empty input is taken as zero rather than failing the parse.
					if (this.TextBox.Text == "")
						this.TextBox.Text = "0";
					val.ValueInUnits = Double.Parse(TextBox.Text, System.Globalization.NumberStyles.Float);

					// Negatives become 0. Any nonzero result is then clamped to the channel's
					// range, while 0 itself passes through. With a minimum of 1 and a maximum of
					// 100, 0.5 becomes 1, 250 becomes 100, and -5 becomes 0.
					val.Value = Math.Max(val.Value, 0);
					if (Channel != null)
					{
						//Limit vehicle speed values with 0 as an exception
						double minSpeed = Channel.GetMinVehicleSpeed();
						double maxSpeed = Channel.GetMaxVehicleSpeed();
						if (val.Value != 0)
						{
							val.Value = Math.Max(minSpeed, val.Value);
							val.Value = Math.Min(val.Value, maxSpeed);
						}
					}
					SetColumnValueAtRow(dataSource, rowNum, val.Value);
				}
				catch
				{
					// A parse failure leaves the row unchanged and reports false, but the edit box
					// is still hidden.
					ok = false;
				}
			}
			editRow = -1;
			base.HideEditBox();
			return ok;
		}

		protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
		{
			this.editRow = rowNum;
			// Filling the text box after base.Edit keeps the unit-converted text in place of the
			// base column's text.
			base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
			object value = GetColumnValueAtRow(source, rowNum);
			if (value != System.DBNull.Value)
			{
				Speed speed = new Speed(Unit);
				speed.Value = (double) value;
				TextBox.Tag = speed.Value;
				TextBox.Text = speed.ValueInUnits.ToString(Format);
			}
			else
			{
				TextBox.Text = NullText;
			}
			TextBox.SelectAll();
			// Cleared last, because setting Text above fires TextChanged and would otherwise mark
			// the edit as changed.
			textBoxTextChangedDuringEdit = false;
		}

		private void TextBox_TextChanged(object sender, EventArgs e)
		{
			this.textBoxTextChangedDuringEdit = true;
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
		{
			Paint(g, bounds, source, rowNum, false);
		}

		/// <summary>
		/// Paints with the default control colours and ignores any brushes the grid would pick.
		/// </summary>
		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
		{
			Brush BackBrush = new SolidBrush(Control.DefaultBackColor);
			Brush ForeBrush = new SolidBrush(Control.DefaultForeColor);
			Paint(g, bounds, source, rowNum, BackBrush, ForeBrush, alignToRight);
		}

		protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
		{
			string text;
			object value = GetColumnValueAtRow(source, rowNum);
            
			// A DBNull cell shows NullText, matching Edit.
			if (value.GetType() == typeof(System.DBNull))
				text = NullText;
			else
			{
				Speed val = new Speed(Unit);
				val.Value = (double) value;
				text = val.ValueInUnits.ToString(Format);
			}
			PaintText(g, bounds, text, backBrush, foreBrush, alignToRight);
		}
	}
}
