using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;

namespace Agilent.SignalStudio
{
    /// <summary>
    /// <para> Represents a large array which is segmented into multiple smaller, linked arrays. </para>
    /// <para> All methods of this type are fully synchronizable. </para>
    /// </summary>
    /// <typeparam name="T"> The type contained in the array. </typeparam>
    public class SpannedArray<T> : IList<T>, ICollection<T>, IEnumerable<T>
    {
        #region - Private -

        #region - Nodal functions -

        /// <summary>
        /// Node i holds elements i*_maxElementsInNode up to the next multiple; every node is full
        /// except possibly the last one.
        /// </summary>
        T[][] _sa;
        int _length;
        object _lock = new object();
        internal int _maxElementsInNode;
        int _numNodes;

        #endregion - Nodal functions -

        #endregion - Private -

        #region - Public -

        #region - Properties -

        /// <summary>
        /// <para> Gets the total number of elements in all the linked internal arrays. </para>
        /// </summary>
        public int Length
        {
            get { return _length; }
        }

        /// <summary>
        /// <para> Gets or sets the value of the element at the indicated position in the spanned array. </para>
        /// </summary>
        /// <param name="index"> An <see cref="System.Int32" /> that represents the zero-based index into the spanned array. </param>
        /// <returns> A <b>typeparamref name="T"/></b> representing the element at the indicated position. </returns>
        public T this[int index]
        {
            get
            {
                // Index arithmetic, for example with 999 doubles per node, index 2500 maps to node
                // 2 and element 502. There is no bounds check against _length other than the
                // arrays' own checks.
                int node = 0;
                int relative = index;

                if (index >= _maxElementsInNode) // if we are indexing into a segment or node other than node 0, we must compute its node and the element within that node (relative)
                {
                    node = index / _maxElementsInNode; // the node
                    relative = index % _maxElementsInNode; // the relative index within the node
                }

                return _sa[node][relative]; // return the index
            }
            set
            {
                int node = 0;
                int relative = index;

                if (index >= _maxElementsInNode) // if we are indexing into a segment or node other than node 0, we must compute its node and the element within that node (relative)
                {
                    node = index / _maxElementsInNode; // the node
                    relative = index % _maxElementsInNode; // the relative index within the node
                }

                _sa[node][relative] = value; // set the index
            }
        }

        /// <summary>
        /// <para> Gets the rank (number of dimensions) of the spanned array. Always returns 1. </para>
        /// </summary>
        public int Rank { get { return 1; /* always one-dimensional */ } }


        /// <summary>
        /// <para> Gets an object that can be used to synchronize access to the spanned array. </para>
        /// </summary>
        public object SyncRoot { get { return _lock; } }

        #endregion - Properties -

        #region - Functions -

        #region Constructor

        /// <summary>
        /// <para> Initializes a new instance of the SpannedArray class that has the specified initial size. </para>
        /// </summary>
        /// <param name="size"> An <see cref="System.Int32" /> that represents the size of the new array. </param>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="size" /> is less than zero. </exception>
        public SpannedArray(int size)
        {
            if (size < 0) throw new ArgumentOutOfRangeException("size( " + size + ") must be >= 0");

            int windowsLimit;

            // The caps keep each node below the large object heap threshold, so nodes stay in the
            // normal heaps. For double the cap is 7999 bytes, giving 999 elements per node.
            if (typeof(T) == typeof(double))
            {
                windowsLimit = 7999;
            }
            else
            {
                windowsLimit = 84987; // MSDN documentation claims that 85K-byte is the max for new object.
            }

            // Marshal.SizeOf requires a type that can be marshalled; for other T it throws.
            _maxElementsInNode = windowsLimit / Marshal.SizeOf(typeof(T)); // max elements that can fit in one node

            // For example, 2500 doubles need ceil(2500 / 999) = 3 nodes: two full nodes and a last
            // one of 502.
            _numNodes = (int)Math.Ceiling((double)size / (double)_maxElementsInNode);
            _sa = new T[_numNodes][];
            _length = size;

            // Size 0 leaves _sa as an empty array with no nodes.
            if (_length == 0) return; // may as well return now; don't bother initializing an array that has requested zero elements

            int maxIndice = _numNodes - 1; // tells us up to but not including which index to make full arrays

            for (int i = 0; i < maxIndice; i++) _sa[i] = new T[_maxElementsInNode]; // allocate full arrays

            int lastNodeSize = _length - (_numNodes - 1) * _maxElementsInNode;
            _sa[maxIndice] = new T[lastNodeSize];
        }

