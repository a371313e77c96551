/*
 * Copies ranges of elements between arrays and converts element types along the way. The base
 * overload copies between plain arrays. It uses Array.Copy when both arrays have the same runtime
 * type, and an explicit cast loop for nine supported type pairs. The SpannedArray overloads split
 * a range into per-node chunks and pass each chunk to the base overload or to the destination's
 * CopyFrom. The two sanity-check methods reject null, negative and over-length arguments, but the
 * copy methods do not call them, so callers must call them first.
 */
using System;
using System.Xml.XPath;

namespace Agilent.SignalStudio
{
    internal sealed class Common
    {
        /// <summary>
        /// Private so no instance can be created; every member is static.
        /// </summary>
        private Common() { }

        // Array to Array copy
        internal static void CopyInnerArray(Array src, int srcIndex, Array dst, int dstIndex, int length)
        {
            // Exact runtime array types are compared, so a float[] and a double[] take a
            // conversion branch while two float[] arrays go to Array.Copy.
            Type srcType = src.GetType();
            Type dstType = dst.GetType();

            if (srcType == dstType)
            {
                Array.Copy(src, srcIndex, dst, dstIndex, length);
            }
            else
            {
                // stopIndex is exclusive: srcIndex 4 with length 3 copies source elements 4, 5 and
                // 6 into dstIndex, dstIndex+1 and dstIndex+2.
                int stopIndex = srcIndex + length;
                // Casting
                if (srcType == typeof(float[]) && dstType == typeof(double[])) // float[] to double[]
                {
                    float[] srcP = (float[])src;
                    double[] dstP = (double[])dst;
                    // Source and destination indices advance together; no bounds are checked here,
                    // so range errors surface as IndexOutOfRangeException from the array indexing.
                    for (int i = srcIndex, j = dstIndex; i < stopIndex; ++i, ++j)
                        dstP[j] = (double)srcP[i];
                }
                else if (srcType == typeof(Int32[]) && dstType == typeof(float[])) // Int32[] to float[]
                {
                    Int32[] srcP = (Int32[])src;
                    float[] dstP = (float[])dst;
                    for (int i = srcIndex, j = dstIndex; i < stopIndex; ++i, ++j)
                        dstP[j] = (float)srcP[i];
                }
                else if (srcType == typeof(Int32[]) && dstType == typeof(double[])) // Int32[] to double[]
                {
                    Int32[] srcP = (Int32[])src;
                    double[] dstP = (double[])dst;
                    for (int i = srcIndex, j = dstIndex; i < stopIndex; ++i, ++j)
                        dstP[j] = (double)srcP[i];
                }
                else if (srcType == typeof(byte[]) && dstType == typeof(Int32[])) // byte[] to Int32[]
                {
                    byte[] srcP = (byte[])src;
                    Int32[] dstP = (Int32[])dst;
                    for (int i = srcIndex, j = dstIndex; i < stopIndex; ++i, ++j)
                        dstP[j] = (Int32)srcP[i];
                }
                else if (srcType == typeof(byte[]) && dstType == typeof(float[])) // byte[] to float[]
                {
                    byte[] srcP = (byte[])src;
                    float[] dstP = (float[])dst;
                    for (int i = srcIndex, j = dstIndex; i < stopIndex; ++i, ++j)
                        dstP[j] = (float)srcP[i];
                }
                else if (srcType == typeof(byte[]) && dstType == typeof(double[])) // byte[] to double[]
                {
                    byte[] srcP = (byte[])src;
                    double[] dstP = (double[])dst;
                    for (int i = srcIndex, j = dstIndex; i < stopIndex; ++i, ++j)
                        dstP[j] = (double)srcP[i];
                }
                else if (srcType == typeof(double[]) && dstType == typeof(float[])) // double[] to float[]
                {
                    double[] srcP = (double[])src;
                    float[] dstP = (float[])dst;
                    // Narrowing to float rounds to the nearest representable float, so precision
                    // can be lost.
                    for (int i = srcIndex, j = dstIndex; i < stopIndex; ++i, ++j)
                        dstP[j] = (float)srcP[i];
                }
                else if (srcType == typeof(double[]) && dstType == typeof(Int32[])) // double[] to Int32[]
                {
                    double[] srcP = (double[])src;
                    Int32[] dstP = (Int32[])dst;
                    // Casting double to Int32 truncates toward zero, so 2.7 becomes 2 and -2.7
                    // becomes -2; the float[] to Int32[] branch behaves the same way.
                    for (int i = srcIndex, j = dstIndex; i < stopIndex; ++i, ++j)
                        dstP[j] = (Int32)srcP[i];
                }
                else if (srcType == typeof(float[]) && dstType == typeof(Int32[])) // float[] to Int32[]
                {
                    float[] srcP = (float[])src;
                    Int32[] dstP = (Int32[])dst;
                    for (int i = srcIndex, j = dstIndex; i < stopIndex; ++i, ++j)
                        dstP[j] = (Int32)srcP[i];
                }
                else
                {
                    // Any other pair is rejected, including reverse directions not listed above,
                    // such as Int32[] to byte[].
                    throw new ArrayTypeMismatchException("CopyInnerArray(): Conversion from " +
                        srcType + " to " + dstType + "is not supported");
                }
            }
        }

