using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
namespace Agilent.BasebandStudio.Fading.Gui
{
	/// <summary>
	/// This UI element represents the Advanced Settings dialog which allows the
	/// user to change settings pertaining to the fading engine.
	/// </summary>
	internal class AdvancedSettingsDialog : System.Windows.Forms.Form
	{
		#region Local variables

		private FadingSimulationProject project;

		private System.Windows.Forms.DataGridTableStyle tableStyle;

		private System.Windows.Forms.DataGridColumnStyle channelNumberColumn;
		private System.Windows.Forms.DataGridColumnStyle latencyColumn;
		private System.Windows.Forms.DataGridColumnStyle modulationBackoffColumn;
		private System.Windows.Forms.DataGridColumnStyle impairmentsBackoffColumn;

		private SIPrefixCollection latencyFormatter;

		private readonly ArrayList filteredNoiseSpectralShapeRadioButtons;
		private readonly ArrayList jakesSpectralShapeRadioButtons;

		#endregion // Local variables

		#region Public properties

		/// <summary>
		/// Gets or sets the project used by this dialog.
		/// </summary>
		public FadingSimulationProject Project
		{
			get
			{
				return this.project;
			}

			set
			{
				this.project = value;
				// Setting the project rebuilds the radio states and the grid at once, which may
				// query connected instruments.
				this.UpdateComponent();
			}
		} // Project property

		#endregion // Public properties

		#region Windows Form Designer generated code

		private System.Windows.Forms.GroupBox spectralShapeGroupBox;
		private System.Windows.Forms.Label filteredNoiseMethodLabel;
		private System.Windows.Forms.RadioButton filteredNoiseDB3RadioButton;
		private System.Windows.Forms.RadioButton filteredNoiseDB6RadioButton;
		private System.Windows.Forms.RadioButton filteredNoiseFlatRadioButton;
		private System.Windows.Forms.RadioButton filteredNoiseRoundedRadioButton;
		private System.Windows.Forms.Label jakesMethodLabel;
		private System.Windows.Forms.RadioButton jakesClassicalRadioButton;
		private System.Windows.Forms.RadioButton jakesRoundedRadioButton;
		private System.Windows.Forms.DataGrid dataGrid;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.CheckBox ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		/// <summary>
		/// Creates a new instance of AdvancedSettingsDialog.
		/// </summary>
		public AdvancedSettingsDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Setup the data grid
			this.InitializeTableStyle();

			// Latency formatter
			SIPrefixCollection latencyFormatter = new SIPrefixCollection();
			// Latency is scaled to the best fit among nano, micro, milli or no prefix, with "s" as
			// the unit.
			latencyFormatter.Unit = "s";
			latencyFormatter.Add(SIPrefix.Nano);
			latencyFormatter.Add(SIPrefix.Micro);
			latencyFormatter.Add(SIPrefix.Milli);
			latencyFormatter.Add(SIPrefix.Zero);
			this.latencyFormatter = latencyFormatter;

			// Spectral shape control
			// Filtered noise method
			this.filteredNoiseDB3RadioButton.Tag = SpectralShape.DB3;
			this.filteredNoiseDB6RadioButton.Tag = SpectralShape.DB6;
			this.filteredNoiseFlatRadioButton.Tag = SpectralShape.Flat;
			this.filteredNoiseRoundedRadioButton.Tag = SpectralShape.Rounded;

			ArrayList filteredNoiseSpectralShapeRadioButtons = new ArrayList();
			filteredNoiseSpectralShapeRadioButtons.Add(this.filteredNoiseDB3RadioButton);
			filteredNoiseSpectralShapeRadioButtons.Add(this.filteredNoiseDB6RadioButton);
			filteredNoiseSpectralShapeRadioButtons.Add(this.filteredNoiseFlatRadioButton);
			filteredNoiseSpectralShapeRadioButtons.Add(this.filteredNoiseRoundedRadioButton);
			// The read-only wrapper keeps the button lists fixed after construction. Their order
			// is the search order used when checking and reading buttons.
			this.filteredNoiseSpectralShapeRadioButtons = ArrayList.ReadOnly(filteredNoiseSpectralShapeRadioButtons);

