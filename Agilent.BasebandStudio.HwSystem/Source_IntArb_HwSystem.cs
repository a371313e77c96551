/*
 * Models a source that plays waveforms from its own internal arb, with no external arb and no
 * spectrum analyzer. It sets HasTekArb and HasSA to false, leaves HasQArb to the base class, and
 * adds no properties of its own, so the constructors only set the source.
 */
using System.Xml.Serialization;
using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    public class Source_IntArb_HwSystem : Source_Arb_SA_HwSystem
    {
        public Source_IntArb_HwSystem(): base ()
        {
        }
        public Source_IntArb_HwSystem(string name, string sourceVisaResourceName): base (name)
        {
            SourceVisaResourceName = sourceVisaResourceName;
        }
        public Source_IntArb_HwSystem(string name, VisaDeviceResource source): base (name)
        {
            SourceVisaResource = source;
        }
        [XmlIgnore]
        internal override bool HasTekArb { get { return false; } }
        [XmlIgnore]
        internal override bool HasSA { get { return false; } }
        [XmlIgnore]
        public override string SystemDescription { get { return "ESG/PSG/MXG + Internal Arb"; } }
        [XmlIgnore]
        public override string SystemDiagram { get { return "Agilent.BasebandStudio.HwSystem.Source_IntArb_HwSystem2.jpg"; } }
        /// <summary>
        /// Reports that this setup has no connection diagram, which matches the absence of a
        /// ConnectionDiagram override here.
        /// </summary>
        [XmlIgnore]
        public override bool SupportsConnectionDiagram { get { return false; } }
    }
}
