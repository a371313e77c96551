using System;
using System.Linq;
using Xunit;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.IOConfig.Runtime;
using Agilent.SignalStudio;
using Agilent.SignalStudio.DynamicProxy;

public class FoundationTests : IDisposable
{
	private const string Identity = "Agilent Technologies,E4438C,MY12345678,C.05.00";
	/// <summary>
	/// The second argument is the options reply that GPIB discovery later reports as OptionsList.
	/// </summary>
	private readonly InstrumentStandIn instrument = new InstrumentStandIn(Identity, "\"UNB,403\"");

	public void Dispose()
	{
		instrument.Dispose();
	}

	[Fact]
	public void LanSessionSetsAndQueriesInstrument()
	{
		InstrumentIOSession session = InstrumentIOManager.CreateSession(instrument.LanResource);
		Assert.IsType<LanIOSession>(session);
		Assert.True(session.Connect());
		session.WriteLine(":FREQuency 1.5 GHz");
		// Set in GHz and read back in Hz: 1.5 GHz comes back as 1500000000.
		Assert.Equal("1500000000", session.Query(":FREQ?"));

		// A block query is sent once: the next reply is the next query's.
		session.WriteBlock(":MEM:DATA \"WFM1:lan\",", new byte[] { 1, 2, 200 });
		// The reply comes back as a string with one char per byte, so byte 200 reads as U+00C8.
		Assert.Equal("\u0001\u0002\u00c8", session.QueryArray(":MEM:DATA? \"WFM1:lan\""));
		Assert.Equal("1500000000", session.Query(":FREQ?"));
		session.Close();
	}

	[Fact]
	public void GpibSessionGoesThroughVisa()
	{
		instrument.MapVisaResource("GPIB0::19::INSTR");
		InstrumentIOSession session = InstrumentIOManager.CreateSession("GPIB0::19::INSTR");
		Assert.IsType<GpibIOSession>(session);
		Assert.True(session.Connect());
		session.WriteLine(":POW -10 dBm");
		Assert.Equal("-10", session.Query(":POW?"));

		// Binary blocks end on END, not on a newline inside the data.
		byte[] waveform = Enumerable.Range(0, 300).Select(i => (byte)i).ToArray();
		session.WriteBlock(":MEM:DATA \"WFM1:test\",", waveform);
		byte[] back;
		session.ReadIEEEBlock(":MEM:DATA? \"WFM1:test\"", out back);
		Assert.Equal(waveform, back);
		session.Close();
		Assert.False(session.IsConnected);
	}

	[Fact]
	public void UnknownAddressesFail()
	{
		ApplicationException e = Assert.Throws<ApplicationException>(() => InstrumentIOManager.CreateSession("GPIB0::29::INSTR").Connect());
		Assert.Contains("VI_ERROR_RSRC_NFOUND", e.Message);

		instrument.Dispose();
		Assert.False(InstrumentIOManager.CreateSession(instrument.LanResource).Connect());
	}

	[Fact]
	public void GpibDiscoveryListsConfiguredInstrument()
	{
		instrument.MapVisaResource("GPIB1::7::INSTR");
		VisaDeviceResource found = VisaDeviceExplorer.DiscoverGPIBResources().Cast<VisaDeviceResource>()
			.Single(r => r.Address.VisaResourceName == "GPIB1::7::INSTR");
		Assert.True(found.TestConnection());
		Assert.Equal("E4438C", found.ModelNumber);
		Assert.Equal("\"UNB,403\"", found.OptionsList);
	}

	[Fact]
	public void LicenceCheckIsRefused()
	{
		BasebandStudioLicenseManager manager = new BasebandStudioLicenseManager();
		int result = manager.is_feature_licensed("US44000123", "N5115A-160", "1.0");

		// Any result other than license_valid_for_use passes, but it must come with an error text.
		Assert.NotEqual((int)lm_status.license_valid_for_use, result);
		Assert.NotEmpty(manager.get_error_string(result));
	}

	public class Target
	{
		/// <summary>
		/// The property stores through this field, so the test can see what reached the real target
		/// past the proxy.
		/// </summary>
		public double Stored;

		public virtual double Frequency
		{
			get { return Stored; }
			set { Stored = value; }
		}
	}

	public class Interceptor
	{
		public string Seen;

		/// <summary>
		/// Runs before each setter the proxy forwards: Frequency = 2.5 records "set_Frequency=2.5".
		/// </summary>
		[NameFilter("set_", EntryMode.Pre)]
		public void PreSet(MethodContext context)
		{
			Seen = context.Method.Name + "=" + context.Parameter[0];
		}
	}

	[Fact]
	public void ProxyCallReachesInterceptorAndTarget()
	{
		Target target = new Target();
		Interceptor interceptor = new Interceptor();
		// The generated type's constructor takes the target and then the interceptor.
		Type type = Dynamic.GetProxyGenerator().GetType(typeof(Target), typeof(Interceptor), "RuntimeFoundationTarget");
		Target proxy = (Target)Activator.CreateInstance(type, new object[] { target, interceptor });

		proxy.Frequency = 2.5;

		Assert.Equal("set_Frequency=2.5", interceptor.Seen);
		Assert.Equal(2.5, target.Stored);
		Assert.Equal(2.5, proxy.Frequency);
	}

