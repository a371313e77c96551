/*
 * Describes the M9381A PXIe vector signal generator as a Source_Arb_SA_HwSystem whose VISA
 * resource, held by the base class, decides whether it is simulated. It fixes the name and
 * descriptions and reports no SA. It turns off wizards, self tests and the connection diagram, and
 * reports the I/O test as passed without running one. Constructors pass either a resource name
 * through the inherited SourceVisaResourceName setter or a VisaDeviceResource straight to
 * SourceVisaResource. The nested property bag lists the device under SourceVisaResourceDescription
 * and answers each property from that resource.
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
    public class Source_M9381A_HwSystem : Source_Arb_SA_HwSystem
	{
		#region Constructors
        public Source_M9381A_HwSystem()
			: base()
		{
		}

        /// <summary>
        /// Takes only a name; the resource is assigned separately through the inherited members.
        /// </summary>
        public Source_M9381A_HwSystem(string name)
			: base(name)
		{
		}
        public Source_M9381A_HwSystem(string name, string sourceVisaResourceName)
            : base(name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
        }
        public Source_M9381A_HwSystem(string name, VisaDeviceResource source)
            : base(name)
        {
            SourceVisaResource = source;
        }
		#endregion Constructors

		#region Base_HwSystem Members
        /// <summary>
        /// Fixed name: the empty setter discards assignments, including values read from XML, so
        /// Name is always "M9381A".
        /// </summary>
        public override string Name
        {
            get{return "M9381A";}
            set{}
        }

        [System.Xml.Serialization.XmlIgnore]
        public override bool IsSimulation
        {
            get
            {
                // Reads the inherited SourceVisaResource, so any instance with no resource set
                // counts as simulated.
                return this.SourceVisaResource == null;
            }
        }

		public override bool ExportEnabled
		{
			get{return true;}
		}
		/// <summary>
		/// Constant false, fixed for the class rather than read from the instrument.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		internal override bool HasSA
		{
			get { return false; }
		}

		/// <summary>
		/// Same text as SystemDescription; the property bag uses it both to add the device
		/// properties and to recognise them.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		internal override string SourceVisaResourceDescription
		{
			get{return "M9381A PXIe Vector Signal Generator";}
		}

		public override string SystemDescription
		{
            get { return "M9381A PXIe Vector Signal Generator"; }
		}

		/// <summary>
		/// Maps null or empty names to no resource and wraps any other string in a new
		/// VisaDeviceResource.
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
				// The list stays empty, so callers get a zero-length string array rather than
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
				// Builds a new bag on each read; true is passed as showConnectionOnly, and
				// SystemDetailsAsPropertyBag passes false.
				return new Source_M9381A_HwSystem_PropertyBag(this, true);
			}
		}

		[System.Xml.Serialization.XmlIgnore]
		public override HwSystemPropertyBag SystemDetailsAsPropertyBag
		{
			get
			{
				return new Source_M9381A_HwSystem_PropertyBag(this, false);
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
				// Source_M9381A_HwSystem does not provide its own connection test.
				return null;
			}
		}
        /// <summary>
        /// Returns success without any I/O, matching the null TestIOConnectionsForm.
        /// </summary>
        public override bool TestIOConnections()
        {
            // Source_M9381A_HwSystem does not provide its own connection test.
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
			get{return "Agilent.BasebandStudio.HwSystem.Source_M9381A_HwSystem.jpg";}
		}


		#endregion IProvideVirtualConnectionDiagram Members
		#endregion Base_HwSystem Members

		public override bool SupportsLicenseProvider2_lic2()
		{
			return true;
		}

		#region Source_M9381A_HwSystem_PropertyBag
		/// <summary>
		/// Grid view of one Source_M9381A_HwSystem, with overrides that declare the device
		/// properties and compute their values.
		/// </summary>
		public class Source_M9381A_HwSystem_PropertyBag : HwSystemPropertyBag
		{
            public Source_M9381A_HwSystem_PropertyBag(Source_M9381A_HwSystem hwSystem, bool showConnectionOnly)
				: base(hwSystem, showConnectionOnly)
			{
			}

            private Source_M9381A_HwSystem HwSystem
			{get{ return m_hwSystem as Source_M9381A_HwSystem; }}

			protected override void Initialize()
			{
			}

			protected override void AddHwSystemProperties()
			{
				int categoryRanking = 2;

				// Adds a single device category at ranking 2, keyed by the same description text
				// that GetHwSystemPropertyValue checks.
				AddVisaDeviceProperties(categoryRanking++, HwSystem.SourceVisaResourceDescription, HwSystem.SourceVisaResource);
			}

			/// <summary>
			/// Unknown properties stay "N/A". A category containing "Options" yields the option
			/// description, and a device-type match then overrides it. A device property named
			/// Connection always gives "To Hard Disk Drive"; any other device property is read from
			/// the resource.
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
		#endregion Source_M9381A_HwSystem_PropertyBag
    }
}
