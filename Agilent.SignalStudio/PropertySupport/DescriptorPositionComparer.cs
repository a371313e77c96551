using System;
using System.Collections;
using System.ComponentModel;


namespace Agilent.SignalStudio.PropertySupport
{

    /// <summary>
    /// Position based comparer.
    /// </summary>
    public class DescriptorPositionComparer : IComparer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptorPositionComparer"/> class.
        /// </summary>
        public DescriptorPositionComparer()
        {
        }

        /// <summary>
        /// Compares two properties.
        /// </summary>
        /// <param name="x">
        ///     Property A.
        /// </param>
        /// <param name="y">
        ///     Property B.
        /// </param>
        /// <returns>
        ///     Comparison of the position.
        /// </returns>
        public int Compare(object x, object y)
        {
            PropertyDescriptor PropA = x as PropertyDescriptor;
            PropertyDescriptor PropB = y as PropertyDescriptor;

            // A non-descriptor on either side compares as equal to anything, so its place in the
            // sort is not defined.
            if (PropA == null || PropB == null)
            {
                return 0;
            }

            // The lookup is by exact attribute type, so each descriptor is expected to carry a
            // PositionAttribute.
            PositionAttribute PA = PropA.Attributes[typeof(PositionAttribute)] as PositionAttribute;
            PositionAttribute PB = PropB.Attributes[typeof(PositionAttribute)] as PositionAttribute;

            // A negative result puts x first, so positions sort ascending. For example, positions
            // 2 and 5 give -3, placing position 2 above position 5.
            return PA.Value - PB.Value;
        }
    }
}
