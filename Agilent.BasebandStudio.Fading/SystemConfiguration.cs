/*
 * Holds the fader's channel resources, at most two, in a collection that rejects nulls, other
 * types, duplicates and resources that conflict with one already present, and that refuses every
 * change while FaderEnabledLock is set. CollectionBase sends each clear, insert, remove and set
 * through the hook overrides: the checks run before the change, and removed or replaced resources
 * are disconnected and unlocked. After each completed change, and whenever a member's UniqueID
 * changes, the owner raises SystemConfigurationChanged. The class can also flag hardware
 * reinitialization and load a reset image through each channel's N5101A resources.
 */
using System;
using System.Collections;
using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.N5101A;


namespace Agilent.BasebandStudio.Fading
{

    /// <summary>
    /// Thsu Fading software has a fixed number of channels it supports: two.
    /// </summary>
    public class SystemConfiguration
    {

        /// <summary>
        /// Read by OnInsert: once Count reaches this value, any further insert throws
        /// InvalidOperationException.
        /// </summary>
        public static readonly int MaxChannels = 2;

        //
        // Create a new collection type to protect against poorly behaved non-UI hardware configuration APIs.
        // This collection ensures the user cannot change the collection when FaderEnabledLock is true.
        //
        public sealed class ChannelResourceCollection : CollectionBase, IList, ICollection, IEnumerable
        {
            private readonly SystemConfiguration systemConfiguration;
            /// <summary>
            /// Created once in the constructor. It is added to each member's UniqueIDChanged on
            /// insert or set, and removed again when the member is removed, replaced or cleared.
            /// </summary>
            private readonly EventHandler uniqueIDChangedHandler;

            private bool faderEnabledLock;
            /// <summary>
            /// Set from elsewhere in the assembly. While it is true, every mutating path throws
            /// InvalidOperationException and IsReadOnly reports true.
            /// </summary>
            internal bool FaderEnabledLock { get { return faderEnabledLock; } set { faderEnabledLock = value; } }

            //
            // Implement the abstract and interface members by forwarding the implementation to the internal list.
            //
            public bool IsFixedSize { get { return List.IsFixedSize; } }
            /// <summary>
            /// The class lists IList again in its base list, so this public property is what
            /// IList.IsReadOnly returns, and callers holding the collection as an IList also see
            /// the lock.
            /// </summary>
            public bool IsReadOnly { get { return FaderEnabledLock; } }
            public bool IsSynchronized { get { return List.IsSynchronized; } }
            public object SyncRoot { get { return List.SyncRoot; } }


            //
            // Overrides for unique semantics
            //
            public ChannelResource this[int index]
            {
                get { return (ChannelResource)List[index]; }
                set
                {
                    // The lock is checked before the reference comparison, so assigning even the
                    // same object throws while the collection is locked.
                    ThrowInvalidOperationExceptionIfFaderEnabledLockIsTrue();

                    // Assigning the element already stored at this index is skipped, so OnSet,
                    // OnSetComplete and the change event do not run.
                    if(!ReferenceEquals(value, List[index]))
                        List[index] = value;
                }
            }


            internal ChannelResourceCollection(SystemConfiguration owner)
            {
                if(owner == null)
                    throw new ArgumentNullException("owner");

                systemConfiguration = owner;
                uniqueIDChangedHandler = new EventHandler(HandleChannelResourceUniqueIDChanged);
            }

            /// <summary>
            /// Goes through CollectionBase.List, so OnValidate and OnInsert run before the add and
            /// OnInsertComplete runs after it. Returns the new element's index.
            /// </summary>
            public int Add(ChannelResource value)
            {
                ThrowInvalidOperationExceptionIfFaderEnabledLockIsTrue();

                return List.Add(value);
            }

            public int IndexOf(ChannelResource value)
            {
                return List.IndexOf(value);
            }

            public void Insert(int index, ChannelResource value)
            {
                ThrowInvalidOperationExceptionIfFaderEnabledLockIsTrue();

                List.Insert(index, value);
            }

            /// <summary>
            /// CollectionBase's Remove passes the element to OnRemove, which disconnects it.
            /// Removing an object that is not in the list throws ArgumentException.
            /// </summary>
            public void Remove(ChannelResource value)
            {
                ThrowInvalidOperationExceptionIfFaderEnabledLockIsTrue();

                List.Remove(value);
            }

