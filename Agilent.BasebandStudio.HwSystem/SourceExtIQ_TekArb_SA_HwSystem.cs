/*
 * Models the external front-panel I/Q setup with an arb held as a VisaDeviceResource plus a
 * spectrum analyzer. It sets HasTekArb and HasSA to true and supplies its own description and
 * diagram names. All three instruments share the VisaDeviceResource type; each is reached through
 * a base-class property, and only the two name properties added here, TekArbVisaResourceName and
 * SAVisaResourceName, are written by XML serialization.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class SourceExtIQ_TekArb_SA_HwSystem : Source_Arb_SA_HwSystem
    {
        public SourceExtIQ_TekArb_SA_HwSystem(): base ()
        {
        }
        /// <summary>
        /// Names pass through base-class setters, the same ones XML loading calls.
        /// </summary>
        public SourceExtIQ_TekArb_SA_HwSystem(string name, string sourceVisaResourceName, string tekArbVisaResourceName, string saVisaResourceName): base (name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
            TekArbVisaResourceName = tekArbVisaResourceName;
            SAVisaResourceName = saVisaResourceName;
        }
        /// <summary>
        /// Resource objects are assigned straight to the base-class properties, skipping name
        /// resolution.
        /// </summary>
        public SourceExtIQ_TekArb_SA_HwSystem(string name, VisaDeviceResource source, VisaDeviceResource tekArb, VisaDeviceResource sa): base (name)
        {
            SourceVisaResource = source;
            TekArbVisaResource = tekArb;
            SAVisaResource = sa;
        }
        [XmlIgnore]
        internal override bool HasTekArb { get { return true; } }
        [XmlIgnore]
        internal override bool HasSA { get { return true; } }
        [XmlIgnore]
        public override string SystemDescription { get { return "ESG/PSG (Ext I/Q, Front Panel) + AWG520 Arb + PSA"; } }
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription { get { return "ESG/PSG Signal Generator (External I/Q, Front Panel)"; } }
        [XmlIgnore]
        public VisaDeviceResource TekArb { get { return TekArbVisaResource; } }
        public string TekArbVisaResourceName { get { return GetTekArbVisaResourceName(); } set { SetTekArbVisaResourceName(value); } }
        [XmlIgnore]
        public VisaDeviceResource SA { get { return SAVisaResource; } }
        public string SAVisaResourceName { get { return GetSAVisaResourceName(); } set { SetSAVisaResourceName(value); } }
        [XmlIgnore]
        public override string SystemDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_TekArb_SA_HwSystem.jpg"; } }
        [XmlIgnore]
        protected override string ConnectionDiagram { get { return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_TekArb_SA_HwSystem_ConnectionDiagram.jpg"; } }
    }
}
