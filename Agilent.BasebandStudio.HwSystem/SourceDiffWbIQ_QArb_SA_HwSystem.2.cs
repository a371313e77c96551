/*
 * Models the differential wideband I/Q setup with an N6030aResource arb and also a spectrum
 * analyzer, each instrument held by the base class. It overrides the base flags so that both
 * HasQArb and HasSA are true, supplies the text and diagram names shown for this setup, and adds
 * typed getters for the arb and the analyzer. Only the two resource-name properties are left to
 * XML serialization; the resource objects themselves are XmlIgnore and are reached through the
 * base class.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class SourceDiffWbIQ_QArb_SA_HwSystem : Source_Arb_SA_HwSystem
    {
        public SourceDiffWbIQ_QArb_SA_HwSystem(): base ()
        {
        }
        /// <summary>
        /// Each name is passed to a Get/Set pair on the base class rather than stored here, so this
        /// path and XML loading resolve names the same way.
        /// </summary>
        public SourceDiffWbIQ_QArb_SA_HwSystem(string name, string sourceVisaResourceName, string qArbResourceName, string saVisaResourceName): base (name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
            QArbResourceName = qArbResourceName;
            SAVisaResourceName = saVisaResourceName;
        }
        public SourceDiffWbIQ_QArb_SA_HwSystem(string name, VisaDeviceResource source, N6030aResource qArb, VisaDeviceResource sa): base (name)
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
        public override string SystemDescription { get { return "PSG (Diff WB I/Q, Rear Panel) + N6030A Arb + PSA"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDescription { get { return "PSG Signal Generator"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription { get { return "PSG Signal Generator (Differential Wideband I/Q, Rear Panel)"; } }
        [XmlIgnore]
        public N6030aResource QArb { get { return QArbResource; } }
        public string QArbResourceName { get { return GetQArbResourceName(); } set { SetQArbResourceName(value); } }
        [XmlIgnore]
        public VisaDeviceResource SA { get { return SAVisaResource; } }
        public string SAVisaResourceName { get { return GetSAVisaResourceName(); } set { SetSAVisaResourceName(value); } }
        [XmlIgnore]
        public override string SystemDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_SA_HwSystem.jpg"; } }
        [XmlIgnore]
        protected override string ConnectionDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_SA_HwSystem_ConnectionDiagram.jpg"; } }
    }
}