            public bool Contains(ChannelResource value)
            {
                return List.Contains(value);
            }

            public void CopyTo(Array array, int index)
            {
                List.CopyTo(array, index);
            }

            protected override void OnClear()
            {
                ThrowInvalidOperationExceptionIfFaderEnabledLockIsTrue();

                // Each member is released and unsubscribed here because CollectionBase's clear
                // does not call OnRemove for each element.
                foreach(ChannelResource resource in List)
                {
                    // The inner catch discards errors from Disconnect and Unlock so the loop moves
                    // on, and the finally still detaches the UniqueIDChanged handler.
                    try
                    {
                        // Auto-disconnect signal source on removal.
                        try { resource.Source.Disconnect(); resource.Unlock(); } catch { }
                    }
                    finally
                    {
                        resource.UniqueIDChanged -= uniqueIDChangedHandler;
                    }
                }
            }


            /// <summary>
            /// Runs after OnValidate, so value is a non-null ChannelResource. The checks run in
            /// this order: duplicate, lock, capacity, conflict. The subscription is added only if
            /// all of them pass.
            /// </summary>
            protected override void OnInsert(int index, object value)
            {
                if(List.Contains(value))
                {
                    string message = "Duplicate elements are not allowed in this collection.";
                    throw new ArgumentException(message, "value");
                }

                ThrowInvalidOperationExceptionIfFaderEnabledLockIsTrue();

                // Count is the size before this insert: with MaxChannels 2 and two resources
                // already present, 2 >= 2 and the third insert throws.
                if(Count >= SystemConfiguration.MaxChannels)
                {
                    string message = "System configuration cannot exceed the maximum number of channels.\r\n" +
                                     "(SystemConfiguration.MaxChannels = {0}).";
                    message = string.Format(message, SystemConfiguration.MaxChannels);
                    throw new InvalidOperationException(message);
                }

                ChannelResource cr = (ChannelResource)value;
                // An index of -1 matches no position, so the candidate is compared with every
                // existing member.
                if(HasConflict(cr, -1))
                {
                    string message = "ChannelResource conflicts with another resource in this collection.";
                    throw new ArgumentException(message, "value");
                }

                cr.UniqueIDChanged += uniqueIDChangedHandler;
            }

            /// <summary>
            /// Reached from both Remove and RemoveAt. The element is disconnected and unlocked
            /// before CollectionBase takes it out of the list.
            /// </summary>
            protected override void OnRemove(int index, object value)
            {
                ThrowInvalidOperationExceptionIfFaderEnabledLockIsTrue();

                ChannelResource cr = (ChannelResource)value;

                try
                {
                    // Auto-disconnect signal source on removal.
                    try { cr.Source.Disconnect(); cr.Unlock(); } catch { }
                }
                finally
                {
                    cr.UniqueIDChanged -= uniqueIDChangedHandler;
                }
            }

            /// <summary>
            /// Also reached through the IList indexer, which maps to CollectionBase rather than
            /// this class's typed indexer, so oldValue and newValue can be the same object.
            /// </summary>
            protected override void OnSet(int index, object oldValue, object newValue)
            {
                // The element being replaced is in the list itself, so the reference test keeps a
                // same-object set from counting as a duplicate.
                if(!ReferenceEquals(oldValue, newValue) && List.Contains(newValue))
                {
                    string message = "Duplicate elements are not allowed in this collection.";
                    throw new ArgumentException(message, "value");
                }

                ThrowInvalidOperationExceptionIfFaderEnabledLockIsTrue();

                // Passing index leaves out the slot being replaced: replacing index 1 in a
                // two-element list compares the new value only with index 0.
                if(HasConflict((ChannelResource)newValue, index))
                {
                    string message = "ChannelResource conflicts with another resource in this collection.";
                    throw new ArgumentException(message, "value");
                }

                if(!ReferenceEquals(oldValue, newValue))
                {
                    ChannelResource cr = (ChannelResource)oldValue;

                    try
                    {
                        // Auto-disconnect signal source on removal.
                        try { cr.Source.Disconnect(); cr.Unlock(); } catch { }
                    }
                    finally
                    {
                        cr.UniqueIDChanged -= uniqueIDChangedHandler;
                    }

                    cr = (ChannelResource)newValue;
                    cr.UniqueIDChanged += uniqueIDChangedHandler;
                }
            }
            /// <summary>
            /// Centralized check for lock condition to reduce redundant code.
            /// </summary>
            private void ThrowInvalidOperationExceptionIfFaderEnabledLockIsTrue()
            {
                if(FaderEnabledLock)
                {
                    string message = "The system configuration cannot be modified when the fader is enabled.";
                    throw new InvalidOperationException(message);
                }
            }

