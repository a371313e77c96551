/*
 * DisplayNameAttribute variant applied to the same targets; it inherits equality, so it equals a
 * DisplayNameAttribute with the same text, and an empty one counts as the default.
 */
using System;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Event)]
    public class FieldDisplayNameAttribute : DisplayNameAttribute
    {
        public FieldDisplayNameAttribute() : this(string.Empty) { }

        public FieldDisplayNameAttribute(string displayName)
            : base(displayName)
        {
        }
    }
}