        #endregion Constructor

        /// <summary>
        /// <para> Returns the spanned array as a jagged array. </para>
        /// </summary>
        /// <returns> A jagged array of typeparamref name="T"/>. </returns>
        public T[][] ToArray()
        {
            // This returns the live internal nodes rather than a copy, so writes to it change this
            // array, and a later Resize can detach it.
            return _sa;
        }

        /// <summary>
        /// <para>Resizes the spanned array to accommodate the specified number of elements. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="count"> An <see cref="System.Int32" /> that represents the new count of elements. </param>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="count" /> is less than zero. </exception>
        public void Resize(int count)
        {
            #region - Sanity/error handling -

            // This returns before the count check and before the lock, so an equal count is a
            // no-op even when it is negative in theory.
            if (count == _length) return;

            if (count < 0) throw new ArgumentOutOfRangeException("count(" + count + ") must be >= 0");

            #endregion - Sanity/error handling -

            lock (_lock)
            {
                int validNodes = _numNodes;

                // A partial last node cannot be reused in place, because later nodes or growth
                // need it to be full or a different size.
                if (_numNodes > 0 && _sa[_numNodes - 1].Length < _maxElementsInNode) // if the last node was not full, its logically invalid
                {
                    validNodes--;
                }

                // Only nodes that are full in both the old and the new layout are shared by
                // reference. For example, going from 2500 to 3000 doubles keeps 2 nodes and
                // rebuilds node 2.
                int numValidNodes = (int)Math.Floor((double)count / (double)_maxElementsInNode);

                validNodes = Math.Min(validNodes, numValidNodes); // the number of valid nodes in the new allocation is the min of the valid array nodes in the new and the old

                int numRequiredNodes = (int)Math.Ceiling((double)count / (double)_maxElementsInNode);

                T[][] sa = new T[numRequiredNodes][]; // allocate the new spanned array with the additional segments

                for (int i = 0; i < validNodes; i++) // copy the reference of the old valid arrays into the new arrays
                {
                    sa[i] = _sa[i];
                }

                if (numRequiredNodes > validNodes)
                {
                    int limit = numRequiredNodes - 1;

                    // Rebuilt nodes copy whatever old data fits, so the contents survive both
                    // growing and shrinking.
                    for (int i = validNodes; i < limit; i++)
                    {
                        sa[i] = new T[_maxElementsInNode]; // allocate a full array

                        if (i < _sa.Length)
                        {
                            Array.Copy(_sa[i], sa[i], Math.Min(_sa[i].Length, sa[i].Length)); // copy the old array into the new allocation.
                        }
                    }

                    // the last array is special; we may need to allocate less than the maximum allotment
                    int limitSize = count - ((numRequiredNodes - 1) * _maxElementsInNode);
                    sa[limit] = new T[limitSize];

                    if (limit < _sa.Length)
                    {
                        Array.Copy(_sa[limit], sa[limit], Math.Min(_sa[limit].Length, sa[limit].Length)); // copy the old array into the new allocation.
                    }
                }

                // This clears slots in the old outer array only, so that readers still holding the
                // old jagged array do not keep the dropped nodes alive.
                for (int i = validNodes; i < _sa.Length; i++) _sa[i] = null; // make all the invalid arrays null

                _sa = sa; // replace the arrays with the new, resized arrays
                _numNodes = numRequiredNodes;
                _length = count;
            }
        }

