using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Agilent.BasebandStudio.Fading;
using Agilent.BasebandStudio.Fading.Gui;
using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.HwSystem;
using Xunit;

// The main window closes with Application.Exit, which closes every open form of the process: these
// tests run on their own, after the others.
[CollectionDefinition("Fading program", DisableParallelization = true)]
public class FadingProgramCollection { }

// The program's main window, on simulated hardware with the startup dialog switched off. A
// process holds one (it sets up the spreadsheet manager for good): it opens before the tests of the
// class and closes after them.
public sealed class MainWindow : IDisposable
{
	internal readonly MainForm Form;

	public MainWindow()
	{
		SystemConfigurationManager.CurrentUserHwSystem = new DualChannelSigGens_HwSystem();
		Options.DontShowStartupDialog = true;
		Form = new MainForm();
		Form.Show();
		Application.DoEvents();
	}

	public void Dispose()
	{
		Form.Project.NeedsSave = false;
		Form.Close();
		Application.DoEvents();
		bool closed = !Form.Visible;
		Form.Dispose();
		if (!closed) throw new InvalidOperationException("The main window stayed open.");
	}
}

// The fading program (Fading and Fading.Gui) run as MainForm and its dialogs join it, on simulated hardware.
// Private fields of the program are reached by reflection.
[Collection("Fading program")]
public class FadingProgramTests : IClassFixture<MainWindow>
{
	readonly MainForm form;

	public FadingProgramTests(MainWindow window)
	{
		form = window.Form;
	}

	internal static object Field(object target, string name)
	{
		return target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	// As the startup dialog's "simulated hardware configuration" and the System Configuration
	// dialog's OK make it the current system.
	static void UseSimulated(Base_HwSystem hwSystem)
	{
		SystemConfigurationManager.CurrentUserHwSystem = hwSystem;
	}

	ChannelDetails FirstChannelPage()
	{
		return (ChannelDetails)((TabControl)Field(form, "tabControl")).TabPages[0].Controls[0];
	}

	// File > New in the main window (its changes dropped).
	ChannelDetails NewInMainWindow()
	{
		form.Project.NeedsSave = false;
		FadingHardwareTests.Invoke(form, "newMenuItem_Click", null, EventArgs.Empty);
		return FirstChannelPage();
	}

	static FadingSimulationProject NewDualChannelProject()
	{
		UseSimulated(new DualChannelSigGens_HwSystem());
		FadingSimulationProject project = new FadingSimulationProject();
		project.New();
		return project;
	}