            /// <summary>
            /// Calls each other member's HasConflict with the candidate, skipping ignoreIndex, and
            /// returns true if any of them reports a conflict. A null candidate or an empty
            /// collection gives false.
            /// </summary>
            public bool HasConflict(ChannelResource resource, int ignoreIndex)
            {
                bool retVal = false;
                for(int i = 0; i < Count; ++i)
                {
                    if(i != ignoreIndex)
                    {
                        ChannelResource other = this[i];
                        if(other != null && resource != null)
                            if(other.HasConflict(resource))
                                retVal = true;
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Runs before every insert, set and remove: rejects null and subclasses, since only the
            /// exact ChannelResource type passes. Duplicates are rejected in OnInsert and OnSet.
            /// </summary>
            protected override void OnValidate(object value)
            {

                if(value == null)
                {
                    string message = "Null references are not accepted into this collection.";
                    throw new ArgumentNullException("value", message);
                }

                Type expectedType = typeof(ChannelResource);

                if(value.GetType() != expectedType)
                {
                    string message = string.Format("Only elements of type '{0}' are accepted into this collection.", expectedType.FullName);
                    throw new ArgumentException(message, "value");
                }
            }

            protected override void OnClearComplete()
            {
                systemConfiguration.OnSystemConfigurationChanged();
            }

            /// <summary>
            /// Each completion hook runs only after CollectionBase has applied the change, so
            /// SystemConfigurationChanged handlers see the updated list.
            /// </summary>
            protected override void OnInsertComplete(int index, object value)
            {
                systemConfiguration.OnSystemConfigurationChanged();
            }

            protected override void OnRemoveComplete(int index, object value)
            {
                systemConfiguration.OnSystemConfigurationChanged();
            }

            protected override void OnSetComplete(int index, object oldValue, object newValue)
            {
                systemConfiguration.OnSystemConfigurationChanged();
            }

            /// <summary>
            /// Reached through the subscription made in OnInsert or OnSet, so a UniqueID change on
            /// any member counts as a configuration change.
            /// </summary>
            private void HandleChannelResourceUniqueIDChanged(object sender, EventArgs e)
            {
                systemConfiguration.OnSystemConfigurationChanged();
            }
        }


        private readonly ChannelResourceCollection resources;
        internal bool ReinitializeHardware { get { return reinitializeHardware; } set { reinitializeHardware = value; } }

        public ChannelResourceCollection Resources { get { return resources; } }

        private bool reinitializeHardware = false;

        internal SystemConfiguration()
        {
            resources = new ChannelResourceCollection(this);
        }

        /// <summary>
        /// For each resource, opens a session on its first and then its second N5101A resource when
        /// present, loads the reset U2 image, and closes the session. The flag is set before any
        /// session opens.
        /// </summary>
        internal void LoadU2ImageForReset()
        {
            this.ReinitializeHardware = true;
            foreach(ChannelResource c in Resources)
            {
                N5101AResource r = c.N5101AResource;
                if(r != null)
                {
                    N5101ASession session = r.CreateSession();
                    session.Open();
                    N5101ATests.LoadU2ImageForReset(session);
                    session.Close();
                }
                r = c.SecondN5101AResource;
                if(r != null)
                {
                    N5101ASession session = r.CreateSession();
                    session.Open();
                    N5101ATests.LoadU2ImageForReset(session);
                    session.Close();
                }
            }
        }

        
        #region SystemConfigurationChanged event
        internal event EventHandler SystemConfigurationChanged;

        /// <summary>
        /// Raises nothing when there are no subscribers. The nested collection can call this
        /// protected member because a nested type can reach every member of its enclosing type.
        /// </summary>
        protected virtual void OnSystemConfigurationChanged()
        {
            if(SystemConfigurationChanged != null)
                SystemConfigurationChanged(this, EventArgs.Empty);
        }
        #endregion
    }
}