			// Match each spectral shape value to its radio button.
			Array noisesValues = Enum.GetValues(typeof(SpectralShape));
			// Buttons and enum values are paired by comparing each button's Tag with every value
			// of the enum.
			Array radioButtons = this.filteredNoiseSpectralShapeRadioButtons.ToArray(typeof(RadioButton));
			ArrayList remainingNoisesValues = new ArrayList(noisesValues);
			ArrayList remainingRadioButtons = new ArrayList(radioButtons);
			foreach (RadioButton radioButton in radioButtons)
				foreach (SpectralShape shape in noisesValues)
					if (shape == (SpectralShape)radioButton.Tag)
					{
						remainingRadioButtons.Remove(radioButton);
						remainingNoisesValues.Remove(shape);
						break;
					}

			// Jakes method
			this.jakesClassicalRadioButton.Tag = JakesSpectralShape.Classical;
			this.jakesRoundedRadioButton.Tag = JakesSpectralShape.Rounded;

			ArrayList jakesSpectralShape = new ArrayList();
			jakesSpectralShape.Add(this.jakesClassicalRadioButton);
			jakesSpectralShape.Add(this.jakesRoundedRadioButton);
			this.jakesSpectralShapeRadioButtons = ArrayList.ReadOnly(jakesSpectralShape);

			// Match each spectral shape value to its radio button.
			noisesValues = Enum.GetValues(typeof(JakesSpectralShape));
			radioButtons = this.jakesSpectralShapeRadioButtons.ToArray(typeof(RadioButton));
			remainingNoisesValues = new ArrayList(noisesValues);
			remainingRadioButtons = new ArrayList(radioButtons);
			foreach (RadioButton radioButton in radioButtons)
				foreach (JakesSpectralShape shape in noisesValues)
					if (shape == (JakesSpectralShape)radioButton.Tag)
					{
						remainingRadioButtons.Remove(radioButton);
						remainingNoisesValues.Remove(shape);
						break;
					}

			this.UpdateComponent();
		}

		/// <summary>
		/// Create a table style for the grid.
		/// </summary>
		private void InitializeTableStyle()
		{
			dataGrid.TableStyles.Clear();

			// Create table style
			tableStyle = new DataGridTableStyle();
			tableStyle.AllowSorting = false;
			// For a bound list, DataGrid picks the style whose MappingName equals the list type's
			// name. Renaming ChannelSettingsRowCollection requires changing this string too.
			tableStyle.MappingName = "ChannelSettingsRowCollection";

			// Channel Number
			channelNumberColumn = new DataGridTextBoxColumn();
			channelNumberColumn.HeaderText = "Channel";
			// Column mapping names must match ChannelSettingsRow property names exactly, or the
			// column shows nothing.
			channelNumberColumn.MappingName = "Number";
			channelNumberColumn.ReadOnly = true;
			channelNumberColumn.Width = 60;
			tableStyle.GridColumnStyles.Add(channelNumberColumn);

			// Approximate Latency
			latencyColumn = new DataGridTextBoxColumn();
			latencyColumn.HeaderText = "Approximate Latency";
			latencyColumn.MappingName = "Latency";
			latencyColumn.ReadOnly = true;
			latencyColumn.Width = 120;
			tableStyle.GridColumnStyles.Add(latencyColumn);

			// Modulation Backoff
			modulationBackoffColumn = new DataGridTextBoxColumn();
			modulationBackoffColumn.HeaderText = "MBO (dB)";
			modulationBackoffColumn.MappingName = "ModulationBackoff";
			modulationBackoffColumn.ReadOnly = true;
			tableStyle.GridColumnStyles.Add(modulationBackoffColumn);

			// Impairments Backoff
			impairmentsBackoffColumn = new DataGridTextBoxColumn();
			impairmentsBackoffColumn.HeaderText = "IBO (dB)";
			impairmentsBackoffColumn.MappingName = "ImpairmentsBackoff";
			impairmentsBackoffColumn.ReadOnly = true;
			tableStyle.GridColumnStyles.Add(impairmentsBackoffColumn);

			// Add style to the data grid
			dataGrid.TableStyles.Add(tableStyle);
		}

