using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Xunit;

/// <summary>
/// HwSystem's hardware systems as the fading program and the framework join them: the catalog of HwSystemManager, and the
/// details grid of an N5101A + signal generator system on the card and instrument stand-ins.
/// HwSystemManager is static and the fading program uses it too, hence the shared collection and
/// the restore of its state.
/// </summary>
[Collection("Fading program")]
public class HwSystemTests
{
	internal static void WithOwnCatalog(Action<string> test)
	{
		FieldInfo[] fields = typeof(HwSystemManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static);
		object[] saved = fields.Select(f => f.GetValue(null)).ToArray();
		string folder = Path.Combine(Path.GetTempPath(), "HwSystemTests-" + Guid.NewGuid().ToString("N"));
		try
		{
			test(folder);
		}
		finally
		{
			for (int i = 0; i < fields.Length; i++)
				fields[i].SetValue(null, saved[i]);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}
	}

	// The grid shows a row's own name (DisplayName) under its category.
	static PropertyDescriptor Row(PropertyDescriptorCollection rows, string category, string name)
	{
		return rows.Cast<PropertyDescriptor>().Single(r => r.Category == category && r.DisplayName == name);
	}

	[Fact]
	public void SavedSystemIsReadBackFromTheCatalogAfterInitialize()
	{
		string card = N5101AExplorer.Discover()[0].Name;
		WithOwnCatalog(folder =>
		{
			Capability[] capabilities = { new Capability("Fading", typeof(N5101A_Source_HwSystem)) };
			HwSystemManager.Initialize("Keysight.Fading", folder, capabilities);
			HwSystemManager.AddSystem(new N5101A_Source_HwSystem("Bench", card, "TCPIP0::127.0.0.1::5025::SOCKET"));
			Assert.False(HwSystemManager.SystemNameValid("Bench"));

			// A new start reads the file; the vendor name in the catalog name is the older one.
			HwSystemManager.Initialize("Keysight.Fading", folder, capabilities);
			Assert.True(File.Exists(Path.Combine(folder, "Agilent.Fading.HwSystemCatalog")));
			Assert.Equal(new[] { "Bench" }, HwSystemManager.DiscoverSystems(typeof(N5101A_Source_HwSystem)));
			N5101A_Source_HwSystem system = Assert.IsType<N5101A_Source_HwSystem>(HwSystemManager.GetSystem("Bench"));
			Assert.Equal("TCPIP0::127.0.0.1::5025::SOCKET", system.SourceVisaResourceName);
			Assert.Equal(card, system.N5101A.Name);
			Assert.False(system.IsSimulation);

			HwSystemManager.DeleteSystem("Bench");
			HwSystemManager.Initialize("Keysight.Fading", folder, capabilities);
			Assert.False(HwSystemManager.SystemExists("Bench"));
		});
	}

	[Fact]
	public void SystemDetailsListTheCardAndTheInstrumentWithItsOptions()
	{
		string card = N5101AExplorer.Discover()[0].Name;
		using (InstrumentStandIn generator = new InstrumentStandIn("Agilent Technologies,N5182A,MY4711,A.01.20", "UNT,506", "\"N7601B\""))
		{
			N5101A_Source_HwSystem system = new N5101A_Source_HwSystem("Bench", card, generator.LanResource);
			// As the details pane refreshes: the connection test reads the instrument's identity.
			Assert.True(system.TestIOConnections());

			PropertyDescriptorCollection rows = TypeDescriptor.GetProperties(system.SystemDetailsAsPropertyBag);
			Func<string, string, object> value = (category, name) => Row(rows, category, name).GetValue(null);
			Assert.Equal(card, value("2. N5101A Details", "Name"));
			Assert.Equal("TCPIP0::127.0.0.1::" + generator.Port + "::SOCKET", value("3. ESG/PSG/MXG Signal Generator Details: N5182A-MY4711", "Connection"));
			Assert.Equal("A.01.20", value("3. ESG/PSG/MXG Signal Generator Details: N5182A-MY4711", "Firmware Revision"));
			Assert.Equal(new[] { "506", "N7601B", "UNT" },
				rows.Cast<PropertyDescriptor>().Where(r => r.Category == "3.1. Options: N5182A-MY4711").Select(r => r.DisplayName).OrderBy(n => n, StringComparer.Ordinal));
			Assert.True(rows.Cast<PropertyDescriptor>().All(r => r.IsReadOnly));
		}
	}

	[Fact]
	public void SimulatedSystemShowsSimulatedDevicesAndNoOptions()
	{
		PropertyDescriptorCollection rows = TypeDescriptor.GetProperties(new N5101A_Source_HwSystem().ConnectionDetailsAsPropertyBag);
		Assert.Equal("<Simulated N5101A>", Row(rows, "System Details", "N5101A Name").GetValue(null));
		Assert.Equal("<Simulated ESG/PSG/MXG Signal Generator>", Row(rows, "System Details", "ESG/PSG/MXG Signal Generator Connection").GetValue(null));
		Assert.DoesNotContain(rows.Cast<PropertyDescriptor>(), r => r.Category.Contains("Options"));
	}

	[Fact]
	public void SystemDetailsShowTheCardsDram()
	{
		// As the add wizard's memory page stores it.
		N5101A_Source_HwSystem system = new N5101A_Source_HwSystem("Bench", N5101AExplorer.Discover()[0].Name, "TCPIP0::127.0.0.1::5025::SOCKET") { DRAM = DramSize._1_GB };
		Assert.Equal("1 GB", Row(TypeDescriptor.GetProperties(system.SystemDetailsAsPropertyBag), "1. System Details", "DRAM").GetValue(null));
	}

	[Fact]
	public void TroubleshootingBlamesTheGeneratorWhenOnlyItsTestsFail()
	{
		N5101A_Source_HwSystem system = new N5101A_Source_HwSystem();
		// Results by test number: system, card with cable, card alone, generator alone, generator with cable.
		Assert.Equal(system.VisaResourceDescription, new N5101A_Source_HwSystem_SelfTestsEngine(system).GetProbableCauseOfFailure(new[] { false, true, true, false, false }));
	}
}
