/*
 * Describes the PXB as a Source_Arb_SA_HwSystem by overriding constants only. Every description
 * reads "PXB", it reports no Tek arb and no SA, the connection diagram is off, and it has its own
 * diagram image name. Constructors forward a resource name to the inherited SourceVisaResourceName
 * setter or a VisaDeviceResource to SourceVisaResource.
 */
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.Common.Properties;
using System.Xml.Serialization;
using Agilent.BasebandStudio.Common.TestIOConnections;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
    public class Source_N5106_HwSystem : Source_Arb_SA_HwSystem
    {
        #region Constructors
        public Source_N5106_HwSystem()
            : base()
        {
        }
        /// <summary>
        /// The name goes through the inherited setter, which decides how null or empty names are
        /// stored.
        /// </summary>
        public Source_N5106_HwSystem(string name, string sourceVisaResourceName)
            : base(name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
        }
        /// <summary>
        /// Uses the given resource object directly instead of building one from a name.
        /// </summary>
        public Source_N5106_HwSystem(string name, VisaDeviceResource source)
            : base(name)
        {
            SourceVisaResource = source;
        }
        #endregion Constructors

        #region Base_HwSystem Members
        [XmlIgnore]
        internal override string SourceVisaResourceDescription
        {
            get { return "PXB"; }
        }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription
        {
            get { return "PXB"; }
        }

        [XmlIgnore]
        public override string SystemDescription
        {
            get { return "PXB"; }
        }

        #endregion Base_HwSystem Members

        #region Source_Arb_SA Members
        /// <summary>
        /// Constant flags, fixed for the class rather than read from the instrument.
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
            get { return "Agilent.BasebandStudio.HwSystem.Source_N5106_HwSystem.JPG"; }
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
}
