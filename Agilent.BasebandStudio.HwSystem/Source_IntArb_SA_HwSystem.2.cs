/*
 * Models a source with an internal arb plus a spectrum analyzer. It sets HasTekArb false and HasSA
 * true, leaves HasQArb to the base class, and adds a typed SA getter and an SAVisaResourceName
 * that XML serialization persists. XmlIgnoreAttribute and XmlIgnore are the same attribute in two
 * spellings.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class Source_IntArb_SA_HwSystem : Source_Arb_SA_HwSystem
    {
        public Source_IntArb_SA_HwSystem(): base ()
        {
        }
        /// <summary>
        /// Only the source and analyzer names are set; this setup has no external arb.
        /// </summary>
        public Source_IntArb_SA_HwSystem(string name, string sourceVisaResourceName, string saVisaResourceName): base (name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
            SAVisaResourceName = saVisaResourceName;
        }
        /// <summary>
        /// Direct assignment of resources, without name lookup.
        /// </summary>
        public Source_IntArb_SA_HwSystem(string name, VisaDeviceResource source, VisaDeviceResource sa): base (name)
        {
            SourceVisaResource = source;
            SAVisaResource = sa;
        }
        [XmlIgnoreAttribute]
        internal override bool HasTekArb { get { return false; } }
        [XmlIgnoreAttribute]
        internal override bool HasSA { get { return true; } }
        [XmlIgnoreAttribute]
        public override string SystemDescription { get { return "ESG/PSG/MXG + Internal Arb + PSA"; } }
        [XmlIgnore]
        public VisaDeviceResource SA { get { return SAVisaResource; } }
        public string SAVisaResourceName { get { return GetSAVisaResourceName(); } set { SetSAVisaResourceName(value); } }
        [XmlIgnore]
        public override string SystemDiagram { get { return "Agilent.BasebandStudio.HwSystem.Source_IntArb_SA_HwSystem2.jpg"; } }
        [XmlIgnore]
        protected override string ConnectionDiagram { get { return "Agilent.BasebandStudio.HwSystem.Source_IntArb_SA_HwSystem_ConnectionDiagram.jpg"; } }
    }
}
