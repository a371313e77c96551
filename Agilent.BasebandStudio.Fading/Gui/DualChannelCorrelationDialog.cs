/*
 * Edits correlation coefficients pairing path i of the first channel with path i of the second.
 * The dialog binds a DataGrid to an ArrayList of table items, one per path index up to the larger
 * path count of the two channels. Each item takes a snapshot of its coefficient and eligibility
 * flags when it is built. Edits change only the item, clamped to [0, 1], and pressing OK pushes
 * changed values back through Commit. Cancel therefore discards edits simply by never committing.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// Dialog for editing the path correlation coefficients between two channels.
	/// </summary>
	internal class DualChannelCorrelationDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.DataGrid dataGrid;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DualChannelCorrelationDialog(DualChannelCorrelation correlation)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			InitTable(correlation);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing) 
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DualChannelCorrelationDialog));
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.dataGrid = new System.Windows.Forms.DataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
			// 
			// ok
			// 
			this.okButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.okButton.DialogResult = DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(316, 279);
            this.okButton.Name = "okButton";
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancel
			// 
			this.cancelButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(404, 279);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "Cancel";
			// 
			// dataGrid
			// 
			this.dataGrid.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.dataGrid.CaptionVisible = false;
			this.dataGrid.DataMember = "";
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Location = new System.Drawing.Point(8, 16);
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ParentRowsVisible = false;
            this.dataGrid.RowHeadersVisible = false;
			this.dataGrid.Size = new System.Drawing.Size(470, 249);
			this.dataGrid.TabIndex = 2;
			// 
			// DualChannelCorrelationDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(488, 312);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.dataGrid,
                                                                          this.cancelButton,
                                                                          this.okButton});
            this.FormBorderStyle =  FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
            this.Name = "DualChannelCorrelationDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Dual Channel Correlation";
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion
	
		private void InitTable(DualChannelCorrelation correlation)
		{
			DataGridTableStyle tableStyle = new DataGridTableStyle();
			// An ArrayList data source is matched by its type name. The column mapping names below
			// match the table item's property names.
			tableStyle.MappingName = "ArrayList";
			
			DataGridDualChannelCorrelationPathColumn column1 = new DataGridDualChannelCorrelationPathColumn(0);
			column1.MappingName = "Channel1";
			column1.HeaderText = "Channel1";
			column1.Width = 185;
			column1.ReadOnly = true;

			DataGridDualChannelCorrelationCoeColumn column2 = new DataGridDualChannelCorrelationCoeColumn();
			column2.MappingName = "Coefficient";
			column2.HeaderText = "Coefficient";

			DataGridDualChannelCorrelationPathColumn column3 = new DataGridDualChannelCorrelationPathColumn(1);
			column3.MappingName = "Channel2";
			column3.HeaderText = "Channel2";
			column3.Width = 185;
			column3.ReadOnly = true;

            tableStyle.GridColumnStyles.Add(column1);
            tableStyle.GridColumnStyles.Add(column2);
			tableStyle.GridColumnStyles.Add(column3);
			this.dataGrid.TableStyles.Add(tableStyle);


			
			ArrayList dataSource = new ArrayList();
			int pathsInCh1;
			// Any failure while reading a channel's paths, such as the channel not existing,
			// counts as zero paths.
			try
			{
				pathsInCh1 = correlation.FadingSimulation.Channels[0].Paths.Count;
			}
			catch
			{
				pathsInCh1 = 0;
			}
			int pathInCh2;
			try 
			{
				pathInCh2 = correlation.FadingSimulation.Channels[1].Paths.Count;
			}
			catch
			{
				pathInCh2 = 0;
			}
			// For example, 4 paths in channel 1 and 2 in channel 2 give rows 0 to 3. Rows 2 and 3
			// then show an empty Channel2.
			for (int count = Math.Max(pathsInCh1, pathInCh2), i = 0; i < count; i++)
			{
				dataSource.Add(new DualChannelCorrelationTableItem(correlation, i));
			}
			this.dataGrid.DataSource = dataSource;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			// The dialog closes with DialogResult.OK from the button setting. Commit writes only
			// items whose coefficient was edited.
			ArrayList dataSource = this.dataGrid.DataSource as ArrayList;
			foreach (DualChannelCorrelationTableItem i in dataSource)
			{
				i.Commit();
			}
		}
	}

	internal class DualChannelCorrelationTableItem
	{
		/// <summary>
		/// Correlation being edited; its indexer reads and writes the coefficient for path index
		/// _index.
		/// </summary>
		private DualChannelCorrelation _datasource;
		private int _index;
		private bool _valueChanged;
		/// <summary>
		/// Value shown and edited in the grid, held locally until Commit.
		/// </summary>
		private double _lastinput;

		/// <summary>
		/// False when the initial read failed; the Coefficient setter then ignores input.
		/// </summary>
		private bool _canAccessCoefficient;
		private bool _ch1On = false;
		private bool _ch2On = false;
		private bool _hasPathInCh1 = false;
		private bool _hasPathInCh2 = false;
		private bool _ch1PathOn = false;
		private bool _ch2PathOn = false;
		private bool _validFadingtypeCh1 = false;
		private bool _validFadingtypeCh2 = false;
		private bool _validPathTypeCh1 = false;
		private bool _validPathTypeCh2 = false;
		

		public DualChannelCorrelationTableItem(DualChannelCorrelation datasource, int index)
		{
			_index = index;
			_datasource = datasource;
			_valueChanged = false;
			InitConditions();//set conditions of channels and paths.
			
		}

		public string Channel1
		{
			get
			{
				// The checks run in a fixed order, so only the first failing reason is shown. A
				// missing path shows an empty cell.
				if (!IsPathAvailable(0))
					return "";
				if (!IsChannelOn(0))
					return PathName+" (channel off)";
				if (!IsPathEnabled(0))
					return PathName+" (path disabled)";
				if (!IsChannelMultiPath(0))
					return PathName+" (not an eligible path)";
				if (!IsFadingTypeValid(0))
					return PathName+" (not an eligible fading type)";
				return PathName;
			}
		}

		public string Channel2
		{
			get
			{
				if (!IsPathAvailable(1))
					return "";
				if (!IsChannelOn(1))
					return PathName+" (channel off)";
				if (!IsPathEnabled(1))
					return PathName+" (path disabled)";
				if (!IsChannelMultiPath(1))
					return PathName+" (not an eligible path)";
				if (!IsFadingTypeValid(1))
					return PathName+" (not an eligible fading type)";
				return PathName;
			}
		}

		public double Coefficient
		{
			get
			{
				return _lastinput;
			}
			set
			{
				// For example, 1.3 is stored as 1.0 and -0.2 as 0.0, and the item is marked
				// changed.
				if (_canAccessCoefficient)//inputs are denied when path not eligible
				{
					if (value > 1.0)
					{
						value = 1.0;
					}
					else if (value < 0.0)
					{
						value = 0.0;
					}
					_lastinput = value;
					_valueChanged = true;
				}
			}
		}

		public bool IsAEligiablePath(int channel)
		{
			// Returns true when any one of the conditions holds for that channel.
			return (IsPathEnabled(channel) || IsChannelMultiPath(channel) || IsPathAvailable(channel) || IsFadingTypeValid(channel) || IsChannelOn(channel));
		}
		
		public bool IsCoefficientReadOnly
		{
			get
			{
				return !_canAccessCoefficient;
			}
		}

		private bool IsPathEnabled(int channel)
		{
			if (channel == 0)
				return this._ch1PathOn;
			return this._ch2PathOn;
		}

		private bool IsChannelMultiPath(int channel)
		{
			if (channel == 0)
				return this._validPathTypeCh1;
			return this._validPathTypeCh2;
		}

		private bool IsPathAvailable(int channel)
		{
			if (channel == 0)
				return this._hasPathInCh1;
			return this._hasPathInCh2;
		}

		private bool IsFadingTypeValid(int channel)
		{
			if (channel == 0)
				return this._validFadingtypeCh1;
			return this._validFadingtypeCh2;
		}

		private bool IsChannelOn(int channel)
		{
			if (channel == 0)
				return this._ch1On;
			return this._ch2On;
		}

		public void Commit()
		{
			try
			{
				// Exceptions from the indexer are swallowed, so a rejected write leaves the
				// correlation unchanged.
				if (this._valueChanged)//only commit when value is changed.
				{
					_datasource[_index] = _lastinput;
				}
			}
			catch {}  //do not commit coefficient setting when channel is off, pathes are disabled etc..
		}
		private void InitConditions()
		{
			_canAccessCoefficient = true;
			try
			{
				// When the indexer rejects the pair, it throws DualChannelNotApplicableException
				// carrying the stored value. That value is shown but cannot be edited.
				_lastinput = _datasource[_index];//both of the paths are eligible
			}
			catch(DualChannelCorrelation.DualChannelNotApplicableException e)
			{
				_lastinput = e.LastValue;//one of the path or both are not eligible
				_canAccessCoefficient = false;
			}
			catch
			{
				// Any other failure shows 0 and also blocks editing.
				_lastinput = 0; //not available
				_canAccessCoefficient = false;
			}
			int ChCount = _datasource.FadingSimulation.Channels.Count;
			// With no channels, every flag stays false and both path cells show empty.
			if (ChCount < 1)
				return;
			if(ChCount > 1)
			{
				this._ch2On = _datasource.FadingSimulation.Channels[1].Enabled;
				if(_datasource.FadingSimulation.Channels[1].Paths.Count > _index)
				{
					this._hasPathInCh2 = true;
					Path path = _datasource.FadingSimulation.Channels[1].Paths[_index];
					this._ch2PathOn = path.Enabled;
					// Being a MultipathFadingPath is the only test here; it sets both the
					// path-type flag and the fading-type flag.
					if((path as MultipathFadingPath)!=null)
					{
						this._validPathTypeCh2 =true;
						this._validFadingtypeCh2 = true;
					}
				}
			}
			if (ChCount > 0)
			{			
				this._ch1On = _datasource.FadingSimulation.Channels[0].Enabled;
				if(_datasource.FadingSimulation.Channels[0].Paths.Count > _index)
				{
					this._hasPathInCh1 = true;
					Path path = _datasource.FadingSimulation.Channels[0].Paths[_index];
					this._ch1PathOn = path.Enabled;
					if((path as MultipathFadingPath)!=null)
					{
						this._validPathTypeCh1 =true;
						this._validFadingtypeCh1 = true;
					}
				}
			}
		}
		private string PathName
		{
			get
			{
				// One-based, so index 0 shows as "Path1".
				return "Path"+(_index+1).ToString();
			}
		}
	}
}
