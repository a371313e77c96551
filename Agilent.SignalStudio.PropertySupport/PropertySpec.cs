/*
 * Holds the descriptive data for one entry of a PropertyBag: its category, name, default value,
 * description, type name, and converter and editor types, plus the owning object and a removed
 * flag. The class-level Editor attribute lets a property grid edit a whole spec through
 * PropertySpecEditor. The copy constructor clones only the descriptive fields, not the owner, flag
 * or event subscribers.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// Describes an item in a PropertyBag
    /// </summary>
    /// <remarks>PropertyBag supports adding custom PropertyDescriptors, so
    /// a new class was created to permit the changing of the Name, Description or Value in a
    /// live GUI.  This class is the TypeDescriptor version of the PropertySpec.</remarks>
    [Editor(typeof(PropertySpecEditor), typeof(UITypeEditor))]
	public class PropertySpec
    {
        #region Event Handling

        /// <summary>
        /// Subscribers receive the owner object and this spec's Name when itemChanged raises the
        /// event.
        /// </summary>
        public event PropertySpecEventHandler ItemChanged;

        /// <summary>
        /// Raises ItemChanged only when at least one handler is attached, passing Owner and Name
        /// with a null third argument.
        /// </summary>
        private void itemChanged()
        {
            if (ItemChanged != null)
            {
                ItemChanged(this, new PropertySpecEventArgs(ownerInstance, Name, null));
            }
        }

        #endregion Event Handling

        #region Fields and Constants

        /// <summary>
        /// Set through Owner, and carried in the event args so listeners know which object the spec
        /// belongs to; a copied spec starts with it null.
        /// </summary>
        private Object ownerInstance = null;

        /// <summary>
        /// The copy constructor does not carry this over, so a clone always starts as not removed.
        /// </summary>
        private bool hasBeenRemoved = false;    //remember if a property has previously been removed

        #endregion Fields and Constants

        #region Constructors

        public PropertySpec()
		{
		}

        /// <summary>
        /// Copies only the descriptive fields, so Owner, HasBeenRemoved and ItemChanged subscribers
        /// stay at their defaults. Attributes refers to the same array as pSpec's, so changing an
        /// element affects both specs. A null pSpec throws NullReferenceException.
        /// </summary>
        public PropertySpec(PropertySpec pSpec)
        {
            Category = pSpec.category;
            Name = pSpec.Name;
            DefaultValue = pSpec.DefaultValue;
            Description = pSpec.description;
            TypeName = pSpec.TypeName;
            Attributes = pSpec.Attributes;
            Converter = pSpec.Converter;
            Editor = pSpec.Editor;
            EditorTypeName = pSpec.EditorTypeName;
        }

		#endregion Constructors

		#region Properties

        private string category;
        public string Category
        {
            get { return category; }
            set { category = value; }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private object defaultValue;
        public object DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        private string typeName;
        public string TypeName
        {
            get { return typeName; }
            set { typeName = value; }
        }

        private Attribute[] attributes;
        public Attribute[] Attributes
        {
            get { return attributes; }
            set { attributes = value; }
        }

        private Type converter;
        public Type Converter
        {
            get { return converter; }
            set { converter = value; }
        }

        private Type editor;
        public Type Editor
        {
            get { return editor; }
            set { editor = value; }
        }

        private string editorTypeName;
        public string EditorTypeName
        {
            get { return editorTypeName; }
            set { editorTypeName = value; }
        }

        public object Owner
        {
            get { return ownerInstance; }
            set { ownerInstance = value; }
        }

        public bool HasBeenRemoved
        {
            get { return hasBeenRemoved; }
            set { hasBeenRemoved = value; }
        }

		#endregion Properties
    }
}
