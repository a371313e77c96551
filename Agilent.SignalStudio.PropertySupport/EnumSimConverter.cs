using System;
using System.ComponentModel;
using System.Globalization; 
using System.Reflection;
using System.Collections;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    /// Type converter for classes derived from EnumSim. Converts the values to and from
    /// their full names and lists the static instances as standard values.
    /// </summary>
    public class EnumSimConverter : TypeConverter
    {
        #region Private Instance Fields

        private Type type;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a converter for the given type.
        /// </summary>
        public EnumSimConverter(Type type)
        {
            this.type = type;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Determines if this converter can convert an object in the given source type to the native type
        /// of the converter.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts the given object to an EnumSim datatype.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Text is resolved by reading the property's current value and searching that value's
            // type for a static instance whose FullName matches. If the current value is null
            // there is nothing to search, so the call falls through to the base converter, which
            // throws for strings.
            if (value is string)
            {
                // context must be non-null and carry a PropertyDescriptor. A ProxyTypeDescriptor
                // is unwrapped so the property is read from the object it wraps.
                object instance = context.Instance;
                ProxyTypeDescriptor proxy = context.Instance as ProxyTypeDescriptor;

                if (proxy != null)
                    instance = proxy.Target;
                EnumSim propValue = context.PropertyDescriptor.GetValue(instance) as EnumSim;
                if (propValue != null)
                {
                    // Fields come from the runtime type of the current value, so a value of a
                    // derived type offers that type's instances.
                    FieldInfo[] fields = propValue.GetType().GetFields(BindingFlags.Public | BindingFlags.Static);
                    foreach (FieldInfo fieldInfo in fields)
                    {
                        // Every public static field is expected to hold an EnumSim. The match is
                        // on FullName, the same text ConvertTo produces, and the first matching
                        // field wins.
                        EnumSim val = fieldInfo.GetValue(null) as EnumSim;
                        if (val.FullName == (string)value)
                        {
                            return val;
                        }
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        /// Converts a EnumSim to another type.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // A null destination type is rejected before the base converter sees it.
            if (destinationType == null)
            {
                throw new ArgumentNullException("destinationType");
            }
            // Non-EnumSim values, nulls and other destination types go to the base converter.
            if ((destinationType == typeof(string)) && (value != null))
            {
                EnumSim propValue = value as EnumSim;
                if (propValue != null)
                {
                    return propValue.FullName;
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Creates the Standard values to be displayed in the dropdown list for the EnumSim.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Standard values are the non-null public static fields of the current value's type,
            // skipping fields marked Browsable(false). When the property holds null, the list is
            // empty.
            object instance = context.Instance;
            ProxyTypeDescriptor proxy = context.Instance as ProxyTypeDescriptor;

            if (proxy != null)
                instance = proxy.Target;
            EnumSim propValue = context.PropertyDescriptor.GetValue(instance) as EnumSim;
            if (propValue != null)
            {
                FieldInfo[] fields = propValue.GetType().GetFields(
                    BindingFlags.Public 
                        | BindingFlags.Static);

                ArrayList values = null;
                // values stays null when the type has no public static fields, which yields an
                // empty collection.
                if (fields != null && fields.Length > 0)
                {
                    values = new ArrayList(fields.Length);
                }
                
                if (values != null)
                {
                    foreach (FieldInfo field in fields)
                    {
                        BrowsableAttribute browsableAttribute = null;

                        BrowsableAttribute[] atts = field.GetCustomAttributes(typeof(BrowsableAttribute), false) as BrowsableAttribute[];

                        // Only a BrowsableAttribute declared directly on the field is considered.
                        if (atts.Length > 0)
                        {
                            browsableAttribute = atts[0];
                        }

                        if ((browsableAttribute == null) || browsableAttribute.Browsable)
                        {
                            object obj = field.GetValue(null);
                            if (obj != null)
                            {
                                values.Add(obj);
                            }
                        }
                    }
                }

                Array arr = values != null ? values.ToArray() : null;

                return new StandardValuesCollection(arr);
            }
            return new StandardValuesCollection(null);
        }

        /// <summary>
        /// Determines whether the standard values are exclusive.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive, so the grid offers the listed values only, with no free text entry.
            return true;
        }

        /// <summary>
        /// Determines whether standard values are supported for the current type.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Determines if the value passed in is a proper EnumSim value.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override bool IsValid(ITypeDescriptorContext context, object value)
        {
            // Any EnumSim instance is accepted, whatever its type and whether or not it is one of
            // the listed static instances.
            if (value is EnumSim)
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
