/*
 * Describes a logic-analyzer hardware system that holds at most one VISA source resource and
 * exposes it for setup and display. The resource is set either directly or from a resource name,
 * and when no resource is set the system counts as simulated. The nested property bag reads that
 * resource to build connection or system detail rows, grouped under SourceVisaResourceDescription.
 * Wizards, self-tests and test forms return null, and the connection test always reports success.
 */
using System;
using System.Collections;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
	/// <summary>
	/// This class represents an Arb & SA with Source-specific information
	/// </summary>
	public class Source_LA_HwSystem : Base_HwSystem 
	{
		#region Source-specific code

		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		public Source_LA_HwSystem() 
			: base()
		{
		}
		/// <summary>
		/// Instance of this class that takes source Source VISA resource name as parameter to its constructor
		/// </summary>
		public Source_LA_HwSystem(string name) 
			: base(name)
		{
		}
		#endregion

		#region Name and IsSimulation Methods (for simulation mode -  the name is unchanged)
		/// <summary>
		/// The name is fixed: the getter always returns the same text and the setter discards its
		/// value, so renaming or deserializing a name has no effect.
		/// </summary>
		public override string Name
		{
			get
			{
				return "16800/16900";
			}
			set
			{
			}
		}
		[XmlIgnore]
		public override bool IsSimulation
		{
			get
			{
				// Simulation is derived, not stored: a system with no source resource, for example
				// after SourceVisaResourceName was set to an empty string, counts as simulated.
				return (SourceVisaResource == null);
			}
		}
		#endregion
		
		#region ExportEnabled
		public override bool ExportEnabled
		{
			get 
			{
				return true;
			}
		}
		#endregion
		#region Abstract properties
		/// <summary>
		/// This text is the category key: AddHwSystemProperties registers the device rows under it
		/// and GetHwSystemPropertyValue matches rows against it, so both must see the same value.
		/// </summary>
		[XmlIgnore]
		internal virtual string SourceVisaResourceDescription
		{
			get
			{
				return "16800/16900 Logic Analyzer";
			}
		}
		#endregion

		#region System Description
		public override string SystemDescription
		{
			get
			{
				return "16800/16900 Logic Analyzer";
			}
		}
		#endregion

		#region Source
		[XmlIgnore]
		public Visa.VisaDeviceResource Source
		{
			get
			{
				return m_sourceVisaResource;
			}
		}
		[XmlIgnore]
		internal Visa.VisaDeviceResource SourceVisaResource
		{
			set
			{
				m_sourceVisaResource = value;
			}
			get
			{
				return m_sourceVisaResource;
			}
		}
		/// <summary>
		/// Setting a name builds a new resource and replaces any previous one, while an empty or
		/// null name clears it to null. Reading returns an empty string when no resource is set, so
		/// an empty name round-trips into simulation mode.
		/// </summary>
		public string SourceVisaResourceName
		{
			set
			{
		        m_sourceVisaResource = CreateNewVisaResource(value);
 			}
			get
			{
				return (m_sourceVisaResource == null) ? "" : m_sourceVisaResource.Address.VisaResourceName;
			}
		}
		#region CreateVisaResource
		/// <summary>
		/// Both null and the empty string yield null, so a resource is never built with a blank
		/// address.
		/// </summary>
		private Visa.VisaDeviceResource CreateNewVisaResource(string name)
		{
			if ((name != "") && (name != null))
			{
				return new Visa.VisaDeviceResource(name);
			}
			else
			{
				return null;
			}
		}
		#endregion
		#endregion

		#region Private members
		private Visa.VisaDeviceResource m_sourceVisaResource = null;
		#endregion

		#region *** Connection Details ***		
		[XmlIgnore]
		public override string[] ConnectionDetails
		{
			get
			{
				// No connection details are listed, and the empty list converts to a zero-length
				// string array rather than null.
				ArrayList strings = new ArrayList();
				return ((string[])(strings.ToArray(typeof(string))));
			}
		}

		[XmlIgnore]
		public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag
		{
			get
			{
				// Passing true asks the base bag for the connection-only view, and
				// SystemDetailsAsPropertyBag passes false for the full view.
				return new Source_LA_HwSystem_PropertyBag(this, true);
			}
		}
		#endregion
		
		#region *** System Details ***
		[XmlIgnore]
		public override HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
			get
			{
				return new Source_LA_HwSystem_PropertyBag(this, false);
			}
		}		
		#endregion

		#region PropertyBags
		#region *** Source_LA_HwSystem_PropertyBag ***
		/// <summary>
		/// Summary description for Source_LA_HwSystem_PropertyBag.
		/// </summary>
		public class Source_LA_HwSystem_PropertyBag : HwSystemPropertyBag
		{
			public Source_LA_HwSystem_PropertyBag(Source_LA_HwSystem hwSystem, bool showConnectionOnly) 
				: base(hwSystem, showConnectionOnly)
			{
			}
			#region private HwSystem field and tighlty-typed accessor

			private Source_LA_HwSystem HwSystem
			{
				get
				{
					// The as-cast yields null if the bag holds another system type, and the
					// constructor accepts only Source_LA_HwSystem.
					return (m_hwSystem as Source_LA_HwSystem);
				}
			}
			#endregion

			#region *** HwSystemPropertyBag Interface Implementation ***
			protected override void Initialize()
			{
			}

			protected override void AddHwSystemProperties()
			{
				const int LAST_ID = 2 ; //VISA resources
				AddVisaDeviceProperties(LAST_ID, HwSystem.SourceVisaResourceDescription, HwSystem.SourceVisaResource);
			}

			protected override string GetHwSystemPropertyValue(PropertySpec property)
			{
				// A row that matches neither check below shows N/A. The checks run in order, so a
				// row that is in an Options category and also of the source type takes its value
				// from the second check.
				string property_val = "N/A";
				if(property.Category.IndexOf("Options") > -1)
				{
					property_val = GetVisaDeviceOptionDescr(property.Name, HwSystem.SourceVisaResource);
				}
				if(IsPropertyOfType(property, HwSystem.SourceVisaResourceDescription)) 
				{
					if (IsPropertyName(property.Name, "Connection"))
					{
						// The Connection row gets fixed text instead of a value read from the
						// device.
						property_val = "To Hard Disk Drive";
					}
					else
					{
						property_val = GetVisaDevicePropertyValue(property.Name, HwSystem.SourceVisaResource, HwSystem.SourceVisaResourceDescription);
					}
				}
				return property_val;
			}
			#endregion
		}
		#endregion
		#endregion

		#region *** Wizards (Add, Verify) ***
		[XmlIgnore]
		public override Base_AddWizard AddWizard
		{
			get
			{
				return null;
			}
		}
		[XmlIgnore]
		public override Base_Wizard VerifyWizard
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region *** Self-Tests Methods ***
		public override Base_SelfTestsEngine GetSelfTestsEngine()
		{
			return null;
		}
		
		[XmlIgnore]
		protected override System.Windows.Forms.Form SelfTestsForm
		{
			get 
			{
				
				return null;
			}
		}
		#endregion

		#region *** Connection Tests ***
		[XmlIgnore]
		protected override System.Windows.Forms.Form TestIOConnectionsForm
		{
			get
			{
				return null;
			}
		}
		/// <summary>
		/// No I/O test is run, so the system always reports its connections as working.
		/// </summary>
		public override bool TestIOConnections()
		{
			return true;
		}
		#endregion


		#region Diagram
		[XmlIgnore]
		public override bool SupportsConnectionDiagram
		{
			get
			{
				return false;
			}
		}
		[XmlIgnore]
		public override string SystemDiagram
		{
			get
			{
				return "Agilent.BasebandStudio.HwSystem.Source_LA_HwSystem.jpg";
			}
		}
		#endregion

		#region License2
        public override bool SupportsLicenseProvider2_lic2()
		{
			return true;
		}
		#endregion

		#endregion
	}
}
