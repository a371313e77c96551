/*
 * Property descriptor that presents a reflected field as a property. Init reads ReadOnly and
 * DefaultValue from the descriptor's attributes. GetValue and SetValue read and write the field
 * directly, unwrapping ProxyTypeDescriptor components and values on the way in and wrapping
 * expandable results on the way out, so the descriptor works on both real objects and proxies.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace Agilent.SignalStudio.PropertySupport
{
    public class FieldPropertyDescriptor : BasePropertyDescriptor
    {
        #region Private Instance Fields

        /// <summary>
        /// Set once by Init; equality, hashing, component type and property type all derive from
        /// it.
        /// </summary>
        private FieldInfo _field;

        #endregion

        #region Public Properties

        public FieldInfo Field
        {
            get { return _field; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Uses the field's own name and all of its attributes, including inherited ones.
        /// </summary>
        public FieldPropertyDescriptor(FieldInfo field) : 
            base(field.Name, (Attribute[])field.GetCustomAttributes(typeof(Attribute), true))
        {
            Init(field);
        }

        public FieldPropertyDescriptor(string displayName, FieldInfo field) :
            base(displayName, (Attribute[])field.GetCustomAttributes(typeof(Attribute), true))
        {
            Init(field);
        }

        /// <summary>
        /// The caller supplies the attributes, so Init reads ReadOnly and DefaultValue from this
        /// array rather than from the field.
        /// </summary>
        public FieldPropertyDescriptor(string displayName, FieldInfo field, Attribute[] attributes) :
            base(displayName, attributes)
        {
            Init(field);
        }

        private void Init(FieldInfo field)
        {
            _field = field;
            // The field is writable unless a ReadOnlyAttribute says otherwise; a missing
            // DefaultValueAttribute leaves DefaultValue null.
            ReadOnly = false;
            ReadOnlyAttribute readOnlyAttribute = this.Attributes[typeof(ReadOnlyAttribute)] as ReadOnlyAttribute;
            if (readOnlyAttribute != null)
            {
                ReadOnly = readOnlyAttribute.IsReadOnly;
            }
            DefaultValueAttribute defaultValueAttribute = this.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
            if (defaultValueAttribute != null)
            {
                DefaultValue = defaultValueAttribute.Value;
            }
            else
            {
                DefaultValue = null;
            }
        }

        #endregion

        public override Type ComponentType
        {
            get { return _field.DeclaringType; }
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
            FieldPropertyDescriptor other = (obj as FieldPropertyDescriptor);
            return ((other != null) && other._field.Equals(_field));
        }

        public override int GetHashCode()
        {
            return _field.GetHashCode();
        }

        public override void SetValue(object component, object value)
        {
            ProxyTypeDescriptor proxy = component as ProxyTypeDescriptor;
            if (proxy != null)
            {
                component = proxy.Target;
            }
            // A proxied value is unwrapped so the field receives the real object, not its proxy.
            ProxyTypeDescriptor valueProxy = value as ProxyTypeDescriptor;
            if (valueProxy != null)
            {
                _field.SetValue(component, valueProxy.Target);
            }
            else
            {
                _field.SetValue(component, value);
            }
            // Listeners are notified with the unwrapped component.
            OnValueChanged(component, EventArgs.Empty);
        }

        public override object GetValue(object component)
        {
            ProxyTypeDescriptor proxy = component as ProxyTypeDescriptor;
            if (proxy != null)
            {
                component = proxy.Target;
            }
            object value = _field.GetValue(component);
            if (value == null)
            {
                return value;
            }
            // Values shown through an expandable converter are wrapped in a proxy unless they
            // already implement ICustomTypeDescriptor; a null field value is returned before this
            // check.
            if ((this.Converter is ExpandableObjectConverter) && !(value is ICustomTypeDescriptor))
            {
                return new ProxyTypeDescriptor(value);
            }
            return value;
        }

        public override Type PropertyType
        {
            get { return _field.FieldType; }
        }

        #region Editor Overrides

        /// <summary>
        /// An editor assigned through userEditor takes the place of the standard lookup.
        /// </summary>
        public override object GetEditor(Type editorBaseType)
        {
            if (userEditor == null)
            {
                return base.GetEditor(editorBaseType);
            }

            return userEditor;
        }

        /// <summary>
        /// When userConverter is set it takes precedence, and the expandable check in GetValue sees
        /// whichever converter this returns.
        /// </summary>
        public override TypeConverter Converter
        {
            get
            {
                if (userConverter != null)
                {
                    return userConverter;
                }
                return base.Converter;
            }
        }

        #endregion
    }
}
