using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Agilent.BasebandStudio.Fading;
using Agilent.BasebandStudio.Fading.Gui;
using Agilent.BasebandStudio.Fading.Hardware;
using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102;
using Xunit;

/// <summary>
/// The fading program's hardware jobs (Fading/Hardware) on a stand-in N5101A card and a stand-in
/// ESG: the licence check refuses Fader On; the orchestration steps behind it (as SetupHardware runs
/// them after the check) drive N5101AFadingSimulationTranslator through etherCommunications to the
/// card, the signal generator through SCPI and, on a digital system, the N5102A behind the second card.
/// </summary>
[Collection("Fading program")]
public class FadingHardwareTests
{
	/// <summary>
	/// Cards of its own: the third, and the fourth with the N5102A behind it.
	/// </summary>
	private const string CardName = "3,0", ModuleCard = "4,0";
	private const uint Gpio3 = 0xFFF10300, PathDelay = 0xFFF14A00, PathGain = 0xFFF14A04;

	static FadingHardwareTests()
	{
		if (int.Parse(Environment.GetEnvironmentVariable("N5101A_SIM_CARDS") ?? "1") < 4)
			Environment.SetEnvironmentVariable("N5101A_SIM_CARDS", "4");
	}

	/// <summary>
	/// A new simulation on a system of the stand-in card and the ESG stand-in (or on the given
	/// system with that ESG as its source), whose card has been reset as the program resets it, and
	/// whose ESG streams a WCDMA signal over its digital bus.
	/// </summary>
	private static FadingSimulationProject NewProject(InstrumentStandIn esg, Agilent.BasebandStudio.HwSystem.Base_HwSystem system = null)
	{
		FadingSimulationProject project = new FadingSimulationProject();
		project.Resources.Clear();
		project.Resources.Add(ChannelResource.CreateInstance(system ?? new N5101A_SigGen_HwSystem("fading test", CardName, esg.LanResource)));
		project.SystemConfiguration.LoadU2ImageForReset();
		project.New();
		Instrument source = project.Resources[0].Source;
		source.Connect();
		source.Send(":SOURce:RADio:FORMat \"WCDMA\"");
		source.Send(":SOURce:RADio:CURRent:SRATe 3.84e6");
		source.Send(":DIAGnostic:BBG:FADer:OCCupied:BANDwidth 5e6");
		source.Send(":DIAGnostic:BBG:LVDS:OUTPut:CLOCk:RATE 100e6");
		source.Send(":FREQuency:CW 2e9");
		source.Send(":FREQuency:MULTiplier 1");
		source.Send(":DIAGnostic:BBG:RMS 1,0.5");
		return project;
	}

	/// <summary>
	/// A word of the card's MicroBlaze memory, or null when no comServer answers.
	/// </summary>
	private static uint? ReadWord(uint address, string card = CardName)
	{
		etherCommunications ether = new etherCommunications(N5101AExplorer.Find(card));
		ether.open();
		int error;
		uint value = ether.readWord(address, out error);
		return error == 0 ? value : (uint?)null;
	}

