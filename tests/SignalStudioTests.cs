using System;
using System.ComponentModel;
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
		setup.UpdateToInstrument();
		Assert.Equal(2.5e9, new SignalGenerator(esg.LanResource).Frequency);

		proxy.Frequency = 1e9;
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
		WaveformSegment segment = (WaveformSegment)Assert.Single(arb.Wfm1Segments);
		Assert.Equal("ramp", segment.Name);
		Assert.Equal(100, segment.Points);

		arb.Wfm1Segments.Delete("ramp");
		Assert.Empty(arb.Wfm1Segments);
	}

	[Fact]
	public void FrequencyLimitFollowsTheModel()
	{
		IInstrumentSetup setup;
		SignalGenerator proxy = Proxy(out setup);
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
		PropertyDescriptor frequency = TypeDescriptor.GetProperties(new ProxyTypeDescriptor(proxy))["Frequency"];
		Assert.Equal(2.5e9, frequency.Converter.ConvertFrom("2500 MHz"));

		proxy.InstrumentModelNumber = InstrumentModelNumber.N5106A;
		Assert.Null(TypeDescriptor.GetProperties(new ProxyTypeDescriptor(proxy))["Frequency"]);
	}

	[Fact]
	public void ErfAndErfcComeFromTheCLibrary()
	{
		Assert.Equal(0.520499877813, Methods.Erf(0.5), 10);
		Assert.Equal(2.20904969986e-5, Methods.Erfc(3), 15);
	}
}
