using System;
using System.Linq;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.N5102;
using Agilent.BasebandStudio.Visa;
using Xunit;

/// <summary>
/// The N5102A module control (006/007) as 003 and 018 join it: N5102Control at the card's SSIO base
/// 0x2C, through N5102_Orch and the driver layer to the module behind the stand-in card's serial link.
/// </summary>
public class N5102Tests
{
	/// <summary>
	/// Like 018's N5102AControl: a control at the module's base address that reaches its orchestrator.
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
		ResourceList cards = N5101AExplorer.Discover();
		Assert.NotEqual(0, cards.Count);
		N5101ASession session = N5101AExplorer.Find(cards[0].Name).CreateSession();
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
	public void LoopbackTestFindsTheModuleAndStopsWithoutTheLoopbackImages()
	{
		WithModule(control =>
		{
			Assert.True(control.isN5102Connected);
			string[] lines;
			Assert.False(control.RunLoopbackTest(N5102LoopbackTestType.External, out lines));
			Assert.Contains(lines, l => l.StartsWith("Test N5102A Connection") && l.EndsWith("PASS"));
			Assert.Contains(lines, l => l.StartsWith("Configure N5102A") && l.EndsWith("FAIL"));
		});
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
}