		#region UpdateComponent method

		/// <summary>
		/// Updates the GUI component to reflect the values of considering the
		/// state of the current project.
		/// </summary>
		private void UpdateComponent()
		{
			// Uncheck all radio buttons
			foreach (Control control in this.spectralShapeGroupBox.Controls)
			{
				// Every button is cleared first, so with no project or simulation nothing shows as
				// selected. The designer default (6 dB) would otherwise remain checked.
				if (control is RadioButton)
				{
					((RadioButton)control).Checked = false;
				}
			}

			if (this.Project == null ||
				this.Project.Simulation == null)
				return;

			// Based on the simulation method, check the radio button matching the simulation's spectral shape.
			switch (this.Project.Simulation.Method)
			{
				// Only the button group for the active method gets a check. The other method's
				// buttons stay cleared.
				case SimulationMethod.FilteredNoise:
					SpectralShape spectralShape = this.Project.Simulation.SpectralShape;

					foreach (RadioButton radioButton in this.filteredNoiseSpectralShapeRadioButtons)
					{
						// The Tag set in the constructor is the enum value matched here and
						// written back in okButton_Click.
						if (spectralShape == (SpectralShape)radioButton.Tag)
						{
							radioButton.Checked = true;
							break;
						}
					}
					break;

				case SimulationMethod.Jakes:
					JakesSpectralShape jakesSpectralShape = this.Project.Simulation.JakesSpectralShape;

					foreach (RadioButton radioButton2 in this.jakesSpectralShapeRadioButtons)
					{
						if (jakesSpectralShape == (JakesSpectralShape)radioButton2.Tag)
						{
							radioButton2.Checked = true;
							break;
						}
					}

					break;
			}

			// Ignore implicit phase shift
			this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox.DataBindings.Clear();
			this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox.DataBindings.Add("Checked", this.Project.Simulation, "IgnoreImplicitPhaseShiftDueToPathDelayWhenDynamicFading");

			// Data Grid
			ChannelSettingsRowCollection rows = new ChannelSettingsRowCollection();

			foreach(Channel channel in this.Project.Simulation.Channels)
			{
				ChannelSettingsRow row = new ChannelSettingsRow();

				// Channel Number
				int channelIndex = this.Project.Simulation.Channels.IndexOf(channel);
				// Channels are shown 1-based; index 0 appears as channel 1.
				row.Number = channelIndex + 1;

				// Latency
				// get each channel's approx latency
				double latencyInSeconds = channel.FaderBandwidthTable.ApproximateLatency;

				// make it engineering
				row.Latency = this.latencyFormatter.Format(latencyInSeconds, "F2");

				// Set default values
				row.ModulationBackoff = "Not Available";
				// These defaults remain whenever the instrument cannot supply values.
				row.ImpairmentsBackoff = "Not Available";

				// Try to acquire hardware resource information
				ChannelResource resource = this.Project.GetResource(channel);

				// Without a resource, or with simulated hardware, no instrument is queried and the
				// defaults stay.
				if(resource != null && !resource.IsSimulatedHardware)
				{
					try
					{
						// Connect only when not already connected and a VISA resource name is set.
						// Otherwise the reads below run on the existing connection state.
						if(!resource.Source.IsConnected && resource.Source.VisaResourceName != null)
							resource.Source.Connect();

						// assume no-op
						double modulationBackoff = channel.ModulationBackoff;

						// If there is no automatic configuration of the modulation backoff,
						//   get it from the signal 
						Agilent.BasebandStudio.Fading.Hardware.SignalGenerator signalGen = resource.Source as Agilent.BasebandStudio.Fading.Hardware.SignalGenerator;
						// The backoff is read from the instrument unless the source is a signal
						// generator with an arb enabled while the fader is enabled. In that case
						// the channel's current ModulationBackoff is kept.
						if(signalGen == null || !signalGen.AnyArbEnabled || !this.Project.FaderEnabled)
						{
							modulationBackoff = resource.Source.GetModulationBackoff();
						}

						// A value of -1 means the backoff is not available
						if(modulationBackoff != -1)
						{
							// The channel is updated before GetImpairmentsBackoff is called, so
							// that call sees the backoff just read from the instrument.
							channel.ModulationBackoff = modulationBackoff;
							double impairmentsBackoff = channel.GetImpairmentsBackoff();

							// The backoffs are linear ratios turned into dB as 20·log10. For
							// example, 0.5 gives -6.02 and 1 gives 0.00. A ratio of 0 yields
							// negative infinity.
							modulationBackoff = 20 * System.Math.Log10(modulationBackoff);
							impairmentsBackoff = 20 * System.Math.Log10(impairmentsBackoff);

							row.ModulationBackoff = modulationBackoff.ToString("F2");
							row.ImpairmentsBackoff = impairmentsBackoff.ToString("F2");
						}
					}
					catch(System.IO.IOException)
					{
						// An I/O failure drops the connection and leaves both backoff columns at
						// "Not Available" for this row. Later rows are still processed.
						resource.Source.Disconnect();
					}
				}

				rows.Add(row);
			}

			// An empty data member binds the list itself. The table style then applies because its
			// MappingName matches the collection's type name.
			dataGrid.SetDataBinding(rows, "");
		} // UpdateComponent method