	public enum Band { Low, High }

	public class Tuned
	{
		public Band Selected;
		public double Level;

		public Tuned()
		{
		}

		public Tuned(double level)
		{
			Level = level;
		}

		public virtual string Model { get; private set; }

		public virtual System.Collections.Generic.IList<double> Levels
		{
			// A new read-only array on each get; the proxy over Tuned(3) must hand back exactly
			// [3].
			get { return Array.AsReadOnly(new[] { Level }); }
		}

		[PreCall("PreSelect")]
		public virtual void Select(Band band)
		{
			Selected = band;
		}

		[PreCall("PreAdjust")]
		public virtual void Adjust(ref double level)
		{
			Level = level;
		}

		/// <summary>
		/// Check runs first and Twice then stands in for the body, so Scale(3) gives 6 and not 3.
		/// </summary>
		[PreCall("Check"), ReplaceCall("Twice")]
		public virtual double Scale(double x)
		{
			return x;
		}
	}

	public class TunedInterceptor
	{
		public string Seen;

		/// <summary>
		/// The band is taken by ref, and the change flows on to the target: Select(Band.Low) stores
		/// High.
		/// </summary>
		[NameFilter("Select", EntryMode.Pre)]
		public void PreSelect(ref Band band)
		{
			band = Band.High;
		}

		[NameFilter("Adjust", EntryMode.Pre)]
		public void PreAdjust(MethodContext context)
		{
			Seen = "Adjust=" + context.Parameter[0];
		}

		public void Check(double x)
		{
		}

		public double Twice(double x)
		{
			return 2 * x;
		}
	}

	[Fact]
	public void ProxyPassesRefArgumentsToInterceptors()
	{
		Tuned target = new Tuned();
		TunedInterceptor interceptor = new TunedInterceptor();
		Tuned proxy = (Tuned)Dynamic.GetProxyGenerator().CreateInstance(target, interceptor);

		proxy.Select(Band.Low);
		Assert.Equal(Band.High, target.Selected);

		double level = 4;
		proxy.Adjust(ref level);
		Assert.Equal("Adjust=4", interceptor.Seen);
		Assert.Equal(4, target.Level);

		// A BaseInterceptor over null still lets the call reach the Tuned(3) target.
		Tuned wrapped = (Tuned)new ProxySetup(new BaseInterceptor(null)).GetProxy(new Tuned(3));
		Assert.Equal(new[] { 3.0 }, wrapped.Levels);
	}

	[Fact]
	public void DerivedProxyKeepsConstructorsAndCalls()
	{
		// This type has no separate target: it is created by the parameterless constructor, keeps
		// the state itself and hands out its interceptor through IInterceptorProvider.
		Type type = new DerivedGenerator().GetType(typeof(Tuned), typeof(TunedInterceptor));
		Tuned derived = (Tuned)Activator.CreateInstance(type);
		Assert.Equal(6, derived.Scale(3));

		derived.Select(Band.Low);
		Assert.Equal(Band.High, derived.Selected);

		double level = 4;
		derived.Adjust(ref level);
		Assert.Equal("Adjust=4", ((TunedInterceptor)((IInterceptorProvider)derived).GetInterceptor()).Seen);
		Assert.Equal(4, derived.Level);
	}

	[Fact]
	public void HeldConnectionReconnectsAndReportsFailedQueries()
	{
		InstrumentConnection connection = new InstrumentConnection();
		connection.VisaResourceName = "GPIB0::24::INSTR";
		connection.KeepConnection = true;
		// The address is not mapped yet, and the failed query surfaces as FormatException.
		Assert.Throws<FormatException>(() => connection.SendQueryGetDouble(":FREQ?"));

		instrument.MapVisaResource("GPIB0::24::INSTR");
		Assert.True(connection.SendCmdsToESG(":FREQ 2e9"));
		Assert.Equal(2e9, connection.SendQueryGetDouble(":FREQ?"));
		connection.KeepConnection = false;
	}

	public class Overloads
	{
		public string Set(int value)
		{
			return "int";
		}

		public string Set(string value)
		{
			return "string";
		}
	}

	[Fact]
	public void SignalMathsHandlesOffsetsOverloadsAndZero()
	{
		// A string argument selects the string overload.
		Assert.Equal("string", Function.Invoke(new Overloads(), "Set", new object[] { "x" }));

		double[] i = new double[3], q = new double[3];
		// One I/Q pair of big-endian 16-bit samples, 0x4000 and 0xC000, scales by 1/32768 to 0.5
		// and -0.5. It lands at index 2 and leaves entries 0 and 1 at zero.
		Function.EsgWaveToDouble(new byte[] { 0x40, 0, 0xC0, 0 }, 0, i, q, 2, 1);
		Assert.Equal(new[] { 0, 0, 0.5 }, i);
		Assert.Equal(new[] { 0, 0, -0.5 }, q);

		// Zero raised to the power 2 must give a real part of 0.
		Assert.Equal(0f, new ComplexF(0, 0).Pow(new ComplexF(2, 0)).Real);
	}
}
