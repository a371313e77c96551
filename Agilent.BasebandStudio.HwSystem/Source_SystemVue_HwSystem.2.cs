/*
 * Describes ADS/SystemVue as a hardware system derived directly from Base_HwSystem, with its own
 * optional VisaDeviceResource field. That field decides IsSimulation: without a resource, the
 * system counts as simulated. SourceVisaResourceName turns a name into a resource and back. The
 * nested property bag uses SourceVisaResourceDescription and SourceVisaResource to list and answer
 * the grid entries. No wizards, self tests or test forms are provided, and TestIOConnections
 * reports success without testing anything.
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
    public class Source_SystemVue_HwSystem : Base_HwSystem
	{
		/// <summary>
		/// Only state of the class; null means no resource, and Source, SourceVisaResource and
		/// SourceVisaResourceName all share this field.
		/// </summary>
		private VisaDeviceResource m_sourceVisaResource;

		#region Constructors
        public Source_SystemVue_HwSystem()
			: base()
		{
		}

        public Source_SystemVue_HwSystem(string name)
			: base(name)
		{
		}
		#endregion Constructors

		#region Base_HwSystem Members
        /// <summary>
        /// Fixed name: the empty setter drops assignments, including any value deserialised from
        /// XML, so Name always returns "ADS/SystemVue".
        /// </summary>
        public override string Name
        {
            get{return "ADS/SystemVue";}
            set{}
        }

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsSimulation
        {
            get
            {
                // True until a resource is set; for example, assigning "" to
                // SourceVisaResourceName clears the field and makes this true again.
                return this.SourceVisaResource == null;
            }
        }

		public override bool ExportEnabled
		{
			get{return true;}
		}

        /// <summary>
        /// Used by the property bag both to register the device properties and to recognise them,
        /// so both sides always see the same text.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        internal virtual string SourceVisaResourceDescription
        {
            get { return "ADS/SystemVue"; }
        }

        public override string SystemDescription
        {
            get { return "ADS/SystemVue"; }
        }

        /// <summary>
        /// Read-only public access to the field that SourceVisaResource can replace.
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
        /// Uses "" for no resource. The setter maps both "" and null to a null field, so setting ""
        /// and reading it back returns "".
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
		/// Null or empty names produce no resource; any other string, including whitespace, is
		/// passed unchecked to the VisaDeviceResource constructor.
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
				// The list is never filled, so this always returns an empty string array, never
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
                // Builds a new bag on each read with showConnectionOnly set to true;
                // SystemDetailsAsPropertyBag builds one with false.
                return new Source_SystemVue_HwSystem_PropertyBag(this, true);
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public override HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
			get
			{
                return new Source_SystemVue_HwSystem_PropertyBag(this, false);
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
				// Source_SystemVue_HwSystem does not provide its own connection test.
				return null;
			}
		}
        /// <summary>
        /// Returns success without any I/O, in line with the null TestIOConnectionsForm.
        /// </summary>
        public override bool TestIOConnections()
        {
            // Source_SystemVue_HwSystem does not provide its own connection test.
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
			get{return "Agilent.BasebandStudio.HwSystem.Source_SystemVue_HwSystem.jpg";}
		}


		#endregion IProvideVirtualConnectionDiagram Members
		#endregion Base_HwSystem Members

		public override bool SupportsLicenseProvider2_lic2()
		{
			return true;
		}

		#region Source_SystemVue_HwSystem_PropertyBag
        /// <summary>
        /// Grid view of one Source_SystemVue_HwSystem; its overrides declare the device properties
        /// and compute each value on request.
        /// </summary>
        public class Source_SystemVue_HwSystem_PropertyBag : HwSystemPropertyBag
		{
            public Source_SystemVue_HwSystem_PropertyBag(Source_SystemVue_HwSystem hwSystem, bool showConnectionOnly)
				: base(hwSystem, showConnectionOnly)
			{
			}

            private Source_SystemVue_HwSystem HwSystem
			{get{ return m_hwSystem as Source_SystemVue_HwSystem; }}

			protected override void Initialize()
			{
			}

			protected override void AddHwSystemProperties()
			{
				int categoryRanking = 2;

				// Registers one device category at ranking 2 under the description text that
				// GetHwSystemPropertyValue matches against.
				AddVisaDeviceProperties(categoryRanking++, HwSystem.SourceVisaResourceDescription, HwSystem.SourceVisaResource);
			}

			/// <summary>
			/// Unrecognised properties return "N/A". Categories containing "Options" get the option
			/// description, and a device-type match is checked afterwards, so it overrides that. A
			/// device property named Connection returns "To Hard Disk Drive" without touching the
			/// resource; other device properties are read from it.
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
		#endregion Source_SystemVue_HwSystem_PropertyBag
    }
}
