/*
 * Attribute that carries a single string, which can be reassigned after construction, and compares
 * instances by that string: two instances are equal when both strings are null or when the strings
 * match exactly (ordinal, case-sensitive).
 */
using System;

namespace Agilent.SignalStudio.PropertySupport
{
    [AttributeUsage(AttributeTargets.All & ~AttributeTargets.GenericParameter)]
    public class DefaultStringAttribute : System.Attribute
    {
        private string value;

        public virtual string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public DefaultStringAttribute(string value)
        {
            this.value = value;
        }

        /// <summary>
        /// Equality goes through the virtual Value property, so a derived class that overrides
        /// Value changes the comparison; a null Value equals only another null Value.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == this)
            {
                return true;
            }

            DefaultStringAttribute other = obj as DefaultStringAttribute;

            if (other == null)
            {
                return false;
            }
            else if (this.Value != null)
            {
                return this.Value.Equals(other.Value);
            }
            else
            {
                return (other.Value == null);
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
