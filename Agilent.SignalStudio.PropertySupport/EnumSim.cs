using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    /// Derive your class from this, and provide it with a static instance of each value
    /// that you wish to enumerate. Optionally decorate each static instance with a
    /// Description attribute.
    /// </summary>
    [TypeConverter(typeof(EnumSimConverter))]
    public abstract class EnumSim
    {
        #region Internal Data

        /// <summary>
        /// Maps each derived type to the index of the static field the latest instance was bound
        /// to. One table is shared by all EnumSim types.
        /// </summary>
        private static Hashtable hashType = new Hashtable();

        private string name = string.Empty;
        private string fullName = string.Empty;

        #endregion

        #region Protected Properties

        /// <summary>
        /// The derived class must call this constructor to be recognized by the type converter.
        /// </summary>
        protected EnumSim()
        {
            // Each construction binds the new instance to the next public static field: the first
            // instance gets field 0, the second gets field 1, and so on. This relies on the static
            // fields being initialized in the order GetFields returns them.
            Type type = this.GetType();
            FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);
            int index = 0;
            bool valid = true;
            if (hashType.Contains(type))
            {
                index = (int)hashType[type];
                if (index < fields.Length - 1)
                {
                    index++;
                }
                else
                {
                    // After every field has been used, later instances keep an empty Name and
                    // FullName. With three static fields, the fourth instance gets empty names.
                    valid = false;
                }
            }
            if (valid)
            {
                hashType[type] = index;
                FieldInfo fieldInfo = fields[index];
                DescriptionAttribute[] attrib = fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), true) as DescriptionAttribute[];
                // FullName falls back to the field name when the field has no Description.
                fullName = (attrib.Length > 0) ? attrib[0].Description : fieldInfo.Name;
                name = fieldInfo.Name;
            }
        }
        
        #endregion

        #region Public Properties

        /// <summary>
        /// The short name of the enum.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The full name, including the long Description.
        /// </summary>
        public string FullName
        {
            get { return fullName; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Overridden function which converts the object into a displayable string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Shows the short field name. EnumSimConverter shows FullName instead.
            return this.name;
        }

        #endregion
    }
}
