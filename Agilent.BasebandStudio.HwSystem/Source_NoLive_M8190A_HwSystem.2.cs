/*
 * Describes the M8190A arbitrary waveform generator as a Source_Arb_SA_HwSystem that only
 * overrides fixed answers. All three descriptions share one text, it reports no Tek arb and no SA,
 * export is enabled and the connection diagram is off. Constructors either leave the resource
 * unset or pass a resource name or a VisaDeviceResource to the inherited members.
 */
using Agilent.BasebandStudio.Visa;
using Agilent.BasebandStudio.Common.Properties;
using System.Xml.Serialization;
using Agilent.BasebandStudio.Common.TestIOConnections;
using System.Windows.Forms;

namespace Agilent.BasebandStudio.HwSystem
{
    public class Source_NoLive_M8190A_HwSystem : Source_Arb_SA_HwSystem
    {
        #region Constructors
        public Source_NoLive_M8190A_HwSystem()
            : base()
        {
        }
        /// <summary>
        /// The name string goes through the inherited SourceVisaResourceName setter rather than
        /// being stored as text.
        /// </summary>
        public Source_NoLive_M8190A_HwSystem(string name, string sourceVisaResourceName)
            : base(name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
        }
        public Source_NoLive_M8190A_HwSystem(string name, VisaDeviceResource source)
            : base(name)
        {
            SourceVisaResource = source;
        }
        #endregion Constructors

        #region Base_HwSystem Members
        [XmlIgnore]
        internal override string SourceVisaResourceDescription
        {
            get { return "M8190A Arbitrary Waveform Generator"; }
        }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription
        {
            get { return "M8190A Arbitrary Waveform Generator"; }
        }

        [XmlIgnore]
        public override string SystemDescription
        {
            get { return "M8190A Arbitrary Waveform Generator"; }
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
        #endregion Source_Arb_SA Members

        /// <summary>
        /// Always true. It has no XmlIgnore, but because it is get-only, XmlSerializer does not
        /// write it anyway.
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
            get { return "Agilent.BasebandStudio.HwSystem.Source_NoLive_M8190A_HwSystem.jpg"; }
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
