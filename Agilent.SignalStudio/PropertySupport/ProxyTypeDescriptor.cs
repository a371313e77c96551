/*
 * Wraps any object so that property grids and other TypeDescriptor consumers see a reshaped view
 * of it. Most ICustomTypeDescriptor members forward to TypeDescriptor with noCustomTypeDesc set to
 * true, which describes the target by its own metadata and ignores any custom descriptor the
 * target supplies. GetProperties merges the target's properties and its public fields into one
 * list. It applies DisplayNameAttribute names and the per-instance visibility and read-only
 * entries kept in ActiveNote and ReadOnlyNote, then sorts the result with
 * DescriptorPositionComparer. EnabledValueChangedEventArgs, also declared here, carries one
 * enabled flag that defaults to true.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// Description of ProxyTypeDescriptor.
	/// </summary>
	public sealed class ProxyTypeDescriptor : ICustomTypeDescriptor
	{
        ///<summary> 
        ///Target 
        /// </summary> 
        private object _target; 

        ///<summary> 
        ///Property:_target
        /// </summary> 
        public object Target
        {
            get { return _target; }
            set { _target = value; }
        }

        ///<summary> 
        ///Constructor
        /// </summary> 
        public ProxyTypeDescriptor(object target)
        {
            // A target is required, because every descriptor member below describes or
            // dereferences it.
            if (target == null) throw new ArgumentNullException("target"); 

            _target = target; 
        }

        //////////////////////////////////////////////////
        #region ICustomTypeDescriptor Members

        AttributeCollection ICustomTypeDescriptor.GetAttributes()
        {
            return TypeDescriptor.GetAttributes(_target, true);
        }

        string ICustomTypeDescriptor.GetClassName()
        {
            return TypeDescriptor.GetClassName(_target, true);
        }

        string ICustomTypeDescriptor.GetComponentName()
        {
            return TypeDescriptor.GetComponentName(_target, true);
        }

        TypeConverter ICustomTypeDescriptor.GetConverter()
        {
            return TypeDescriptor.GetConverter(_target, true);
        }

        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(_target, true);
        }

        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(_target, true);            
        }

        object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(_target, editorBaseType, true);            
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(_target, attributes, true);            
        }

        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
            return TypeDescriptor.GetEvents(_target, true);            
        }

        object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
        {            
            // Returning the wrapped object makes edits made through the descriptors go to the
            // target rather than to this wrapper.
            return _target;            
        }
        //////////////////////////////////////////////////
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
        {
            // Passing null turns attribute filtering off.
            return ((ICustomTypeDescriptor)this).GetProperties(null);
        }
        public override string ToString()
        {
            return _target.ToString();
        }
        PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)           
        {
            // Filtering is on only for a non-empty array, and it is applied only in the field
            // loop; properties are added whatever attributes are requested.
            bool filtering = attributes != null && attributes.Length > 0;
            // Start with collection of properties in target object     
            //
            ArrayList propertyCollection = new ArrayList();

            //Get custom collection of PropertyInfo objects of hosted object             
            foreach (PropertyDescriptor propertyInfo in TypeDescriptor.GetProperties(_target, true))
            {
                // The attributes are copied into a plain array because NamePropertyDescriptor
                // takes an Attribute array.
                Attribute[] attributeInfos = new Attribute[propertyInfo.Attributes.Count];
                propertyInfo.Attributes.CopyTo(attributeInfos, 0);
                // create enhanced property descriptor with renamed display name 
                //
                // Find the DisplayName property of this member 
                string displayName = propertyInfo.Name; 

                bool useEditor = false;

                // When several DisplayName attributes are present, the last one wins; a
                // ClassPropertyAttribute marks the property for the editor handling below.
                for(int i = 0; i < attributeInfos.Length; i++)
                {
                    DisplayNameAttribute displayNameAttribute = attributeInfos[i] as DisplayNameAttribute;
                    if (displayNameAttribute != null)
                    {
                        displayName =  displayNameAttribute.DisplayName;
                    }
                    ClassPropertyAttribute classPropertyAttribute = attributeInfos[i] as ClassPropertyAttribute;
                    if (classPropertyAttribute != null)
                    {
                        useEditor = true;
                    }
                }

                bool isBrowsable = propertyInfo.IsBrowsable;
                // A visibility entry for this target and member name overrides the Browsable
                // metadata, and a property found not browsable is left out entirely rather than
                // added as hidden.
                if (ActiveNote.Contains(_target, propertyInfo.Name))
                {
                    isBrowsable = ActiveNote.GetValue(_target, propertyInfo.Name);
                }
                 if (true == isBrowsable)
                    {

                    NamePropertyDescriptor renamedProperty = new NamePropertyDescriptor(displayName, propertyInfo, attributeInfos);
                    // The read-only override applies only when ReadOnlyNote has an entry. For a
                    // property marked with ClassPropertyAttribute, read-only sets a base
                    // UITypeEditor, which offers no editing UI, while writable clears the editor
                    // to null.
                    if (ReadOnlyNote.Contains(_target, propertyInfo.Name))
                    {
                        renamedProperty.ReadOnly = ReadOnlyNote.GetValue(_target, propertyInfo.Name);
                        if (useEditor)
                        {
                            if (renamedProperty.ReadOnly)
                            {
                                renamedProperty.UserEditor = new UITypeEditor();
                            }
                            else
                            {
                                renamedProperty.UserEditor = null;
                            }
                        }
                        // Change readability
                    }
                    propertyCollection.Add(renamedProperty);
                }
            }

            // Now, process the the public fields declared on the target file  
            FieldInfo[] fieldInfoArray = _target.GetType().GetFields(); 
            // Public fields come from reflection on the runtime type rather than through
            // TypeDescriptor, and each one is exposed through a FieldPropertyDescriptor.
            for (int i = 0; i < fieldInfoArray.Length; i++) 
            { 
                FieldInfo fieldInfo = fieldInfoArray[i]; 
 
                Attribute[] attributeInfos = fieldInfo.GetCustomAttributes(typeof(Attribute), true) as Attribute[];
                string displayName = fieldInfo.Name;
                // Find the DisplayName property of this member 
                BrowsableAttribute browsable = null;
                int browsableAttributeIndex = -1;
                for( int j = 0; j< attributeInfos.Length ; j++)
                {
                    DisplayNameAttribute displayNameAttribute = attributeInfos[j] as DisplayNameAttribute;
                    if (displayNameAttribute != null)
                    {
                        displayName =  displayNameAttribute.DisplayName;
                    }
                    BrowsableAttribute browsableAttribute = attributeInfos[j] as BrowsableAttribute;
                    if(browsableAttribute!=null)
                    {
                        browsable = browsableAttribute;
                        browsableAttributeIndex = j;
                    }                 
                }

                // Unlike properties, fields are never dropped. A visibility entry becomes a
                // BrowsableAttribute that either replaces the existing one in place or is appended
                // to a copy one slot longer. For example, attributes [DisplayName] with an entry
                // of false become [DisplayName, Browsable(false)].
                if (ActiveNote.Contains(_target, fieldInfo.Name))
                {
                    Attribute[] attributeInfosTemp = attributeInfos;
                    if (browsable == null)
                    {
                        attributeInfosTemp = new Attribute[attributeInfos.Length+1];
                        for (int j = 0; j< attributeInfos.Length ; j++)
                        {
                            attributeInfosTemp[j] = attributeInfos[j];
                        }
                        browsable = ActiveNote.GetValue(_target, fieldInfo.Name)?BrowsableAttribute.Yes:BrowsableAttribute.No;
                        attributeInfosTemp[attributeInfosTemp.Length-1] = browsable;
                    }
                    else
                    {                    
                        browsable = ActiveNote.GetValue(_target, fieldInfo.Name)?BrowsableAttribute.Yes:BrowsableAttribute.No;
                        attributeInfosTemp[browsableAttributeIndex] = browsable;
                    }
                    attributeInfos = attributeInfosTemp;
                }

                FieldPropertyDescriptor namedFieldInfo = new FieldPropertyDescriptor(displayName, fieldInfo, attributeInfos);
                if (ReadOnlyNote.Contains(_target, fieldInfo.Name))
                {
                    namedFieldInfo.ReadOnly = ReadOnlyNote.GetValue(_target, fieldInfo.Name);
                }                // Abort if values don't match member 
                // With filtering on, a field is kept only if its attributes contain every
                // requested attribute, as AttributeCollection.Contains with an array requires.
                if ((!filtering || namedFieldInfo.Attributes.Contains(attributes))) { propertyCollection.Add(namedFieldInfo); } }  

            propertyCollection.Sort(new DescriptorPositionComparer());
            // A typed ToArray is needed because PropertyDescriptorCollection takes a
            // PropertyDescriptor array.
            PropertyDescriptor[] array = propertyCollection.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[];
            return new PropertyDescriptorCollection(array);
        }
        #endregion
	} 
    public class EnabledValueChangedEventArgs : EventArgs
    {
        //OldValue and NewValue will be added if we need them.
        private bool enabled;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        public EnabledValueChangedEventArgs()
            : this(true)
        {
        }


        public EnabledValueChangedEventArgs(bool defaultEnabledValue)
        {
            this.enabled = defaultEnabledValue;
        }
    }
}
