/*
 * Lists the U2 fader configurations and declares an address-value register-write callback.
 */
namespace Agilent.BasebandStudio.Fading.Hardware
{
    internal enum N5101AFaderU2Config
    {
        E4438C,
        E5515C,
    }

    internal delegate void SetEtherRegsDelegate(uint addr, uint val);
}
