/*
 * Abstract base for attributes that name a method to call for a method or property. The name is
 * fixed at construction, and several of these may be applied.
 */
using System;

namespace Agilent.SignalStudio.DynamicProxy
{
    [global::System.AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public abstract class CallAttribute : Attribute
    {
        private string methodName;

        public string MethodName
        {
            get { return methodName; }
        }
        public CallAttribute(string methodName)
        {
            this.methodName = methodName;
        }
    }
}
