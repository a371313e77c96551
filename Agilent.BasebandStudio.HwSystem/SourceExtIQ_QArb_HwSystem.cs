using System;
using System.Xml.Serialization;
using System.Drawing.Design;

using Agilent.BasebandStudio.Visa;

namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>
    /// Represents a setup that has a digital and/or RF source from a external ESG_PSG_Source
    /// and a QArb.
    /// </summary>
    public class SourceExtIQ_QArb_HwSystem : Source_Arb_SA_HwSystem
    {
        /// <summary>
        /// Constructs a <see cref="SourceExtIQ_QArb_HwSystem" />.
        /// </summary>
        public SourceExtIQ_QArb_HwSystem()
            : base()
        {
        }

        /// <summary>
        /// Constructs a new <see cref="SourceExtIQ_QArb_HwSystem" />.
        /// </summary>
        /// <param name="name">The <see cref="SourceExtIQ_QArb_HwSystem" /> name.</param>
        /// <param name="sourceVisaResourceName">The source VISA resource name.</param>
        /// <param name="qArbResourceName">The qArb VISA resource name.</param>
        public SourceExtIQ_QArb_HwSystem(string name,
                                string sourceVisaResourceName,
                                string qArbResourceName)
            : base(name)
        {
            // The names go through property setters rather than fields, so whatever the setters do
            // also runs during construction.
            SourceVisaResourceName = sourceVisaResourceName;
            QArbResourceName = qArbResourceName;
        }

        /// <summary>
        /// Constructs a new <see cref="SourceExtIQ_QArb_HwSystem" />.
        /// </summary>
        /// <param name="name">The <see cref="SourceExtIQ_QArb_HwSystem" /> name.</param>
        /// <param name="source">The source VISA resource.</param>
        /// <param name="qArb">The QArb resource.</param>
        public SourceExtIQ_QArb_HwSystem(string name,
                                VisaDeviceResource source,
                                N6030aResource qArb)
            : base(name)
        {
            // This overload stores resource objects directly; the string overload sets the same
            // data by name.
            SourceVisaResource = source;
            QArbResource = qArb;
        }

        #region Public

        /// <summary>
        /// Returns a boolean value of whether the <see cref="SourceExtIQ_QArb_HwSystem" /> has a q-arb
        /// physical resource
        /// </summary>
        [XmlIgnore]
        internal override bool HasQArb
        {
            // Always true for this type, so it is not written to XML.
            get { return true; }
        }

        /// <summary>
        /// Returns a false value because there is no SA physical resource in the 
        /// <see cref="SourceExtIQ_QArb_HwSystem" />
        /// </summary>
        [XmlIgnore]
        internal override bool HasSA
        {
            get { return false; }
        }        

        /// <summary>
        /// String describing the configuration.
        /// </summary>
        [XmlIgnore]
        public override string SystemDescription
        {

            get { return "ESG/PSG (Ext I/Q, Front Panel) + N6030A Arb"; }
        }

        /// <summary>
        /// Detailed string describing the source configuration.
        /// </summary>
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription
        {
            get { return "ESG/PSG Signal Generator (External I/Q, Front Panel)"; }
        }

        /// <summary>
        /// Returns N6030a resource 
        /// </summary>
        [XmlIgnore]
        public N6030aResource QArb
        {
            // This is a read-only view of QArbResource. It is excluded from XML, so
            // QArbResourceName is the form that gets persisted.
            get { return QArbResource; }
        }

        /// <summary>
        /// Get/Set the qArb VISA resource name.
        /// </summary>
        public string QArbResourceName
        {
            // This has no XmlIgnore, so it is the member XmlSerializer writes and reads for the
            // arb. Both accessors go through the base helpers.
            get { return GetQArbResourceName(); }

            set { SetQArbResourceName(value); }
        }

        #region SystemDiagram
        /// <summary>
        /// Returns the filename of the system diagram displayed in the Add wizard for an 
        /// SourceExtIQ_QArb_HwSystem system. 
        /// The file is an embedded resource in this DLL.
        /// </summary>
        [XmlIgnore]
        public override string SystemDiagram
        {
            get
            {
                // This must equal the embedded resource's manifest name exactly, which is the
                // default namespace plus the file name. Renaming either breaks the lookup.
                return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_QArb_HwSystem.jpg";
            }
        }
        #endregion SystemDiagram

        #region ConnectionDiagram
        /// <summary>
        /// Returns the filename of the system connection diagram displayed in the Connection Diagram module for an SourceExtIQ_QArb_HwSystem. 
        /// The file is an embedded resource in this DLL. 
        /// </summary>
        [XmlIgnore]
        protected override string ConnectionDiagram
        {
            get
            {
                // Same naming rule as SystemDiagram. A mismatch means the diagram cannot be found.
                return "Agilent.BasebandStudio.HwSystem.SourceExtIQ_QArb_HwSystem_ConnectionDiagram.jpg";
            }
        }
        #endregion ConnectionDiagram

        #endregion
    }
}
