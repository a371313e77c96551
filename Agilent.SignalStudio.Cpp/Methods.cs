/*
 * Exposes the error function and its complement as static methods, each passing its argument to
 * Module unchanged.
 */
using Agilent.SignalStudio;
using System.Security.Permissions;

namespace Agilent.SignalStudio.Cpp
{
    public class Methods
    {
        public static double Erf(double x)
        {
            return Module.erf(x);
        }

        public static double Erfc(double x)
        {
            return Module.erfc(x);
        }
    }
}