        /// <summary>
        /// <para> Copies all the elements of wrapped contiguous storage into a destination one-dimensional <see cref="System.Array"/>, starting at the beginning destination array. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="destinationArray"> The destination <see cref="System.Array"/> upon which the copy is performed. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="length" /> is greater than the <paramref name="destinationArray" />.Length. </exception>
        public void CopyTo(T[] destinationArray)
        {
            CopyTo(destinationArray, 0, 0, _length);
        }

        /// <summary>
        /// <para> Copies all the elements of wrapped contiguous storage into a destination one-dimensional <see cref="System.Array"/>, starting at a specified index in the destination array. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="destinationArray"> The destination <see cref="System.Array"/> upon which the copy is performed. </param>
        /// <param name="destinationIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the destination array. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="length" /> is greater than the <paramref name="destinationArray" />.Length. </exception>
        public void CopyTo(T[] destinationArray, int destinationIndex)
        {
            CopyTo(destinationArray, 0, destinationIndex, _length);
        }

        /// <summary>
        /// <para> Copies the indicated number of elements from wrapped contiguous storage starting at a particular index in wrapped contiguous storage, to a destination one-dimensional <see cref="System.Array"/>, starting at a specified index in the destination array. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="destinationArray"> The destination <see cref="System.Array"/> upon which the copy is performed. </param>
        /// <param name="sourceIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the source spanned array. </param>
        /// <param name="destinationIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the destination array. </param>
        /// <param name="length"> An <see cref="System.Int32" /> that represents the number of elements to copy. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="length" /> is greater than the <paramref name="destinationArray" />.Length. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="destinationIndex" /> is greater than the (<paramref name="destinationArray" />.Length-<paramref name="length" />). </exception>
        public void CopyTo(T[] destinationArray, int sourceIndex, int destinationIndex, int length)
        {
            CopyTo((Array)destinationArray, sourceIndex, destinationIndex, length);
        }

        /// <summary>
        /// <para> Copies all the elements of wrapped contiguous storage into a destination one-dimensional <see cref="System.Array"/>, starting at the beginning destination array. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="destinationArray"> The destination <see cref="System.Array"/> upon which the copy is performed. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="length" /> is greater than the <paramref name="destinationArray" />.Length. </exception>
        public void CopyTo(Array destinationArray)
        {
            CopyTo(destinationArray, 0, 0, _length);
        }

        /// <summary>
        /// <para> Copies all the elements of wrapped contiguous storage into a destination one-dimensional <see cref="System.Array"/>, starting at a specified index in the destination array. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="destinationArray"> The destination <see cref="System.Array"/> upon which the copy is performed. </param>
        /// <param name="destinationIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the destination array. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="length" /> is greater than the <paramref name="destinationArray" />.Length. </exception>
        public void CopyTo(Array destinationArray, int destinationIndex)
        {
            CopyTo(destinationArray, 0, destinationIndex, _length);
        }

        /// <summary>
        /// <para> Copies the indicated number of elements from wrapped contiguous storage starting at a particular index in wrapped contiguous storage, to a destination one-dimensional <see cref="System.Array"/>, starting at a specified index in the destination array. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="destinationArray"> The destination <see cref="System.Array"/> upon which the copy is performed. </param>
        /// <param name="sourceIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the source spanned array. </param>
        /// <param name="destinationIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the destination array. </param>
        /// <param name="length"> An <see cref="System.Int32" /> that represents the number of elements to copy. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="length" /> is greater than the <paramref name="destinationArray" />.Length. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="destinationIndex" /> is greater than the (<paramref name="destinationArray" />.Length-<paramref name="length" />). </exception>
        public void CopyTo(Array destinationArray, int sourceIndex, int destinationIndex, int length)
        {
            #region - Sanity/error handling -

            // The checks run before the lock; only the destination's SyncRoot is locked, not this
            // array's.
            Common.SanityCheckSourceArray(this, _length, sourceIndex, length);
            Common.SanityCheckDestinationArray(destinationArray, destinationArray.Length, destinationIndex, length);

            #endregion - Sanity/error handling -

            lock (destinationArray.SyncRoot)
            {
                Common.CopyInnerArray(this, sourceIndex, destinationArray, destinationIndex, length);
            }
        }

