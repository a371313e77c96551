/*
 * Models the single-ended rear-panel wideband I/Q setup with an N6030aResource arb and a spectrum
 * analyzer. It reports HasQArb and HasSA as true, gives both short and detailed source
 * descriptions, and names its system and connection diagrams. The arb and the analyzer each appear
 * as an XmlIgnore resource object and as a name string; only the name strings are serialized, and
 * they read and write through base-class methods.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class SourceWbIQ_QArb_SA_HwSystem : Source_Arb_SA_HwSystem
    {
        public SourceWbIQ_QArb_SA_HwSystem(): base ()
        {
        }
        /// <summary>
        /// The three names go through the same setters that XML loading uses.
        /// </summary>
        public SourceWbIQ_QArb_SA_HwSystem(string name, string sourceVisaResourceName, string qArbResourceName, string saVisaResourceName): base (name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
            QArbResourceName = qArbResourceName;
            SAVisaResourceName = saVisaResourceName;
        }
        /// <summary>
        /// Resources are stored directly through base-class properties, with no name lookup.
        /// </summary>
        public SourceWbIQ_QArb_SA_HwSystem(string name, VisaDeviceResource source, N6030aResource qArb, VisaDeviceResource sa): base (name)
        {
            SourceVisaResource = source;
            QArbResource = qArb;
            SAVisaResource = sa;
        }
        [XmlIgnore]
        internal override bool HasQArb { get { return true; } }
        [XmlIgnore]
        internal override bool HasSA { get { return true; } }
        [XmlIgnore]
        public override string SystemDescription { get { return "PSG (WB I/Q, Rear Panel) + N6030A Arb + PSA"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDescription { get { return "PSG Signal Generator"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription { get { return "PSG Signal Generator (Wideband I/Q, Rear Panel)"; } }
        [XmlIgnore]
        public N6030aResource QArb { get { return QArbResource; } }
        public string QArbResourceName { get { return GetQArbResourceName(); } set { SetQArbResourceName(value); } }
        /// <summary>
        /// Typed alias for the base class's analyzer resource.
        /// </summary>
        [XmlIgnore]
        public VisaDeviceResource SA { get { return SAVisaResource; } }
        public string SAVisaResourceName { get { return GetSAVisaResourceName(); } set { SetSAVisaResourceName(value); } }
        [XmlIgnore]
        public override string SystemDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_SA_HwSystem.jpg"; } }
        [XmlIgnore]
        protected override string ConnectionDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_SA_HwSystem_ConnectionDiagram.jpg"; } }
    }
}
