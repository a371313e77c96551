/*
 * Models a setup where an arb held as a plain VisaDeviceResource drives a source's external
 * front-panel I/Q inputs, with no spectrum analyzer. It overrides HasTekArb rather than HasQArb,
 * so the base class sees this arb type instead of the N6030aResource one. Besides the flags and
 * display strings, it adds a typed TekArb getter and TekArbVisaResourceName, the only member here
 * that XML serialization keeps.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class SourceExtIQ_TekArb_HwSystem : Source_Arb_SA_HwSystem
    {
        /// <summary>
        /// Parameterless constructor for XmlSerializer.
        /// </summary>
        public SourceExtIQ_TekArb_HwSystem(): base ()
        {
        }
        public SourceExtIQ_TekArb_HwSystem(string name, string sourceVisaResourceName, string tekArbVisaResourceName): base (name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
            TekArbVisaResourceName = tekArbVisaResourceName;
        }
        /// <summary>
        /// Unlike the QArb classes, the arb here is a VisaDeviceResource, the same type as the
        /// source.
        /// </summary>
        public SourceExtIQ_TekArb_HwSystem(string name, VisaDeviceResource source, VisaDeviceResource tekArb): base (name)
        {
            SourceVisaResource = source;
            TekArbVisaResource = tekArb;
        }
        [XmlIgnore]
        internal override bool HasTekArb { get { return true; } }
        [XmlIgnore]
        internal override bool HasSA { get { return false; } }
        [XmlIgnore]
        public override string SystemDescription { get { return "ESG/PSG (Ext I/Q, Front Panel) + AWG520 Arb"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription { get { return "ESG/PSG Signal Generator (External I/Q, Front Panel)"; } }
        [XmlIgnore]
        public VisaDeviceResource TekArb { get { return TekArbVisaResource; } }
        public string TekArbVisaResourceName { get { return GetTekArbVisaResourceName(); } set { SetTekArbVisaResourceName(value); } }
        [XmlIgnore]
        public override string SystemDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_TekArb_HwSystem.jpg"; } }
        [XmlIgnore]
        protected override string ConnectionDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_TekArb_HwSystem_ConnectionDiagram.jpg"; } }
    }
}
