/*
 * Lock modes for opening a VISA session; nonzero values are distinct bits.
 */
namespace Agilent.BasebandStudio.Visa
{
    public enum VisaAccessMode
    {
        NoLock = 0,
        ExclusiveLock = 1,
        SharedLock = 2,
        LoadConfig = 4
    }
}
