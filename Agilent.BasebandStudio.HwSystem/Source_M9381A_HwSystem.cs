/*
 * Models a hardware system made of one signal source and no arb or analyser. Its identity,
 * descriptions and feature flags are fixed values. Simulation mode comes only from whether the
 * source VISA resource is set. Most optional tools, such as wizards, self-tests, test forms and
 * the connection diagram, are switched off or report success without work. A nested property bag
 * shows the system in a property grid. It adds the source's VISA device properties under one
 * category and later resolves each row's value. To do this it reads back through the system it was
 * given, using the same source description string both to add the rows and to match them.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.Licensing2;
using System.Xml.Serialization;

namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>
    /// Each source and simulation member below refers only to the source resource, and HasSA
    /// reports false.
    /// </summary>
    public class Source_M9381A_HwSystem : Source_Arb_SA_HwSystem
    {
        #region -- Member Variables ---------------------------------------------
        #endregion 


        #region -- Methods - Constructors ---------------------------------------

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create the object while
        /// loading. No name or resource is given here.
        /// </summary>
        public Source_M9381A_HwSystem()
        {
        }

        /// <summary>
        /// The name passed to the base is not reported, because the Name getter always returns the
        /// fixed text.
        /// </summary>
        public Source_M9381A_HwSystem(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Only the resource name is stored here. Turning it into a resource is left to the
        /// SourceVisaResourceName setter.
        /// </summary>
        public Source_M9381A_HwSystem(string name, string sourceVisaResourceName)
            : base(name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
        }

        /// <summary>
        /// The resource given here is what IsSimulation tests for null and what the property bag
        /// reads its values from.
        /// </summary>
        public Source_M9381A_HwSystem(string name, VisaDeviceResource source)
            : base(name)
        {
            SourceVisaResource = source;
        }

        #endregion 


        #region -- Methods - Private --------------------------------------------
     
        #endregion


        #region -- Properties - Public Overrides --------------------------------
        public    override string Name
        {
            // The name is always "M9381A". The setter discards its value, so neither the
            // constructors nor deserialization can change it.
            get { return "M9381A"; }  
            set { }
        }
        /// <summary>
        /// The value is derived from the resource rather than stored, so it is left out of XML and
        /// worked out again after loading.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public    override bool           IsSimulation
        {
            get
            {
                // Only the source decides simulation, because this system has no arb or analyser.
                return (SourceVisaResource == null);
            }
        }
        
        /// <summary>
        /// Export is allowed in both simulation and hardware mode, since nothing here is checked.
        /// </summary>
        public override bool ExportEnabled
        {
            get { return true; }

        }
        
        #endregion

         
        #region -- Properties - Internal ----------------------------------------

        [System.Xml.Serialization.XmlIgnore()]
        internal    override bool   HasSA      { get { return false; } }

        /// <summary>
        /// The property bag uses this text as the type key both when adding rows and when matching
        /// them. Both sides read this same property, so changing the text keeps them consistent.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        internal override string   SourceVisaResourceDescription           { get { return "M9381A PXIe Vector Signal Generator"; } }

        

        public    override string SystemDescription
        {
            get { return "M9381A PXIe Vector Signal Generator"; }
        }
        #endregion

         

        #region -- Methods - Private --------------------------------------------
        /// <summary>
        /// A null or empty name gives null, which leaves the source unset. For example, "" returns
        /// null, while any other string is wrapped in a new VisaDeviceResource.
        /// </summary>
        private VisaDeviceResource CreateNewVisaResource(string name)
        {
            return ((name == "" || name == null) ? null : new VisaDeviceResource(name));
        }
        #endregion


        #region -- Properties - Public Overrides --------------------------------
        [System.Xml.Serialization.XmlIgnore()]
        public override string[]                   ConnectionDetails             
        {
            get 
            {
                ArrayList list = new ArrayList();
                // This always returns an empty array, so no connection lines are listed for this
                // system.
                return (list.ToArray(typeof(string)) as string[]);
            }
        }
        /// <summary>
        /// The true flag makes the bag show connection properties only. Every read builds a new
        /// bag.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public override HwSystemPropertyBag        ConnectionDetailsAsPropertyBag     { get { return new Source_M9381A_HwSystem_PropertyBag(this, true); } }

        /// <summary>
        /// The false flag makes the bag show the full system details rather than only the
        /// connection.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]
        public override HwSystemPropertyBag        SystemDetailsAsPropertyBag           { get { return new Source_M9381A_HwSystem_PropertyBag(this, false); } }
        /// <summary>
        /// No add or verify wizard, self-tests engine or test forms are offered, so callers must
        /// handle null for each.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore()]  
        public    override Base_AddWizard             AddWizard             { get { return null; } }

        [System.Xml.Serialization.XmlIgnore()]  
        public    override Base_Wizard                VerifyWizard          { get { return null; } }

        public    override Base_SelfTestsEngine       GetSelfTestsEngine()     { return null; }
        
        [System.Xml.Serialization.XmlIgnore()]  
        protected    override System.Windows.Forms.Form    SelfTestsForm           { get { return null; } }


        [System.Xml.Serialization.XmlIgnore()]  
        protected    override System.Windows.Forms.Form    TestIOConnectionsForm   { get { return null; } }

        
        /// <summary>
        /// This always reports success without contacting the instrument.
        /// </summary>
        public    override bool           TestIOConnections()     {return true;}
        
        [System.Xml.Serialization.XmlIgnore()]  
        public    override bool           SupportsConnectionDiagram   {get{ return false; } }

  
        
        [System.Xml.Serialization.XmlIgnore()]  
        public    override string         SystemDiagram               {   get{ return "Agilent.BasebandStudio.HwSystem.Source_M9381A_HwSystem.jpg";}  }
        public override bool SupportsLicenseProvider2_lic2()
        {
            // Licensing is reported as supported without querying the instrument.
            return true;
        }

        #endregion

        /// <summary>
        /// Fills a property grid for one system and reads each value live from that system's source
        /// resource.
        /// </summary>
        public class Source_M9381A_HwSystem_PropertyBag : HwSystemPropertyBag
        {
            #region -- Methods - Constructors ---------------------------------------

            public Source_M9381A_HwSystem_PropertyBag(Source_M9381A_HwSystem hwSystem, bool showConnectionOnly)
                :
                base(hwSystem, showConnectionOnly)
            {
            }

            #endregion

            #region -- Properties - Private -----------------------------------------

            /// <summary>
            /// The "as" cast gives null if the stored system is some other type. The members used
            /// below would then throw.
            /// </summary>
            private Source_M9381A_HwSystem HwSystem
            {
                get { return (m_hwSystem as Source_M9381A_HwSystem); }
            }

            #endregion

            #region -- Methods - Protected ------------------------------------------

            /// <summary>
            /// Nothing extra needs setting up before properties are added.
            /// </summary>
            protected override void Initialize()
            {
            }

            protected override void AddHwSystemProperties()
            {
                // Connection properties go into category index 2.
                const int connectionCategoryIndex =2;

                // The source resource may be null in simulation. Handling that is left to
                // AddVisaDeviceProperties.
                AddVisaDeviceProperties(connectionCategoryIndex, HwSystem.SourceVisaResourceDescription, HwSystem.SourceVisaResource);
            }

            protected override string GetHwSystemPropertyValue(PropertySpec property)
            {
                // Properties matching neither branch show N/A.
                string propertyValue = "N/A";

                // Option properties take their description from the source resource. A property in
                // the Options category that also belongs to the source is overwritten below.
                if (property.Category.IndexOf("Options") > -1)
                {
                    // For example, a property named after an installed option gets that option's
                    // description from the source resource.
                    propertyValue = GetVisaDeviceOptionDescr(property.Name, HwSystem.SourceVisaResource);
                }

                // Rows that were added with the source description are the ones that match here.
                if (IsPropertyOfType(property, HwSystem.SourceVisaResourceDescription))
                {
                    if (IsPropertyName(property.Name, "Connection"))
                    {
                        // The connection field shows this fixed text instead of an address.
                        propertyValue = "To Hard Disk Drive";
                    }
                    else
                    {
                        // Every other source row, such as a model or serial field, is looked up by
                        // name on the resource.
                        propertyValue = GetVisaDevicePropertyValue(property.Name, HwSystem.SourceVisaResource, HwSystem.SourceVisaResourceDescription);
                    }
                }
                
                // The result is "N/A", an option description, the fixed connection text, or a
                // source device value. When several apply, the later one wins.
                return propertyValue;
            }

            #endregion
        }
    }
}
