/*
 * Tests the SignalStudio instrument classes, each test against its own InstrumentStandIn, since
 * xUnit builds a new class instance per test and calls Dispose after it. Setups from
 * SignalGeneratorFactory expose a SignalGenerator proxy whose frequency is clamped to the model's
 * limits and moved to or from the instrument by the Update methods. Other tests cover waveform
 * download and the ARB catalog, and the toolbar of ArbWaveformControl. They also check
 * ProxyTypeDescriptor's grid properties, the Erf functions and number formatting under a
 * decimal-comma culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Agilent.SignalStudio;
using Agilent.SignalStudio.Cpp;
using Agilent.SignalStudio.Hardware;
using Agilent.SignalStudio.Hardware.Implementation;
using Agilent.SignalStudio.PropertySupport;
using Xunit;

public class SignalStudioTests : IDisposable
{
	private readonly InstrumentStandIn esg = new InstrumentStandIn("Agilent Technologies,E4438C,MY1,C.05.24", "\"UNB,403\"");

	public void Dispose()
	{
		esg.Dispose();
	}

	private SignalGenerator Proxy(out IInstrumentSetup setup)
	{
		setup = new SignalGeneratorFactory().GetSignalGeneratorSetup(esg.LanResource);
		return (SignalGenerator)setup.Proxy;
	}

	[Fact]
	public void SetupSendsAChangedFrequencyAndReadsItBack()
	{
		IInstrumentSetup setup;
		SignalGenerator proxy = Proxy(out setup);
		proxy.Frequency = 2.5e9;
		// A separate SignalGenerator on the same resource shows what the instrument holds, not
		// what the proxy holds.
		setup.UpdateToInstrument();
		Assert.Equal(2.5e9, new SignalGenerator(esg.LanResource).Frequency);

		proxy.Frequency = 1e9;
		// 1e9 is set but not sent, so reading back must restore 2.5e9.
		setup.UpdateFromInstrument();
		Assert.Equal(2.5e9, proxy.Frequency);
	}

	[Fact]
	public void DownloadedWaveformIsListedInTheArbCatalogAndDeleted()
	{
		Complex[] wave = new Complex[100];
		for (int i = 0; i < wave.Length; i++)
		{
			wave[i] = new Complex(Math.Cos(i * 0.1), Math.Sin(i * 0.1));
		}
		SignalGenerator sg = new SignalGenerator(esg.LanResource);
		sg.Download("ramp", wave);
		Assert.Equal("ramp", sg.QuerySelectedFileName());

		ArbWaveform arb = new ArbWaveform(esg.LanResource);
		arb.Wfm1Segments.Update();
		// Single fails if other segments exist, so the catalog must start empty; Points matches
		// the 100 samples downloaded.
		WaveformSegment segment = (WaveformSegment)Assert.Single(arb.Wfm1Segments);
		Assert.Equal("ramp", segment.Name);
		Assert.Equal(100, segment.Points);

		arb.Wfm1Segments.Delete("ramp");
		// No Update follows, so Delete must drop the segment from the local list itself.
		Assert.Empty(arb.Wfm1Segments);
	}

	// Mono's toolbar takes the focus from the list on the click, as Focus() does here.
	[Fact]
	public void RemoveOnTheToolbarDeletesTheSegmentSelectedInTheListLastFocused()
	{
		new SignalGenerator(esg.LanResource).Download("ramp", new Complex[100]);
		using (Form form = new Form())
		{
			ArbWaveformControl control = new ArbWaveformControl { Address = esg.LanResource };
			form.Controls.Add(control);
			form.Show();
			control.UpdateGui();
			ListView wfm1 = ((ListViewTabPage)FadingProgramTests.Field(control, "tabPageWfm1")).ListView;
			wfm1.Items[0].Selected = true;
			wfm1.Focus();
			ToolBar toolBar = (ToolBar)FadingProgramTests.Field(control, "toolBar");
			// The list has lost the focus before the click, so Remove must act on the list focused
			// last, not the focused control.
			toolBar.Focus();
			FadingHardwareTests.Invoke(control, "toolBar_ButtonClick", toolBar, new ToolBarButtonClickEventArgs((ToolBarButton)FadingProgramTests.Field(control, "toolBarButtonRemove")));
		}
		// Read after the form is gone, from a fresh ArbWaveform, so it reflects the instrument.
		ArbWaveform arb = new ArbWaveform(esg.LanResource);
		arb.Wfm1Segments.Update();
		Assert.Empty(arb.Wfm1Segments);
	}

	[Fact]
	public void FrequencyLimitFollowsTheModel()
	{
		IInstrumentSetup setup;
		SignalGenerator proxy = Proxy(out setup);
		// With no model set, 20 GHz is clipped to 6 GHz; on E8267D 20 GHz passes and 1 kHz is
		// raised to 100 kHz.
		proxy.Frequency = 20e9;
		Assert.Equal(6e9, proxy.Frequency);

		proxy.InstrumentModelNumber = InstrumentModelNumber.E8267D;
		proxy.Frequency = 20e9;
		Assert.Equal(20e9, proxy.Frequency);
		proxy.Frequency = 1e3;
		Assert.Equal(100e3, proxy.Frequency);
	}

	[Fact]
	public void GridHidesSettingsTheModelLacksAndReadsUnits()
	{
		IInstrumentSetup setup;
		SignalGenerator proxy = Proxy(out setup);
		PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(new ProxyTypeDescriptor(proxy));
		// The frequency converter parses a unit: 2500 MHz becomes 2.5e9.
		Assert.Equal(2.5e9, properties["Frequency"].Converter.ConvertFrom("2500 MHz"));
		// The proxy's own fields (target, interceptor, closed flag) are no settings.
		Assert.DoesNotContain(properties.Cast<PropertyDescriptor>(), p => p.Name.StartsWith("__"));

		proxy.InstrumentModelNumber = InstrumentModelNumber.N5106A;
		// On N5106A the Frequency property is not offered, so the lookup returns null.
		Assert.Null(TypeDescriptor.GetProperties(new ProxyTypeDescriptor(proxy))["Frequency"]);
	}

	[Fact]
	public void ErfAndErfcComeFromTheCLibrary()
	{
		Assert.Equal(0.520499877813, Methods.Erf(0.5), 10);
		Assert.Equal(2.20904969986e-5, Methods.Erfc(3), 15);
	}

	[Fact]
	public void CarrierFrequenciesWithAFractionGoToTheAwgAndBackInACommaCulture()
	{
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		// A decimal-comma culture shows whether fractions are written and parsed
		// culture-independently; the old culture is restored in finally.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			AxieAwg awg = new AxieAwg(esg.LanResource);
			awg.Carrier1Frequency = 1000.5;
			awg.Carrier2Frequency = 2000.25;
			Assert.Equal(1000.5, awg.Carrier1Frequency);
			Assert.Equal(2000.25, awg.Carrier2Frequency);
		}
		finally
		{
			Thread.CurrentThread.CurrentCulture = culture;
		}
	}

	[Fact]
	public void EachSetupOfOneFactoryTakesTheLimitsOfItsOwnModel()
	{
		SignalGeneratorFactory factory = new SignalGeneratorFactory();
		SignalGenerator first = (SignalGenerator)factory.GetSignalGeneratorSetup(esg.LanResource).Proxy;
		SignalGenerator second = (SignalGenerator)factory.GetSignalGeneratorSetup(esg.LanResource).Proxy;
		// Setting the model on the first setup must not change the second one's limits, which
		// stays at 6 GHz.
		first.InstrumentModelNumber = InstrumentModelNumber.E8267D;
		first.Frequency = 20e9;
		second.Frequency = 20e9;
		Assert.Equal(20e9, first.Frequency);
		Assert.Equal(6e9, second.Frequency);
	}

	[Fact]
	public void NavigatorSetupReadFromAPsgTakesThePsgLimits()
	{
		using (InstrumentStandIn psg = new InstrumentStandIn("Agilent Technologies,E8267D,MY1,C.05.24"))
		{
			IInstrumentSetup setup = new SignalGeneratorFactoryPro().GetSignalGeneratorSetup(psg.LanResource);
			// Here the model comes from the instrument's identity by reading it, not from
			// InstrumentModelNumber.
			setup.UpdateFromInstrument();
			SignalGenerator proxy = (SignalGenerator)setup.Proxy;
			proxy.Frequency = 20e9;
			Assert.Equal(20e9, proxy.Frequency);
		}
	}
}
