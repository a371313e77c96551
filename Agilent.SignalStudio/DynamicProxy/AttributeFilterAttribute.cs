/*
 * Attribute that tags a method with an attribute type and an EntryMode, both read-only after
 * construction.
 */
using System;

namespace Agilent.SignalStudio.DynamicProxy
{
    /// <summary>
    /// AllowMultiple is false, so a method carries at most one such filter.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class AttributeFilterAttribute : Attribute
    {
        Type attributeType;
        EntryMode mode;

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
        /// Without a mode, the filter defaults to EntryMode.Pre.
        /// </summary>
        public AttributeFilterAttribute(Type attributeType)
        : this(attributeType, EntryMode.Pre)
        { }
    }
}
