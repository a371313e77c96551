/*
 * Names two VISA attribute identifiers by their numeric attribute codes.
 */
namespace Agilent.BasebandStudio.Visa
{
    public enum VisaAttribute
    {
        SendEndEnable = 0x3FFF0016,
        TimeoutValue = 0x3FFF001A
    }
}
