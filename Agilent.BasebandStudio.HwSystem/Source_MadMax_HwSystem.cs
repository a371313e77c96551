/*
 * Presents the N8300A WiNet test set as a variant of Source_IntArb_HwSystem. The virtual SysDescp
 * text feeds all three description overrides, so a subclass that overrides it changes them
 * together. Its add wizard reuses the Source_Arb_SA_HwSystem wizard and rewraps the system that
 * wizard builds, copying its resource and name into a new Source_MadMax_HwSystem. A separate
 * property bag lists the device under the same description and answers property values from its
 * resource.
 */
using System;
using Agilent.BasebandStudio.Visa;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
    public class Source_MadMax_HwSystem : Source_IntArb_HwSystem
    {
        #region Constructors
        public Source_MadMax_HwSystem()
            : base()
        {
        }
        /// <summary>
        /// Copies only the resource and the name; any other state of the given system is not
        /// carried over. The argument is dereferenced, so it must not be null.
        /// </summary>
        public Source_MadMax_HwSystem(Source_IntArb_HwSystem intArbHwSystem)
        {
            SourceVisaResource = intArbHwSystem.SourceVisaResource;
            Name = intArbHwSystem.Name;
        }
        public Source_MadMax_HwSystem(string name, VisaDeviceResource source)
            : base(name, source)
        {
        }
        #endregion Constructors

        #region Base_HwSystem Members
        /// <summary>
        /// Single source for the three description properties below.
        /// </summary>
        protected virtual string SysDescp
        {
            get { return "N8300A WiNet Test Set"; }
        }

        [XmlIgnore]
        internal override string SourceVisaResourceDescription
        {
            get { return SysDescp; }
        }
        public override string SystemDescription
        {
            get { return SysDescp; }
        }
        internal override string SourceVisaResourceDetailedDescription
        {
            get { return SysDescp; }
        }

        [XmlIgnore]
        public override string SystemDiagram
        {
            get { return @"Agilent.BasebandStudio.HwSystem.Source_MadMax_HwSystem.JPG"; }
        }

        [XmlIgnore]
        public override Base_AddWizard AddWizard
        {
            // Builds a new wizard on every read, bound to this system.
            get { return new Source_MadMax_HwSystem.XWizard(this); }
        }

        /// <summary>
        /// Wizard whose only change is the type of system it returns.
        /// </summary>
        class XWizard : Agilent.BasebandStudio.HwSystem.Source_Arb_SA_HwSystem_AddWizard
        {
            public XWizard(Source_Arb_SA_HwSystem hwSystem) : base(hwSystem)
            {
            }
            /// <summary>
            /// The base wizard builds the system first, and GetSystemName is called before
            /// wrapping, with its return value ignored. The base result must be a
            /// Source_IntArb_HwSystem: otherwise the as cast yields null, which the copy
            /// constructor dereferences.
            /// </summary>
            public override Base_HwSystem GetNewHwSystem()
            {
                Base_HwSystem newHwSystem = base.GetNewHwSystem();

                GetSystemName();
                return new Source_MadMax_HwSystem(newHwSystem as Source_IntArb_HwSystem);
            }
        }
    }
    #endregion Base_HwSystem Members

    #region Source_MadMax_HwSystem_PropertyBag
    /// <summary>
    /// Declared at namespace level, it takes a Source_MadMax_HwSystem and fills the grid the same
    /// way as the nested bags, with one device category at ranking 2.
    /// </summary>
    public class Source_MadMax_HwSystem_PropertyBag : HwSystemPropertyBag
    {
        public Source_MadMax_HwSystem_PropertyBag(Source_MadMax_HwSystem hwSystem, bool showConnectionOnly)
            : base(hwSystem, showConnectionOnly)
        {
        }

        private Source_MadMax_HwSystem HwSystem
        { get { return m_hwSystem as Source_MadMax_HwSystem; } }

        protected override void Initialize()
        {
        }

        protected override void AddHwSystemProperties()
        {
            int categoryRanking = 2;

            AddVisaDeviceProperties(categoryRanking++, HwSystem.SourceVisaResourceDescription, HwSystem.SourceVisaResource);
        }

        /// <summary>
        /// Starts at "N/A" and gives option text to categories containing "Options". A device-type
        /// match then overrides that, with Connection answered as "To Hard Disk Drive".
        /// </summary>
        protected override string GetHwSystemPropertyValue(PropertySpec property)
        {
            string propValue = "N/A";

            if (property.Category.IndexOf("Options") > -1)
            {
                propValue = GetVisaDeviceOptionDescr(property.Name, HwSystem.SourceVisaResource);
            }

            if (IsPropertyOfType(property, this.HwSystem.SourceVisaResourceDescription))
            {
                if (IsPropertyName(property.Name, "Connection"))  // this is because this hardware system is used to access the files on disk
                    propValue = "To Hard Disk Drive";
                else
                    propValue = GetVisaDevicePropertyValue(property.Name, this.HwSystem.SourceVisaResource, this.HwSystem.SourceVisaResourceDescription);
            }

            return propValue;
        }
    }
    #endregion Source_MadMax_HwSystem_PropertyBag
}
