/*
 * Describes one PCI board as a runtime resource. It holds the board's device path, an address
 * built from its bus and device numbers, a description and a property table. The resource opens
 * nothing itself. CreateSession hands the stored device path to a new PciMercurySession, and that
 * session's Open creates the actual handle.
 */
using System.Collections;

namespace Agilent.BasebandStudio.N5101A.Pci
{
    public class PciMercuryResource : Agilent.BasebandStudio.N5101A.Runtime.InternalN5101AResource
    {
        #region Constructors

        /// <summary>
        /// All four values are stored as given. The Hashtable is kept by reference, so later
        /// changes the caller makes to it show through Properties.
        /// </summary>
        public PciMercuryResource( string devicePath, int busNumber, int deviceNumber, string locationDescription, Hashtable properties )
        {
            this._DevicePath = devicePath;
            this._Address = new PciMercuryAddress( busNumber, deviceNumber );
            this._Description = locationDescription;
            this._Properties = properties;
        }

        #endregion

        #region Methods

        #region InternalMercuryResource Members

        /// <summary>
        /// Each call builds a new, separate session for the same device path. Open has to be called
        /// on that session before any operation.
        /// </summary>
        public virtual Runtime.InternalN5101ASession CreateSession()
        {
            return new PciMercurySession( this._DevicePath );
        }

        #endregion

        #endregion

        #region Properties

        public string DevicePath
        {
            get
            {
                return this._DevicePath;
            }
        }

        #region IMercuryResource Members

        public virtual Address Address
        {
            get
            {
                return _Address;
            }
        }

        public virtual string Description
        {
            get
            {
                return _Description;
            }
        }

        public virtual Hashtable Properties
        {
            get
            {
                return _Properties;
            }
        }

        #endregion

        #endregion

        #region Data Members

        private string _DevicePath;
        private PciMercuryAddress _Address;
        private string _Description;
        private Hashtable _Properties;

        #endregion
    }
}
