/*
 * Hardware system type for an N5101A card combined with a black box, carrying five settings:
 * baseband format, symbol rate, occupied bandwidth, modulation backoff and sample rate. The static
 * constructor loads defaults once per process from BlackBoxDefaults.xml beside the executable,
 * falling back to the field initializers of BlackBoxDefaults. Each instance starts from those
 * defaults. The numeric setters enforce fixed ranges, while CopySettings copies raw fields. The
 * overrides supply this type's property bags, wizards and test forms.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using Agilent.BasebandStudio.HwSystem;
using Agilent.BasebandStudio.Fading;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.Fading.HwSystem
{
	public class N5101A_BlackBox_HwSystem : N5101A_HwSystem
	{
		/// <summary>
		/// Symbol rate and bandwidth limits come from Channel. Backoff is limited to -3..60 dB and
		/// sample rate to 1..1e8.
		/// </summary>
		internal static readonly double MinSymbolRate = Channel.MinSymbolRate;
		internal static readonly double MaxSymbolRate = Channel.MaxSymbolRate;
		internal static readonly double MinOccupiedBandwidth = Channel.MinOccupiedBandwidth;
		internal static readonly double MaxOccupiedBandwidth = Channel.MaxOccupiedBandwidth;
		internal static readonly double MinModulationBackoffDecibels = -3;
		internal static readonly double MaxModulationBackoffDecibels = 60;
		internal static readonly double MinSampleRate = 1;
		internal static readonly double MaxSampleRate = 100000000;

		private static readonly string basebandFormatDefault;
		private static readonly double symbolRateDefault;
		private static readonly double occupiedBandwidthDefault;
		private static readonly double modulationBackoffDecibelsDefault;
		private static readonly double sampleRateDefault;

		/// <summary>
		/// Runs once before the first use of the type. If the file is missing or fails to
		/// deserialize, the error is swallowed and the new BlackBoxDefaults with hardcoded values
		/// is kept. Values read from the file are not range-checked.
		/// </summary>
		static N5101A_BlackBox_HwSystem()
		{		
			// Read properties from BlackBoxDefaults.xml if it exists otherwise use hardcoded
			// defaults specified in class BlackBoxDefaults
			BlackBoxDefaults blackBoxDefaults = new BlackBoxDefaults();
			XmlSerializer blackBoxDefaultReader = new XmlSerializer(typeof(BlackBoxDefaults));

			// Resolved against the executable's folder, not the current working directory.
			String appPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
			String defaultsFileName = System.IO.Path.Combine(appPath, "BlackBoxDefaults.xml");

			Stream stream = null;
			try
			{
				if (File.Exists(defaultsFileName))
				{
					stream = File.OpenRead(defaultsFileName);
					// XmlSerializer leaves fields whose elements are absent from the file at their
					// initializer values. For example, a file holding only SymbolRate 2e6 keeps
					// SampleRate at 1e8.
					blackBoxDefaults = (BlackBoxDefaults) blackBoxDefaultReader.Deserialize(stream);
				}
			}
			catch{}
			finally
			{
				// Closed in finally, so the file handle is released even when Deserialize throws.
				if (stream != null)
					stream.Close();
			}


			basebandFormatDefault = blackBoxDefaults.BasebandFormat;
			symbolRateDefault = blackBoxDefaults.SymbolRate;
			occupiedBandwidthDefault = blackBoxDefaults.OccupiedBandwidth;
			modulationBackoffDecibelsDefault = blackBoxDefaults.ModulationBackoffDecibels;
			sampleRateDefault = blackBoxDefaults.SampleRate;
		}

		/// <summary>
		/// NaN fails both comparisons, hence the explicit IsNaN check; infinities fail the
		/// comparisons. For example, setting SampleRate to 5e8 throws because it exceeds the
		/// maximum of 100000000.
		/// </summary>
		private static void EnsureArgumentInRange(string name, double value, double min, double max)
		{
			if (value < min || value > max || double.IsNaN(value))
			{
				String message = String.Format("Value must be greater than or equal to {0} and less than or equal to {1}.", min, max);
				throw new ArgumentOutOfRangeException(name, value, message);
			}
		}

		/// <summary>
		/// These initializers read the static defaults, which the static constructor has set before
		/// any instance exists.
		/// </summary>
		private string basebandFormat = basebandFormatDefault;
		private double symbolRate = symbolRateDefault;
		private double occupiedBandwidth = occupiedBandwidthDefault;
		private double modulationBackoffDecibels = modulationBackoffDecibelsDefault;
		private double sampleRate = sampleRateDefault;

		public string BasebandFormat
		{
			get {return basebandFormat;}
			// No validation: any string, including null, is stored.
			set {basebandFormat = value;}
		}
		public double SymbolRate
		{
			get {return symbolRate;}
			set
			{
				EnsureArgumentInRange("SymbolRate", value, MinSymbolRate, MaxSymbolRate);
				symbolRate = value;
			}
		}
		public double OccupiedBandwidth
		{
			get {return occupiedBandwidth;}
			set
			{
				EnsureArgumentInRange("OccupiedBandwidth", value, MinOccupiedBandwidth, MaxOccupiedBandwidth);
				occupiedBandwidth = value;
			}
		}
		/// <summary>
		/// When this class is serialized, the element is named ModulationBackoff. The defaults file
		/// is read through BlackBoxDefaults, whose field keeps the name ModulationBackoffDecibels.
		/// </summary>
		[XmlElement("ModulationBackoff")]
		public double ModulationBackoffDecibels
		{
			get {return modulationBackoffDecibels;}
			set
			{
				EnsureArgumentInRange("ModulationBackoffDecibels", value, MinModulationBackoffDecibels, MaxModulationBackoffDecibels);
				modulationBackoffDecibels = value;
			}
		}
		public double SampleRate
		{
			get {return sampleRate;}
			set
			{
				EnsureArgumentInRange("SampleRate", value, MinSampleRate, MaxSampleRate);
				sampleRate = value;
			}
		}

		public override string SystemDescription
		{
			get {return "N5101A PCI card + Black Box"; }
		}
	
		public override string SystemDiagram
		{
			get {return "Agilent.BasebandStudio.Fading.HwSystem.N5101A_BlackBox_HwSystem.bmp"; }
		}

		public N5101A_BlackBox_HwSystem(){}

		public N5101A_BlackBox_HwSystem(string name, string n5101AName) : base(name, n5101AName){}

		public N5101A_BlackBox_HwSystem(string name, N5101AResource n5101A) : base(name, n5101A){}

		/// <summary>
		/// Copies the private fields directly, so no range checks run.
		/// </summary>
		internal void CopySettings(N5101A_BlackBox_HwSystem hwSystem)
		{
			basebandFormat = hwSystem.basebandFormat;
			symbolRate = hwSystem.symbolRate;
			occupiedBandwidth = hwSystem.occupiedBandwidth;
			modulationBackoffDecibels = hwSystem.modulationBackoffDecibels;
			sampleRate = hwSystem.sampleRate;
		}

		public override Base_SelfTestsEngine GetSelfTestsEngine()
		{
			// Returns null to report that this system type has no self-test engine.
			return null;
		}

		public override bool TestIOConnections()
		{
			// Only the card connection is tested here.
			return base.TestN5101AConnection();
		}

		public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag
		{
			// The true flag selects the connection-details view. The false flag in
			// SystemDetailsAsPropertyBag selects system details. Each get builds a new bag.
			get {return new N5101A_BlackBox_HwSystemPropertyBag(this, true);}
		}

		public override HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
			get {return new N5101A_BlackBox_HwSystemPropertyBag(this, false);}
		}

		public override Base_AddWizard AddWizard
		{
			get {return new N5101A_BlackBox_HwSystem_AddWizard();}
		}

		public override Base_Wizard VerifyWizard
		{
			get {return new N5101A_HwSystem_VerifyWizard(this);}
		}

		public override Base_Wizard TroubleshootingWizard
		{
			get {return null;}
		}

		protected override Form SelfTestsForm
		{
			// The same form class serves both tests: true for self-tests, false for the I/O
			// connection test.
			get {return new N5101A_BlackBox_SelfTestsForm(this, true);}
		}

		protected override Form TestIOConnectionsForm
		{
			get {return new N5101A_BlackBox_SelfTestsForm(this, false);}
		}

		public override bool SupportsConnectionDiagram
		{
			// Because this is false, HwSystemUserControl hides the connection-diagram button for
			// this system.
			get {return false;}
		}

		/// <summary>
		/// Only used for initializing defaults of the N5101A_BlackBox_HwSystem from 
		/// the BlackBoxDefaults.xml file if it exists.
		/// </summary>
		public class BlackBoxDefaults
		{
			/// <summary>
			/// Fallback values used when BlackBoxDefaults.xml is absent or unreadable.
			/// </summary>
			public string BasebandFormat = "Unspecified";
			public double SymbolRate = 1e+06;
			public double OccupiedBandwidth = 1.5e+06;
			public double ModulationBackoffDecibels = 0;
			public double SampleRate = 1e+08;			
		}
	}
}
