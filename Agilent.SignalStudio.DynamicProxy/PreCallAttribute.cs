/*
 * Names a method to call for a method or property. Several may be applied, and it adds nothing to
 * CallAttribute.
 */
using System;

namespace Agilent.SignalStudio.DynamicProxy
{
    [global::System.AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public class PreCallAttribute : CallAttribute
    {
        public PreCallAttribute(string methodName)
            : base(methodName)
        {
        }
    }
}
