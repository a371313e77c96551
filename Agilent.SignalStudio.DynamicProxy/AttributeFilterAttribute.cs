/*
 * Marks a method with an attribute type and an entry mode. Both are fixed at construction and
 * exposed read-only, and at most one may be applied per method.
 */
using System;

namespace Agilent.SignalStudio.DynamicProxy
{
    [global::System.AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AttributeFilterAttribute : Attribute
    {
        private Type attributeType;
        private EntryMode mode;
        public Type AttributeType
        {
            get { return attributeType; }
        }
        public EntryMode Mode
        {
            get { return mode; }
        }
        public AttributeFilterAttribute(Type attributeType, EntryMode mode)
        {
            this.attributeType = attributeType;
            this.mode = mode;
        }
        /// <summary>
        /// When only the attribute type is given, the entry mode defaults to Pre.
        /// </summary>
        public AttributeFilterAttribute(Type attributeType)
            : this(attributeType, EntryMode.Pre)
        {
            
        }
    }
}
