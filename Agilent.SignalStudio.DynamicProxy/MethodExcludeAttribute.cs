/*
 * Attaches a list of method names to a class, and may be applied more than once.
 */
using System;


namespace Agilent.SignalStudio.DynamicProxy
{
    [global::System.AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MethodExcludeAttribute : Attribute
    {
        private string[] names = null;
        public string[] Names
        {
            get { return names; }
        }
        public MethodExcludeAttribute(params string[] names)
        {
            // A null array, such as one from passing null explicitly, becomes an empty one, so
            // Names is never null.
            if (names == null)
            {
                names = new string[0];
            }
            this.names = names;
        }
    }
}
