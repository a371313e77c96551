using System;
using System.Xml.Serialization;
using System.Drawing.Design;

using Agilent.BasebandStudio.Visa;


namespace Agilent.BasebandStudio.HwSystem
{
    /// <summary>
    /// Represents a setup that has a PXB source.
    /// </summary>
    public class Source_N5106_HwSystem : Source_Arb_SA_HwSystem
    {
        /// <summary>
        /// Constructs a <see cref="Source_N5106_HwSystem" />.
        /// </summary>
        public Source_N5106_HwSystem()
            : base()
        {
        }

        /// <summary>
        /// Constructs a new <see cref="Source_N5106_HwSystem" />.
        /// </summary>
        /// <param name="name">The <see cref="Source_N5106_HwSystem" /> name.</param>
        /// <param name="sourceVisaResourceName">The source VISA resource name.</param>
        public Source_N5106_HwSystem(string name,
                                string sourceVisaResourceName)
            : base(name)
        {
            // Set through the property, so the base setter's handling of the name applies here
            // too.
            SourceVisaResourceName = sourceVisaResourceName;
        }

        /// <summary>
        /// Constructs a new <see cref="Source_N5106_HwSystem" />.
        /// </summary>
        /// <param name="name">The <see cref="Source_N5106_HwSystem" /> name.</param>
        /// <param name="source">The source VISA resource.</param>
        public Source_N5106_HwSystem(string name,
                                VisaDeviceResource source)
            : base(name)
        {
            SourceVisaResource = source;
        }

        #region Public

        /// <summary>
        /// Returns a boolean value of whether the <see cref="Source_N5106_HwSystem" /> has a tek arb
        /// physical resource
        /// </summary>
        [XmlIgnore]
        internal override bool HasTekArb
        {
            // HasQArb is not overridden here, so its value comes from the base class.
            get { return false; }
        }

        /// <summary>
        /// Returns a false value because there is no SA physical resource in the 
        /// <see cref="Source_N5106_HwSystem" />
        /// </summary>
        [XmlIgnore]
        internal override bool HasSA
        {
            // Always false, so no SA resource is expected for this setup.
            get { return false; }
        }


        /// <summary>
        /// String describing the configuration.
        /// </summary>
        [XmlIgnore]
        public override string SystemDescription
        {

            // The description, the source description and the detailed description all return the
            // same fixed text.
            get { return "PXB"; }
        }

        #region SystemDescriptionDetailed


        /// <summary>
        /// String describing the source.
        /// </summary>
        [XmlIgnore]
        internal override string SourceVisaResourceDescription
        {
            get { return "PXB"; }
        }

        /// <summary>
        /// Detailed string describing the source configuration.
        /// </summary>
        [XmlIgnore]
        internal override string SourceVisaResourceDetailedDescription
        {
            get { return "PXB" ; }
        }
        #endregion SystemDescriptionDetailed

        #region SystemDiagram
        /// <summary>
        /// Returns the filename of the system diagram displayed in the Add wizard for a 
        /// Source_N5106_HwSystem system. 
        /// The file is an embedded resource in this DLL.
        /// </summary>
        [XmlIgnore]
        public override string SystemDiagram
        {
            get
            {
                // The extension is upper case. The string must equal the manifest resource name
                // exactly, extension included.
                return "Agilent.BasebandStudio.HwSystem.Source_N5106_HwSystem.JPG";
            }
        }
        #endregion SystemDiagram

        #region ConnectionDiagram
        /// <summary>
        /// A flag indicating that whether there is a connection diagram defined for the specific <see cref="Base_HwSystem" />.
        /// </summary>
        [XmlIgnore]
        public override bool SupportsConnectionDiagram
        {
            get
            {
                // ConnectionDiagram is not overridden here, and this flag reports that no diagram
                // exists.
                return false;
            }
        }
        #endregion ConnectionDiagram

        #endregion
    }
}
