/*
 * Declares the partial PCI explorer class, derived from the runtime explorer, with an empty public
 * constructor.
 */
using Microsoft.Win32.SafeHandles;

namespace Agilent.BasebandStudio.N5101A.Pci
{
    public partial class PciMercuryExplorer : Runtime.InternalN5101AExplorer
    {
        #region Constructors

        public PciMercuryExplorer()
        {
        }

        #endregion

        #region Methods

        #endregion

        #region Data Members

        #endregion
    }
}
