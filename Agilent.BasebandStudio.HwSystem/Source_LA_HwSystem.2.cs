/*
 * Describes the 16800/16900 logic analyzer as a hardware system derived directly from
 * Base_HwSystem, so it keeps its own VisaDeviceResource field instead of inheriting one. That
 * optional resource decides IsSimulation: with none set, the system counts as simulated.
 * SourceVisaResourceName converts between a resource-name string and the field. The nested
 * property bag reads SourceVisaResourceDescription and SourceVisaResource both to fill the
 * property grid and to answer each value. Wizards, self tests and their forms are all null, and
 * TestIOConnections reports success without testing anything.
 */
using System;
using System.Windows.Forms;
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.Common.Properties;
using Agilent.BasebandStudio.Common.HwSystemVerification;
using Agilent.BasebandStudio.Common.TestIOConnections;
using Agilent.BasebandStudio.Common;

namespace Agilent.BasebandStudio.HwSystem
{
	public class Source_LA_HwSystem : Base_HwSystem
	{
		/// <summary>
		/// Sole state of the class, where null means no instrument is attached; Source,
		/// SourceVisaResource and SourceVisaResourceName all read or replace it.
		/// </summary>
		private VisaDeviceResource m_sourceVisaResource;

		#region Constructors
		public Source_LA_HwSystem()
			: base()
		{
		}

		public Source_LA_HwSystem(string name)
			: base(name)
		{
		}
		#endregion Constructors

		#region Base_HwSystem Members
        /// <summary>
        /// Fixed name: the empty setter discards any assigned value, including one read back from
        /// XML, so Name always returns "16800/16900".
        /// </summary>
        public override string Name
        {
            get{return "16800/16900";}
            set{}
        }

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsSimulation
        {
            get
            {
                // True while no resource is set, for example after the parameterless constructor
                // or after SourceVisaResourceName was given "".
                return this.SourceVisaResource == null;
            }
        }

		public override bool ExportEnabled
		{
			get{return true;}
		}

        /// <summary>
        /// The property bag passes this text both when adding the device properties and when
        /// matching them in IsPropertyOfType, so the two uses always agree.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        internal virtual string SourceVisaResourceDescription
        {
            get { return "16800/16900 Logic Analyzer"; }
        }

        public override string SystemDescription
        {
            get { return "16800/16900 Logic Analyzer"; }
        }

        /// <summary>
        /// Public read-only view of the same field that SourceVisaResource can also replace.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public VisaDeviceResource Source
        {
            get { return m_sourceVisaResource; }
        }

        [System.Xml.Serialization.XmlIgnore]
        internal VisaDeviceResource SourceVisaResource
        {
            get { return m_sourceVisaResource; }
            set { m_sourceVisaResource = value; }
        }

        /// <summary>
        /// The empty string, not null, stands for no resource. The setter maps "" and null back to
        /// a null field, so the pair round-trips: setting "" stores null, and the getter then
        /// returns "".
        /// </summary>
        public string SourceVisaResourceName
        {
            get
            {
                if (m_sourceVisaResource != null)
                    return m_sourceVisaResource.Address.VisaResourceName;
                else
                    return "";
            }
            set
            {
                m_sourceVisaResource = CreateNewVisaResource(value);
            }
        }

		/// <summary>
		/// Returns null for null or empty names, so an unset address never builds a
		/// VisaDeviceResource; any other string, even whitespace, goes straight to the constructor.
		/// </summary>
		private VisaDeviceResource CreateNewVisaResource(string name)
		{
			if (name == "" || name == null)
			{
				return null;
			}
			else
			{
				return new VisaDeviceResource(name);
			}
		}
		#endregion Base_HwSystem Members