	[Fact]
	public void SimulatedSystemBecomesCurrentAndStaysCurrentAtNextStart()
	{
		UseSimulated(new DualChannelSigGens_HwSystem());
		// What a new start reads: the saved choice, not the cached object.
		typeof(SystemConfigurationManager).GetField("currentUserHwSystemInitialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		Base_HwSystem current = SystemConfigurationManager.CurrentUserHwSystem;
		Assert.IsType<DualChannelSigGens_HwSystem>(current);
		Assert.True(current.IsSimulation);

		FadingSimulationProject project = new FadingSimulationProject();
		Assert.Equal(2, project.Resources.Count);
		project.New();
		Assert.Equal(2, project.Simulation.Channels.Count);
	}

	[Fact]
	public void ProjectWithTwoChannelsAndPathsIsSavedAndOpenedWithItsSettings()
	{
		FadingSimulationProject project = NewDualChannelProject();
		MultipathFadingChannel first = (MultipathFadingChannel)project.Simulation.Channels[0];
		first.CarrierFrequency = 2.14E9;
		first.CarrierPower = -20;
		first.AwgnEnabled = true;
		first.Paths[1].Enabled = true;
		first.Paths[1].Delay = 1.5E-6;
		first.Paths[1].Loss = 6;
		first.Paths[1].FadingType = FadingType.Rician;
		first.Paths[1].RicianKFactor = 3;
		MultipathFadingChannel second = (MultipathFadingChannel)project.Simulation.Channels[1];
		second.Enabled = false;
		second.Paths.RemoveAt(second.Paths.Count - 1);
		Assert.True(project.NeedsSave);

		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".fdr");
		try
		{
			project.SaveAs(file);
			Assert.False(project.NeedsSave);

			FadingSimulationProject opened = new FadingSimulationProject(file);
			Assert.Equal(file, opened.FileName);
			Assert.Equal(2, opened.Simulation.Channels.Count);
			MultipathFadingChannel a = (MultipathFadingChannel)opened.Simulation.Channels[0];
			Assert.Equal(2.14E9, a.CarrierFrequency);
			Assert.Equal(-20, a.CarrierPower, 6);
			Assert.True(a.AwgnEnabled);
			Assert.Equal(first.Paths.Count, a.Paths.Count);
			Assert.True(a.Paths[1].Enabled);
			Assert.Equal(1.5E-6, a.Paths[1].Delay);
			Assert.Equal(6, a.Paths[1].Loss);
			Assert.Equal(FadingType.Rician, a.Paths[1].FadingType);
			Assert.Equal(3, a.Paths[1].RicianKFactor);
			Assert.Equal(first.FaderBandwidth, a.FaderBandwidth);
			MultipathFadingChannel b = (MultipathFadingChannel)opened.Simulation.Channels[1];
			Assert.False(b.Enabled);
			Assert.Equal(second.Paths.Count, b.Paths.Count);

			// A file can create no object of a type that a simulation does not hold.
			first.ExtendedProperties["Foreign"] = new Version(1, 0);
			project.SaveAs(file);
			Assert.Throws<System.Runtime.Serialization.SerializationException>(() => opened.Open(file));
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void CopyChannelExcludingPowerKeepsTheTargetPowers()
	{
		FadingSimulation simulation = NewDualChannelProject().Simulation;
		simulation.Channels[0].CarrierPower = -20;
		simulation.Channels[0].Paths[2].Enabled = true;
		simulation.Channels[1].CarrierPower = -50;
		double noisePower = simulation.Channels[1].NoisePower;

		simulation.CopyChannelExcludingPower(0, 1);

		Assert.True(simulation.Channels[1].Paths[2].Enabled);
		Assert.Equal(-50, simulation.Channels[1].CarrierPower, 6);
		Assert.Equal(noisePower, simulation.Channels[1].NoisePower, 6);
		Assert.Equal(-20, simulation.Channels[0].CarrierPower, 6);
	}

	[Fact]
	public void TotalPowerWithTheCarrierToNoiseRatioHeldIsReached()
	{
		Channel channel = StandardChannels.Default;
		channel.AwgnEnabled = true;
		double ratio = channel.GetCarrierToNoiseRatio();

		// The noise counts fader bandwidth / symbol rate times; that ratio is above one here.
		channel.SetTotalPower(-30, AwgnConstraint.CarrierToNoiseRatio);

		Assert.Equal(-30, channel.GetTotalPower(), 2);
		Assert.Equal(ratio, channel.GetCarrierToNoiseRatio(), 6);
	}

	[Fact]
	public void SpeedSetAfterOpeningAProjectOfAnEarlierStartGoesToAllPaths()
	{
		MultipathFadingChannel channel = (MultipathFadingChannel)NewDualChannelProject().Simulation.Channels[0];
		// Path 1 as a project saved by an earlier start of the program brings it: an older start
		// time and a higher count.
		typeof(MultipathFadingPath).GetField("vehicleSpeedSetClassInitTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(channel.Paths[0], DateTime.Now.AddDays(-1));
		typeof(MultipathFadingPath).GetField("vehicleSpeedSetCounterValue", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(channel.Paths[0], 1000000L);

		// Filtered noise: the speed just set goes to every path.
		channel.Paths[1].VehicleSpeed = 50;

		Assert.Equal(50, channel.Paths[0].VehicleSpeed, 6);
	}

	[Fact]
	public void CopyChannelCopiesAMovingPropagationChannelWithItsPeriod()
	{
		FadingSimulation simulation = NewDualChannelProject().Simulation;
		MovingPropagationChannel moving = new MovingPropagationChannel();
		moving.Paths[1].Period = 20;
		simulation.Channels[0] = moving;

		simulation.CopyChannel(0, 1);

		Assert.Equal(20, ((MovingPropagationChannel)simulation.Channels[1]).Paths[0].Period);
	}

	[Fact]
	public void CarrierToNoiseRatioOutOfRangeIsRefusedWithASuggestedValue()
	{
		Channel channel = StandardChannels.Default;
		channel.CarrierPower = -150;
		double before = channel.NoisePower;

		// N = C - C/N would fall below the minimum noise power of -170 dBm.
		ParameterOutOfRangeException e = Assert.Throws<ParameterOutOfRangeException>(
			() => channel.SetCarrierToNoiseRatio(50, AwgnConstraint.CarrierPower));
		Assert.Equal(before, channel.NoisePower);
		Assert.Equal(20, (double)e.SuggestedValue, 6);

		// The channel page retries with the suggestion.
		channel.SetCarrierToNoiseRatio((double)e.SuggestedValue, AwgnConstraint.CarrierPower);
		Assert.Equal(20, channel.GetCarrierToNoiseRatio(), 6);
		Assert.Throws<ArgumentOutOfRangeException>(() => channel.SetCarrierToNoiseRatio(Channel.MaxCarrierToNoiseRatio + 1, AwgnConstraint.CarrierPower));
	}

	[Fact]
	public void MorePathsThanTheFaderBandwidthAllowsNarrowTheBandwidth()
	{
		Channel channel = StandardChannels.Default;
		channel.SetFaderBandwidth(80E6);
		Assert.Equal(80E6, channel.FaderBandwidth, 0);
		Assert.Equal(12, channel.FaderBandwidthTable.MaxPathsPerChannel);

		channel.Paths.Add(new MultipathFadingPath());
		Assert.Equal(40E6, channel.FaderBandwidth, 0);
		Assert.True(channel.FaderBandwidthTable.MaxPathsPerChannel >= channel.Paths.Count);

		// Auto: the narrowest bandwidth that passes 1.6 x the symbol rate.
		channel.AutoCalculateFaderBandwidth = true;
		channel.SymbolRate = 3.84E6;
		Assert.InRange(channel.FaderBandwidth, 1.6 * 3.84E6, 2 * 1.6 * 3.84E6);
	}

	[Fact]
	public void MainWindowShowsTheChannelsAndLoadsAStandardModel()
	{
		ChannelDetails details = NewInMainWindow();
		Assert.StartsWith("Agilent Baseband Studio for Fading - ", form.Text);
		TabControl tabs = (TabControl)Field(form, "tabControl");
		Assert.Equal(2, tabs.TabPages.Count);

		// Standard Path Config > IEEE 802.16 > SUI-3 on channel 1; the simulation already uses
		// the model's method, so no question is asked.
		FadingSimulationProject project = form.Project;
		project.Simulation.Method = SimulationMethod.Jakes;
		project.Simulation.JakesSpectralShape = JakesSpectralShape.Rounded;
		double carrier = project.Simulation.Channels[0].CarrierFrequency;
		ContextMenu menu = (ContextMenu)Field(details, "standardChannelsContextMenu");
		MenuItem folder = Find(menu.MenuItems, "IEEE 802.16");
		Find(folder.MenuItems, "SUI-3").PerformClick();

		MultipathFadingChannel channel = (MultipathFadingChannel)project.Simulation.Channels[0];
		Assert.Equal(carrier, channel.CarrierFrequency);
		Assert.Equal(12, channel.Paths.Count);
		Assert.Equal(0.9E-6, channel.Paths[2].Delay, 12);
		Assert.Equal(10, channel.Paths[2].Loss);
		Assert.Equal(FadingType.Rician, channel.Paths[0].FadingType);
		Assert.Equal(0.3, channel.Paths[1].DopplerFrequency, 6);
		Assert.Equal(0.5, channel.Paths[2].DopplerFrequency, 6);
		Assert.False(channel.Paths[3].Enabled);
		Assert.Same(channel, details.Channel);
	}

	[Fact]
	public void FadingTypePickedInItsCellIsKeptAndAHeaderClickSortsNothing()
	{
		ChannelDetails details = NewInMainWindow();
		object paths = Field(Field(details, "pathsDataGrid"), "multipathFadingPathsDataGrid");
		DataGrid grid = (DataGrid)Field(paths, "dataGrid");
		DataGridColumnStyle column = (DataGridColumnStyle)Field(paths, "fadingTypeColumn");

		// Into the cell of path 2, pick Rician in its combo box, and on to another row.
		grid.CurrentCell = new DataGridCell(1, grid.TableStyles[0].GridColumnStyles.IndexOf(column));
		((ComboBox)Field(column, "comboBox")).SelectedValue = FadingType.Rician;
		grid.CurrentCell = new DataGridCell(2, 0);
		Assert.Equal(FadingType.Rician, ((MultipathFadingChannel)details.Channel).Paths[1].FadingType);

		// A mouse press on the Path header.
		System.Drawing.Rectangle cell = grid.GetCellBounds(0, 0);
		MouseEventArgs press = new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y - 4, 0);
		Assert.Equal(DataGrid.HitTestType.ColumnHeader, grid.HitTest(press.X, press.Y).Type);
		FadingHardwareTests.Invoke(grid, "OnMouseDown", press);
		Assert.Equal(FadingType.Rician, ((MultipathFadingChannel)details.Channel).Paths[1].FadingType);
	}

	[Fact]
	public void PathsBandwidthConfigTakesASui2ChannelOnFlatFilteredNoiseTo24Paths()
	{
		ChannelDetails details = NewInMainWindow();
		FadingSimulationProject project = form.Project;
		project.Simulation.Method = SimulationMethod.Jakes;
		project.Simulation.JakesSpectralShape = JakesSpectralShape.Rounded;
		Find(Find(((ContextMenu)Field(details, "standardChannelsContextMenu")).MenuItems, "IEEE 802.16").MenuItems, "SUI-2").PerformClick();
		// Advanced Settings: Filtered Noise, Flat; the main window then builds its channel pages anew.
		project.Simulation.Method = SimulationMethod.FilteredNoise;
		project.Simulation.SpectralShape = SpectralShape.Flat;
		FadingHardwareTests.Invoke(form, "ResetChannelDetailsTabPages");
		details = FirstChannelPage();

		// Paths - Bandwidth Config: the 24 paths row, OK; on a screen where the new rows show.
		form.Size = new System.Drawing.Size(1280, 1024);
		Application.DoEvents();
		Timer timer = new Timer();
		timer.Interval = 200;
		timer.Tick += delegate
		{
			foreach (Form open in Application.OpenForms)
			{
				if (!(open is PathsBandwidthDialog)) continue;
				timer.Stop();
				foreach (ListViewItem row in ((ListView)Field(open, "rowsListView")).Items) row.Selected = row.Text == "24";
				((Button)open.AcceptButton).PerformClick();
				break;
			}
		};
		timer.Start();
		FadingHardwareTests.Invoke(details, "pathsBandwidthConfigButton_Click", null, EventArgs.Empty);

		MultipathFadingChannel channel = (MultipathFadingChannel)project.Simulation.Channels[0];
		Assert.Same(channel, details.Channel);
		Assert.Equal(24, channel.Paths.Count);
		Assert.Equal(40E6, channel.FaderBandwidthTable.MaxFaderBandwidth, 0);
		// Filtered noise: every path takes the most recently set speed.
		Assert.Equal(channel.Paths[2].VehicleSpeed, channel.Paths[23].VehicleSpeed);
		Assert.Equal(1.1E-6, channel.Paths[2].Delay, 12);
	}

	[Fact]
	public void CorrelationAndAdvancedSettingsAreKeptInASavedProject()
	{
		FadingSimulationProject project = NewDualChannelProject();
		FadingSimulation simulation = project.Simulation;
		simulation.Channels[0].Paths[1].Enabled = true;
		simulation.Channels[1].Paths[1].Enabled = true;
		simulation.DualChannelCorrelation.Enabled = true;
		simulation.DualChannelCorrelation[1] = 0.5;
		simulation.NChannelCorrelation[0, 1] = 0.25;
		simulation.Method = SimulationMethod.Jakes;
		simulation.JakesSpectralShape = JakesSpectralShape.Rounded;
		simulation.SpectralShape = SpectralShape.Flat;
		simulation.IgnoreImplicitPhaseShiftDueToPathDelayWhenDynamicFading = false;

		string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".fdr");
		try
		{
			project.SaveAs(file);
			FadingSimulation opened = new FadingSimulationProject(file).Simulation;

			Assert.True(opened.DualChannelCorrelation.Enabled);
			Assert.Equal(0.5, opened.DualChannelCorrelation[1]);
			Assert.False(opened.NChannelCorrelation.Enabled);
			Assert.Equal(0.25, opened.NChannelCorrelation[1, 0]);
			Assert.Equal(SimulationMethod.Jakes, opened.Method);
			Assert.Equal(JakesSpectralShape.Rounded, opened.JakesSpectralShape);
			Assert.Equal(SpectralShape.Flat, opened.SpectralShape);
			Assert.False(opened.IgnoreImplicitPhaseShiftDueToPathDelayWhenDynamicFading);
		}
		finally
		{
			File.Delete(file);
		}
	}

	[Fact]
	public void OptionsDialogSettingIsKeptInTheRegistry()
	{
		int before = Options.RecentFilesDisplayCount;
		try
		{
			OptionsDialog dialog = new OptionsDialog();
			((NumericUpDown)Field(dialog, "recentFilesNumericUpDown")).Value = 6;
			FadingHardwareTests.Invoke(dialog, "okButton_Click", null, EventArgs.Empty);
			Assert.Equal(DialogResult.OK, dialog.DialogResult);

			using (Microsoft.Win32.RegistryKey key = UserAppDataRegistry.GetRegistryKey().OpenSubKey("Options"))
			{
				Assert.Equal(6, key.GetValue("RecentFilesDisplayCount"));
			}
			Assert.Equal(6, ((NumericUpDown)Field(new OptionsDialog(), "recentFilesNumericUpDown")).Value);
		}
		finally
		{
			Options.RecentFilesDisplayCount = before;
		}
	}

	static MenuItem Find(Menu.MenuItemCollection items, string text)
	{
		foreach (MenuItem item in items)
		{
			if (item.Text == text) return item;
		}
		throw new InvalidOperationException("No menu item " + text);
	}

	[Fact]
	public void PowerMeasurementProgressEndsAt2PowerNSamplesForTheMeanAndLaterForTheExponential()
	{
		Agilent.BasebandStudio.N5101A.N5101ASession card = Agilent.BasebandStudio.N5101A.N5101AExplorer.Find("1,0").CreateSession();
		try
		{
			BasebandPowerMeasurement measurement = new BasebandPowerMeasurement(card);
			measurement.N = 4;
			measurement.StartMeasurement();
			// The card's counters as they stand after 2^4 samples (FINE at zero).
			card.WriteU2Register(0xF4, 0);
			Assert.Equal(100, measurement.GetProgressPercentage());

			// Weight 2^-4: (15/16)^k falls to 10^-3 at k = 108, so 16 samples are 14 %.
			measurement.AveragingMode = BasebandPowerAveragingMode.Exponential;
			measurement.StartMeasurement();
			Assert.Equal(14, measurement.GetProgressPercentage());
		}
		finally
		{
			card.Close();
		}
	}

	[Fact]
	public void FadingTypeCellKeepsATypeTheMethodDoesNotOfferAndJakesOffersRayleighShift()
	{
		ChannelDetails details = NewInMainWindow();
		object paths = Field(Field(details, "pathsDataGrid"), "multipathFadingPathsDataGrid");
		DataGrid grid = (DataGrid)Field(paths, "dataGrid");
		DataGridColumnStyle column = (DataGridColumnStyle)Field(paths, "fadingTypeColumn");

		// Filtered noise offers no Rayleigh Shift; a path that holds it keeps it when its cell is
		// entered and left.
		MultipathFadingChannel channel = (MultipathFadingChannel)details.Channel;
		channel.Paths[1].FadingType = FadingType.RayleighWithFrequencyShift;
		grid.CurrentCell = new DataGridCell(1, grid.TableStyles[0].GridColumnStyles.IndexOf(column));
		grid.CurrentCell = new DataGridCell(2, 0);
		Assert.Equal(FadingType.RayleighWithFrequencyShift, channel.Paths[1].FadingType);

		// Advanced Settings: Jakes; the new channel pages offer every type but Nakagami.
		form.Project.Simulation.Method = SimulationMethod.Jakes;
		FadingHardwareTests.Invoke(form, "ResetChannelDetailsTabPages");
		paths = Field(Field(FirstChannelPage(), "pathsDataGrid"), "multipathFadingPathsDataGrid");
		Assert.Equal(6, ((ComboBox)Field(Field(paths, "fadingTypeColumn"), "comboBox")).Items.Count);
	}

	[Fact]
	public void FailedSaveKeepsTheSaveDialogOpen()
	{
		NewInMainWindow();
		// Saved into a folder that does not exist; the error box is closed.
		((SaveFileDialog)Field(form, "saveFileDialog")).FileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString(), "fader1.fdr");
		Timer timer = new Timer();
		timer.Interval = 200;
		timer.Tick += delegate
		{
			foreach (Form open in Application.OpenForms)
			{
				if (open.GetType().Name != "MessageBoxForm") continue;
				timer.Stop();
				open.Close();
				break;
			}
		};
		timer.Start();
		System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
		FadingHardwareTests.Invoke(form, "saveFileDialog_FileOk", null, e);
		Assert.True(e.Cancel);
	}

	// Ctrl+Shift+Advanced...: the card panel of channel 1, which has no card on simulated hardware.
	N5101ADiagnostics CardDiagnostics()
	{
		NewInMainWindow();
		N5101ADiagnostics diagnostics = new N5101ADiagnostics();
		diagnostics.Project = form.Project;
		diagnostics.ChannelIndex = 0;
		return diagnostics;
	}

	[Fact]
	public void CardDiagnosticsTellAnAddressWithAPrefixIsInvalid()
	{
		N5101ADiagnostics diagnostics = CardDiagnostics();
		((TextBox)Field(diagnostics, "readAddressTextBox")).Text = "0x4000";
		FadingHardwareTests.Invoke(diagnostics, "readButton_Click", null, EventArgs.Empty);
		Assert.Equal("Invalid address", ((Label)Field(diagnostics, "readValueLabel")).Text);

		((TextBox)Field(diagnostics, "textBoxWriteAddr")).Text = "0x4000";
		FadingHardwareTests.Invoke(diagnostics, "writeButton_Click", null, EventArgs.Empty);
		Assert.Equal("Invalid address", ((TextBox)Field(diagnostics, "textBoxWriteValue")).Text);
	}

	[Fact]
	public void SimonConsoleOfAChannelWithoutACardStaysOpen()
	{
		FadingHardwareTests.Invoke(CardDiagnostics(), "simonConsoleButton_Click", null, EventArgs.Empty);
		Form console = Application.OpenForms[Application.OpenForms.Count - 1];
		// Past the console's 20 ms poll.
		System.Threading.Thread.Sleep(50);
		Application.DoEvents();
		Assert.True(console.Visible);
		console.Close();
	}
}
