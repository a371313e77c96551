/*
 * Marks a method with a name pattern and an entry mode, both fixed at construction; at most one
 * may be applied per method.
 */
using System;
namespace Agilent.SignalStudio.DynamicProxy
{
    [global::System.AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class NameFilterAttribute : Attribute
    {
        private string pattern;
        private EntryMode mode;
        public string Pattern
        {
            get { return pattern; }
        }
        public EntryMode Mode
        {
            get { return mode; }
        }
        public NameFilterAttribute(string pattern, EntryMode mode)
        {
            this.pattern = pattern;
            this.mode = mode;
        }

        /// <summary>
        /// Omitting the mode gives Pre, and omitting the pattern as well gives an empty pattern.
        /// </summary>
        public NameFilterAttribute(string pattern)
            : this(pattern, EntryMode.Pre)
        {
        }

        public NameFilterAttribute()
            : this(string.Empty)
        {
        }
    }
}
