/*
 * Names a single method for a method or property; because AllowMultiple is false, at most one may
 * be applied per member.
 */
using System;


namespace Agilent.SignalStudio.DynamicProxy
{
    [global::System.AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
    public class ReplaceCallAttribute : CallAttribute
    {
        public ReplaceCallAttribute(string methodName)
            : base(methodName)
        {
        }
    }
}
