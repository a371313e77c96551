// Stands in for the native part of the C++/CLI assembly Agilent.SignalStudio.Cpp: its erf/erfc
// come from the C library (libm), reached here by P/Invoke.
using System.Runtime.InteropServices;

internal static class Module
{
    [DllImport("libm.so.6")]
    internal static extern double erf(double x);

    [DllImport("libm.so.6")]
    internal static extern double erfc(double x);
}
