/*
 * Enum type converter that shows and parses enum members by their DescriptionAttribute text,
 * falling back to the member name when a member has none. Static helpers do the lookups by
 * reflection over the enum's fields. The converter instance keeps the enum type from its
 * constructor and routes string conversions through those helpers, deferring everything else to
 * EnumConverter.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization; 
using System.Reflection;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    /// Type converter for enumerated types. The normal enum type converter looks
    /// up the enum value names with the == operator.  Since a .NET enum will not convert
    /// between types, the converter is unable to set enum fields that are defined in
    /// .NET style. This type converter takes advantage of the Description property of
    /// the enum to set the fields by comparing the Description property. 
    /// </summary>
    public class EnumDescConverter : EnumConverter
    {

        #region Proctected Data

        /// <summary>
        /// Enum type given to the constructor; used to resolve names and descriptions when the
        /// input is a plain string.
        /// </summary>
        protected Type myVal;

        #endregion

        #region Public Static Functions

        public static string GetEnumDescription(Enum value)
        {
            // ToString yields a member name for a defined value, but text such as "A, B" for a
            // flags combination or "7" for an undefined value names no field, so GetField returns
            // null and that text is returned as is.
            FieldInfo fi = value.GetType().GetField(value.ToString());
            if (fi == null)
                return value.ToString();

            // Only the first DescriptionAttribute counts, and attributes are not looked up through
            // inheritance.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(
              typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        public static string GetEnumDescription(Type type, string name)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            FieldInfo fi = type.GetField(name);
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return name;
            }
        }

        public static string[] GetAllEnumDescriptions(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Descriptions come back in the order Enum.GetValues returns the values, one entry per
            // value.
            Array values = Enum.GetValues(type);

            ArrayList descList = new ArrayList();
            foreach (Enum value in values)
            {
                string s = GetEnumDescription(value);
                descList.Add(s);
            }

            return (descList.ToArray(typeof(string)) as string[]);
        }
        
        public static object GetEnumValue(Type type, string description)
        {
            FieldInfo[] fieldInfoArray = type.GetFields();

            // Fields are tried in the order GetFields returns them, and the first whose
            // description or name equals the text wins; the comparison is exact and
            // case-sensitive.
            foreach (FieldInfo fieldInfo in fieldInfoArray)
            {
                DescriptionAttribute[] attributeArray = (DescriptionAttribute[])fieldInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (attributeArray.Length > 0 && attributeArray[0].Description == description)
                {
                    // The argument to GetValue is ignored for a static field, so this returns the
                    // enum member itself.
                    return fieldInfo.GetValue(fieldInfo.Name);
                }
                if (fieldInfo.Name == description)
                {
                    return fieldInfo.GetValue(fieldInfo.Name);
                }
            }

            // Text that matches no description or name is handed back unchanged as a string, not
            // as an enum value.
            return description;
        }

        #endregion

        #region Constructors

        public EnumDescConverter(Type type) : base(type)
        {
            myVal = type;
        }

        #endregion

        #region EnumConverter Implementation

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (value is Enum && destinationType == typeof(string))
            {
                return GetEnumDescription((Enum)value);
            }
            else if (value is string && destinationType == typeof(string))
            {
                // A member name given as a string is turned into its description; for example, a
                // member Low declared with Description "Low band" converts "Low" to "Low band".
                return GetEnumDescription(myVal, (string)value);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                return GetEnumValue(myVal, (string)value);
            }
            else if (value is Enum)
            {
                // An Enum passed in comes back as its description string rather than as an enum
                // value.
                return GetEnumDescription((Enum)value);
            }
            return base.ConvertFrom(context, culture, value);
        }

        #endregion
    }
}
