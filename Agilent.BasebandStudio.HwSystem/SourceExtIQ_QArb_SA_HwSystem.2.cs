/*
 * Models the external front-panel I/Q setup with both an N6030aResource arb and a spectrum
 * analyzer. It sets HasQArb and HasSA to true, keeps the base class's short source description,
 * and returns its own description and diagram names. The arb and the analyzer are exposed twice:
 * as XmlIgnore resource objects, and as name strings that XML serialization persists and that
 * route through the base class's get and set methods.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class SourceExtIQ_QArb_SA_HwSystem : Source_Arb_SA_HwSystem
    {
        public SourceExtIQ_QArb_SA_HwSystem(): base ()
        {
        }
        /// <summary>
        /// Each name goes through a base-class setter, the same path XML loading takes, so both
        /// construction routes resolve names the same way.
        /// </summary>
        public SourceExtIQ_QArb_SA_HwSystem(string name, string sourceVisaResourceName, string qArbResourceName, string saVisaResourceName): base (name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
            QArbResourceName = qArbResourceName;
            SAVisaResourceName = saVisaResourceName;
        }
        public SourceExtIQ_QArb_SA_HwSystem(string name, VisaDeviceResource source, N6030aResource qArb, VisaDeviceResource sa): base (name)
        {
            // Resources are assigned directly; no name lookup runs.
            SourceVisaResource = source;
            QArbResource = qArb;
            SAVisaResource = sa;
        }
        [XmlIgnore]
        internal override bool HasQArb { get { return true; } }
        [XmlIgnore]
        internal override bool HasSA { get { return true; } }
        [XmlIgnore]
        public override string SystemDescription { get { return "ESG/PSG (Ext I/Q, Front Panel) + N6030A Arb + PSA"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription { get { return "ESG/PSG Signal Generator (External I/Q, Front Panel)"; } }
        [XmlIgnore]
        public N6030aResource QArb { get { return QArbResource; } }
        public string QArbResourceName { get { return GetQArbResourceName(); } set { SetQArbResourceName(value); } }
        [XmlIgnore]
        public VisaDeviceResource SA { get { return SAVisaResource; } }
        public string SAVisaResourceName { get { return GetSAVisaResourceName(); } set { SetSAVisaResourceName(value); } }
        [XmlIgnore]
        public override string SystemDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_QArb_SA_HwSystem.jpg"; } }
        [XmlIgnore]
        protected override string ConnectionDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_QArb_SA_HwSystem_ConnectionDiagram.jpg"; } }
    }
}
