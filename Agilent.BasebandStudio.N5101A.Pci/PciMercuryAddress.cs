/*
 * Identifies a PCI board by bus number and device number as a serializable Address. CreateChildren
 * packs the same two numbers into an object array in a fixed order.
 */
using System;

namespace Agilent.BasebandStudio.N5101A.Pci
{
    [Serializable]
    public partial class PciMercuryAddress : Address
    {
        #region Constructors

        #endregion

        #region Static Methods

        /// <summary>
        /// Boxes the two numbers into a two-element array, with the bus number at index 0 and the
        /// device number at index 1.
        /// </summary>
        private static Object[] CreateChildren( int busNumber, int deviceNumber )
        {
            Object[] result = new object[2];

            result[0] = busNumber;
            result[1] = deviceNumber;

            return result;
        }

        #endregion

        #region Methods

        #endregion

        #region Properties

        public int BusNumber
        {
            get
            {
                return _BusNumber;
            }
        }

        public int DeviceNumber
        {
            get
            {
                return _DeviceNumber;
            }
        }

        #endregion

        #region Data Members

        private int _BusNumber;
        private int _DeviceNumber;

        #endregion
    }
}
