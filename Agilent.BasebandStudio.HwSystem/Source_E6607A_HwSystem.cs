/*
 * Defines two hardware systems built on Source_Arb_SA_HwSystem that change only fixed answers the
 * base class asks for. Every description reads "EXT", both types report no Tek arb and no SA, and
 * both turn off the connection diagram. They differ in their diagram image name, and
 * Source_NoLive_E6607A_HwSystem also reports ExportEnabled as true. Each constructor either leaves
 * the source resource unset, or runs base(name) and then hands a resource name or a ready
 * VisaDeviceResource to the inherited SourceVisaResourceName or SourceVisaResource member.
 */
using Agilent.BasebandStudio.Visa;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>
    /// External-source system: all behaviour beyond the constants overridden here comes from
    /// Source_Arb_SA_HwSystem.
    /// </summary>
    public class Source_E6607A_HwSystem : Source_Arb_SA_HwSystem
    {
        #region Constructors
        public Source_E6607A_HwSystem()
            : base()
        {
        }
        /// <summary>
        /// The name string goes through the inherited SourceVisaResourceName setter, so that setter
        /// decides how null or empty names are stored.
        /// </summary>
        public Source_E6607A_HwSystem(string name, string sourceVisaResourceName)
            : base(name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
        }
        /// <summary>
        /// Takes an existing resource object as it is, instead of building one from a name.
        /// </summary>
        public Source_E6607A_HwSystem(string name, VisaDeviceResource source)
            : base(name)
        {
            SourceVisaResource = source;
        }
        #endregion Constructors

        #region Base_HwSystem Members
        /// <summary>
        /// These overrides carry XmlIgnore, so they are not written to saved XML; their values
        /// depend only on the class type.
        /// </summary>
        [XmlIgnore]
        internal override string SourceVisaResourceDescription
        {
            get { return "EXT"; }
        }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription
        {
            get { return "EXT"; }
        }

        [XmlIgnore]
        public override string SystemDescription
        {
            get { return "EXT"; }
        }

        #endregion Base_HwSystem Members

        #region Source_Arb_SA Members
        /// <summary>
        /// Constant flags, fixed for the class rather than read from the instrument: this system
        /// reports neither a Tek arb nor an SA.
        /// </summary>
        [XmlIgnore]
        internal override bool HasTekArb
        {
            get { return false; }
        }

        [XmlIgnore]
        internal override bool HasSA
        {
            get { return false; }
        }

        [XmlIgnore]
        public override string SystemDiagram
        {
            get { return "Agilent.BasebandStudio.HwSystem.Source_E6607A_HwSystem.jpg"; }
        }

        #endregion Source_Arb_SA Members

        #region IProvideVirtualConnectionDiagram Members      
        [XmlIgnore]
        public override bool SupportsConnectionDiagram
        {
            get { return false; }
        }
        #endregion IProvideVirtualConnectionDiagram Members
    }
    /// <summary>
    /// Same as Source_E6607A_HwSystem apart from its diagram image name and an ExportEnabled
    /// override that always returns true.
    /// </summary>
    public class Source_NoLive_E6607A_HwSystem : Source_Arb_SA_HwSystem
    {
        #region Constructors
        public Source_NoLive_E6607A_HwSystem()
            : base()
        {
        }
        public Source_NoLive_E6607A_HwSystem(string name, string sourceVisaResourceName)
            : base(name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
        }
        public Source_NoLive_E6607A_HwSystem(string name, VisaDeviceResource source)
            : base(name)
        {
            SourceVisaResource = source;
        }
        #endregion Constructors

        #region Base_HwSystem Members
        [XmlIgnore]
        internal override string SourceVisaResourceDescription
        {
            get { return "EXT"; }
        }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription
        {
            get { return "EXT"; }
        }

        [XmlIgnore]
        public override string SystemDescription
        {
            get { return "EXT"; }
        }

        #endregion Base_HwSystem Members

        #region Source_Arb_SA Members
        [XmlIgnore]
        internal override bool HasTekArb
        {
            get { return false; }
        }
        #endregion Source_Arb_SA Members

        /// <summary>
        /// Always true, so this variant enables export, while Source_E6607A_HwSystem keeps whatever
        /// the base class returns.
        /// </summary>
        public override bool ExportEnabled
        {
            get { return true; }
        }

        [XmlIgnore]
        internal override bool HasSA
        {
            get { return false; }
        }

        [XmlIgnore]
        public override string SystemDiagram
        {
            get { return "Agilent.BasebandStudio.HwSystem.Source_NoLive_E6607A_HwSystem.jpg"; }
        }
        #region IProvideVirtualConnectionDiagram Members      
        [XmlIgnore]
        public override bool SupportsConnectionDiagram
        {
            get { return false; }
        }

        #endregion IProvideVirtualConnectionDiagram Members
    }
}
