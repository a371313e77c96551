using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agilent.BasebandStudio.Fading
{
    /// <summary>
    /// Represents a strongly typed collection of <see cref="BirthDeathPath" /> objects.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The collection contains the propagation paths of the birth-death channel.
    /// Typically, the birth-death channel will only contain the two paths, 'birth' and 'death'.
    /// </para>
    /// <para>
    /// Please refer to the documentation for the generic <see cref="T:Agilent.BasebandStudio.Fading.Channel.Paths" /> property
    /// for information about the methods available to add, remove et cetera path objects to a <see cref="CLASS:Channel" /> object.
    /// </para>
    /// <para>
    /// The Paths property from BirthDeathChannel is read-only because the number of paths allowed in the
    /// collection does not change.  = 2, which includes head and tail path.
    ///
    /// <example>
    /// Getting the path collection of a birth-death channel:
    /// <code>
    /// BirthDeathChannel channel = new BirthDeathChannel();
    /// BirthDeathPathCollection paths = channel.Paths;
    /// </code>
    /// </example>
    /// <note type="implementnotes">The Paths property from BirthDeathChannel is read-only because the number of paths allowed in the
    /// collection does not change.
    /// </note>
    /// </para>
    ///
    /// <para>
    /// The available parameters for the path are described in the <see cref="T:Agilent.BasebandStudio.Fading.BirthDeathPath" /> class documentation.
    /// </para>
    /// </remarks>
    /// <seealso cref="BirthDeathPath"/>
    [Serializable]
    public class BirthDeathPathCollection : PathCollection, IList, ICollection, IEnumerable
    {
        /// <summary>
        /// Gets the value that indicates whether the fixed size property is set to true.
        /// </summary>
        /// <value>
        /// The fixed-size property of the collection as true.
        /// </value>
        bool System.Collections.IList.IsFixedSize
        {
            // Data binding, through the explicit IList view, sees a fixed-size, read-only list.
            // The public IsFixedSize and IsReadOnly still report the state of the inner list.
            get { return true; }
        }

        /// <summary>
        /// Gets the value that indicates whether the collection is readonly.
        /// </summary>
        /// <value>
        /// true if the collection of propagation paths for the birth-death channel as
        /// read-only; otherwise, false.
        /// </value>
        bool System.Collections.IList.IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the path at the specified zero-based index in the collection.
        /// </summary>
        /// <param name="index">
        /// The zero-based index of the path in the collection.
        /// </param>
        /// <returns>
        /// The path at the specified index in the collection.
        /// </returns>
        public new BirthDeathPath this[int index]
        {
            // IList.Item.get.
            get { return (BirthDeathPath)base[index]; }
            // IList.Item.set.
            set { base[index] = value; }
        }

        // This constructor is internal, this is intentional, and
        // is being tested in testing.
        internal BirthDeathPathCollection(BirthDeathChannel owner)
            : base(owner)
        {
            // Both paths are configured while still detached, so the shared-value setters affect
            // only the path being set.
            BirthDeathPath path1 = new BirthDeathPath();
            BirthDeathPath path2 = new BirthDeathPath();

            path1.Enabled = true;
            path1.DelayQuantization = 1e-6;
            path1.MinimumDelay = -5e-6;
            path1.MaximumDelay = 5e-6;
            path1.DwellTime = 0.191;

            // Added through InnerList because OnInsert in this class always throws.
            base.InnerList.Add(path1);

            path2.Enabled = true;
            path2.DelayQuantization = 1e-6;
            path2.MinimumDelay = -5e-6;
            path2.MaximumDelay = 5e-6;
            path2.DwellTime = 0.191;

            base.InnerList.Add(path2);

            // Attached only after both paths are in the list, so they get indices 0 and 1 and
            // report the owner channel.
            for (int i = 0; i < base.Count; i++)
            {
                Path p = this[i];
                p.SetItemInPathCollection(this, i);
            }
        }

        /// <summary>
        /// Relies on the base constructor. The two paths are restored later in OnDeserialization.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializable", Justification = "N/A.")]
        private BirthDeathPathCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// CollectionBase calls these hooks before changing the list. Clear, Add, Insert, Remove,
        /// indexer assignment and the Path.Channel setter therefore all throw, and the list stays
        /// as it was. Path values themselves remain editable.
        /// </summary>
        protected override void OnClear()
        {
            throw new NotSupportedException("Collection is read-only.");
        }

        protected override void OnInsert(int index, object value)
        {
            throw new NotSupportedException("Collection is read-only.");
        }

        protected override void OnRemove(int index, object value)
        {
            throw new NotSupportedException("Collection is read-only.");
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            throw new NotSupportedException("Collection is read-only.");
        }
    }
}
