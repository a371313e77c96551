using System;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    /// Specifies the position of a property or field within a category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PositionAttribute : Attribute
    {
        #region Static Fields

        /// <summary>
        /// Gets the action that indicates this attribute
        /// is set to the default position value,
        /// which is 0, or lowest in the category.
        /// </summary>
        public static readonly PositionAttribute Default = new PositionAttribute();

        #endregion

        /// <summary>
        /// Any int is accepted, including negative values. Lower values sort earlier, and 0 is the
        /// default.
        /// </summary>
        private readonly int value;

        /// <summary>
        /// Gets the position value indicating the position of a property
        /// within a category.
        /// </summary>
        /// <value>
        /// A position value indiccating the position of a property within a category.
        /// </value>
        public int Value
        {
            get { return value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionAttribute"/> class.
        /// </summary>
        public PositionAttribute() : this(0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionAttribute"/> class
        /// with a specified position value.
        /// </summary>
        /// <param name="value">
        /// The position of a property within a category.
        /// </param>
        public PositionAttribute(int value)
        {
            this.value = value;
        }

        /// <summary>
        /// Determines whether the value of the specified object is equal
        /// to the value of this <see cref="PositionAttribute"/> instance.
        /// </summary>
        /// <param name="obj">
        /// The object to compare with this <see cref="PositionAttribute"/>.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the value of the parameter is equal
        /// to the value of this <see cref="PositionAttribute"/> class;
        /// otherwise, <see langword="false"/>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // The reference check is a shortcut. Otherwise equality depends only on the position
            // value, so two separate attributes with position 3 are equal.
            if (obj == this)
            {
                return true;
            }
            PositionAttribute attr = obj as PositionAttribute;
            return attr != null && attr.value == value;
        }

        /// <summary>
        /// Given position attribute value, this method tells you
        /// if the corresponding property is the default
        /// property of the category.
        /// </summary>
        /// <returns>
        ///     <see langword="true"/> if this attribute is the default
        ///     position value; otherwise, <see langword="false"/>.
        /// </returns>
        public override bool IsDefaultAttribute()
        {
            // An explicit Position(0) counts as default just like the Default instance, because
            // only the value is compared.
            return value == 0;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="PositionAttribute"/> instance.
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
