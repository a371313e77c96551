using System;
using System.Collections;
using System.Reflection;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    /// Summary description for GetCustomAttributeProvider
    /// </summary>
    internal sealed class TypeMember
    {
        private static TypeMember loader;

        private static TypeMember GetLoader()
        {
            // The double check skips the lock after the first creation; the second check stops two
            // threads that passed the first one from both creating an instance.
            if (loader== null)
            {
                lock (typeof(TypeMember))
                {
                    if (loader == null)
                    {
                        loader = new TypeMember();
                    }
                }
            }
            return loader;
        }
        /// <summary>
        /// Static and Instance Field Members
        /// </summary>
        private Hashtable hashType;
        /// <summary>
        /// Constructor
        /// </summary>
        internal TypeMember()
        {
            this.hashType = new Hashtable();
        }

        /// <summary>
        /// Public instance fields and properties of the type, keyed by name.
        /// </summary>
        /// <returns>Table of MemberInfo objects keyed by member name.</returns>
        public static Hashtable GetHashInfo(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            TypeMember tm = GetLoader();
            Hashtable hashType = tm.hashType;

            // The cache is filled and read under one global lock, so concurrent first calls for a
            // type build its table only once.
            lock (typeof(Hashtable))
            {
                if (!hashType.ContainsKey(type))
                {
                    Hashtable hashMemberInfo = new Hashtable();
                    // Report public field summerys.
                    foreach (MemberInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        hashMemberInfo[field.Name] = field;
                    }
                    // Report public nonstatic property summerys.
                    foreach (MemberInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                    {
                        // Properties are added after fields, so a property replaces a field with
                        // the same name.
                        hashMemberInfo[property.Name] = property;
                    }
                    hashType[type] = hashMemberInfo;
                }
            }
            // The inner table is returned shared, not copied; callers must not modify it.
            return hashType[type] as Hashtable;
        }
    }
}
