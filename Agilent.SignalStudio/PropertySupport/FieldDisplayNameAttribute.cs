/*
 * Display-name attribute that, unlike DisplayNameAttribute, may also be placed on fields. The
 * parameterless form gives an empty display name.
 */
using System;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Method |
                    AttributeTargets.Property |
                    AttributeTargets.Field |
                    AttributeTargets.Event)]
    public class FieldDisplayNameAttribute : DisplayNameAttribute
    {
        public FieldDisplayNameAttribute()
            : this(string.Empty)
        {
        }
        public FieldDisplayNameAttribute(string displayName)
            : base(displayName)
        {
        }
    }
}