        // SpannedArray to Array copy
        internal static void CopyInnerArray<SRC>(SpannedArray<SRC> src, int srcIndex,
            Array dst, int dstIndex, int length)
        {
            // The start node is srcIndex divided by _maxElementsInNode, and the offset is the
            // remainder: with 1000 per node, srcIndex 2500 starts at node 2, position 500.
            int iNode = srcIndex / src._maxElementsInNode;
            int pos = srcIndex % src._maxElementsInNode;

            int len = length;
            while (len > 0)
            {
                Array arr = src.ToArray()[iNode];

                // Takes the smaller of what is left to copy and what remains in this node: copying
                // 700 from position 500 of a 1000-element node takes 500 here, then 200 from the
                // next node.
                int n = (len < arr.Length - pos) ? len : arr.Length - pos;
                CopyInnerArray(arr, pos, dst, dstIndex, n);

                len -= n;
                dstIndex += n;
                ++iNode;
                // Every node after the first is read from its start.
                pos = 0;
            }
        }

        // Array to SpannedArray copy
        internal static void CopyInnerArray<DST>(Array src, int srcIndex, 
            SpannedArray<DST> dst, int dstIndex, int length)
        {
            // Same node and offset arithmetic as the source-side overload, applied to the
            // destination index.
            int iNode = dstIndex / dst._maxElementsInNode;
            int pos = dstIndex % dst._maxElementsInNode;

            int len = length;
            while (len > 0)
            {
                Array arr = dst.ToArray()[iNode];

                int n = (len < arr.Length - pos) ? len : arr.Length - pos;
                // Each chunk goes through the base overload, so the same type-pair rules and
                // exceptions apply.
                CopyInnerArray(src, srcIndex, arr, pos, n);

                len -= n;
                srcIndex += n;
                ++iNode;
                pos = 0;
            }
        }

        // SpannedArray to SpannedArray copy
        internal static void CopyInnerArray<SRC, DST>(SpannedArray<SRC> src, int srcIndex,
            SpannedArray<DST> dst, int dstIndex, int length)
        {
            int iNode = srcIndex / src._maxElementsInNode;
            int pos = srcIndex % src._maxElementsInNode;

            int len = length;
            while (len > 0)
            {
                // Walks source nodes as above but hands each chunk to the destination's CopyFrom
                // with the running destination index, leaving any destination node splitting to
                // that call.
                SRC[] arr = src.ToArray()[iNode];

                int n = (len < arr.Length - pos) ? len : arr.Length - pos;
                dst.CopyFrom((Array)arr, pos, dstIndex, n);

                len -= n;
                dstIndex += n;
                ++iNode;
                pos = 0;
            }
        }

        /// <summary>
        /// Throws unless sourceIndex and copyLength are non-negative and their sum fits within
        /// sourceArrayLength. A zero copyLength passes whenever sourceIndex is at most the length,
        /// while length 10, index 8, count 3 throws because 11 &gt; 10.
        /// </summary>
        internal static void SanityCheckSourceArray(Object sourceArray, int sourceArrayLength,
            int sourceIndex, int copyLength)
        {
            if (sourceArray == null)
                throw new ArgumentNullException("sourceArray is null.");
            if (sourceIndex < 0 || copyLength < 0)
                throw new ArgumentOutOfRangeException("sourceIndex(" + sourceIndex +
                    ") < 0 or or copyLength(" + copyLength + ") < 0");
            if (sourceIndex + copyLength > sourceArrayLength)
                throw new ArgumentOutOfRangeException(
                    "sourceIndex(" + sourceIndex +
                    ") + copyLength(" + copyLength + ") > source array's length(" + sourceArrayLength + ")");
        }

        /// <summary>
        /// Applies the same rules against the destination's maximum length, so a copy may end
        /// exactly at that limit: max 10, index 7, count 3 is accepted.
        /// </summary>
        internal static void SanityCheckDestinationArray(Object destinationArray, int destinationArrayMaxLength,
            int destinationIndex, int copyLength)
        {
            if (destinationArray == null)
                throw new ArgumentNullException("destinationArray is null.");
            if (destinationIndex < 0 || copyLength < 0)
                throw new ArgumentOutOfRangeException("destinationIndex(" + destinationIndex +
                    ") < 0 or copyLength(" + copyLength + ") < 0");
            if (destinationIndex + copyLength > destinationArrayMaxLength)
                throw new ArgumentOutOfRangeException(
                    "destinationIndex(" + destinationIndex +
                    ") + copyLength(" + copyLength + ") > destination array's max length(" + destinationArrayMaxLength + ")");
        }
    }
}
