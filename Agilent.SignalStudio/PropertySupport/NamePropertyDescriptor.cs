/*
 * Wraps an existing PropertyDescriptor under a new display name, forwarding the name, type,
 * category, description, attributes and child properties to the target. GetValue and SetValue
 * unwrap ProxyTypeDescriptor components and values before calling the target. GetValue wraps
 * non-null values in a ProxyTypeDescriptor when the converter is an ExpandableObjectConverter and
 * the value has no custom descriptor of its own. The inherited userConverter and userEditor take
 * precedence over the target's converter and editor. Equality and the hash code follow the target,
 * so two wrappers around one target compare equal whatever their display names.
 */
using System;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
    public class NamePropertyDescriptor : BasePropertyDescriptor
    {
        PropertyDescriptor target;

        public NamePropertyDescriptor(string displayName, PropertyDescriptor target, Attribute[] attributes) : base(displayName, attributes)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            this.target = target;
            // Copied once here, so later changes to the target's read-only state are not picked
            // up.
            this.ReadOnly = target.IsReadOnly;

            // Attributes is overridden to return the target's attributes, so the default comes
            // from the target, not from the attributes array passed in.
            DefaultValueAttribute defaultValueAttribute = Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
            if (defaultValueAttribute != null)
            {
                base.DefaultValue = defaultValueAttribute.Value;
            }
            else
            {
                // A null default makes CanResetValue always return false.
                base.DefaultValue = null;
            }
        }
        public override void SetValue(object component, object value)
        {
            if (component is ProxyTypeDescriptor)
            {
                component = ((ProxyTypeDescriptor)component).Target;
            }
            if (value is ProxyTypeDescriptor)
            {
                ProxyTypeDescriptor proxyTypeDescriptor = ((ProxyTypeDescriptor)value);
                // A proxy value is unwrapped so the target receives the real object, not the
                // wrapper.
                target.SetValue(component, proxyTypeDescriptor.Target);
            }
            else
            {
                target.SetValue(component, value);
            }
            // Raised after the target has been set, with the unwrapped component as the sender.
            OnValueChanged(component, EventArgs.Empty);
        }

        public override object GetValue(object component)
        {
            if (component is ProxyTypeDescriptor)
            {
                component = ((ProxyTypeDescriptor)component).Target;
            }
            object realValue = target.GetValue(component);
            if (realValue != null)
            {
                // The proxy is only needed when the grid will expand the value and the value
                // cannot describe its own properties.
                if (Converter is ExpandableObjectConverter
                    && !(realValue is ICustomTypeDescriptor))
                {
                    return new ProxyTypeDescriptor(realValue);
                }
            }
            return realValue;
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
            return other != null && other.target.Equals(target);
        }

        public override AttributeCollection Attributes
        {
            get
            {
                return target.Attributes;
            }
        }

        public override bool CanResetValue(object component)
        {
            // True only when a default exists and the current value differs from it. For example,
            // a default of false with a current value of true gives true.
            return DefaultValue != null && !object.Equals(GetValue((component)), DefaultValue);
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

        public override TypeConverter Converter
        {
            get
            {
                if (userConverter != null)
                {
                    return userConverter;
                }
                else
                {
                    return target.Converter;
                }
            }
        }

        public override string Description
        {
            get
            {
                return target.Description;
            }
        }

        public override PropertyDescriptorCollection GetChildProperties(object instance, Attribute[] filter)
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
