/*
 * Declares the partial status checker class with an empty public constructor.
 */
namespace Agilent.BasebandStudio.N5101A.Pci
{
    internal partial class MercuryStatusChecker
    {
        public MercuryStatusChecker()
        {
        }

        #region Static Methods

        #endregion
    }
}
