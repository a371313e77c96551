/*
 * Property descriptor that re-exposes another PropertyDescriptor under a different display name.
 * Nearly every member forwards to the wrapped target, including Attributes, Name, Category and
 * Description; only the converter and editor can be replaced, through userConverter and
 * userEditor. GetValue and SetValue unwrap ProxyTypeDescriptor components and values before
 * calling the target and wrap expandable results, the same way FieldPropertyDescriptor does.
 */
using System;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
    public class NamePropertyDescriptor : BasePropertyDescriptor
    {
        /// <summary>
        /// Wrapped descriptor; it is never null after construction, and equality and hashing depend
        /// on it alone.
        /// </summary>
        private PropertyDescriptor target;

        public NamePropertyDescriptor(string displayName, PropertyDescriptor target, Attribute[] attributes) : 
            base(displayName, attributes)
        {
            // target must be assigned before the DefaultValue lookup below, because the overridden
            // Attributes property reads target.
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            this.target = target;

            // Read-only state is copied once here rather than asked of the target on each use.
            ReadOnly = target.IsReadOnly;
            // Through the Attributes override, this reads the target's DefaultValueAttribute, not
            // the array passed to the base constructor.
            DefaultValueAttribute defaultValueAttribute = this.Attributes[typeof(DefaultValueAttribute)] 
                as DefaultValueAttribute;
            if (defaultValueAttribute != null)
            {
                DefaultValue = defaultValueAttribute.Value;
            }
            else
            {
                DefaultValue = null;
            }
        }

        public override void SetValue(object component, object value)
        {
            ProxyTypeDescriptor proxy = component as ProxyTypeDescriptor;
            if (proxy != null)
            {
                component = proxy.Target;
            }
            // Same unwrapping as for the component, so the target receives the real object.
            ProxyTypeDescriptor valueProxy = value as ProxyTypeDescriptor;
            if (valueProxy != null)
            {
                target.SetValue(component, valueProxy.Target);
            }
            else
            {
                target.SetValue(component, value);
            }
            // Raised on this descriptor, after the target has been written.
            OnValueChanged(component, EventArgs.Empty);
        }

        public override object GetValue(object component)
        {
            ProxyTypeDescriptor proxy = component as ProxyTypeDescriptor;
            if (proxy != null)
            {
                component = proxy.Target;
            }
            object value = target.GetValue(component);
            if (value == null)
            {
                return value;
            }
            // Expandable values are wrapped unless they already implement ICustomTypeDescriptor;
            // null returns early above.
            if ((this.Converter is ExpandableObjectConverter) && !(value is ICustomTypeDescriptor))
            {
                return new ProxyTypeDescriptor(value);
            }
            return value;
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
            NamePropertyDescriptor other = (obj as NamePropertyDescriptor);
            return ((other != null) && other.target.Equals(this.target));
        }

        /// <summary>
        /// Reports the target's own attributes in place of those given to the constructor.
        /// </summary>
        public override AttributeCollection Attributes
        {
            get
            {
                return target.Attributes;
            }
        }

        public override bool CanResetValue(object component)
        {
            if (this.DefaultValue != null)
            {
                // Resettable only when a default exists and the current value differs; for
                // example, a default of 5 against a current boxed 7 gives true, and against 5
                // gives false.
                return !this.DefaultValue.Equals(GetValue(component));
            }
            return false;
        }

        public override string Category
        {
            get
            {
                return target.Category;
            }
        }

        public override Type ComponentType
        {
            get
            {
                return target.ComponentType;
            }
        }

        /// <summary>
        /// When userConverter is set it wins; otherwise the target's converter decides, and that
        /// includes whether GetValue wraps the result.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                if (userConverter != null)
                {
                    return userConverter;
                }
                return target.Converter;
            }
        }

        public override string Description
        {
            get
            {
                return target.Description;
            }
        }

        public override PropertyDescriptorCollection GetChildProperties(object instance,
            Attribute[] filter)
        {
            return target.GetChildProperties(instance, filter);
        }

        public override object GetEditor(Type editorBaseType)
        {
            if (userEditor == null)
            {
                return target.GetEditor(editorBaseType);
            }

            return userEditor;
        }

        public override int GetHashCode()
        {
            return target.GetHashCode();
        }

        public override bool IsLocalizable
        {
            get
            {
                return target.IsLocalizable;
            }
        }

        /// <summary>
        /// Reports the target's name rather than the display name passed to the constructor.
        /// </summary>
        public override string Name
        {
            get
            {
                return target.Name;
            }
        }

        public override string ToString()
        {
            return target.ToString();
        }

        public override Type PropertyType
        {
            get
            {
                return target.PropertyType;
            }
        }

    }
}
