/*
 * Wraps a target object so a PropertyGrid sees an edited view of it. Most ICustomTypeDescriptor
 * calls forward to TypeDescriptor with the true flag, which reads the target's own metadata and
 * skips any custom descriptor it has. GetProperties builds its list itself: target properties
 * become NamePropertyDescriptors and public fields become FieldPropertyDescriptors. Display names
 * come from DisplayNameAttribute, visibility from ActiveNote and read-only state from
 * ReadOnlyNote, and the list is sorted with DescriptorPositionComparer.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing.Design;
using System.Reflection;

namespace Agilent.SignalStudio.PropertySupport
{
	public sealed class ProxyTypeDescriptor : ICustomTypeDescriptor
	{
		private object _target;
		
		/// <summary>
		/// </summary>
		/// <exception cref="System.ArgumentNullException">if target is null.</exception>
		/// <param name="target"></param>
		public ProxyTypeDescriptor(object target)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			_target = target;
		}

		public object Target { get { return _target; } }

		/// <summary>
		/// Descriptors get and set values on the wrapped object, not on this proxy.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{ return _target; }

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{ return TypeDescriptor.GetAttributes(_target, true); }

		string ICustomTypeDescriptor.GetClassName()
		{ return TypeDescriptor.GetClassName(_target, true); }

		string ICustomTypeDescriptor.GetComponentName()
		{ return TypeDescriptor.GetComponentName(_target, true); }

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{ return TypeDescriptor.GetConverter(_target, true); }

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{ return TypeDescriptor.GetDefaultEvent(_target, true); }

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{ return TypeDescriptor.GetDefaultProperty(_target, true); }

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{ return TypeDescriptor.GetEditor(_target, editorBaseType, true); }

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{ return TypeDescriptor.GetEvents(_target, attributes, true); }

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{ return TypeDescriptor.GetEvents(_target, true); }

		/// <summary>
		/// Returns _target all PropertyGridDescriptors.
		/// </summary>
		/// <returns></returns>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{ return ((ICustomTypeDescriptor)this).GetProperties(null); }

		/// <summary>
		/// Returns the wrapped object's text rather than the proxy's type name.
		/// </summary>
		public override string ToString()
		{ return _target.ToString(); }

		/// <summary>
		/// Returns _target all PropertyGridDescriptors and
		/// attribute filtered FieldPropertyDescriptors.
		/// </summary>
		/// <param name="attributes">Attribute array filter.</param>
		/// <returns></returns>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// A null or empty array means no filtering; the filter is checked only for the field
			// descriptors built below, while properties are added regardless of it.
			bool filter = attributes != null && attributes.Length > 0;

			ArrayList properties = new ArrayList();

			// By default, PropertyGrid doesn't show fields.
			// So binding new descriptor with PropertyGrid show fields.
			foreach (PropertyDescriptor item in TypeDescriptor.GetProperties(_target, true))
			{
				// Copied out so the same attributes can be handed to the new
				// NamePropertyDescriptor.
				Attribute[] atts = new Attribute[item.Attributes.Count];
				item.Attributes.CopyTo(atts, 0);

				// Filter DisplayName and ClassProperty.
				string displayName = item.Name;
				bool isClassProperty = false;
				// If several DisplayNameAttributes appear, the last one wins; any
				// ClassPropertyAttribute marks the item as a class property.
				for (int i = 0; i < atts.Length; i++)
				{
					DisplayNameAttribute disName = atts[i] as DisplayNameAttribute;
					if (disName != null)
					{
						displayName = disName.DisplayName;
					}

					ClassPropertyAttribute classProp = atts[i] as ClassPropertyAttribute;
					if (classProp != null)
					{
						isClassProperty = true;
					}
				}

				// Filter ActiveNote Browsable.
				bool isBrowsable = item.IsBrowsable;

				// An ActiveNote entry overrides the descriptor's own IsBrowsable; a hidden
				// property is skipped and never reaches the read-only step.
				if (ActiveNote.Contains(_target, item.Name))
					isBrowsable = ActiveNote.GetValue(_target, item.Name);

				if (isBrowsable == true)
				{
					NamePropertyDescriptor PropDesc = new NamePropertyDescriptor(displayName, item, atts);

					if (ReadOnlyNote.Contains(_target, item.Name))
					{
						PropDesc.ReadOnly = ReadOnlyNote.GetValue(_target, item.Name);

						if (isClassProperty)
						{
							// For class properties a base UITypeEditor, whose edit style is None,
							// is set while read-only; when writable the UserEditor is cleared.
							if (PropDesc.ReadOnly)
								PropDesc.UserEditor = new UITypeEditor();
							else
								PropDesc.UserEditor = null;
						}
					}

					properties.Add(PropDesc);
				}
			}

			// Adds Field.
			foreach (FieldInfo item in _target.GetType().GetFields())
			{
				Attribute[] atts = item.GetCustomAttributes(typeof(System.Attribute), true) as System.Attribute[];

				// Filter Browsable.
				// atts need IsBrowsable attribute. Add isBrowsable filter to atts.
				// BrowsableAttribute(false) precede DisplayNameAttribute.

				// Deals with DisplayName without modifying atts.
				string displayName = item.Name;

				// Deals with isBrowsable and existence.
				BrowsableAttribute isBrowsable = null;
				// -1 means the field has no BrowsableAttribute; if it has several, the index of
				// the last one is kept.
				int isBrowsableIndex = -1;
				for (int i=0; i<atts.Length; i++)
				{
					DisplayNameAttribute disName = atts[i] as DisplayNameAttribute;
					if (disName != null)
					{
						displayName = disName.DisplayName;
					}
					
					BrowsableAttribute brows = atts[i] as BrowsableAttribute;
					if (brows != null)
					{
						isBrowsable = brows;
						isBrowsableIndex = i;
					}
				}

				// Filter ActiveNote Browsable.
				if (ActiveNote.Contains(_target, item.Name))
				{
					Attribute[] newAtts = atts;

					if (isBrowsable == null)
					{
						// With no BrowsableAttribute yet, the attributes are copied into an array
						// one slot longer and the note's choice goes last, e.g. 3 attributes
						// become 4 with Browsable at index 3.
						newAtts = new System.Attribute[atts.Length + 1];

						for(int i=0; i<atts.Length; i++)
						{
							newAtts[i] = atts[i];
						}

						isBrowsable = ActiveNote.GetValue(_target, item.Name) ? BrowsableAttribute.Yes : BrowsableAttribute.No;
						newAtts[newAtts.Length - 1] = isBrowsable;
					}
					else
					{
						// Otherwise the existing BrowsableAttribute is replaced at its index, so
						// the array keeps its length.
						isBrowsable = ActiveNote.GetValue(_target, item.Name) ? BrowsableAttribute.Yes : BrowsableAttribute.No;
						newAtts[isBrowsableIndex] = isBrowsable;
					}

					atts = newAtts;
				}

				FieldPropertyDescriptor PropDesc = new FieldPropertyDescriptor(displayName, item, atts);

				if (ReadOnlyNote.Contains(_target, item.Name))
					PropDesc.ReadOnly = ReadOnlyNote.GetValue(_target, item.Name);

				// AttributeCollection.Contains(Attribute[]) needs every filter attribute to match;
				// e.g. with the filter {BrowsableAttribute.Yes}, a field whose ActiveNote value is
				// false carries Browsable.No and is left out.
				if (filter == false || PropDesc.Attributes.Contains(attributes))
					properties.Add(PropDesc);

			} // foreach

			// Do PositionAttribute sorting.
			properties.Sort(new DescriptorPositionComparer());

			// Converts the sorted ArrayList into the typed array that the collection constructor
			// takes.
			return new PropertyDescriptorCollection(properties.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);
		} // GetProperties()

	} // End class
}
