/*
 * Shows the paths of one MultipathFadingChannel in a DataGrid and lets the user edit them, inside
 * a user control. The constructor builds one fixed set of column styles. Each assignment to
 * Channel re-runs UpdateDataGridFromChannel, which shows or hides the Rayleigh shift column for
 * the Jakes method, restores each column's display unit from the channel's ExtendedProperties and
 * rebinds the grid to channel.Paths. Column-header clicks open unit or set-all menus, and a unit
 * choice is written back to the channel through StoreUnit so the next rebind restores it. Pending
 * cell edits are committed through EndAnyPendingEditProcedure before any bulk change or rebind.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Grid that displays and edits the paths of a multipath fading channel.
	/// </summary>
	internal class MultipathFadingPathsDataGrid : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The one table style that owns every column style; column indexes from hit tests and the
		/// current cell are resolved against its GridColumnStyles list.
		/// </summary>
		private System.Windows.Forms.DataGridTableStyle tableStyle;
		private System.Windows.Forms.DataGridColumnStyle pathNumberColumn;
		private System.Windows.Forms.DataGridBoolColumn enabledColumn;
		private DataGridFadingTypeColumn fadingTypeColumn;
		private DataGridRayleighFrequencyShiftColumn rayleighShiftColumn;
		private DataGridRicianKFactorColumn ricianKFactorColumn;
		private DataGridNakagamiMFactorColumn nakagamiMFactorColumn;
		private DataGridDelayColumn delayColumn;
		private DataGridLossColumn lossColumn;
		private DataGridVehicleSpeedColumn vehicleSpeedColumn;
		private DataGridMaxDopplerColumn maxDopplerColumn;
		private DataGridAngleOfArrivalColumn angleOfArrivalColumn;
		private DataGridPhaseShiftColumn phaseShiftColumn;
		private DataGridLogNormalColumn logNormalColumn;
		private DataGridLogNormalLengthConstantColumn logNormalLengthConstantColumn;
		private DataGridLogNormalStandardDeviationColumn logNormalStandardDeviationColumn;
		/// <summary>
		/// The channel whose Paths are bound, or null; always assign it through Channel so the grid
		/// is rebound.
		/// </summary>
		private MultipathFadingChannel channel;
		private System.Windows.Forms.ContextMenu vehicleSpeedColumnHeaderContextMenu;
		private System.Windows.Forms.MenuItem kilometersPerHourMenuItem;
		private System.Windows.Forms.MenuItem milesPerHourMenuItem;
		private System.Windows.Forms.ContextMenu angleOfArrivalColumnHeaderContextMenu;
		private System.Windows.Forms.MenuItem angleOfArrivalDegreesMenuItem;
		private System.Windows.Forms.MenuItem angleOfArrivalRadiansMenuItem;
		private System.Windows.Forms.MenuItem angleOfArrivalFrequencyRatioMenuItem;
		private System.Windows.Forms.ContextMenu enabledColumnHeaderContextMenu;
		private System.Windows.Forms.MenuItem allPathsOffMenuItem;
		private System.Windows.Forms.MenuItem allPathsOnMenuItem;
		private System.Windows.Forms.ContextMenu phaseShiftColumnHeaderContextMenu;
		private System.Windows.Forms.MenuItem phaseShiftDegreesMenuItem;
		private System.Windows.Forms.MenuItem phaseShiftRadiansMenuItem;
		private System.Windows.Forms.DataGrid dataGrid;
		private System.Windows.Forms.MenuItem metersPerSecondMenuItem;
		private System.Windows.Forms.ContextMenu logNormalColumnHeaderContextMenu;
		private System.Windows.Forms.MenuItem allLogNormalOnMenuItem;
		private System.Windows.Forms.MenuItem allLogNormalOffMenuItem;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.ContextMenu delayColumnHeaderContextMenu;
		private System.Windows.Forms.MenuItem millisecondsMenuItem;
		private System.Windows.Forms.MenuItem microsecondsMenuItem;
		private System.Windows.Forms.MenuItem nanosecondsMenuItem;
		private System.Windows.Forms.ContextMenu dopplerColumnHeaderContextMenu;
		private System.Windows.Forms.MenuItem menuItemHertz;
		private System.Windows.Forms.MenuItem menuItemKiloHertz;

		/// <summary>
		/// Keys under which each column's chosen unit is kept in the channel's ExtendedProperties;
		/// UpdateDataGridFromChannel reads them and the unit menu handlers write them, so both
		/// sides must use the same constant.
		/// </summary>
		private const string AngleOfArrivalUnitKey = "Agilent.BasebandStudio.Fading.Gui.MultipathFadingPathsDataGrid.AngleOfArrivalUnit";
		private const string PhaseShiftUnitKey = "Agilent.BasebandStudio.Fading.Gui.MultipathFadingPathsDataGrid.PhaseShiftUnit";
		private const string VehicleSpeedUnitKey = "Agilent.BasebandStudio.Fading.Gui.MultipathFadingPathsDataGrid.VehicleSpeedUnit";
		private const string DelayUnitKey = "Agilent.BasebandStudio.Fading.Gui.MultipathFadingPathsDataGrid.DelayUnit";
		private const string FrequencyUnitKey = "Agilent.BasebandStudio.Fading.Gui.MultipathFadingPathsDataGrid.FrequencyUnit";

		/// <summary>
		/// The getter returns the field as is; the setter rebinds the whole grid every time, even
		/// when the same channel is assigned again.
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
				UpdateDataGridFromChannel();
			}
		}

		/// <summary>
		/// False whenever there is no channel or the channel has no FadingSimulation; true only
		/// when that simulation's Method is Jakes.
		/// </summary>
		private bool UsingJakesMethod
		{
			get
			{
				bool returnValue = false;

				FadingSimulation fadingSimulation = null;
				if (channel != null)
				{
					fadingSimulation = channel.FadingSimulation;
				}
				if (fadingSimulation != null)
				{
					returnValue = (fadingSimulation.Method == SimulationMethod.Jakes);
				}

				return returnValue;
			}
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// InitializeComponent must run first, because InitializeTableStyle uses dataGrid and
		/// this.Handle; channel is still null here, so the columns start out in non-Jakes mode with
		/// no channel.
		/// </summary>
		public MultipathFadingPathsDataGrid()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			InitializeTableStyle();
		}

		/// <summary>
		/// Performs state updates on the grid and nested grid columns when the 
		/// database (and owner form) have been enabled or disabled
		/// </summary>
		protected override void OnEnabledChanged(System.EventArgs e)
		{
			//handle grid state
			if(this.Enabled)
			{
				//reset column colors
				this.tableStyle.ResetAlternatingBackColor();
				// Enabled restores the table style's default back, alternating and grid-line
				// colors; disabled paints every row in the control color so the grid looks
				// inactive.
				this.tableStyle.ResetBackColor();
				this.tableStyle.ResetGridLineColor();								
			}
			else
			{
				//reset column colors
				this.tableStyle.AlternatingBackColor = SystemColors.Control;
				this.tableStyle.BackColor = SystemColors.Control;
				this.tableStyle.GridLineColor = SystemColors.ControlLightLight;	
			}		
			//redraw and loop back to the parent (so any nested grids can be updated, too)
			this.dataGrid.Invalidate();
			// Invalidate plus Update repaints right away with the new colors, before the base call
			// raises EnabledChanged for child controls, and the layout pass follows.
			this.dataGrid.Update();
			base.OnEnabledChanged (e);
			this.dataGrid.PerformLayout();
		}

		/// <summary>
		/// Causes the grid to repaint when the control becomes visible.
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Forces a layout pass each time visibility changes, after the base handler has run.
			this.dataGrid.PerformLayout();
		}
		
		/// <summary>
		/// Key will be captured when embedded within another grid column and this 
		/// can interfere with editing (as the enter key is usually used to terminate 
		/// any pending edit - in this case we don't want to do that).  So we check
		/// to see if any edit procedure is pending, and if there is call
		/// END EDIT which will cause a LEAVE to be called on this control (and thus
		/// allow all state updates to be completed).
		/// </summary>
		/// <param name="m">Message to be translated to a key press.</param>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand,Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override bool ProcessKeyPreview(ref System.Windows.Forms.Message m) 
		{		

			//test for the enter key
			Keys key = (Keys)((int)m.WParam) & Keys.KeyCode;
			// Masking WParam with KeyCode removes the modifier bits; Keys.Enter and Keys.Return
			// are the same value. Because it returns false without calling base, the preview never
			// consumes the key, so the grid still gets it after the edit is ended.
			if (key == Keys.Enter || key == Keys.Return)
			{
				this.EndAnyPendingEditProcedure();
			}		
			return false;
		}

		/// <summary>
		/// Called to notify any embedded controls that they should complete any pending
		/// edit procedure.
		/// </summary>
		private void EndAnyPendingEditProcedure()
		{
			//End any pending update/edit procedures
			DataGridCell cell = this.dataGrid.CurrentCell;
			// The current cell's column number is used as an index into tableStyle's column list,
			// which relies on the grid's columns being exactly this style's columns in the same
			// order.
			int row = cell.RowNumber;
			int column = cell.ColumnNumber;		

			// EndEdit is called with shouldAbort false, so the value being typed is committed to
			// the bound path, not thrown away.
			DataGridColumnStyle columnStyle = this.tableStyle.GridColumnStyles[column];										

			//Terminate any current edit...this will call a 'leave' within me -
			//if we have a nested control embedded we don't
			//want to allow the 'enter key' to leak down and have the Leave
			//handler called by the delegate hook on Control events.
			this.dataGrid.EndEdit(columnStyle, row, false);							
		}

		/// <summary>
		/// Updates the Fading Path grid when the Channel Property has changed.
		/// </summary>
		private void UpdateDataGridFromChannel()
		{
			// With no channel, the grid is bound to the Paths of a newly constructed channel so
			// the old rows are no longer shown. It returns before the columns and units are
			// touched, so they keep their last settings.
			if (this.Channel == null)
			{
				this.dataGrid.CaptionText = "Paths - Ch (null)";
				this.dataGrid.SetDataBinding(new MultipathFadingChannel(), "Paths");
				return;
			}

			//End any pending update/edit procedures
			EndAnyPendingEditProcedure();

			this.fadingTypeColumn.UsingJakesMethod = UsingJakesMethod;

			this.rayleighShiftColumn.Channel = this.Channel;
			// The Rayleigh shift column is present only for the Jakes method. The collection
			// cannot insert at a position, so it is copied, the shift column is inserted right
			// after Fading Type and everything is added back; e.g. Path, Enabled, Fading Type at
			// index 2 puts Shift at index 3.
			if (UsingJakesMethod)
			{
				if (! this.tableStyle.GridColumnStyles.Contains(this.rayleighShiftColumn))
				{
					ArrayList list = new ArrayList(this.tableStyle.GridColumnStyles);
					int indexOfFadingTypeColumn = list.IndexOf(this.fadingTypeColumn);
					list.Insert(indexOfFadingTypeColumn + 1, this.rayleighShiftColumn);
					this.tableStyle.GridColumnStyles.Clear();
					Array dataGridColumnStyles = list.ToArray(typeof(System.Windows.Forms.DataGridColumnStyle));
					this.tableStyle.GridColumnStyles.AddRange((System.Windows.Forms.DataGridColumnStyle[])dataGridColumnStyles);
				}
			}
			else
			{
				if (this.tableStyle.GridColumnStyles.Contains(this.rayleighShiftColumn))
				{
					this.tableStyle.GridColumnStyles.Remove(this.rayleighShiftColumn);
				}
			}

			// Each unit falls back to a default when the key is missing or the stored object is
			// not a defined member of that enum type; a boxed plain int fails the "is" test and
			// also gets the default. The defaults are km/h, microseconds, Hz, degrees and degrees.
			SpeedUnit vehicleSpeedUnit = SpeedUnit.KilometersPerHour;
			object o = this.Channel.ExtendedProperties[VehicleSpeedUnitKey];
			if (o is SpeedUnit && Enum.IsDefined(typeof(SpeedUnit), o))
			{
				vehicleSpeedUnit = (SpeedUnit) o;
			}
			this.vehicleSpeedColumn.Unit = vehicleSpeedUnit;
			// Only the speed, max Doppler and Rayleigh shift columns are given the channel itself;
			// delay, angle of arrival and phase shift columns only get their unit.
			this.vehicleSpeedColumn.Channel = this.Channel;

			DelayUnit delayTimeUnit = DelayUnit.Microseconds;
			o = this.Channel.ExtendedProperties[DelayUnitKey];
			if (o is DelayUnit && Enum.IsDefined(typeof(DelayUnit), o))
			{
				delayTimeUnit = (DelayUnit) o;
			}
			this.delayColumn.Unit = delayTimeUnit;

			//get the FrequencyUnit from the channel.
			FrequencyUnit maxDopplerFrequencyUnit = FrequencyUnit.Hertz;
			o = this.Channel.ExtendedProperties[FrequencyUnitKey];
			if (o is FrequencyUnit && Enum.IsDefined(typeof(FrequencyUnit), o))
			{
				maxDopplerFrequencyUnit = (FrequencyUnit)o;
			}
			this.maxDopplerColumn.Unit = maxDopplerFrequencyUnit;

			this.maxDopplerColumn.Channel = this.Channel;

			AngleUnit angleOfArrivalUnit = AngleUnit.Degree;
			o = this.Channel.ExtendedProperties[AngleOfArrivalUnitKey];
			if (o is AngleUnit && Enum.IsDefined(typeof(AngleUnit), o))
			{
				angleOfArrivalUnit = (AngleUnit) o;
			}
			this.angleOfArrivalColumn.Unit = angleOfArrivalUnit;

			AngleUnit phaseShiftAngleUnit = AngleUnit.Degree;
			o = this.Channel.ExtendedProperties[PhaseShiftUnitKey];
			if (o is AngleUnit && Enum.IsDefined(typeof(AngleUnit), o))
			{
				phaseShiftAngleUnit = (AngleUnit) o;
			}
			this.phaseShiftColumn.Unit = phaseShiftAngleUnit;
			
			if (this.Channel.FadingSimulation != null)
			{
				// The caption number is the channel's 1-based position in its simulation's
				// Channels, e.g. index 0 shows "Ch 1"; a channel not in that list gives IndexOf -1
				// and shows "Ch 0".
				int channelNumber = this.Channel.FadingSimulation.Channels.IndexOf(this.Channel) + 1;
				dataGrid.CaptionText = "Paths - Ch " + channelNumber;
			}
			else
			{
				dataGrid.CaptionText = "Paths - Ch #?";
			}
			// The table style is removed and added again after its columns change, then bound
			// straight to the Paths list with an empty data member.
			dataGrid.TableStyles.Clear();
			dataGrid.TableStyles.Add(tableStyle);
			dataGrid.SetDataBinding(channel.Paths, "");
		}

		/// <summary>
		/// Builds every column style once, in display order. The Rayleigh shift column is always
		/// added here; UpdateDataGridFromChannel removes it later when the method is not Jakes.
		/// </summary>
		private void InitializeTableStyle()
		{
			//Set up all the table columns and column settings

			//Remove the DB Grid styles (it is initialized by default with the old style DataGrid columns - we want new style)
			dataGrid.TableStyles.Clear();
			
			//create a table style for this grid
			tableStyle = new System.Windows.Forms.DataGridTableStyle();
			tableStyle.AllowSorting = false;
			// The DataGrid applies a table style only when its MappingName matches the name of the
			// bound list, so this string must fit the type of channel.Paths.
			tableStyle.MappingName = "MultipathFadingPathCollection";

			//path number (readonly)
			pathNumberColumn = new System.Windows.Forms.DataGridTextBoxColumn();
			pathNumberColumn.HeaderText = "Path";
			pathNumberColumn.MappingName = "Number";
			pathNumberColumn.ReadOnly = true;
			this.tableStyle.GridColumnStyles.Add(pathNumberColumn);

			//enabled column
			this.enabledColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridEnabledColumn();
			this.enabledColumn.HeaderText = "Enabled";
			this.enabledColumn.MappingName = "Enabled";
			this.enabledColumn.AllowNull = false;
			// Read-only, so the check box cannot be edited in place; its value changes only
			// through ToggleEnabledAtRow (click, double-click or Space) and the All On/All Off
			// menu items.
			this.enabledColumn.ReadOnly = true;
			this.tableStyle.GridColumnStyles.Add(this.enabledColumn);
			
			//fading type column - lists Rayleigh, LoS Rician and a Random Rician.
			this.fadingTypeColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridFadingTypeColumn();
			// Always false at this point, because channel is still null during construction; the
			// real value is set on each rebind.
			this.fadingTypeColumn.UsingJakesMethod = UsingJakesMethod;
			this.fadingTypeColumn.HeaderText = "Fading Type";
			this.fadingTypeColumn.MappingName = "FadingType";
			this.tableStyle.GridColumnStyles.Add(this.fadingTypeColumn);

			rayleighShiftColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridRayleighFrequencyShiftColumn();
			this.rayleighShiftColumn.Channel = this.channel;
			this.rayleighShiftColumn.FadingTypeColumn = this.fadingTypeColumn;
			rayleighShiftColumn.HeaderText = "Shift (Hz)";
			rayleighShiftColumn.MappingName = "RayleighFrequencyShift";
			this.tableStyle.GridColumnStyles.Add(this.rayleighShiftColumn);

			//K Factor column
			this.ricianKFactorColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridRicianKFactorColumn();
			this.ricianKFactorColumn.HeaderText = "Rician K (dB)";
			this.ricianKFactorColumn.MappingName = "RicianKFactor";
			this.ricianKFactorColumn.NullText = "";
			this.ricianKFactorColumn.FadingTypeColumn = this.fadingTypeColumn;
			this.tableStyle.GridColumnStyles.Add(this.ricianKFactorColumn);

			//Nakagami M factor column
			this.nakagamiMFactorColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridNakagamiMFactorColumn();
			this.nakagamiMFactorColumn.HeaderText = "Nakagami M";
			this.nakagamiMFactorColumn.MappingName = "NakagamiMFactor";
			this.nakagamiMFactorColumn.NullText = "";
			this.nakagamiMFactorColumn.FadingTypeColumn = this.fadingTypeColumn;

			//delay column
			this.delayColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridDelayColumn();
			this.delayColumn.HeaderText = "Delay";
			this.delayColumn.MappingName = "Delay";
			// Fixed-point formats: delay shows six decimals, vehicle speed two and max Doppler
			// three.
			this.delayColumn.Format = "F6";
			this.delayColumn.NullText = "";
			this.tableStyle.GridColumnStyles.Add(this.delayColumn);

			//loss column
			this.lossColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridLossColumn();
			this.tableStyle.GridColumnStyles.Add(this.lossColumn);

			//vehicle speed column
			this.vehicleSpeedColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridVehicleSpeedColumn();
			this.vehicleSpeedColumn.Format = "F2";
			this.vehicleSpeedColumn.MappingName = "VehicleSpeed";
			this.tableStyle.GridColumnStyles.Add(this.vehicleSpeedColumn);
			
			//max. doppler frequency column
			this.maxDopplerColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridMaxDopplerColumn();
			this.maxDopplerColumn.HeaderText = "Max Doppler";
			this.maxDopplerColumn.MappingName = "DopplerFrequency";
			this.maxDopplerColumn.Format = "F3";
			this.maxDopplerColumn.NullText = "";
			this.tableStyle.GridColumnStyles.Add(this.maxDopplerColumn);
			
			//angle of arrival column
			this.angleOfArrivalColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridAngleOfArrivalColumn();
			this.angleOfArrivalColumn.FadingTypeColumn = this.fadingTypeColumn;
			this.angleOfArrivalColumn.MappingName = "AngleOfArrival";
			this.angleOfArrivalColumn.NullText = "";			
			this.tableStyle.GridColumnStyles.Add(this.angleOfArrivalColumn);

			//phase shift column
			this.phaseShiftColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridPhaseShiftColumn();
			this.phaseShiftColumn.MappingName = "PhaseShift";
			this.tableStyle.GridColumnStyles.Add(this.phaseShiftColumn);
		
			
			this.logNormalColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridLogNormalColumn();
			this.logNormalColumn.FadingTypeColumn = this.fadingTypeColumn;
			this.logNormalColumn.HeaderText = "Log Normal";
			this.logNormalColumn.MappingName = "LogNormal";
			this.logNormalColumn.AllowNull = false;
			// Read-only for the same reason as Enabled; the value is flipped by
			// ToggleLogNormalAtRow, which also repaints the two dependent log-normal cells.
			this.logNormalColumn.ReadOnly = true;
			this.tableStyle.GridColumnStyles.Add(this.logNormalColumn);


			this.logNormalLengthConstantColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridLogNormalLengthConstantColumn();
			this.logNormalLengthConstantColumn.FadingTypeColumn = this.fadingTypeColumn;
			// Both the length-constant and standard-deviation columns hold the LogNormal and
			// Fading Type columns, which is why their cells are repainted whenever LogNormal is
			// toggled.
			this.logNormalLengthConstantColumn.LogNormalColumn = this.logNormalColumn;
			this.logNormalLengthConstantColumn.HeaderText = "Length Const. (m)";
			this.logNormalLengthConstantColumn.MappingName = "LogNormalLengthConstant";
			this.logNormalLengthConstantColumn.NullText = "";
			this.tableStyle.GridColumnStyles.Add(this.logNormalLengthConstantColumn);

			this.logNormalStandardDeviationColumn = new Agilent.BasebandStudio.Fading.Gui.DataGridLogNormalStandardDeviationColumn();
			this.logNormalStandardDeviationColumn.FadingTypeColumn = this.fadingTypeColumn;
			this.logNormalStandardDeviationColumn.LogNormalColumn = this.logNormalColumn;
			this.logNormalStandardDeviationColumn.HeaderText = "Std. Dev.";
			this.logNormalStandardDeviationColumn.MappingName = "LogNormalStandardDeviation";
			this.logNormalStandardDeviationColumn.NullText = "";
			this.tableStyle.GridColumnStyles.Add(this.logNormalStandardDeviationColumn);


			//Now that all the columns have been added, make the width of each column be
			//the width of the column header text.

			//temporary device context used to get text measuremnts
			Graphics graphics = Graphics.FromHwnd(this.Handle);
			
			//Get the default font
			Font defaultFont = DefaultFont;

			//iterate over the column styles and set all the widths to the width of the header text
			foreach (System.Windows.Forms.DataGridColumnStyle columnStyle in this.tableStyle.GridColumnStyles)
			{
				// Each width is 5 pixels plus the measured header width in the default font,
				// truncated; a header measuring 42.7 px gives 5 + 42 = 47. Reading this.Handle
				// creates the window handle if it does not exist yet.
				SizeF size = graphics.MeasureString(columnStyle.HeaderText,defaultFont);
				columnStyle.Width = 5 + (int)size.Width;
			}

			//add some additional margin for the Delay column:
			this.delayColumn.Width += 50;

			//add some additional margin for the FadingType column:
			this.fadingTypeColumn.Width += 13;

			//add some additional margin for the AngleOfArrival column:
			this.angleOfArrivalColumn.Width += 10;

			//add some additional margin for the dopplerFrequency column:
			this.maxDopplerColumn.Width += 35;

			//finally, apply the style to the grid
			dataGrid.TableStyles.Add(tableStyle);
		}		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; the base call disposes the child
			// controls.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.vehicleSpeedColumnHeaderContextMenu = new System.Windows.Forms.ContextMenu();
			this.metersPerSecondMenuItem = new System.Windows.Forms.MenuItem();
			this.kilometersPerHourMenuItem = new System.Windows.Forms.MenuItem();
			this.milesPerHourMenuItem = new System.Windows.Forms.MenuItem();
			this.angleOfArrivalColumnHeaderContextMenu = new System.Windows.Forms.ContextMenu();
			this.angleOfArrivalDegreesMenuItem = new System.Windows.Forms.MenuItem();
			this.angleOfArrivalRadiansMenuItem = new System.Windows.Forms.MenuItem();
			this.angleOfArrivalFrequencyRatioMenuItem = new System.Windows.Forms.MenuItem();
			this.enabledColumnHeaderContextMenu = new System.Windows.Forms.ContextMenu();
			this.allPathsOffMenuItem = new System.Windows.Forms.MenuItem();
			this.allPathsOnMenuItem = new System.Windows.Forms.MenuItem();
			this.phaseShiftColumnHeaderContextMenu = new System.Windows.Forms.ContextMenu();
			this.phaseShiftDegreesMenuItem = new System.Windows.Forms.MenuItem();
			this.phaseShiftRadiansMenuItem = new System.Windows.Forms.MenuItem();
			this.logNormalColumnHeaderContextMenu = new System.Windows.Forms.ContextMenu();
			this.allLogNormalOnMenuItem = new System.Windows.Forms.MenuItem();
			this.allLogNormalOffMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.delayColumnHeaderContextMenu = new System.Windows.Forms.ContextMenu();
			this.millisecondsMenuItem = new System.Windows.Forms.MenuItem();
			this.microsecondsMenuItem = new System.Windows.Forms.MenuItem();
			this.nanosecondsMenuItem = new System.Windows.Forms.MenuItem();
			this.dopplerColumnHeaderContextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemHertz = new System.Windows.Forms.MenuItem();
			this.menuItemKiloHertz = new System.Windows.Forms.MenuItem();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid
			// 
			this.dataGrid.AllowSorting = false;
			this.dataGrid.CaptionText = "Paths - Ch 1";
			this.dataGrid.DataMember = "";
			this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Location = new System.Drawing.Point(0, 0);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.ParentRowsVisible = false;
			this.dataGrid.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			this.dataGrid.Size = new System.Drawing.Size(480, 300);
			this.dataGrid.TabIndex = 0;
			this.dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGrid_KeyDown);
			this.dataGrid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseDown);
			this.dataGrid.Click += new System.EventHandler(this.dataGrid_Click);
			this.dataGrid.DoubleClick += new System.EventHandler(this.dataGrid_DoubleClick);
			this.dataGrid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dataGrid_MouseMove);
			// 
			// vehicleSpeedColumnHeaderContextMenu
			// 
			this.vehicleSpeedColumnHeaderContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																												 this.metersPerSecondMenuItem,
																												 this.kilometersPerHourMenuItem,
																												 this.milesPerHourMenuItem});
			// 
			// metersPerSecondMenuItem
			// 
			this.metersPerSecondMenuItem.Index = 0;
			this.metersPerSecondMenuItem.RadioCheck = true;
			this.metersPerSecondMenuItem.Text = "m/s";
			this.metersPerSecondMenuItem.Click += new System.EventHandler(this.metersPerSecondMenuItem_Click);
			// 
			// kilometersPerHourMenuItem
			// 
			this.kilometersPerHourMenuItem.Index = 1;
			this.kilometersPerHourMenuItem.RadioCheck = true;
			this.kilometersPerHourMenuItem.Text = "km/h";
			this.kilometersPerHourMenuItem.Click += new System.EventHandler(this.kilometersPerHourMenuItem_Click);
			// 
			// milesPerHourMenuItem
			// 
			this.milesPerHourMenuItem.Index = 2;
			this.milesPerHourMenuItem.RadioCheck = true;
			this.milesPerHourMenuItem.Text = "mph";
			this.milesPerHourMenuItem.Click += new System.EventHandler(this.milesPerHourMenuItem_Click);
			// 
			// angleOfArrivalColumnHeaderContextMenu
			// 
			this.angleOfArrivalColumnHeaderContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																													this.angleOfArrivalDegreesMenuItem,
																													this.angleOfArrivalRadiansMenuItem,
																													this.angleOfArrivalFrequencyRatioMenuItem});
			// 
			// angleOfArrivalDegreesMenuItem
			// 
			this.angleOfArrivalDegreesMenuItem.Index = 0;
			this.angleOfArrivalDegreesMenuItem.RadioCheck = true;
			this.angleOfArrivalDegreesMenuItem.Text = "degrees";
			this.angleOfArrivalDegreesMenuItem.Click += new System.EventHandler(this.angleOfArrivalDegreesMenuItem_Click);
			// 
			// angleOfArrivalRadiansMenuItem
			// 
			this.angleOfArrivalRadiansMenuItem.Index = 1;
			this.angleOfArrivalRadiansMenuItem.RadioCheck = true;
			this.angleOfArrivalRadiansMenuItem.Text = "radians";
			this.angleOfArrivalRadiansMenuItem.Click += new System.EventHandler(this.angleOfArrivalRadiansMenuItem_Click);
			// 
			// angleOfArrivalFrequencyRatioMenuItem
			// 
			this.angleOfArrivalFrequencyRatioMenuItem.Index = 2;
			this.angleOfArrivalFrequencyRatioMenuItem.RadioCheck = true;
			this.angleOfArrivalFrequencyRatioMenuItem.Text = "frequency ratio";
			this.angleOfArrivalFrequencyRatioMenuItem.Click += new System.EventHandler(this.angleOfArrivalFrequencyRatioMenuItem_Click);
			// 
			// enabledColumnHeaderContextMenu
			// 
			this.enabledColumnHeaderContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																											this.allPathsOffMenuItem,
																											this.allPathsOnMenuItem});
			// 
			// allPathsOffMenuItem
			// 
			this.allPathsOffMenuItem.Index = 0;
			this.allPathsOffMenuItem.Text = "All Off";
			this.allPathsOffMenuItem.Click += new System.EventHandler(this.allPathsOffMenuItem_Click);
			// 
			// allPathsOnMenuItem
			// 
			this.allPathsOnMenuItem.Index = 1;
			this.allPathsOnMenuItem.Text = "All On";
			this.allPathsOnMenuItem.Click += new System.EventHandler(this.allPathsOnMenuItem_Click);
			// 
			// phaseShiftColumnHeaderContextMenu
			// 
			this.phaseShiftColumnHeaderContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																												 this.phaseShiftDegreesMenuItem,
																												 this.phaseShiftRadiansMenuItem});
			// 
			// phaseShiftDegreesMenuItem
			// 
			this.phaseShiftDegreesMenuItem.Index = 0;
			this.phaseShiftDegreesMenuItem.RadioCheck = true;
			this.phaseShiftDegreesMenuItem.Text = "degrees";
			this.phaseShiftDegreesMenuItem.Click += new System.EventHandler(this.phaseShiftDegreesMenuItem_Click);
			// 
			// phaseShiftRadiansMenuItem
			// 
			this.phaseShiftRadiansMenuItem.Index = 1;
			this.phaseShiftRadiansMenuItem.RadioCheck = true;
			this.phaseShiftRadiansMenuItem.Text = "radians";
			this.phaseShiftRadiansMenuItem.Click += new System.EventHandler(this.phaseShiftRadiansMenuItem_Click);
			// 
			// logNormalColumnHeaderContextMenu
			// 
			this.logNormalColumnHeaderContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																											 this.allLogNormalOnMenuItem,
																											 this.allLogNormalOffMenuItem});
			// 
			// allLogNormalOnMenuItem
			// 
			this.allLogNormalOnMenuItem.Index = 0;
			this.allLogNormalOnMenuItem.Text = "All On";
			this.allLogNormalOnMenuItem.Click += new System.EventHandler(this.allLogNormalOnMenuItem_Click);
			// 
			// allLogNormalOffMenuItem
			// 
			this.allLogNormalOffMenuItem.Index = 1;
			this.allLogNormalOffMenuItem.Text = "All Off";
			this.allLogNormalOffMenuItem.Click += new System.EventHandler(this.allLogNormalOffMenuItem_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = -1;
			this.menuItem1.RadioCheck = true;
			this.menuItem1.Text = "m/s";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = -1;
			this.menuItem2.RadioCheck = true;
			this.menuItem2.Text = "m/s";
			// 
			// delayColumnHeaderContextMenu
			// 
			this.delayColumnHeaderContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																										   this.millisecondsMenuItem,
																										   this.microsecondsMenuItem,
																										   this.nanosecondsMenuItem});
			this.delayColumnHeaderContextMenu.Popup += new System.EventHandler(this.delayColumnHeaderContextMenu_Popup);
			// 
			// millisecondsMenuItem
			// 
			this.millisecondsMenuItem.Index = 0;
			this.millisecondsMenuItem.Text = "ms";
			this.millisecondsMenuItem.Click += new System.EventHandler(this.millisecondsMenuItem_Click);
			// 
			// microsecondsMenuItem
			// 
			this.microsecondsMenuItem.Index = 1;
			this.microsecondsMenuItem.Text = "us";
			this.microsecondsMenuItem.Click += new System.EventHandler(this.microsecondsMenuItem_Click);
			// 
			// nanosecondsMenuItem
			// 
			this.nanosecondsMenuItem.Index = 2;
			this.nanosecondsMenuItem.Text = "ns";
			this.nanosecondsMenuItem.Click += new System.EventHandler(this.nanosecondsMenuItem_Click);
			// 
			// dopplerColumnHeaderContextMenu
			// 
			this.dopplerColumnHeaderContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																											this.menuItemHertz,
																											this.menuItemKiloHertz});
			this.dopplerColumnHeaderContextMenu.Popup += new System.EventHandler(this.dopplerColumnHeaderContextMenu_Popup);
			// 
			// menuItemHertz
			// 
			this.menuItemHertz.Index = 0;
			this.menuItemHertz.Text = "Hz";
			this.menuItemHertz.Click += new System.EventHandler(this.menuItemHertz_Click);
			// 
			// menuItemKiloHertz
			// 
			this.menuItemKiloHertz.Index = 1;
			this.menuItemKiloHertz.Text = "kHz";
			this.menuItemKiloHertz.Click += new System.EventHandler(this.menuItemKiloHertz_Click);
			// 
			// MultipathFadingPathsDataGrid
			// 
			this.Controls.Add(this.dataGrid);
			this.Name = "MultipathFadingPathsDataGrid";
			this.Size = new System.Drawing.Size(480, 300);
			this.Leave += new System.EventHandler(this.MultipathFadingPathsDataGrid_Leave);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		

		/// <summary>
		/// The cursor is reset first, because MouseMove may have set the hand cursor. A header hit
		/// opens that column's menu at the click point; e.X and e.Y are grid coordinates, but they
		/// match this control's because the grid is docked to fill it from (0, 0).
		/// </summary>
		private void dataGrid_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Cursor = Cursors.Default;
			DataGrid.HitTestInfo hitTestInfo = dataGrid.HitTest(e.X, e.Y);

			if (hitTestInfo.Type == DataGrid.HitTestType.ColumnHeader)
			{
				//Determine the column - bring up the context menu if one is supported
				DataGridColumnStyle dataGridColumnStyle = this.tableStyle.GridColumnStyles[hitTestInfo.Column];
				if (dataGridColumnStyle == this.enabledColumn)
				{
					this.enabledColumnHeaderContextMenu.Show(this, new Point(e.X, e.Y));
				}
				else if (dataGridColumnStyle == this.fadingTypeColumn)
				{
					// The fading type column supplies its own set-all menu, so no menu of this
					// control is used for it.
					this.fadingTypeColumn.SetAllContextMenu.Show(this, new Point(e.X, e.Y));
				}
				else if (dataGridColumnStyle == this.vehicleSpeedColumn)
				{
					// Every unit menu is rebuilt the same way: all checks are cleared, then only
					// the item for the column's current unit is checked. A unit with no menu item
					// throws NotSupportedException instead of opening the menu.
					foreach (object o in this.vehicleSpeedColumnHeaderContextMenu.MenuItems)
					{
						((MenuItem) o).Checked = false;
					}

					switch (this.vehicleSpeedColumn.Unit)
					{
						case SpeedUnit.MetersPerSecond:
							this.metersPerSecondMenuItem.Checked = true;
							break;
						
						case SpeedUnit.KilometersPerHour:
							this.kilometersPerHourMenuItem.Checked = true;
							break;
						
						case SpeedUnit.MilesPerHour:
							this.milesPerHourMenuItem.Checked = true;
							break;
						
						default: throw new NotSupportedException();
					}
					this.vehicleSpeedColumnHeaderContextMenu.Show(this, new Point(e.X, e.Y));
				}
				else if (dataGridColumnStyle == this.delayColumn)
				{
					foreach (object o in this.delayColumnHeaderContextMenu.MenuItems)
					{
						((MenuItem) o).Checked = false;
					}

					switch (this.delayColumn.Unit)
					{
						case DelayUnit.Milliseconds:
							this.millisecondsMenuItem.Checked = true;
							break;
						
						case DelayUnit.Microseconds:
							this.microsecondsMenuItem.Checked = true;
							break;
						
						case DelayUnit.Nanoseconds:
							this.nanosecondsMenuItem.Checked = true;
							break;
						
						default: throw new NotSupportedException();
					}
					this.delayColumnHeaderContextMenu.Show(this, new Point(e.X, e.Y));
				}
				else if (dataGridColumnStyle == this.maxDopplerColumn)
				{
					foreach (object o in this.dopplerColumnHeaderContextMenu.MenuItems)
					{
						((MenuItem) o).Checked = false;
					}
					switch (this.maxDopplerColumn.Unit)
					{
						case FrequencyUnit.Hertz:
							this.menuItemHertz.Checked = true;
							break;

						case FrequencyUnit.KiloHertz:
							this.menuItemKiloHertz.Checked = true;
							break;

						default: throw new NotSupportedException();
					}
					this.dopplerColumnHeaderContextMenu.Show(this, new Point(e.X, e.Y));
				}
				else if (dataGridColumnStyle == this.angleOfArrivalColumn)
				{
					foreach (object o in this.angleOfArrivalColumnHeaderContextMenu.MenuItems)
					{
						((MenuItem) o).Checked = false;
					}

					// AngleUnit.Cosine is offered to the user as "frequency ratio".
					switch (this.angleOfArrivalColumn.Unit)
					{
						case AngleUnit.Degree:
							this.angleOfArrivalDegreesMenuItem.Checked = true;
							break;
						
						case AngleUnit.Radian:
							this.angleOfArrivalRadiansMenuItem.Checked = true;
							break;
						
						case AngleUnit.Cosine:
							this.angleOfArrivalFrequencyRatioMenuItem.Checked = true;
							break;
						
						default: throw new NotSupportedException();
					}
					this.angleOfArrivalColumnHeaderContextMenu.Show(this, new Point(e.X, e.Y));
				}
				else if (dataGridColumnStyle == this.phaseShiftColumn)
				{
					foreach (object o in this.phaseShiftColumnHeaderContextMenu.MenuItems)
					{
						((MenuItem) o).Checked = false;
					}

					// The phase shift menu has only degrees and radians, so a phase shift unit of
					// Cosine reaches the default branch and throws.
					switch (this.phaseShiftColumn.Unit)
					{
						case AngleUnit.Degree:
							this.phaseShiftDegreesMenuItem.Checked = true;
							break;
						
						case AngleUnit.Radian:
							this.phaseShiftRadiansMenuItem.Checked = true;
							break;
						
						default: throw new NotSupportedException();
					}
					this.phaseShiftColumnHeaderContextMenu.Show(this, new Point(e.X, e.Y));
				}
				else if (dataGridColumnStyle == this.logNormalColumn)
				{
					this.logNormalColumnHeaderContextMenu.Show(this, new Point(e.X, e.Y));
				}
			}			
		}

		/// <summary>
		/// Shows the hand cursor over exactly the headers that MouseDown opens a menu for; a column
		/// added to one of the two lists must be added to the other.
		/// </summary>
		private void dataGrid_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			DataGrid.HitTestInfo hitTestInfo = dataGrid.HitTest(e.X, e.Y);

			if (hitTestInfo.Type == DataGrid.HitTestType.ColumnHeader)
			{
				//Determine the column - show the hand cursor if a context menu is supported
				DataGridColumnStyle dataGridColumnStyle = this.tableStyle.GridColumnStyles[hitTestInfo.Column];
				if (dataGridColumnStyle == this.enabledColumn
					|| dataGridColumnStyle == this.fadingTypeColumn
					|| dataGridColumnStyle == this.delayColumn
					|| dataGridColumnStyle == this.maxDopplerColumn
					|| dataGridColumnStyle == this.vehicleSpeedColumn
					|| dataGridColumnStyle == this.angleOfArrivalColumn
					|| dataGridColumnStyle == this.phaseShiftColumn
					|| dataGridColumnStyle == this.logNormalColumn
					) 
				{
					this.Cursor = Cursors.Hand;
				}
				else
				{
					this.Cursor = Cursors.Default;
				}
			}
			else
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// With no channel nothing happens. The pending edit is committed first so a half-typed
		/// value does not write over the new Enabled state afterward.
		/// </summary>
		private void allPathsOffMenuItem_Click(object sender, System.EventArgs e)
		{
			if (channel != null)
			{
				EndAnyPendingEditProcedure();
				foreach (Path path in this.channel.Paths)
				{
					path.Enabled = false;
				}
			}
		}

		private void allPathsOnMenuItem_Click(object sender, System.EventArgs e)
		{
			if (channel != null)
			{
				EndAnyPendingEditProcedure();
				foreach (Path path in this.channel.Paths)
				{
					path.Enabled = true;
				}
			}
		}

		/// <summary>
		/// The unit is written to the channel's extended properties so it is kept with that channel
		/// and restored when the channel is shown again; with no channel it is only applied to the
		/// column.
		/// </summary>
		private void StoreUnit(string key, object unit)
		{
			// The unit is stored as a boxed enum of its own type, which is the form the "is"
			// checks in UpdateDataGridFromChannel accept.
			if (this.Channel != null) this.Channel.ExtendedProperties[key] = unit;
		}

		/// <summary>
		/// Each unit handler sets the column first and then stores the column's own value, so the
		/// grid and the channel's stored unit always hold the same unit.
		/// </summary>
		private void metersPerSecondMenuItem_Click(object sender, System.EventArgs e)
		{
			this.vehicleSpeedColumn.Unit = SpeedUnit.MetersPerSecond;
			this.StoreUnit(VehicleSpeedUnitKey, this.vehicleSpeedColumn.Unit);
		}

		private void kilometersPerHourMenuItem_Click(object sender, System.EventArgs e)
		{
			this.vehicleSpeedColumn.Unit = SpeedUnit.KilometersPerHour;
			this.StoreUnit(VehicleSpeedUnitKey, this.vehicleSpeedColumn.Unit);
		}

		private void milesPerHourMenuItem_Click(object sender, System.EventArgs e)
		{
			this.vehicleSpeedColumn.Unit = SpeedUnit.MilesPerHour;
			this.StoreUnit(VehicleSpeedUnitKey, this.vehicleSpeedColumn.Unit);
		}

		private void angleOfArrivalDegreesMenuItem_Click(object sender, System.EventArgs e)
		{
			this.angleOfArrivalColumn.Unit = AngleUnit.Degree;
			this.StoreUnit(AngleOfArrivalUnitKey, this.angleOfArrivalColumn.Unit);
		}

		private void angleOfArrivalRadiansMenuItem_Click(object sender, System.EventArgs e)
		{
			this.angleOfArrivalColumn.Unit = AngleUnit.Radian;
			this.StoreUnit(AngleOfArrivalUnitKey, this.angleOfArrivalColumn.Unit);
		}

		private void angleOfArrivalFrequencyRatioMenuItem_Click(object sender, System.EventArgs e)
		{
			this.angleOfArrivalColumn.Unit = AngleUnit.Cosine;
			this.StoreUnit(AngleOfArrivalUnitKey, this.angleOfArrivalColumn.Unit);
		}

		private void phaseShiftDegreesMenuItem_Click(object sender, System.EventArgs e)
		{
			this.phaseShiftColumn.Unit = AngleUnit.Degree;
			this.StoreUnit(PhaseShiftUnitKey, this.phaseShiftColumn.Unit);
		}

		private void phaseShiftRadiansMenuItem_Click(object sender, System.EventArgs e)
		{
			this.phaseShiftColumn.Unit = AngleUnit.Radian;
			this.StoreUnit(PhaseShiftUnitKey, this.phaseShiftColumn.Unit);
		}

		/// <summary>
		/// Commits the current edit when focus leaves the control, finding the table style by its
		/// mapping name, then repaints right away so the committed value is shown.
		/// </summary>
		private void MultipathFadingPathsDataGrid_Leave(object sender, System.EventArgs e)
		{
			int row = this.dataGrid.CurrentCell.RowNumber;
			int column = this.dataGrid.CurrentCell.ColumnNumber;		
			
			//Terminate any current edit...this will call a 'leave' within me -
			DataGridTableStyle gridTable = this.dataGrid.TableStyles["MultipathFadingPathCollection"]; 
			DataGridColumnStyle columnStyle = gridTable.GridColumnStyles[column];				
			this.dataGrid.EndEdit(columnStyle, row, false);				
			this.dataGrid.Invalidate();
			this.dataGrid.Update();
		}

		/// <summary>
		/// With no channel nothing happens; paths are read as MultipathFadingPath here because
		/// LogNormal is set on that type.
		/// </summary>
		private void allLogNormalOnMenuItem_Click(object sender, System.EventArgs e)
		{
			if (channel != null)
			{
				EndAnyPendingEditProcedure();
				foreach (MultipathFadingPath path in this.channel.Paths)
				{
					path.LogNormal = true;
				}
			}
		}

		private void allLogNormalOffMenuItem_Click(object sender, System.EventArgs e)
		{
			if (channel != null)
			{
				EndAnyPendingEditProcedure();
				foreach (MultipathFadingPath path in this.channel.Paths)
				{
					path.LogNormal = false;
				}
			}
		}

		private void delayColumnHeaderContextMenu_Popup(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Like the speed handlers, each delay and frequency handler changes the column's unit,
		/// then records it on the channel.
		/// </summary>
		private void millisecondsMenuItem_Click(object sender, System.EventArgs e)
		{
			this.delayColumn.Unit = DelayUnit.Milliseconds;
			this.StoreUnit(DelayUnitKey, this.delayColumn.Unit);
		}

		private void microsecondsMenuItem_Click(object sender, System.EventArgs e)
		{
			this.delayColumn.Unit = DelayUnit.Microseconds;
			this.StoreUnit(DelayUnitKey, this.delayColumn.Unit);
		}

		private void nanosecondsMenuItem_Click(object sender, System.EventArgs e)
		{
			this.delayColumn.Unit = DelayUnit.Nanoseconds;
			this.StoreUnit(DelayUnitKey, this.delayColumn.Unit);
		}

		private void dopplerColumnHeaderContextMenu_Popup(object sender, System.EventArgs e)
		{
		}

		private void menuItemHertz_Click(object sender, System.EventArgs e)
		{
			this.maxDopplerColumn.Unit = FrequencyUnit.Hertz;
			this.StoreUnit(FrequencyUnitKey, this.maxDopplerColumn.Unit);
		}

		private void menuItemKiloHertz_Click(object sender, System.EventArgs e)
		{
			this.maxDopplerColumn.Unit = FrequencyUnit.KiloHertz;
			this.StoreUnit(FrequencyUnitKey, this.maxDopplerColumn.Unit);
		}

		private void dataGrid_Click(object sender, System.EventArgs e)
		{
			// EventArgs carries no position, so the current screen mouse position is converted to
			// grid coordinates for the hit test.
			Point mousePosition = dataGrid.PointToClient(Control.MousePosition);
			DataGrid.HitTestInfo hitTestInfo = dataGrid.HitTest(mousePosition);
			// Only a cell hit in the Enabled or Log Normal column does anything; both columns are
			// read-only styles, so these handlers are how their values change.
			if (hitTestInfo.Type == DataGrid.HitTestType.Cell)
			{
				//If user clicks on enabled column of enabled cell then toggle the enabled column's enable status 
				//for that row. 
				if (hitTestInfo.Column == this.tableStyle.GridColumnStyles.IndexOf(this.enabledColumn))
				{
					this.ToggleEnabledAtRow(hitTestInfo.Row);
				}
				else if (hitTestInfo.Column == this.tableStyle.GridColumnStyles.IndexOf(this.logNormalColumn))
				{
					this.ToggleLogNormalAtRow(hitTestInfo.Row);
				}
			}
		}

		private void dataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			// Same hit test as dataGrid_Click; a double-clicked Enabled or Log Normal cell is
			// toggled again by this handler.
			Point mousePosition = dataGrid.PointToClient(Control.MousePosition);
			DataGrid.HitTestInfo hitTestInfo = dataGrid.HitTest(mousePosition);
			if (hitTestInfo.Type == DataGrid.HitTestType.Cell)
			{
				//If user clicks on enabled column of enabled cell then toggle the enabled column's enable status 
				//for that row. 
				if (hitTestInfo.Column == this.tableStyle.GridColumnStyles.IndexOf(this.enabledColumn))
				{
					this.ToggleEnabledAtRow(hitTestInfo.Row);
				}
				else if (hitTestInfo.Column == this.tableStyle.GridColumnStyles.IndexOf(this.logNormalColumn))
				{
					this.ToggleLogNormalAtRow(hitTestInfo.Row);
				}
			}
		}

		private void dataGrid_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Space toggles the current cell when it sits in the Enabled or Log Normal column, the
			// keyboard form of the click toggle.
			if (e.KeyCode == Keys.Space)
			{
				DataGridCell cell = dataGrid.CurrentCell;
				int column = cell.ColumnNumber;

				if (column == this.tableStyle.GridColumnStyles.IndexOf(this.enabledColumn))
				{
					this.ToggleEnabledAtRow(cell.RowNumber);
				}
				else if (column == this.tableStyle.GridColumnStyles.IndexOf(this.logNormalColumn))
				{
					this.ToggleLogNormalAtRow(cell.RowNumber);
				}
			}
		}

		private void ToggleEnabledAtRow(int row)
		{
			// Makes the Enabled cell of that row current, reads its boxed bool through the grid
			// indexer and writes back the negation, which the grid pushes into the bound path; the
			// cast relies on the value never being null, as AllowNull is false.
			int column = this.tableStyle.GridColumnStyles.IndexOf(this.enabledColumn);
			dataGrid.CurrentCell = new DataGridCell(row, column);
			DataGridCell cell = dataGrid.CurrentCell;
			dataGrid[cell] = !((bool)dataGrid[cell]);
		}

		private void ToggleLogNormalAtRow(int row)
		{
			int column = this.tableStyle.GridColumnStyles.IndexOf(this.logNormalColumn);
			dataGrid.CurrentCell = new DataGridCell(row, column);
			DataGridCell cell = dataGrid.CurrentCell;
			// Same flip as ToggleEnabledAtRow, applied to the LogNormal cell of the row.
			dataGrid[cell] = !((bool)dataGrid[cell]);

			// The length-constant and standard-deviation cells in the same row depend on
			// LogNormal, so only those two cell rectangles are invalidated, then painted at once
			// by Update.
			column = this.tableStyle.GridColumnStyles.IndexOf(this.logNormalLengthConstantColumn);
			dataGrid.Invalidate(dataGrid.GetCellBounds(cell.RowNumber, column));
			column = this.tableStyle.GridColumnStyles.IndexOf(this.logNormalStandardDeviationColumn);
			dataGrid.Invalidate(dataGrid.GetCellBounds(cell.RowNumber, column));
			dataGrid.Update();
		}
	}
}