		#region Base_HwSystem Members
		[System.Xml.Serialization.XmlIgnore]
		public override string[] ConnectionDetails
		{
			get 
			{
				// Nothing is ever added to the list, so the result is an empty string array, not
				// null.
				System.Collections.ArrayList connectionList = new System.Collections.ArrayList();

				return connectionList.ToArray(typeof(string)) as string[];
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public override HwSystemPropertyBag ConnectionDetailsAsPropertyBag
		{
			get
			{
				// Builds a new bag on each read; true is passed as showConnectionOnly, while
				// SystemDetailsAsPropertyBag builds the same bag with false.
				return new Source_LA_HwSystem_PropertyBag(this, true);
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public override HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
			get
			{
				return new Source_LA_HwSystem_PropertyBag(this, false);
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public override Base_AddWizard AddWizard 
		{
			get { return null; }
		}
		[System.Xml.Serialization.XmlIgnore]
		public override Base_Wizard VerifyWizard 
		{
			get { return null; }
		}

		public override Base_SelfTestsEngine GetSelfTestsEngine()
		{
			return null;
		}

		[System.Xml.Serialization.XmlIgnore]
		protected override Form SelfTestsForm
		{
			get 
			{
				return null;
			}
		} 
		[System.Xml.Serialization.XmlIgnore]
		protected override Form TestIOConnectionsForm
		{
			get
			{
				// Source_LA_HwSystem does not provide its own connection test.
				return null;
			}
		}
        /// <summary>
        /// Reports success without doing any I/O, consistent with the null TestIOConnectionsForm
        /// above.
        /// </summary>
        public override bool TestIOConnections()
        {
            // Source_LA_HwSystem does not provide its own connection test.
            return true;
        }

        #region IProvideVirtualConnectionDiagram Members
        [System.Xml.Serialization.XmlIgnore]
        public override bool SupportsConnectionDiagram
		{
			get{return false;}
		}
		[System.Xml.Serialization.XmlIgnore]
		public override string SystemDiagram
		{
			get{return "Agilent.BasebandStudio.HwSystem.Source_LA_HwSystem.jpg";}
		}


		#endregion IProvideVirtualConnectionDiagram Members
		#endregion Base_HwSystem Members

		public override bool SupportsLicenseProvider2_lic2()
		{
			return true;
		}

		#region Source_LA_HwSystem_PropertyBag
		/// <summary>
		/// Property-grid view of one Source_LA_HwSystem: AddHwSystemProperties declares the device
		/// properties and GetHwSystemPropertyValue supplies their values.
		/// </summary>
		public class Source_LA_HwSystem_PropertyBag : HwSystemPropertyBag
		{
			public Source_LA_HwSystem_PropertyBag(Source_LA_HwSystem hwSystem, bool showConnectionOnly)
				: base(hwSystem, showConnectionOnly)
			{
			}

			private Source_LA_HwSystem HwSystem
			{get{ return m_hwSystem as Source_LA_HwSystem; }}

			protected override void Initialize()
			{
			}

			protected override void AddHwSystemProperties()
			{
				int categoryRanking = 2;

				// Adds one device category at ranking 2, filed under the description text that
				// GetHwSystemPropertyValue later matches.
				AddVisaDeviceProperties(categoryRanking++, HwSystem.SourceVisaResourceDescription, HwSystem.SourceVisaResource);
			}

			/// <summary>
			/// Starts from "N/A" for any property it does not recognise. A property whose category
			/// contains "Options" gets its option description. A property of the device type is
			/// then answered again, so the second check wins when both match. For example, a device
			/// property named Connection returns "To Hard Disk Drive" without querying the
			/// resource.
			/// </summary>
			protected override string GetHwSystemPropertyValue(PropertySpec property)
			{
				string propValue = "N/A";

				if (property.Category.IndexOf("Options") > -1)
				{	
					propValue = GetVisaDeviceOptionDescr(property.Name, HwSystem.SourceVisaResource);
				}

				if (IsPropertyOfType(property, HwSystem.SourceVisaResourceDescription))
				{
					if (IsPropertyName(property.Name, "Connection"))  // this is because this hardware system is used to access the files on disk
						propValue = "To Hard Disk Drive";
					else
						propValue = GetVisaDevicePropertyValue(property.Name, HwSystem.SourceVisaResource, HwSystem.SourceVisaResourceDescription);
				}

				return propValue;
			}
		}
		#endregion Source_LA_HwSystem_PropertyBag
    }
}
