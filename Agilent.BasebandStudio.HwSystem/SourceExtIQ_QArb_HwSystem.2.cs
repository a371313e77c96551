/*
 * Models a setup where an N6030aResource arb drives a source through its external I/Q inputs on
 * the front panel, with no spectrum analyzer. Unlike the wideband classes, it leaves
 * SourceVisaResourceDescription to the base class and overrides only the detailed description. The
 * arb's resource name is the only member added here that XML serialization writes.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class SourceExtIQ_QArb_HwSystem : Source_Arb_SA_HwSystem
    {
        public SourceExtIQ_QArb_HwSystem(): base ()
        {
        }
        public SourceExtIQ_QArb_HwSystem(string name, string sourceVisaResourceName, string qArbResourceName): base (name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
            QArbResourceName = qArbResourceName;
        }
        /// <summary>
        /// Takes already-built resources and assigns them directly, so no name setter runs;
        /// QArbResourceName still reads through GetQArbResourceName.
        /// </summary>
        public SourceExtIQ_QArb_HwSystem(string name, VisaDeviceResource source, N6030aResource qArb): base (name)
        {
            SourceVisaResource = source;
            QArbResource = qArb;
        }
        [XmlIgnore]
        internal override bool HasQArb { get { return true; } }
        [XmlIgnore]
        internal override bool HasSA { get { return false; } }
        [XmlIgnore]
        public override string SystemDescription { get { return "ESG/PSG (Ext I/Q, Front Panel) + N6030A Arb"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription { get { return "ESG/PSG Signal Generator (External I/Q, Front Panel)"; } }
        [XmlIgnore]
        public N6030aResource QArb { get { return QArbResource; } }
        public string QArbResourceName { get { return GetQArbResourceName(); } set { SetQArbResourceName(value); } }
        [XmlIgnore]
        public override string SystemDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_QArb_HwSystem.jpg"; } }
        [XmlIgnore]
        protected override string ConnectionDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_QArb_HwSystem_ConnectionDiagram.jpg"; } }
    }
}