        /// <summary>
        /// <para> Copies all the elements of wrapped contiguous storage into a destination <see cref="SpannedArray{T}"/>, starting at the beginning of the destination array. If the destination spanned array is smaller than the source spanned array then it is resized to reflect the additional data. If it is larger, then the value of the remaining elements of the destination spanned array are left unchanged. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="destinationArray"> The destination <see cref="SpannedArray{T}"/> upon which the copy is performed. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="length" /> is greater than the <paramref name="destinationArray" />.Length. </exception>
        public void CopyTo<DEST>(SpannedArray<DEST> destinationArray)
        {
            // Only this overload resizes; the others leave the destination's length as it is.
            CopyTo<DEST>(destinationArray, 0, 0, _length, true);
        }

        /// <summary>
        /// <para> Copies all the elements of wrapped contiguous storage into a destination <see cref="SpannedArray{T}"/>, starting at a specified index in the destination array. If the destination spanned array is smaller than the source spanned array then it is resized to reflect the additional data. If it is larger, then the value of the remaining elements of the destination spanned array are left unchanged. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="destinationArray"> The destination <see cref="SpannedArray{T}"/> upon which the copy is performed. </param>
        /// <param name="destinationIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the destination array. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="length" /> is greater than the <paramref name="destinationArray" />.Length. </exception>
        public void CopyTo<DEST>(SpannedArray<DEST> destinationArray, int destinationIndex)
        {
            CopyTo<DEST>(destinationArray, 0, destinationIndex, _length, false);
        }

        /// <summary>
        /// <para> Copies the indicated number of elements from wrapped contiguous storage starting at a particular index in wrapped contiguous storage, to a destination <see cref="SpannedArray{T}"/>, starting at a specified index in the destination array. If the destination spanned array is smaller than the source spanned array then it is resized to reflect the additional data. If it is larger, then the value of the remaining elements of the destination spanned array are left unchanged. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="destinationArray"> The destination <see cref="SpannedArray{T}"/> upon which the copy is performed. </param>
        /// <param name="sourceIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the source spanned array. </param>
        /// <param name="destinationIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the destination array. </param>
        /// <param name="length"> An <see cref="System.Int32" /> that represents the number of elements to copy. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="length" /> is greater than the <paramref name="destinationArray" />.Length. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="destinationIndex" /> is greater than the (<paramref name="destinationArray" />.Length-<paramref name="length" />). </exception>
        public void CopyTo<DEST>(SpannedArray<DEST> destinationArray, int sourceIndex, int destinationIndex, int length)
        {
            CopyTo<DEST>(destinationArray, sourceIndex, destinationIndex, length, false);
        }

        /// <summary>
        /// <para> Copies the indicated number of elements from wrapped contiguous storage starting at a particular index in wrapped contiguous storage, to a destination <see cref="SpannedArray{T}"/>, starting at a specified index in the destination array. If the destination spanned array is smaller than the source spanned array then it is resized to reflect the additional data. If it is larger, then the value of the remaining elements of the destination spanned array are left unchanged. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="destinationArray"> The destination <see cref="SpannedArray{T}"/> upon which the copy is performed. </param>
        /// <param name="sourceIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the source spanned array. </param>
        /// <param name="destinationIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the destination array. </param>
        /// <param name="length"> An <see cref="System.Int32" /> that represents the number of elements to copy. </param>
        /// <param name="doResize"> If the source spanned array is smaller than the destination spanned array, then indicates whether the destination spanned array is should be resized to accommodate. If false (the default behavior), then elements beyond the source spanned array in the destination spanned array are left unchanged, and invalid.</param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="length" /> is greater than the <paramref name="destinationArray" />.Length. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="destinationIndex" /> is greater than the (<paramref name="destinationArray" />.Length-<paramref name="length" />). </exception>
        public void CopyTo<DEST>(SpannedArray<DEST> destinationArray, int sourceIndex, int destinationIndex, int length, bool doResize)
        {
            #region - Sanity/error handling -

            Common.SanityCheckSourceArray(this, _length, sourceIndex, length);
            // With doResize the destination's upper bound is not checked, because the destination
            // is resized to exactly destinationIndex + length, which can also shrink it.
            Common.SanityCheckDestinationArray(destinationArray, doResize ? int.MaxValue : destinationArray.Length, destinationIndex, length);

            #endregion - Sanity/error handling -

            lock (destinationArray.SyncRoot)
            {
                if (doResize && destinationArray.Length != (destinationIndex + length))
                {
                    destinationArray.Resize(destinationIndex + length);
                }
                Common.CopyInnerArray(this, sourceIndex, destinationArray, destinationIndex, length);
            }
        }

