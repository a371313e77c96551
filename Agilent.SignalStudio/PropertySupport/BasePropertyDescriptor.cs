/*
 * Abstract PropertyDescriptor base that adds a settable read-only flag, an optional default value,
 * and slots for a user-supplied TypeConverter and editor. The default value drives resetting:
 * ResetValue writes it back, and CanResetValue reports whether the current value differs from it.
 * ShouldSerializeValue decides in a fixed order: first an entry in BoldNote, then a null value,
 * then a match with the default, then comparison with a DefaultStringAttribute. GetValue and
 * SetValue are left to derived classes.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    /// This class is intended as a base class for derived
    /// classes to extend to add the ability to use specialized
    /// TypeConverters and UITypeEditors for a property. 
    /// </summary>
    public abstract class BasePropertyDescriptor: PropertyDescriptor
    {
        /// <summary>
        /// Null means no default, which makes ResetValue do nothing and CanResetValue return false.
        /// </summary>
        private object defaultValue;
        private bool readOnly;

        public virtual object DefaultValue {
            get { return defaultValue; }
            set 
            {
                defaultValue = value;
            }
        }

        protected TypeConverter userConverter;
        protected object userEditor;

        /// <summary>
        /// Reports the same flag that the ReadOnly setter writes.
        /// </summary>
        public override bool IsReadOnly {
            get { return readOnly; }
        }

        public virtual bool ReadOnly {
            get { return readOnly; }
            set {
                readOnly = value;
            }
        }

        protected BasePropertyDescriptor(string name, Attribute[] attributes): 
            base(name, attributes)
        {
           
        }
        public override void ResetValue(object component)
        {           
            if (defaultValue != null)
                SetValue(component, defaultValue);
        }

        public override bool ShouldSerializeValue(object component)
        {
            // An entry in BoldNote for this component and property name decides the answer
            // outright, ahead of every comparison below.
            if(BoldNote.Contains(component, this.Name))
                return BoldNote.GetValue(component, this.Name);
                     
            object value = GetValue(component);
            // A null value is always reported as needing serialization.
            if (value == null)
                return true;
            if (defaultValue != null && value.Equals(defaultValue))
                return false;
            DefaultStringAttribute defaultStr = this.Attributes[typeof(DefaultStringAttribute)] as DefaultStringAttribute;
            if (defaultStr != null) {
                /*
                 * Check default string value from attribute.
                 * if we have a converter, convert value to a string
                 * with invariant culture and compare.
                 */
                bool differsFromDefault = !value.ToString().Equals(defaultStr.Value);
                // A converter's invariant-culture string takes precedence over ToString. If the
                // conversion throws or returns null, the ToString comparison stands. For example,
                // a double 1.5 against a DefaultString of "1.5" gives false, meaning it is not
                // serialized.
                if (Converter != null) {
                    try {
                        string converted = Converter.ConvertToInvariantString(value);
                        if (converted != null) {
                            differsFromDefault = !converted.Equals(defaultStr.Value);
                        }
                    } catch { }
                }

                return differsFromDefault;
            }
            return true;
        }

        public override bool CanResetValue(object component)
        {
            // object.Equals handles a null current value, which counts as different from a
            // non-null default.
            return defaultValue != null && !object.Equals(GetValue(component), defaultValue);
        }

        /// <summary>
        /// This class only stores UserConverter and UserEditor; nothing here reads them.
        /// </summary>
        public TypeConverter UserConverter {
            get { return userConverter; }
            set { userConverter = value; }
        }

        public object UserEditor {
            get { return userEditor; }
            set { userEditor = value; }
        }

    
    }
}
