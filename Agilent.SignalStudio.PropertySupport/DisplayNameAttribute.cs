/*
 * Attribute carrying a display name string, with an empty-name Default instance that
 * IsDefaultAttribute compares against; equality and hashing both follow the DisplayName property.
 */
using System;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Event)]
    public class DisplayNameAttribute : System.Attribute
    {
        /// <summary>
        /// Holds an empty display name, so any instance whose DisplayName is empty counts as the
        /// default attribute.
        /// </summary>
        public static readonly DisplayNameAttribute Default = new DisplayNameAttribute();

        private string _displayName;

        public virtual string DisplayName
        {
            get            {
                return this.DisplayNameValue;
            }
        }

        /// <summary>
        /// Backing accessor that derived classes can set; DisplayName reads through it, so a
        /// subclass may either assign this or override DisplayName.
        /// </summary>
        protected string DisplayNameValue
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public DisplayNameAttribute() : this(string.Empty) { }

        public DisplayNameAttribute(string displayName)
        {
            _displayName = displayName;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (obj == this)
            {
                return true;
            }
            // The cast accepts derived types, so any DisplayNameAttribute subclass with the same
            // text compares equal; string == compares ordinally.
            DisplayNameAttribute other = (obj as DisplayNameAttribute);
            return ((other != null) && (other.DisplayName == this.DisplayName));
        }

        public override int GetHashCode()
        {
            return this.DisplayName.GetHashCode();
        }

        public override bool IsDefaultAttribute()
        {
            return this.Equals(Default);
        }
    }
}