        /// <summary>
        /// <para> Copies all the elements of a <see cref="System.Array"/> into wrapped contiguous storage, starting at the beginning of wrapped contiguous storage. The size of the wrapped contiguous storage does not change. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="sourceArray"> The source data upon which the copy is performed. This source array will left unchanged. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="sourceArray" />.Length is greater than the this.Length. </exception>
        public void CopyFrom(Array sourceArray)
        {
            // This whole-array overload resizes this array to the source's length, despite its
            // summary.
            CopyFrom(sourceArray, 0, 0, sourceArray.Length, true);
        }

        /// <summary>
        /// <para> Copies all the elements of a <see cref="System.Array"/> into wrapped contiguous storage, starting at a specified position in wrapped contiguous storage. If the source array is smaller than this spanned array then this array is resized to reflect the additional data. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="sourceArray"> The source data upon which the copy is performed. This source array will be left unchanged. </param>
        /// <param name="destinationIndex"> An <see cref="System.Int32" /> that represents the zero-based index into this spanned array, at which the data will start being copied. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="sourceArray" />.Length is greater than the this.Length. </exception>
        public void CopyFrom(Array sourceArray, int destinationIndex)
        {
            CopyFrom(sourceArray, 0, destinationIndex, sourceArray.Length, false);
        }

        /// <summary>
        /// <para> Copies the indicated number of elements from a particular index of one <see cref="System.Array"/> into wrapped contiguous storage, starting at a specified position in wrapped contiguous storage. If the source array is longer than this spanned array then this array is resized to reflect the additional data. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="sourceArray"> The source data upon which the copy is performed. This source array will be left unchanged. </param>
        /// <param name="sourceIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the source array, at which the copy will start. </param>
        /// <param name="destinationIndex"> An <see cref="System.Int32" /> that represents the zero-based index into this spanned array, at which the data will start being copied. </param>
        /// <param name="length"> An <see cref="System.Int32" /> that represents the number of elements to copy. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="sourceArray" />.Length is greater than the this.Length. </exception>
        public void CopyFrom(Array sourceArray, int sourceIndex, int destinationIndex, int length)
        {
            CopyFrom(sourceArray, sourceIndex, destinationIndex, length, false);
        }

