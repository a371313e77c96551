/*
 * Attribute for classes, which may be applied several times, each time carrying a list of name
 * strings.
 */
using System;

namespace Agilent.SignalStudio.DynamicProxy
{
    /// <summary>
    /// 用于类
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class MethodExcludeAttribute : Attribute
    {
        private string[] names;

        public string[] Names
        {
            get { return names; }
        }

        public MethodExcludeAttribute(params string[] names)
        {
            // A null array, such as one from passing a lone null, is replaced by an empty array,
            // so Names is never null.
            if (names == null)
            {
                names = new string[0];
            }
            this.names = names;
        }
        public MethodExcludeAttribute():this(new string[0])
        {}
    }
}
