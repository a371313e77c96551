/*
 * Tests a framework model that saves one component's setting, its function and its hardware system
 * as a named quick setup, then reopens it in a temporary folder. The nested Component writes and
 * reads a single Level element and reports one capability tied to N5101A_Source_HwSystem. Each
 * test runs inside HwSystemTests.WithOwnCatalog, which gives a fresh folder and restores the
 * hardware manager's static state afterwards. Each test also calls Initialize before any quick
 * setup call.
 */
using System;
using System.IO;
using System.Xml;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.HwSystem;
using Xunit;

/// <summary>
/// The framework's quick setups as an application's model joins them: a model with one component and a
/// simulated signal generator system, its files in a fresh folder.
/// </summary>
[Collection("Fading program")]
public class FrameworkTests
{
	class Component : ComponentBase
	{
		public string Level = "0 dBm";

		public override Capability[] GetCapabilities()
		{
			return new[] { new Capability("Fading", typeof(N5101A_Source_HwSystem)) };
		}

		public override DemoCapability[] GetDemoCapabilities()
		{
			// The demo reuses the only capability, so it names the same function and system type.
			return new[] { new DemoCapability("Demo", GetCapabilities()[0]) };
		}

		public override void Export(XmlWriter stream)
		{
			stream.WriteElementString("Level", Level);
		}

		public override void Import(XmlReader stream)
		{
			// MoveToContent skips the declaration and whitespace, so ReadElementString starts on
			// the Level element and throws if that element has another name.
			stream.MoveToContent();
			Level = stream.ReadElementString("Level");
		}
	}

	class Model : FrameworkModel
	{
		public readonly Component Component = new Component();
		private readonly string folder;

		public Model(string folder) { this.folder = folder; }
		public override string ApplicationName { get { return "Keysight Fading Test"; } }
		public override string ApplicationWebSurveyLink { get { return ""; } }
		public override string ModelNumber { get { return "N5106A"; } }
		public override string ApplicationDirectory { get { return folder; } }
		/// <summary>
		/// The framework gets the same Component instance that the tests edit, so saving and
		/// opening act on Component.Level directly.
		/// </summary>
		protected override ISupportFramework[] CreateComponents() { return new ISupportFramework[] { Component }; }
	}

	[Fact]
	public void QuickSetupIsWrittenAndReadBackWithItsSystemAndSettings()
	{
		HwSystemTests.WithOwnCatalog(folder =>
		{
			Model model = new Model(folder);
			model.Initialize();
			model.Component.Level = "-10 dBm";
			model.SaveAsQuickSetup("Bench");

			// Level is changed after saving, so the next assertion shows that opening the setup
			// restored "-10 dBm".
			model.Component.Level = "5 dBm";
			model.OpenQuickSetup("Bench");
			Assert.Equal("-10 dBm", model.Component.Level);
			Assert.Equal("Fading", model.GetCurrentFunction());
			Assert.IsType<N5101A_Source_HwSystem>(model.GetCurrentHwSystem());
			Assert.Equal(new[] { "Bench" }, model.GetQuickSetups());
			// The file keeps the application's older vendor name.
			Assert.Contains("Name=\"Agilent Fading Test\"", File.ReadAllText(model.GetQuickSetupFullName("Bench")));
		});
	}

	[Fact]
	public void QuickSetupThatIsNoXmlIsRefusedAsInvalid()
	{
		HwSystemTests.WithOwnCatalog(folder =>
		{
			Model model = new Model(folder);
			model.Initialize();
			// Plain text is written where the setup file goes, so opening it meets a file that is
			// not XML.
			File.WriteAllText(model.GetQuickSetupFullName("Broken"), "not a settings file");
			// Assert.Throws matches Exception exactly and fails on a derived exception type.
			Exception e = Assert.Throws<Exception>(() => model.OpenQuickSetup("Broken"));
			Assert.EndsWith("Broken.QuickSetup is an invalid Settings File", e.Message);
		});
	}
}
