/*
 * Tests SigGenConfig and its SG_Control panel against an InstrumentStandIn reached over LAN. Each
 * test points the config's VisaResourceName at the instrument's LanResource. It then checks a
 * setting by querying the instrument directly with SendQueryCmdToESG. The panel tests find the
 * PropertyGrid by walking the control tree and edit rows through TypeDescriptor, using the text a
 * user would type.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Agilent.BasebandStudio.SigGen.API.Param;
using Agilent.BasebandStudio.SigGen.GUI;
using Xunit;

/// <summary>
/// The ESG/PSG settings of SigGen: SigGenConfig and its SG_Control panel against the SCPI instrument
/// stand-in over LAN.
/// </summary>
public class SigGenTests
{
	private const string Identity = "Agilent Technologies,E4438C,MY45090000,C.05.00";

	[Fact]
	public void FrequencyOffsetIsSentAndReadBack()
	{
		using (InstrumentStandIn sg = new InstrumentStandIn(Identity))
		{
			SigGenConfig config = new SigGenConfig();
			config.VisaResourceName = sg.LanResource;
			config.SignalFrequencyOffset = 2.5e6;
			// Querying the instrument rather than the property proves the offset was sent; 2.5e6
			// comes back as the text 2500000.
			Assert.Equal("2500000", config.SendQueryCmdToESG(":SOURce:FREQuency:OFFSet?"));
			Assert.Equal(2.5e6, config.SignalFrequencyOffset);
			Assert.Equal("E4438C", config.Model);
		}
	}

	[Fact]
	public void ScalingOutOfRangeIsRefusedAndClipped()
	{
		using (InstrumentStandIn sg = new InstrumentStandIn(Identity))
		{
			SigGenConfig config = new SigGenConfig();
			config.VisaResourceName = sg.LanResource;
			// 150 is above the accepted range; after the throw the test expects both the
			// instrument and the property to hold 100.
			Assert.Throws<ArgumentOutOfRangeException>(() => config.IQScaling = 150);
			Assert.Equal("100", config.SendQueryCmdToESG("SOURce:RADio:CUSTom:IQ:SCALe?"));
			Assert.Equal(100, config.IQScaling);
		}
	}

	[Fact]
	public void PanelWritesAGridEditThroughToTheInstrument()
	{
		using (InstrumentStandIn sg = new InstrumentStandIn(Identity))
		{
			SigGenConfig config = new SigGenConfig();
			config.VisaResourceName = sg.LanResource;
			using (SG_Control panel = new SG_Control(config))
			{
				PropertyGrid grid = Controls(panel).OfType<PropertyGrid>().Single();
				PropertyDescriptor scaling = TypeDescriptor.GetProperties(grid.SelectedObject)["I/Q Scaling"];
				// The row is found by its display label, and the value is given as text with a
				// percent sign: the instrument must then hold 50, shown back as "50.00 %".
				scaling.SetValue(grid.SelectedObject, "50 %");
				Assert.Equal("50", config.SendQueryCmdToESG("SOURce:RADio:CUSTom:IQ:SCALe?"));
				Assert.Equal("50.00 %", scaling.GetValue(grid.SelectedObject));
			}
		}
	}

	/// <summary>
	/// Yields every descendant depth-first, each parent before its children, so a grid inside
	/// nested containers is found too.
	/// </summary>
	private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
	{
		foreach (Control c in parent.Controls)
		{
			yield return c;
			foreach (Control child in Controls(c))
				yield return child;
		}
	}

	/// <summary>
	/// Counts how often the panel reads the I/Q state, as its coupling rules do on every I/Q change.
	/// </summary>
	private class CountingPanel : SG_Control
	{
		public int IQStateReads;

		public CountingPanel(SigGenConfig config) : base(config)
		{
		}

		protected override bool sgIQState
		{
			get { IQStateReads++; return base.sgIQState; }
			set { base.sgIQState = value; }
		}
	}

	[Fact]
	public void ClosedPanelNoLongerFollowsTheSettings()
	{
		using (InstrumentStandIn sg = new InstrumentStandIn(Identity))
		{
			SigGenConfig config = new SigGenConfig();
			config.VisaResourceName = sg.LanResource;
			CountingPanel panel = new CountingPanel(config);
			panel.Dispose();
			// Reset after Dispose so reads made while building or disposing the panel don't count;
			// toggling IQState afterwards must cause no read at all.
			panel.IQStateReads = 0;
			config.IQState = !config.IQState;
			Assert.Equal(0, panel.IQStateReads);
		}
	}

	[Fact]
	public void PanelGreysTheIQRowsWhenIQIsTurnedOffFromOutside()
	{
		using (InstrumentStandIn sg = new InstrumentStandIn(Identity))
		{
			SigGenConfig config = new SigGenConfig();
			config.VisaResourceName = sg.LanResource;
			config.IQState = true;
			using (SG_Control panel = new SG_Control(config))
			{
				PropertyGrid grid = Controls(panel).OfType<PropertyGrid>().Single();
				Assert.False(GridRow(grid, "I/Q Scaling").PropertyDescriptor.IsReadOnly);
				// Changing IQState on the config, not through the grid, must still refresh the
				// row's read-only state.
				config.IQState = false;
				Assert.True(GridRow(grid, "I/Q Scaling").PropertyDescriptor.IsReadOnly);
			}
		}
	}

	private static GridItem GridRow(PropertyGrid grid, string label)
	{
		// Climbs to the root, then searches only the categories directly under it; Single throws
		// if the label is missing or repeated.
		GridItem root = grid.SelectedGridItem;
		while (root.Parent != null)
			root = root.Parent;
		return root.GridItems.Cast<GridItem>().SelectMany(g => g.GridItems.Cast<GridItem>()).Single(g => g.Label == label);
	}
}
