/*
 * Keeps a channel's ordered list of Path objects and keeps each path's owner channel, collection
 * and index in step with its slot. Edits made through CollectionBase.List pass through OnValidate
 * and the OnInsert, OnRemove, OnSet and OnClear hooks: the first half of each pair checks the edit
 * and detaches paths, and the Complete half reattaches them, tells the channel through
 * OnPathAdded, OnPathRemoved and RaiseModified, and raises ListChanged for binding clients. Writes
 * straight to InnerList skip those hooks, so the code that does them (deserialization and
 * CopyFromInnerList) sets each path's owner and index itself. When a path's own property changes,
 * the path calls back into RaiseModified with its index.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Agilent.BasebandStudio.Fading
{
    /// <summary>
    /// Represents the collection of propagation paths of a channel.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The collection keeps the owner and index of each path up to date and raises
    /// list change notifications for data binding.
    /// </para>
    /// </remarks>
    [Serializable]
    public class PathCollection : CollectionBase, IBindingList, IList, ICollection, IEnumerable, ISerializable, IDeserializationCallback
    {
        /// <summary>
        /// The owner is handed to every attached path and is read by most hooks (MaxPaths,
        /// PathType, OnPathAdded) without a null check, so a collection needs a channel before it
        /// is edited.
        /// </summary>
        private readonly Channel channel;

        /// <summary>
        /// Binding subscribers are kept out of the stream, so a deserialized collection starts with
        /// none.
        /// </summary>
        [NonSerialized]
        private ListChangedEventHandler listChanged;

        /// <summary>
        /// The path created by IBindingList.AddNew, pending until that path's EndEdit or CancelEdit
        /// reaches EditEnded or EditCanceled.
        /// </summary>
        private Path iBindingListNewItem;

        /// <summary>
        /// Holds the list read by the serialization constructor until OnDeserialization moves it
        /// into InnerList; it is null otherwise.
        /// </summary>
        private ArrayList deserializedItems = null;
        /// <summary>
        /// Snapshot taken in OnClear, because CollectionBase empties InnerList before
        /// OnClearComplete runs and the channel must still be told about each removed path.
        /// </summary>
        private ArrayList clearedItems = null;

        /// <summary>
        /// Starts empty; derived collections fill InnerList themselves and attach each path.
        /// </summary>
        internal PathCollection(Channel channel)
        {
            this.channel = channel;
        }

        /// <summary>Initializes a new instance of the <see cref='PathCollection' /> class.</summary>
        /// <param name="info">The SerializationInfo object containing the serialized data.</param>
        /// <param name="context">The source of the serialized stream.</param>
        /// <remarks>This constructor is used during object deserialization.</remarks>
        /// <exclude/>
        internal PathCollection(SerializationInfo info, StreamingContext context)
        {
            // Both keys are read without a presence check, so a stream lacking either one makes
            // GetValue throw.
            this.channel = (Channel)info.GetValue("PathCollection+channel", typeof(Channel));
            // The items are only stored here, because the paths in the graph may not be fully
            // built yet; OnDeserialization adds them later.
            this.deserializedItems = (ArrayList)info.GetValue("PathCollection+list", typeof(ArrayList));
        }

        internal Channel Channel
        {
            get
            {
                return this.channel;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the collection has a fixed size.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return base.InnerList.IsFixedSize;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return base.InnerList.IsReadOnly;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether access to the collection is synchronized.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return base.InnerList.IsSynchronized;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return base.InnerList.SyncRoot;
            }
        }

        /// <summary>
        /// Gets or sets the path at the specified zero-based index in the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the path in the collection.</param>
        public Path this[int index]
        {
            get
            {
                return (Path)base.InnerList[index];
            }
            set
            {
                // Assigning the instance already in the slot is a no-op, so no validation or
                // notifications run for it.
                if (!Object.ReferenceEquals(value, base.InnerList[index]))
                {
                    // Going through List runs OnValidate, OnSet and OnSetComplete.
                    base.List[index] = value;
                }
            }
        }

        #region ISerializable Members

        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // AddRange on InnerList skips the MaxPaths, type and duplicate checks and raises no
            // events.
            base.InnerList.AddRange(this.deserializedItems);
            this.deserializedItems = null;

            for (int i = 0; i < base.Count; i++)
            {
                Path p = this[i];
                // Each path takes its owner channel from this collection and its index from its
                // position.
                p.SetItemInPathCollection(this, i);
            }
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // These key names must match the ones read by the serialization constructor.
            info.AddValue("PathCollection+channel", this.channel);
            info.AddValue("PathCollection+list", base.InnerList);
        }

        #endregion

        /// <summary>
        /// Replaces the contents with owner-free copies made by each source path's Copy, without
        /// hooks, so neither the channel nor binding clients are notified. Each copy gets the same
        /// index it had in the source.
        /// </summary>
        internal void CopyFromInnerList(PathCollection pathCollection)
        {
            base.InnerList.Clear();
            ArrayList sourceList = pathCollection.InnerList;
            for (int i = 0; i < sourceList.Count; i++)
            {
                Path copy = ((Path)sourceList[i]).Copy();
                base.InnerList.Add(copy);
                copy.SetItemInPathCollection(this, i);
            }
        }

        /// <summary>
        /// Adds a path to the end of the collection.
        /// </summary>
        public void Add(Path value)
        {
            // Through List, so a null, wrongly typed, duplicate or over-limit path throws before
            // anything is stored.
            base.List.Add(value);
        }

        /// <summary>
        /// Determines whether the collection contains the specified path.
        /// </summary>
        public bool Contains(Path value)
        {
            return base.InnerList.Contains(value);
        }

        /// <summary>
        /// Copies the paths to an array, starting at the specified index.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            base.InnerList.CopyTo(array, index);
        }

        /// <summary>
        /// Returns the zero-based index of the specified path in the collection.
        /// </summary>
        public int IndexOf(Path value)
        {
            return base.InnerList.IndexOf(value);
        }

        /// <summary>
        /// Removes the specified path from the collection.
        /// </summary>
        public void Remove(Path value)
        {
            int index = base.InnerList.IndexOf(value);
            // A path that is not in the list is ignored.
            if (index != -1)
            {
                base.List.RemoveAt(index);
            }
        }

        /// <summary>
        /// Reached from Path.RaiseModified with the changed path's index: binding clients get
        /// ItemChanged at that index, then the channel is marked modified.
        /// </summary>
        internal void RaiseModified(int index)
        {
            this.RaiseListChanged(ListChangedType.ItemChanged, index);
            this.channel.RaiseModified();
        }

        protected override void OnClear()
        {
            this.clearedItems = new ArrayList(base.InnerList);
            foreach (Path path in this.clearedItems)
            {
                // Each path is detached to channel null and index -1 before the list is emptied.
                path.SetItemInPathCollection(null, -1);
            }
        }

        protected override void OnClearComplete()
        {
            foreach (Path path in this.clearedItems)
            {
                this.channel.OnPathRemoved(path);
            }

            this.clearedItems = null;
            // One Reset is raised for the whole clear, after the channel has seen every removal.
            this.RaiseListChanged(ListChangedType.Reset, -1);
            this.channel.RaiseModified();
        }

        protected override void OnInsert(int index, object value)
        {
            // The limit is checked before the path is stored. For example, with MaxPaths 2 and two
            // paths present, Count 2 >= 2 throws.
            if (base.InnerList.Count >= this.channel.MaxPaths)
            {
                String message = "Channel already contains a maximum of " + this.channel.MaxPaths + " paths.";
                throw new InvalidOperationException(message);
            }

            // A path whose owner is already this channel is rejected, which also keeps one path
            // from sitting in two slots.
            if (Object.ReferenceEquals(((Path)value).Channel, this.channel))
            {
                throw new ArgumentException("Duplicate elements not allowed.", "value");
            }

            Path path = (Path)value;
            if (path.Channel != null)
            {
                // A path owned by another channel is first taken out of that channel's collection,
                // so a path belongs to at most one collection.
                path.Channel.Paths.Remove(path);
            }
        }

        protected override void OnInsertComplete(int index, object value)
        {
            Path path = null;
            // Items after the insertion point shift up by one. For example, inserting X at 1 into
            // [A,B,C] gives [A,X,B,C]: i=3 sets C to 3 (moved from 2), i=2 sets B to 2 (from 1),
            // and the loop stops before index 1.
            for (int i = base.Count - 1; i > index; i--)
            {
                path = (Path)base.InnerList[i];
                path.SetItemInPathCollection(this, i);
                this.RaiseItemMoved(i, i - 1);
            }

            path = (Path)value;
            path.SetItemInPathCollection(this, index);
            // The inserted path is attached last, after the indices of the shifted items are
            // already correct. Binding clients hear of it before the channel changes its settings.
            this.RaiseListChanged(ListChangedType.ItemAdded, index);
            this.channel.OnPathAdded(path);
            this.channel.RaiseModified();
        }

        protected override void OnRemove(int index, object value)
        {
            // OnRemove runs while the path is still in InnerList, so it can be read at index and
            // detached.
            Path path = (Path)base.InnerList[index];
            path.SetItemInPathCollection(null, -1);
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            Path path = (Path)value;
            // The channel hears of the removal before binding clients get ItemDeleted.
            this.channel.OnPathRemoved(path);
            this.RaiseListChanged(ListChangedType.ItemDeleted, index);

            // Later items shift down. For example, removing index 0 from [A,B,C] sets B to 0 (from
            // 1) and C to 1 (from 2).
            for (int i = index; i < base.Count; i++)
            {
                path = (Path)base.InnerList[i];
                path.SetItemInPathCollection(this, i);
                this.RaiseItemMoved(i, i + 1);
            }

            this.channel.RaiseModified();
        }

        protected override void OnSet(int index, object oldValue, object newValue)
        {
            if (!Object.ReferenceEquals(oldValue, newValue))
            {
                // This applies the same duplicate rule as OnInsert to the incoming path.
                if (Object.ReferenceEquals(((Path)newValue).Channel, this.channel))
                {
                    throw new ArgumentException("Duplicate elements not allowed.", "value");
                }

                Path newPath = (Path)newValue;
                if (newPath.Channel != null)
                {
                    newPath.Channel.Paths.Remove(newPath);
                }

                Path oldPath = (Path)oldValue;
                // The outgoing path is detached before InnerList holds the new one.
                oldPath.SetItemInPathCollection(null, -1);
            }
        }

        protected override void OnSetComplete(int index, object oldValue, object newValue)
        {
            if (!Object.ReferenceEquals(oldValue, newValue))
            {
                Path newPath = (Path)newValue;
                // The channel learns of the old path's removal before the new path is attached and
                // announced.
                this.channel.OnPathRemoved((Path)oldValue);
                newPath.SetItemInPathCollection(this, index);
                this.channel.OnPathAdded(newPath);
                this.RaiseListChanged(ListChangedType.ItemChanged, index);
                this.channel.RaiseModified();
            }
        }

        protected override void OnValidate(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value", "Null elements are not allowed.");
            }

            // The match is exact: a subclass of PathType fails, because GetType() returns the
            // runtime type and not the declared one.
            if (this.channel.PathType != value.GetType())
            {
                String message = "Value must be of type " + this.channel.PathType + ".";
                throw new ArgumentException(message, "value");
            }
        }

        #region IBindingList Members

        bool IBindingList.AllowEdit
        {
            get { return true; }
        }

        bool IBindingList.AllowNew
        {
            // With AllowNew false, AddNew always throws NotSupportedException.
            get { return false; }
        }

        bool IBindingList.AllowRemove
        {
            // Binding clients may not remove rows even though Remove itself still works.
            get { return false; }
        }

        bool IBindingList.IsSorted
        {
            // Sorting is not supported, so these members throw rather than return defaults.
            get { throw new NotSupportedException(); }
        }

        ListSortDirection IBindingList.SortDirection
        {
            get { throw new NotSupportedException(); }
        }

        PropertyDescriptor IBindingList.SortProperty
        {
            get { throw new NotSupportedException(); }
        }

        bool IBindingList.SupportsChangeNotification
        {
            get { return true; }
        }

        bool IBindingList.SupportsSearching
        {
            get { return false; }
        }

        bool IBindingList.SupportsSorting
        {
            get { return false; }
        }

        event ListChangedEventHandler IBindingList.ListChanged
        {
            add
            {
                this.listChanged += value;
            }
            remove
            {
                this.listChanged -= value;
            }
        }

        private void RaiseListChanged(ListChangedType listChangedType, int newIndex)
        {
            if (this.listChanged != null)
            {
                this.listChanged(this, new ListChangedEventArgs(listChangedType, newIndex));
            }
        }

        private void RaiseItemMoved(int newIndex, int oldIndex)
        {
            if (this.listChanged != null)
            {
                // ListChangedEventArgs takes the new index first and the old index second,
                // matching this method's parameter order.
                this.listChanged(this, new ListChangedEventArgs(ListChangedType.ItemMoved, newIndex, oldIndex));
            }
        }

        void IBindingList.AddIndex(PropertyDescriptor property)
        {
        }

        internal void EditCanceled(Path path)
        {
            // Only the pending AddNew item is removed on cancel; for any other path, a cancel only
            // restores its property values.
            if (Object.ReferenceEquals(path, this.iBindingListNewItem))
            {
                this.iBindingListNewItem = null;
                this.Remove(path);
            }
        }

        internal void EditEnded(Path path)
        {
            if (Object.ReferenceEquals(path, this.iBindingListNewItem))
            {
                this.iBindingListNewItem = null;
                // The ItemAdded notice uses the path's current index, which may differ from where
                // AddNew placed it if other edits shifted it.
                this.RaiseListChanged(ListChangedType.ItemAdded, path.Index);
            }
        }

        object IBindingList.AddNew()
        {
            if (!((IBindingList)this).AllowNew)
            {
                throw new NotSupportedException();
            }

            // The path type must have a public parameterless constructor, otherwise GetConstructor
            // returns null.
            this.iBindingListNewItem = (Path)this.channel.PathType.GetConstructor(Type.EmptyTypes).Invoke(null);
            this.Add(this.iBindingListNewItem);
            return this.iBindingListNewItem;
        }

        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            throw new NotSupportedException();
        }

        int IBindingList.Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        void IBindingList.RemoveIndex(PropertyDescriptor property)
        {
        }

        void IBindingList.RemoveSort()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
