/*
 * Defines an E6630A test-set system built from one VISA source device, with no analyzer, wizard,
 * self-tests or connection diagram. Its name is fixed, so each instance reports "E6630A" whatever
 * name it was built or loaded with. It counts as a simulation whenever no source resource is set.
 * System and connection details are shown through the nested property bag, which lists the source
 * device's properties and maps each property to a display value.
 */
using System;
using System.Xml.Serialization;
using System.Collections;
using System.Windows.Forms;
using Agilent.BasebandStudio.Licensing2;





using Agilent.BasebandStudio.Visa;


namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Summary description for Source_E6630A_HwSystem.
	/// </summary>
	public class Source_E6630A_HwSystem : Source_Arb_SA_HwSystem
	{
		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public Source_E6630A_HwSystem()
		{
		}

		/// <summary>
		/// Construct with parameters
		/// </summary>
		public Source_E6630A_HwSystem(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Construct with parameters
		/// </summary>
		public Source_E6630A_HwSystem(string name, string sourceVisaResourceName)
			: base(name)
		{
			SourceVisaResourceName = sourceVisaResourceName;
		}

		/// <summary>
		/// Construct with parameters
		/// </summary>
		public Source_E6630A_HwSystem(string name, VisaDeviceResource source)
			: base(name)
		{
			SourceVisaResource = source;
		}
		#endregion

		#region Overrides
		public override string Name
		{
			// The setter discards the value, so names passed to the constructors or read from XML
			// have no effect.
			get { return "E6630A"; }
			set { }
		}

		[XmlIgnore]
		public override bool IsSimulation
		{
			get
			{
				// A null source, as left by the parameterless and name-only constructors, means
				// simulation.
				return SourceVisaResource == null;
			}
		}
        public override bool ExportEnabled { get { return true; } }

		[XmlIgnore]
		internal override bool HasSA { get { return false; } }

		[XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get { return "E6630A Wireless Connectivity Test Set"; }
		}

		public override string SystemDescription
		{
			get { return "E6630A Wireless Connectivity Test Set"; }
		}

		private VisaDeviceResource CreateNewVisaResource(string name)
		{
			// An empty or null name gives null rather than a resource built with no name.
			return ((name == "") || (name == null)) ? null : new VisaDeviceResource(name);
		}


		[XmlIgnore]
		public override string[] ConnectionDetails
		{
			get
			{
				// The list stays empty, so the returned array has zero entries.
				ArrayList lines = new ArrayList();
				return (string[])lines.ToArray(typeof(string));
			}
		}

		[XmlIgnore]
		public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag
		{
			// Passing true limits the bag to connection properties; the false form below lists the
			// full system details.
			get { return new Source_E6630A_HwSystem_PropertyBag(this, true); }
		}

		[XmlIgnore]
		public override HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
			get { return new Source_E6630A_HwSystem_PropertyBag(this, false); }
		}

		[XmlIgnore]
		public override Base_AddWizard AddWizard
		{
			get { return null; }
		}

		[XmlIgnore]
		public override Base_Wizard VerifyWizard
		{
			get { return null; }
		}

		public override Base_SelfTestsEngine GetSelfTestsEngine()
		{
			return null;
		}

		[XmlIgnore]
		protected override Form SelfTestsForm
		{
			get { return null; }
		}

		[XmlIgnore]
		protected override Form TestIOConnectionsForm
		{
			get { return null; }
		}

		public override bool TestIOConnections()
		{
			// No test runs; the connection is always reported as good.
			return true;
		}

		/// <summary>
		/// Gets a value that specifies whether the system supports
		/// a connection diagram form.
		/// </summary>
		[XmlIgnore]
		public override bool SupportsConnectionDiagram { get { return false; } }

		[XmlIgnore]
		public override string SystemDiagram
		{
            get { return "Agilent.BasebandStudio.HwSystem.Source_E6630A_HwSystem.jpg"; }
		}

		public override bool SupportsLicenseProvider2_lic2() { return true; }
		#endregion

		/// <summary>
		/// Inner class PropertyBag 
		/// </summary>
		public class Source_E6630A_HwSystem_PropertyBag : HwSystemPropertyBag
		{
			public Source_E6630A_HwSystem_PropertyBag(Source_E6630A_HwSystem hwSystem, bool showConnectionOnly)
				: base(hwSystem, showConnectionOnly)
			{
			}

			private Source_E6630A_HwSystem HwSystem
			{
				// Null if the bag was built around some other system type.
				get { return m_hwSystem as Source_E6630A_HwSystem; }
			}

			protected override void Initialize()
			{
			}

			protected override void AddHwSystemProperties()
			{
				int sortID = 2;
				// The post-increment passes 2 and leaves sortID at 3 for any entry added after it.
				AddVisaDeviceProperties(sortID++, HwSystem.SourceVisaResourceDescription, 
					HwSystem.SourceVisaResource);
			}

			protected override string GetHwSystemPropertyValue(PropertySpec property)
			{
				// Returned unchanged when the property matches neither check below.
				string val = "N/A";
				
				if(property.Category.IndexOf("Options") > -1)
				{
					val = GetVisaDeviceOptionDescr(property.Name, HwSystem.SourceVisaResource);
				}
				
				// Runs after the options check, so an options property that also belongs to the
				// source device takes its value from this branch instead.
				if(IsPropertyOfType(property, HwSystem.SourceVisaResourceDescription))
				{
					if(IsPropertyName(property.Name, "Connection"))
					{
						// The Connection row shows fixed text instead of a value from
						// GetVisaDevicePropertyValue.
						val = "To Hard Disk Drive";
					}
					else
					{
						val = GetVisaDevicePropertyValue(property.Name, HwSystem.SourceVisaResource,
							HwSystem.SourceVisaResourceDescription);
					}
				}

				return val;
			}
		}
	}
}
