using System;
using System.Collections;
using System.ComponentModel;
using Agilent.BasebandStudio.Visa;
using System.Windows.Forms;
using System.Xml.Serialization;
using sd = System.Drawing;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// Set-up with one optional source; without a source address it counts as simulation and
	/// exports to disk.
	/// </summary>
	public class Source_SystemVue_HwSystem : Base_HwSystem
	{
		private VisaDeviceResource m_sourceVisaResource = null;

		/// <summary>
		/// Constructor, calling this constructor directly is NOT SUPPORTED, needed by XML serializer or reflection only
		/// </summary>
		public Source_SystemVue_HwSystem() : base() {}

		/// <summary>
		/// Constructor with name, but calling this constructor directly is NOT SUPPORTED, only used by derived HwSystem 
		/// constructors
		/// </summary>
		public Source_SystemVue_HwSystem (string name): base (name) { }

		/// <summary>
		/// Fixed system name, setting a name is ignored
		/// </summary>
		public override string Name
		{
			// Fixed name, so every instance, including one loaded from XML, shows the same name.
			// The empty setter keeps the property read/write, which the XML serializer needs.
			get { return "ADS/SystemVue"; }
			set {}
		}

		/// <summary>
		/// This system is simulation if no source resource is given
		/// </summary>
		[XmlIgnore]
		public override bool IsSimulation
		{
			// A null source means simulation. A saved empty address reloads as null, so the system
			// comes back as simulation.
			get { return SourceVisaResource == null; }
		}

		/// <summary>
		/// This system allows Intermediate Export
		/// </summary>
		public override bool ExportEnabled
		{
			get { return true; }
		}

        /// <summary>
        /// Virtual VISA Resource Description for VisaDeviceResource 
        /// </summary>
		[XmlIgnore]
		internal virtual string SourceVisaResourceDescription
		{
			get { return "ADS/SystemVue";}
		}

		/// <summary>
		/// Retrieve a string describing this particular HW system configuration
		/// </summary>
		public override string SystemDescription
		{
			get { return "ADS/SystemVue"; }
		}

		/// <summary>
		/// Hw system resource
		/// </summary>
		[XmlIgnore]
		public VisaDeviceResource Source
		{
			get { return m_sourceVisaResource; }
		}

		/// <summary>
		/// Hw system resource
		/// </summary>
		[XmlIgnore()]
		internal VisaDeviceResource SourceVisaResource
		{
			get { return m_sourceVisaResource; }
			set { m_sourceVisaResource = value; }
		}

		/// <summary>
		/// Virtual VISA address for XML serialization, re-construct on load 
		/// </summary>
		public string SourceVisaResourceName
		{
			get 
			{
				// Empty string instead of null when there is no source, so the getter never
				// returns null; the setter maps it back to no resource.
				return (m_sourceVisaResource == null) ? "" : m_sourceVisaResource.Address.VisaResourceName;
			}
			set 
			{
				m_sourceVisaResource = CreateNewVisaResource(value);
			}
		}

		private VisaDeviceResource CreateNewVisaResource(string name) 
		{
			// Both null and "" mean no resource. Any other text, whitespace included, creates a
			// resource.
			return (name == "" || name == null) ? null : new VisaDeviceResource (name);
		}

		/// <summary>
		/// Connection Resources for HW system configuration like Baseband IF quad BNC cable and Power cable
		/// </summary>
		[XmlIgnore]
		public override string[] ConnectionDetails
		{
			get
			{
				// No cables in this set-up, so an empty array is returned, never null.
				ArrayList connectionDetailsList = new ArrayList();
				
				return connectionDetailsList.ToArray (typeof (string)) as string[];
			}
		}

		[XmlIgnore()]
		public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag
		{
            // true limits the bag to connection properties; false shows the full system details.
            get { return new Source_SystemVue_HwSystem_PropertyBag(this, true); }
		}

		[XmlIgnore()]
		public override HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
            get { return new Source_SystemVue_HwSystem_PropertyBag(this, false); }
		}
	
		/// <summary>
		/// Configuration help and wizard support to check/create this system
		/// </summary>
		[XmlIgnore()]
		public override Base_AddWizard AddWizard
		{
			// No add or verify wizard, so the configuration wizard attaches no further pages after
			// system selection.
			get {return null;}
		}

		/// <summary>
		/// Configuration help and wizard support to check/create this system
		/// </summary>
		[XmlIgnore()]
		public override Base_Wizard VerifyWizard
		{
			get {return null;}
		}

		/// <summary>
		/// Get the specific Visa self tests engine
		/// </summary>
		/// <returns>The engine</returns>
		public override Base_SelfTestsEngine GetSelfTestsEngine() { return null; }

		[XmlIgnore]
		protected override System.Windows.Forms.Form SelfTestsForm
		{
			get { return null; }
		}

		[XmlIgnore]
		protected override System.Windows.Forms.Form TestIOConnectionsForm
		{
			get { return null; }
		}

		/// <summary>
		/// Nothing to test, so it always reports success.
		/// </summary>
		public override bool TestIOConnections () { return true; }

		[XmlIgnore]
		public override bool SupportsConnectionDiagram
		{
			get { return false; }
		}

		[XmlIgnore]
		public override string SystemDiagram
		{
			get { return "Agilent.BasebandStudio.HwSystem.Source_SystemVue_HwSystem.jpg"; }
		}

		public override bool SupportsLicenseProvider2_lic2 ()
		{
			return true;
		}


		/// <summary> 
		/// Property bag class to be used when the object is selected in a property browser. 
		/// </summary> 
		public class Source_SystemVue_HwSystem_PropertyBag : HwSystemPropertyBag
		{
			public Source_SystemVue_HwSystem_PropertyBag(Source_SystemVue_HwSystem hwSystem, bool showConnectionOnly) 
								 : base (hwSystem, showConnectionOnly) {}

			private Source_SystemVue_HwSystem HwSystem
			{
				get {return m_hwSystem as Source_SystemVue_HwSystem; }
			}

			protected override void Initialize() {}

			protected override void AddHwSystemProperties()
			{
				int priority = 2;
				AddVisaDeviceProperties (priority, HwSystem.SourceVisaResourceDescription, HwSystem.SourceVisaResource);
			}

			protected override string GetHwSystemPropertyValue (PropertySpec property)
			{
				// Returned when the property matches neither the options category nor the source
				// device.
				string propertyValue = "N/A";
				
				if (property.Category.IndexOf ("Options") > -1)
				{
					propertyValue = GetVisaDeviceOptionDescr (property.Name, HwSystem.SourceVisaResource);
				}

				// Runs after the options check, so for a property matching both, this value wins.
				if (IsPropertyOfType (property, HwSystem.SourceVisaResourceDescription))
				{
					if (IsPropertyName (property.Name, "Connection"))
					{
						// The output goes to disk, so the connection is shown as the hard disk
						// rather than a VISA address.
						propertyValue = "To Hard Disk Drive";
					}
					else
					{
						propertyValue = GetVisaDevicePropertyValue (property.Name, HwSystem.SourceVisaResource, HwSystem.SourceVisaResourceDescription);
					}
				}

				return propertyValue;
			}
		}	
	}

}
