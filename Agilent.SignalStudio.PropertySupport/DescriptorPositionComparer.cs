using System.Collections;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    /// This class implements the IComparer interface.  It compares the PositionAttributes
    /// of the PropertyDescriptors, which are stored as the object arguments.
    /// </summary>
    public class DescriptorPositionComparer : IComparer
    {
        public DescriptorPositionComparer()
        {
        }

        /// <summary>
        /// Sorts descriptors by ascending PositionAttribute value. Non-descriptor arguments compare
        /// as equal. Both descriptors must carry a PositionAttribute.
        /// </summary>
        public int Compare(object x, object y)
        {
            PropertyDescriptor descX = x as PropertyDescriptor;
            PropertyDescriptor descY = y as PropertyDescriptor;

            if (descX == null || descY == null)
            {
                return 0;
            }

            PositionAttribute posAttrX = descX.Attributes[typeof(PositionAttribute)] as PositionAttribute;
            PositionAttribute posAttrY = descY.Attributes[typeof(PositionAttribute)] as PositionAttribute;

            // For example, positions 2 and 5 give -3, so x sorts before y.
            return posAttrX.Value - posAttrY.Value;
        }
    }
}
