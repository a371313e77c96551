/*
 * Models one fixed instrument setup: a signal source fed over differential wideband I/Q from an
 * arb held as an N6030aResource, without a spectrum analyzer. The class only overrides the base
 * class's capability flags, description strings and diagram names, and adds typed access to the
 * arb. Every property except QArbResourceName carries XmlIgnore, so XML serialization stores just
 * the arb's resource name, and loading restores it through SetQArbResourceName.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class SourceDiffWbIQ_QArb_HwSystem : Source_Arb_SA_HwSystem
    {
        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the object before it
        /// applies saved property values.
        /// </summary>
        public SourceDiffWbIQ_QArb_HwSystem(): base ()
        {
        }
        /// <summary>
        /// Names go through the same setters that deserialization uses.
        /// </summary>
        public SourceDiffWbIQ_QArb_HwSystem(string name, string sourceVisaResourceName, string qArbResourceName): base (name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
            QArbResourceName = qArbResourceName;
        }
        public SourceDiffWbIQ_QArb_HwSystem(string name, VisaDeviceResource source, N6030aResource qArb): base (name)
        {
            SourceVisaResource = source;
            QArbResource = qArb;
        }       
        [XmlIgnore]
        internal override bool HasQArb { get { return true; } }
        [XmlIgnore]
        internal override bool HasSA { get { return false; } }
        [XmlIgnore]
        public override string SystemDescription { get { return "PSG (Diff WB I/Q, Rear Panel) + N6030A Arb"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDescription { get { return "PSG Signal Generator"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription { get { return "PSG Signal Generator (Differential Wideband I/Q, Rear Panel)"; } }
        [XmlIgnore]
        public N6030aResource QArb { get { return QArbResource; } }
        public string QArbResourceName { get { return GetQArbResourceName(); } set { SetQArbResourceName(value); } }
        [XmlIgnore]
        public override string SystemDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_HwSystem.jpg"; } }
        [XmlIgnore]
        protected override string ConnectionDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceWbIQ_QArb_HwSystem_ConnectionDiagram.jpg"; } }
    }
}
