using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102;
using Xunit;

/// <summary>
/// The N5102A module control as HwSystem and the fading program join it: N5102Control at the card's SSIO base
/// (0x2C for the fading program, 101 for HwSystem), through N5102_Orch and the driver layer to the module behind the
/// stand-in card's serial link. Cards of its own: the eighth, which has the module, and the seventh,
/// which has none.
/// </summary>
public class N5102Tests
{
	private const string ModuleCard = "8,0", CardWithoutModule = "7,0";

	static N5102Tests()
	{
		if (int.Parse(Environment.GetEnvironmentVariable("N5101A_SIM_CARDS") ?? "1") < 8)
			Environment.SetEnvironmentVariable("N5101A_SIM_CARDS", "8");
	}

	/// <summary>
	/// Like the fading program's N5102AControl: a control at the module's base address that reaches its orchestrator.
	/// </summary>
	private class ModuleControl : N5102Control
	{
		public ModuleControl() : base(0x2C, null)
		{
		}

		public N5102_Orch Orch
		{
			get { return m_orch; }
		}
	}

	private static void WithModule(Action<ModuleControl> test)
	{
		N5101ASession session = N5101AExplorer.Find(ModuleCard).CreateSession();
		session.Open();
		try
		{
			ModuleControl control = new ModuleControl();
			control.Session = session;
			test(control);
		}
		finally
		{
			session.Close();
		}
	}

	[Fact]
	public void MarkerOffsetIsKeptInTheModuleRegister()
	{
		WithModule(control =>
		{
			// Each call reads the register back through the serial link before it changes one bit.
			control.MarkerOffset(0, 0);
			control.MarkerOffset(1, 0);
			control.MarkerOffset(2, 1);
			control.MarkerOffset(3, 1);
			Assert.Equal(0xCu, control.Orch.MarkerOffset);
		});
	}

	[Fact]
	public void SelfTestsEngineRunsTheBusAndDeviceLoopbacksToPass()
	{
		N5101A_N5102A_HwSystem system = new N5101A_N5102A_HwSystem("N5102A test", ModuleCard);
		N5101A_HwSystem_SelfTestsEngine engine = (N5101A_HwSystem_SelfTestsEngine)system.GetSelfTestsEngine();

		Assert.True(system.TestN5102AConnection());
		// Test 1: the digital bus loopback, 32-bit walking values.
		Assert.True(engine.RunTest(1));
		// The self-tests: the device loopback, walking values in the I and then the Q half.
		Assert.True(engine.RunSelfTests());
		Assert.Contains(engine.GetSelfTestDetails(), l => l.Contains("Q Walking Zeros"));
		Assert.DoesNotContain(engine.GetSelfTestDetails(), l => l.EndsWith("FAIL"));
	}

	[Fact]
	public void SelfTestsFailAtTheConnectionTestWithoutTheModule()
	{
		N5101A_N5102A_HwSystem system = new N5101A_N5102A_HwSystem("N5102A test", CardWithoutModule);
		N5101A_HwSystem_SelfTestsEngine engine = (N5101A_HwSystem_SelfTestsEngine)system.GetSelfTestsEngine();

		Assert.False(system.TestN5102AConnection());
		Assert.False(engine.RunSelfTests());
		Assert.Contains(engine.GetSelfTestDetails(), l => l.StartsWith("Test N5102A Connection") && l.EndsWith("FAIL"));
	}

	[Fact]
	public void WithoutModuleTheControlStaysOff()
	{
		N5102Control control = new N5102Control(0x2C, null);
		Assert.False(control.isN5102Connected);
		control.State = N5102State.Enabled;
		Assert.Equal(N5102State.Off, control.State);
	}

	[Fact]
	public void GainOutsideItsLimitIsClippedAndReported()
	{
		N5102Control control = new N5102Control(0x2C, null);
		string message = null;
		control.StatusChanged += (sender, e) => message = e.Message;
		control.IGain = 1.2;
		Assert.Equal(1.125, control.IGain);
		Assert.Equal(N5102StatusEventArgs.N5102ClippedToUpper, message);
	}

	[Fact]
	public void PanelOpenedInSerialModeOffersTheSerialSettings()
	{
		N5102Control control = new N5102Control(0x2C, null);
		control.PortConfiguration = N5102PortConfiguration.Serial;
		using (N5102_User_Control panel = new N5102_User_Control(control))
		{
			object bag = panel.Controls.OfType<PropertyGrid>().Single().SelectedObject;
			Assert.Equal(typeof(N5102SerialSignalMapping), TypeDescriptor.GetProperties(bag)["Signal Mapping"].PropertyType);
			Assert.False(TypeDescriptor.GetProperties(bag)["Frame Polarity"].IsReadOnly);
		}
	}
}
