/*
 * Models a source fed over single-ended wideband I/Q on the rear panel by an N6030aResource arb,
 * with no spectrum analyzer. It overrides both source description strings, the capability flags
 * and the diagram names, and adds a typed QArb getter plus a QArbResourceName that XML
 * serialization persists.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class SourceWbIQ_QArb_HwSystem : Source_Arb_SA_HwSystem
    {
        /// <summary>
        /// XmlSerializer calls this parameterless constructor before applying saved values such as
        /// QArbResourceName.
        /// </summary>
        public SourceWbIQ_QArb_HwSystem(): base ()
        {
        }
        /// <summary>
        /// Names go through base-class setters, matching what deserialization does.
        /// </summary>
        public SourceWbIQ_QArb_HwSystem(string name, string sourceVisaResourceName, string qArbResourceName): base (name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
            QArbResourceName = qArbResourceName;
        }
        /// <summary>
        /// Direct assignment of resources; no name lookup happens here.
        /// </summary>
        public SourceWbIQ_QArb_HwSystem(string name, VisaDeviceResource source, N6030aResource qArb): base (name)
        {
            SourceVisaResource = source;
            QArbResource = qArb;
        }
        [XmlIgnore]
        internal override bool HasQArb { get { return true; } }
        [XmlIgnore]
        internal override bool HasSA { get { return false; } }
        [XmlIgnore]
        public override string SystemDescription { get { return "PSG (WB I/Q, Rear Panel) + N6030A Arb"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDescription { get { return "PSG Signal Generator"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription { get { return "PSG Signal Generator (Wideband I/Q, Rear Panel)"; } }
        [XmlIgnore]
        public N6030aResource QArb { get { return QArbResource; } }
        public string QArbResourceName { get { return GetQArbResourceName(); } set { SetQArbResourceName(value); } }
        [XmlIgnore]
        public override string SystemDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_HwSystem.jpg"; } }
        /// <summary>
        /// ConnectionDiagram is protected, so only this class hierarchy reads it.
        /// </summary>
        [XmlIgnore]
        protected override string ConnectionDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_HwSystem_ConnectionDiagram.jpg"; } }
    }
}