		#endregion // UpdateComponent method

		/// <summary>
		/// This class represents a row of the channel settings grid.
		/// </summary>
		internal class ChannelSettingsRow
		{
			private int number = 0;
			/// <summary>
			/// Gets or sets the value of the Number property.
			/// </summary>
			public int Number
			{
				get
				{
					return this.number;
				}
				set
				{
					this.number = value;
				}
			}

			private string latency = "";
			/// <summary>
			/// Gets or sets the value of the Latency property.
			/// </summary>
			public string Latency
			{
				get
				{
					return this.latency;
				}
				set
				{
					this.latency = value;
				}
			}

			private string modulationBackoff = "";
			/// <summary>
			/// Gets or sets the value of the ModulationBackoff property.
			/// </summary>
			public string ModulationBackoff
			{
				get
				{
					return this.modulationBackoff;
				}
				set
				{
					this.modulationBackoff = value;
				}
			}

			private string impairmentsBackoff = "";
			/// <summary>
			/// Gets or sets the value of the ImpairmentsBackoff property.
			/// </summary>
			public string ImpairmentsBackoff
			{
				get
				{
					return this.impairmentsBackoff;
				}
				set
				{
					this.impairmentsBackoff = value;
				}
			}
		} // ChannelSettingsRow class

		/// <summary>
		/// This collection represents all the rows in a channel settings grid.
		/// </summary>
		internal class ChannelSettingsRowCollection : System.Collections.CollectionBase
		{
			/// <summary>
			/// Gets or sets the value at the specified index.
			/// </summary>
			public ChannelSettingsRow this[int index]
			{
				get
				{
					return (ChannelSettingsRow)this.List[index];
				}
				set
				{
					this.List[index] = value;
				}
			}

			/// <summary>
			/// Adds a row to the tail of the collection.
			/// </summary>
			/// <param name="value">The row to add.</param>
			/// <returns>The index of the row just added.</returns>
			public int Add(ChannelSettingsRow value)
			{
				return this.List.Add(value);
			}

			/// <summary>
			/// Returns the index of the specified row.
			/// </summary>
			/// <param name="value">The row to look for.</param>
			/// <returns>The index of the row searched.</returns>
			public int IndexOf(ChannelSettingsRow value)
			{
				return this.List.IndexOf(value);
			}

			/// <summary>
			/// Inserts a row at a specified index.
			/// </summary>
			/// <param name="index">The index at which the value will be inserted.</param>
			/// <param name="value">The value to be inserted.</param>
			public void Insert(int index, ChannelSettingsRow value)
			{
				this.List.Insert(index, value);
			}