        /// <summary>
        /// <para> Copies the indicated number of elements from a particular index of one <see cref="System.Array"/> into wrapped contiguous storage, starting at a specified position in wrapped contiguous storage. If the source array is longer than this spanned array then this array is resized to reflect the additional data. This operation is fully synchronizable. </para>
        /// </summary>
        /// <param name="sourceArray"> The source data upon which the copy is performed. This source array will be left unchanged. </param>
        /// <param name="sourceIndex"> An <see cref="System.Int32" /> that represents the zero-based index into the source array, at which the copy will start. </param>
        /// <param name="destinationIndex"> An <see cref="System.Int32" /> that represents the zero-based index into this spanned array, at which the data will start being copied. </param>
        /// <param name="length"> An <see cref="System.Int32" /> that represents the number of elements to copy. </param>
        /// <param name="doResize"> Indicates whether or not this spanned array should be resized to accommodate new data. </param>
        /// <exception cref="System.ArgumentNullException"> <paramref name="destinationArray" /> is null. </exception>
        /// <exception cref="System.ArgumentOutOfRangeException" > <paramref name="sourceArray" />.Length is greater than the this.Length. </exception>
        public void CopyFrom(Array sourceArray, int sourceIndex, int destinationIndex, int length, bool doResize)
        {
            #region - Sanity/error handling -

            Common.SanityCheckSourceArray(sourceArray, sourceArray.Length, sourceIndex, length);
            Common.SanityCheckDestinationArray(this, doResize ? int.MaxValue : _length, destinationIndex, length);

            #endregion - Sanity/error handling -

            lock (_lock)
            {
                // Resize takes the same _lock again, which is allowed because Monitor locks are
                // re-entrant.
                if (doResize && _length != destinationIndex + length)
                {
                    Resize(destinationIndex + length);
                }

                Common.CopyInnerArray(sourceArray, sourceIndex, this, destinationIndex, length);
            }
        }

        #region IEnumerator

        /// <summary>
        /// Gets an enumerator to this spanned array.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<T> GetEnumerator()
        {
            // All nodes are read without the lock, so a concurrent Resize can interleave with
            // enumeration.
            if (_numNodes == 0) yield break;

            int lastNode = _numNodes - 1;

            for (int nodeIndex = 0; nodeIndex < lastNode; nodeIndex++)
            {
                for (int indexInNode = 0; indexInNode < _maxElementsInNode; indexInNode++)
                {
                    yield return _sa[nodeIndex][indexInNode];
                }
            }

            // the last node is special, because we may have fewer elements in it  
            for (int indexInNode = 0; indexInNode < _sa[lastNode].Length; indexInNode++)
            {
                yield return _sa[lastNode][indexInNode]; // return the indexed element          
            }
        }

        #endregion IEnumerator

        #region - IList/ICollection Explicit Methods -

        /// <summary>
        /// This always returns -1, whatever the item is.
        /// </summary>
        int IList<T>.IndexOf(T item)
        {
            return -1;
        }

        void IList<T>.Insert(int index, T item)
        {
            throw new NotSupportedException("SpannedArray<T> does not support Insert.");
        }

        void IList<T>.RemoveAt(int index)
        {
            throw new NotSupportedException("SpannedArray<T> does not support RemoveAt.");
        }

        void ICollection<T>.Add(T item)
        {
            throw new NotSupportedException("SpannedArray<T> does not support Add.");
        }

        int ICollection<T>.Count
        {
            get { return this._length; }
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new NotSupportedException("SpannedArray<T> does not support Remove.");
        }

        /// <summary>
        /// Element writes are allowed, but Add, Insert and Remove throw, so the size changes only
        /// through Resize and the CopyTo and CopyFrom overloads that resize.
        /// </summary>
        bool ICollection<T>.IsReadOnly
        {
            get { return false; }
        }

        #endregion - IList/ICollection Explicit Methods -

        /// <summary>
        /// <para> Sets all the elements in the spanned array to a value of zero. </para>
        /// </summary>
        public void Clear()
        {
            // This sets the elements to default(T), which is zero for numeric types; the length
            // stays the same.
            for (int i = 0; i < _numNodes; i++)
            {
                Array.Clear(_sa[i], 0, _sa[i].Length);
            }
        }

        /// <summary>
        /// <para> Determines whether the spanned array contains a specific value. Always returns <b>false</b>. </para>
        /// </summary>
        /// <param name="value"> The T object to locate in the spanned array. </param>
        /// <returns> true if value is found in the spanned array; otherwise, false. </returns>
        public bool Contains(T item)
        {
            return false;
        }

        #endregion - Functions -

        #endregion - Public -

        #region IEnumerator Explicit Methods

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion IEnumerator Explicit Methods
    }
}
