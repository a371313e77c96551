namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// Error store of an N5102Control. Errors are reported through the StatusChanged event; this
    /// object holds nothing.
    /// </summary>
    internal class ErrorSystem
    {
    }
}