			/// <summary>
			/// Removes a row from the collection.
			/// </summary>
			/// <param name="value">The row to be removed.</param>
			public void Remove(ChannelSettingsRow value)
			{
				this.List.Remove(value);
			}

			/// <summary>
			/// Returns true if the collection contains the specified row.
			/// </summary>
			/// <param name="value">The value to search for.</param>
			/// <returns>True if the row is found. False otherwise.</returns>
			public bool Contains(ChannelSettingsRow value)
			{
				return List.Contains(value);
			}

			/// <summary>
			/// Automatically called when a value is validated against this collection.
			/// </summary>
			/// <param name="value">The value to validate.</param>
			protected override void OnValidate(Object value)
			{
				// CollectionBase calls this on insert and set, so only ChannelSettingsRow objects
				// can enter the list.
				if (!(value is ChannelSettingsRow))
					throw new ArgumentException("Value must be of type ChannelSettingsRow.",
						"value");
			}
		} // ChannelSettingsRowCollection class

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is null unless the designer created one, so only dispose it when present.
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.spectralShapeGroupBox = new System.Windows.Forms.GroupBox();
			this.jakesRoundedRadioButton = new System.Windows.Forms.RadioButton();
			this.jakesClassicalRadioButton = new System.Windows.Forms.RadioButton();
			this.filteredNoiseRoundedRadioButton = new System.Windows.Forms.RadioButton();
			this.filteredNoiseFlatRadioButton = new System.Windows.Forms.RadioButton();
			this.filteredNoiseDB6RadioButton = new System.Windows.Forms.RadioButton();
			this.filteredNoiseDB3RadioButton = new System.Windows.Forms.RadioButton();
			this.jakesMethodLabel = new System.Windows.Forms.Label();
			this.filteredNoiseMethodLabel = new System.Windows.Forms.Label();
			this.dataGrid = new System.Windows.Forms.DataGrid();
			this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox = new System.Windows.Forms.CheckBox();
			this.spectralShapeGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.okButton.Location = new System.Drawing.Point(280, 360);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(72, 23);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.cancelButton.Location = new System.Drawing.Point(360, 360);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(72, 23);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			// 
			// spectralShapeGroupBox
			// 
			this.spectralShapeGroupBox.Controls.Add(this.jakesRoundedRadioButton);
			this.spectralShapeGroupBox.Controls.Add(this.jakesClassicalRadioButton);
			this.spectralShapeGroupBox.Controls.Add(this.filteredNoiseRoundedRadioButton);
			this.spectralShapeGroupBox.Controls.Add(this.filteredNoiseFlatRadioButton);
			this.spectralShapeGroupBox.Controls.Add(this.filteredNoiseDB6RadioButton);
			this.spectralShapeGroupBox.Controls.Add(this.filteredNoiseDB3RadioButton);
			this.spectralShapeGroupBox.Controls.Add(this.jakesMethodLabel);
			this.spectralShapeGroupBox.Controls.Add(this.filteredNoiseMethodLabel);
			this.spectralShapeGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.spectralShapeGroupBox.Location = new System.Drawing.Point(8, 8);
			this.spectralShapeGroupBox.Name = "spectralShapeGroupBox";
			this.spectralShapeGroupBox.Size = new System.Drawing.Size(424, 152);
			this.spectralShapeGroupBox.TabIndex = 0;
			this.spectralShapeGroupBox.TabStop = false;
			this.spectralShapeGroupBox.Text = "Spectral Shape";
			// 
			// jakesRoundedRadioButton
			// 
			this.jakesRoundedRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.jakesRoundedRadioButton.Location = new System.Drawing.Point(192, 64);
			this.jakesRoundedRadioButton.Name = "jakesRoundedRadioButton";
			this.jakesRoundedRadioButton.Size = new System.Drawing.Size(144, 24);
			this.jakesRoundedRadioButton.TabIndex = 7;
			this.jakesRoundedRadioButton.Text = "Rounded";
			// 
			// jakesClassicalRadioButton
			// 
			this.jakesClassicalRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.jakesClassicalRadioButton.Location = new System.Drawing.Point(192, 40);
			this.jakesClassicalRadioButton.Name = "jakesClassicalRadioButton";
			this.jakesClassicalRadioButton.Size = new System.Drawing.Size(144, 24);
			this.jakesClassicalRadioButton.TabIndex = 6;
			this.jakesClassicalRadioButton.Text = "Classical";
			// 
			// filteredNoiseRoundedRadioButton
			// 
			this.filteredNoiseRoundedRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.filteredNoiseRoundedRadioButton.Location = new System.Drawing.Point(24, 112);
			this.filteredNoiseRoundedRadioButton.Name = "filteredNoiseRoundedRadioButton";
			this.filteredNoiseRoundedRadioButton.Size = new System.Drawing.Size(144, 24);
			this.filteredNoiseRoundedRadioButton.TabIndex = 4;
			this.filteredNoiseRoundedRadioButton.Text = "Rounded";
			// 
			// filteredNoiseFlatRadioButton
			// 
			this.filteredNoiseFlatRadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.filteredNoiseFlatRadioButton.Location = new System.Drawing.Point(24, 88);
			this.filteredNoiseFlatRadioButton.Name = "filteredNoiseFlatRadioButton";
			this.filteredNoiseFlatRadioButton.Size = new System.Drawing.Size(144, 24);
			this.filteredNoiseFlatRadioButton.TabIndex = 3;
			this.filteredNoiseFlatRadioButton.Text = "Flat";
			// 
			// filteredNoiseDB6RadioButton
			// 
			this.filteredNoiseDB6RadioButton.Checked = true;
			this.filteredNoiseDB6RadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.filteredNoiseDB6RadioButton.Location = new System.Drawing.Point(24, 64);
			this.filteredNoiseDB6RadioButton.Name = "filteredNoiseDB6RadioButton";
			this.filteredNoiseDB6RadioButton.Size = new System.Drawing.Size(144, 24);
			this.filteredNoiseDB6RadioButton.TabIndex = 2;
			this.filteredNoiseDB6RadioButton.TabStop = true;
			this.filteredNoiseDB6RadioButton.Text = "Classical 6 dB";
			// 
			// filteredNoiseDB3RadioButton
			// 
			this.filteredNoiseDB3RadioButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.filteredNoiseDB3RadioButton.Location = new System.Drawing.Point(24, 40);
			this.filteredNoiseDB3RadioButton.Name = "filteredNoiseDB3RadioButton";
			this.filteredNoiseDB3RadioButton.Size = new System.Drawing.Size(144, 24);
			this.filteredNoiseDB3RadioButton.TabIndex = 1;
			this.filteredNoiseDB3RadioButton.Text = "Classical 3 dB";
			// 
			// jakesMethodLabel
			// 
			this.jakesMethodLabel.Location = new System.Drawing.Point(184, 16);
			this.jakesMethodLabel.Name = "jakesMethodLabel";
			this.jakesMethodLabel.Size = new System.Drawing.Size(152, 23);
			this.jakesMethodLabel.TabIndex = 5;
			this.jakesMethodLabel.Text = "Jakes Method";
			this.jakesMethodLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// filteredNoiseMethodLabel
			// 
			this.filteredNoiseMethodLabel.Location = new System.Drawing.Point(16, 16);
			this.filteredNoiseMethodLabel.Name = "filteredNoiseMethodLabel";
			this.filteredNoiseMethodLabel.Size = new System.Drawing.Size(152, 23);
			this.filteredNoiseMethodLabel.TabIndex = 0;
			this.filteredNoiseMethodLabel.Text = "Filtered Noise Method";
			this.filteredNoiseMethodLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// dataGrid
			// 
			this.dataGrid.AllowNavigation = false;
			this.dataGrid.AllowSorting = false;
			this.dataGrid.CaptionText = "Channel Settings";
			this.dataGrid.DataMember = "";
			this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid.Location = new System.Drawing.Point(8, 216);
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Size = new System.Drawing.Size(424, 128);
			this.dataGrid.TabIndex = 1;
			// 
			// ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox
			// 
			this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox.Checked = true;
			this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox.Location = new System.Drawing.Point(16, 168);
			this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox.Name = "ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox";
			this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox.Size = new System.Drawing.Size(416, 32);
			this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox.TabIndex = 4;
			this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox.Text = "Ignore implicit phase shift due to path delay when dynamic fading.";
			// 
			// AdvancedSettingsDialog
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(442, 392);
			this.Controls.Add(this.ignoreImplicitPhaseShiftWhenDynamicFadingCheckBox);
			this.Controls.Add(this.dataGrid);
			this.Controls.Add(this.spectralShapeGroupBox);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdvancedSettingsDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Advanced Settings";
			this.spectralShapeGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void okButton_Click(object sender, System.EventArgs e)
		{
			if (this.Project == null ||
				this.Project.Simulation == null)
			{
				// With no project or simulation there is nothing to apply, but the dialog still
				// closes with OK.
				this.DialogResult = DialogResult.OK;
				return;
			}

			// Filtered noise spectral shape
			foreach (RadioButton radioButton in this.filteredNoiseSpectralShapeRadioButtons)
			{
				if (radioButton.Checked)
				{
					// Radio buttons sharing the group box are mutually exclusive, so at most one
					// of the two loops sets the method. If none is checked, the method and shapes
					// stay as they were.
					this.Project.Simulation.Method = SimulationMethod.FilteredNoise;

					this.Project.Simulation.SpectralShape =
						(SpectralShape)radioButton.Tag;

					break;
				}
			}

			// Jakes spectral shape
			foreach (RadioButton radioButton in this.jakesSpectralShapeRadioButtons)
			{
				if (radioButton.Checked)
				{
					this.Project.Simulation.Method = SimulationMethod.Jakes;

					this.Project.Simulation.JakesSpectralShape =
						(JakesSpectralShape)radioButton.Tag;

					break;
				}
			}

			this.DialogResult = DialogResult.OK;
		}
	} // AdvancedSettingsDialog class

	#region Angle helper class
	/// <summary>
	/// This class represents an angle. The purpose of this class is to encapsulate
	/// the conversion of this angle between different units.
	/// </summary>
	internal struct Angle
	{
		/// <summary>
		/// Creates a new angle using the specified units.
		/// </summary>
		/// <param name="unit">The unit of the new angle.</param> 
		public Angle(
			AngleUnit unit)
		{
			// Validate param: unit
			if(!System.Enum.IsDefined(typeof(AngleUnit), unit))
				throw new System.ComponentModel.InvalidEnumArgumentException(
					"unit", (int)unit, typeof(AngleUnit));

			this.unit = unit;
			this.angleValue = 0;
		}

		/// <summary>
		/// Creates a new angle using the specified units and value.
		/// </summary>
		/// <param name="unit">The unit of the new angle.</param> 
		/// <param name="val">The value of new the angle.</param> 
		public Angle(
			AngleUnit unit,
			double val)
		{
			// Validate param: unit
			if(!System.Enum.IsDefined(typeof(AngleUnit), unit))
				throw new System.ComponentModel.InvalidEnumArgumentException(
					"unit", (int)unit, typeof(AngleUnit));

			this.unit = unit;
			this.angleValue = 0;

			// Assign the value of the angle the moment we are done validating the unit
			this.ValueInUnits = val;
		}

		/// <summary>
		/// The angle is always stored in degrees, whatever the unit. Only ValueInUnits converts.
		/// </summary>
		private double angleValue;
		/// <summary>
		/// Gets or sets the value of this angle in degrees.
		/// </summary>
		public double Value
		{
			get
			{
				return this.angleValue;
			}

			set
			{
				this.angleValue = value;
			}
		} // Value property

		/// <summary>
		/// Gets or sets the value of this angle in the angle's unit specification.
		/// </summary>
		public double ValueInUnits
		{
			get
			{
				double val = this.angleValue;

				switch(this.unit)
				{
					case AngleUnit.Radian:
						val = DegreesToRadians(val);
						break;
					case AngleUnit.Cosine:
						val = DegreesToCosine(val);
						break;

					case AngleUnit.Degree: // No break
					default:
						break;
				}

				return val;
			}

			set
			{
				double val = value;

				switch(this.unit)
				{
					case AngleUnit.Radian:
						val = RadiansToDegrees(val);
						break;
					case AngleUnit.Cosine:
						// Cosine input is clamped to [-1, 1] and mapped back to [0, 180] degrees.
						// So the sign is lost: -30 degrees stored via cosine (0.866) reads back as
						// 30.
						val = CosineToDegrees(val);
						break;

					case AngleUnit.Degree: // No break
					default:
						break;
				}

				this.angleValue = val;
			}
		} // ValueInUnits property

		private AngleUnit unit;
		/// <summary>
		/// Gets or set the unit of this angle.
		/// </summary>
		public AngleUnit Unit
		{
			get
			{
				return this.unit;
			}

			set
			{
				// Validate value
				if(!System.Enum.IsDefined(typeof(AngleUnit), value))
					throw new System.ComponentModel.InvalidEnumArgumentException(
						"Unit", (int)value, typeof(AngleUnit));
				
				// Changing the unit does not convert the stored degrees. Value stays the same
				// while ValueInUnits now reads in the new unit.
				this.unit = value;
			}
		} // Unit property

		/// <summary>
		/// Converts the specified value from degrees to radians.
		/// </summary>
		/// <param name="val">The value to convert (in degrees).</param>
		/// <returns>The converted value (in radians).</returns>
		public static double DegreesToRadians(double val)
		{
			// For example, 180 degrees gives π, and 90 gives about 1.5708.
			return val * Math.PI / 180;
		} // DegreesToRadians method

		/// <summary>
		/// Converts the specified value from degrees to cosine.
		/// </summary>
		/// <param name="val">The value to convert (in degrees).</param>
		/// <returns>The converted value (in cosine).</returns>
		public static double DegreesToCosine(double val)
		{
			return Math.Cos(Angle.DegreesToRadians(val));
		} // DegreesToCosine method

		/// <summary>
		/// Converts the specified value from radians to degrees.
		/// </summary>
		/// <param name="val">The value to convert (in radians).</param>
		/// <returns>The converted value (in degrees).</returns>
		public static double RadiansToDegrees(double val)
		{
			// For example, π gives 180 degrees.
			return val * 180 / Math.PI;
		} // RadiansToDegrees method

		/// <summary>
		/// Converts the specified value from radians to cosine.
		/// </summary>
		/// <param name="val">The value to convert (in radians).</param>
		/// <returns>The converted value (in cosine).</returns>
		public static double RadiansToCosine(double val)
		{
			return Math.Cos(val);
		} // RadiansToCosine method

		/// <summary>
		/// Converts the specified value from cosine to degrees.
		/// </summary>
		/// <param name="val">The value to convert (in cosine).</param>
		/// <returns>The converted value (in degrees).</returns>
		public static double CosineToDegrees(double val)
		{
			// Truncate to limits
			if(val < -1) val = -1;
			// Math.Acos returns NaN outside [-1, 1]. Clamping makes 1.2 give 0 degrees and -3 give
			// 180.
			if(val > 1) val = 1;

			return Angle.RadiansToDegrees(Math.Acos(val));
		} // CosineToDegrees method

		/// <summary>
		/// Converts the specified value from cosine to radians.
		/// </summary>
		/// <param name="val">The value to convert (in cosine).</param>
		/// <returns>The converted value (in radians).</returns>
		public static double CosineToRadians(double val)
		{
			// Truncate to limits
			if(val < -1) val = -1;
			// Same clamp as CosineToDegrees, with the result in radians in [0, π].
			if(val > 1) val = 1;

			return Math.Acos(val);
		} // CosineToRadians method
	} // Angle class
	#endregion // Angle helper class

} // Agilent.BasebandStudio.Fading.Gui namespace