	internal static void Invoke(object target, string step, params object[] arguments)
	{
		try
		{
			target.GetType().GetMethod(step, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, arguments);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}

	[Fact]
	public void FaderOnIsRefusedByTheLicenceCheckBeforeAnythingIsWritten()
	{
		using (InstrumentStandIn esg = new InstrumentStandIn("Agilent Technologies,E4438C,MY1,C.05.00"))
		{
			FadingSimulationProject project = NewProject(esg);

			FaderException e = Assert.Throws<FaderException>(() => project.EnableFader());

			Assert.StartsWith("No valid license found", e.Message);
			Assert.False(project.FaderEnabled);
			Assert.Null(ReadWord(Gpio3));
			Assert.Equal("0", project.Resources[0].Source.Query(":DIAGnostic:BBG:LVDS:OUTPut:STATe?"));
		}
	}

	[Fact]
	public void EnablingBehindTheLicenceCheckSetsUpCardAndSourceAndDisablingStopsThem()
	{
		using (InstrumentStandIn esg = new InstrumentStandIn("Agilent Technologies,E4438C,MY1,C.05.00"))
		{
			FadingSimulationProject project = NewProject(esg);
			Channel channel = project.Simulation.Channels[0];
			channel.Enabled = true;
			channel.DataRate = 100e6;
			MultipathFadingPath path = (MultipathFadingPath)channel.Paths[0];
			path.Delay = 2e-6;
			HardwareOrchestrator hardware = project.HardwareOrchestrator;

			Invoke(hardware, "InitializeHardwareOrchestrationLayer");
			Invoke(hardware, "EnableFader");

			FaderBandwidthTable table = channel.FaderBandwidthTable;
			double fadingSampleRate = 100e6 / table[table.CurrentRow].DecimationFactor;
			Assert.Equal(0x07u, ReadWord(Gpio3));
			Assert.Equal((uint)Math.Round(2e-6 * fadingSampleRate * 256), ReadWord(PathDelay));
			Assert.NotEqual(0u, ReadWord(PathGain) >> 16);
			Assert.Equal("1", project.Resources[0].Source.Query(":DIAGnostic:BBG:LVDS:OUTPut:STATe?"));
			project.SetRuntimeOutputMode(0, OutputMode.CarrierOnly);
			Assert.Equal(0x03u, ReadWord(Gpio3));

			hardware.SetupHardware(false);

			Assert.Equal(0u, ReadWord(Gpio3));
			Assert.Equal("0", project.Resources[0].Source.Query(":DIAGnostic:BBG:LVDS:OUTPut:STATe?"));
		}
	}

	[Fact]
	public void DynamicFadingRowsArePumpedIntoTheCardQueueUntilTheFaderStops()
	{
		using (InstrumentStandIn esg = new InstrumentStandIn("Agilent Technologies,E4438C,MY1,C.05.00"))
		{
			FadingSimulationProject project = NewProject(esg);
			MultipathFadingChannel channel = (MultipathFadingChannel)project.Simulation.Channels[0];
			channel.Enabled = true;
			channel.DynamicFadingEnabled = true;
			channel.DynamicFading.AddRows(2);
			channel.DynamicFading.SetDwellTime(0, 20);
			channel.DynamicFading.SetDwellTime(1, 20);
			channel.DynamicFading.SetPathLoss(1, 0, 6);
			HardwareOrchestrator hardware = project.HardwareOrchestrator;
			Invoke(hardware, "InitializeHardwareOrchestrationLayer");
			Invoke(hardware, "EnableFader");
			N5101ASession card = N5101AExplorer.Find(CardName).CreateSession();
			card.Open();
			try
			{
				// Rows of 3 words for each of the table's paths and a dwell time, from 0x6110.
				int rowWords = 3 * DynamicFadingTable.MaxPaths + 1;
				double gain0 = card.ReadU2Register(0x6110) >> 16, gain1 = card.ReadU2Register((ushort)(0x6110 + 4 * rowWords)) >> 16;
				Assert.Equal(Math.Pow(10, -6 / 20.0), gain1 / gain0, 3);
				ulong played = card.ReadU2Register(0x610C);
				System.Threading.Thread.Sleep(500);
				Assert.NotEqual(played, card.ReadU2Register(0x610C));

				hardware.SetupHardware(false);
				played = card.ReadU2Register(0x610C);
				System.Threading.Thread.Sleep(200);
				Assert.Equal(played, card.ReadU2Register(0x610C));
				Assert.DoesNotContain(project.GetErrors(), e => e.ErrorMessage.Contains("underflow"));
			}
			finally
			{
				card.Close();
			}
		}
	}

	[Fact]
	public void EnablingADigitalOutputChannelBehindTheLicenceCheckLoadsAndSetsUpTheN5102A()
	{
		using (InstrumentStandIn esg = new InstrumentStandIn("Agilent Technologies,E4438C,MY1,C.05.00"))
		{
			FadingSimulationProject project = NewProject(esg, new DigitalOutput_SigGen_HwSystem("digital output test", CardName, ModuleCard, esg.LanResource));
			project.Simulation.Channels[0].Enabled = true;
			HardwareOrchestrator hardware = project.HardwareOrchestrator;

			Invoke(hardware, "InitializeHardwareOrchestrationLayer");
			Invoke(hardware, "EnableFader");

			// The sink's own control of the module on the second card: on only when the module
			// answered, took its images and was set up.
			N5102Control module = (N5102Control)FadingProgramTests.Field(project.Resources[0].Sink, "iSinkN5102Control");
			Assert.Equal(N5102State.On, module.State);
		}
	}

	[Fact]
	public void UploadSettingsTakesTheSymbolRateFromTheSource()
	{
		using (InstrumentStandIn esg = new InstrumentStandIn("Agilent Technologies,E4438C,MY1,C.05.00"))
		{
			FadingSimulationProject project = NewProject(esg);
			Channel channel = project.Simulation.Channels[0];

			project.UploadSourceSettings(channel);

			Assert.Equal(3.84e6, channel.SymbolRate);
			Assert.Equal(100e6, channel.DataRate);
		}
	}

	[Fact]
	public void DiagnosticsWriteACardWordAndReadItBack()
	{
		using (InstrumentStandIn esg = new InstrumentStandIn("Agilent Technologies,E4438C,MY1,C.05.00"))
		{
			FadingSimulationProject project = NewProject(esg);
			project.Simulation.Channels[0].Enabled = true;
			project.Simulation.Channels[0].DataRate = 100e6;
			HardwareOrchestrator hardware = project.HardwareOrchestrator;
			// The card's processor answers once the fader is on (behind the licence check).
			Invoke(hardware, "InitializeHardwareOrchestrationLayer");
			Invoke(hardware, "EnableFader");

			N5101ADiagnostics diagnostics = new N5101ADiagnostics();
			diagnostics.Project = project;
			diagnostics.ChannelIndex = 0;
			Invoke(diagnostics, "connectButton_Click", null, EventArgs.Empty);
			((TextBox)FadingProgramTests.Field(diagnostics, "textBoxWriteValue")).Text = "1234ABCD";
			Invoke(diagnostics, "writeButton_Click", null, EventArgs.Empty);
			Invoke(diagnostics, "readButton_Click", null, EventArgs.Empty);

			Assert.Equal("1234abcd", ((Label)FadingProgramTests.Field(diagnostics, "readValueLabel")).Text);
			Assert.Equal(0x1234ABCDu, ReadWord(0xFFF14000));
			hardware.SetupHardware(false);
		}
	}

	[Fact]
	public void MeasureMboIsRefusedByTheLicenceCheckBeforeAnythingIsWritten()
	{
		using (InstrumentStandIn esg = new InstrumentStandIn("Agilent Technologies,E4438C,MY1,C.05.00"))
		{
			// As the Measure MBO button builds it: a project on the digital input system alone, on
			// cards that start from reset.
			FadingSimulationProject project = new FadingSimulationProject();
			project.Resources.Clear();
			project.Resources.Add(ChannelResource.CreateInstance(new DigitalInput_SigGen_HwSystem("mbo test", CardName, ModuleCard, esg.LanResource)));
			project.SystemConfiguration.LoadU2ImageForReset();
			project.New();

			FaderException e = Assert.Throws<FaderException>(() => Invoke(new ModulationBackoffForm(), "RunDialog", null, project));

			Assert.StartsWith("No valid license found", e.Message);
			Assert.Null(ReadWord(Gpio3));
			Assert.Null(ReadWord(Gpio3, ModuleCard));
		}
	}
}
