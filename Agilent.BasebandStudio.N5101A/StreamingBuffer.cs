using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A
{
	/// <summary>
	/// Describes a streaming buffer.
	/// @since 1.1
	/// </summary>
	public class StreamingBuffer
	{
		/// <summary>
		/// Every member forwards to this object. The wrapper holds no state of its own.
		/// </summary>
		private InternalStreamingBuffer _InternalStreamingBuffer;

		/// <summary>
		/// Intenral constructor.
		/// </summary>
		/// <param name="internalStreamingBuffer">The internal object.</param>
		public StreamingBuffer(
			InternalStreamingBuffer internalStreamingBuffer
			)
		{
			_InternalStreamingBuffer = internalStreamingBuffer;
		}

		/// <summary>
		/// Intenral access to the underlying streaming buffer.
		/// </summary>
		public InternalStreamingBuffer InternalStreamingBuffer
		{
			get
			{
				return _InternalStreamingBuffer;
			}
		}

		/// <summary>
		/// Gets or sets the byte at the supplied index.
		/// </summary>
		public byte this[
			int index
			]
		{
			get
			{
				// The index is passed straight to the internal buffer, so its range rules apply.
				return _InternalStreamingBuffer[index];
			}
			set
			{
				_InternalStreamingBuffer[index] = value;
			}
		}

		/// <summary>
		/// Gets the underlying bytes of the streaming buffer.
		/// @since 1.1
		/// </summary>
		/// <seealso cref="Offset"/>
		/// <seealso cref="Length"/>
		/// <seealso cref="IsAllocated"/>
		/// <seealso cref="Free"/>
		/// <seealso cref="N5101ASession.AllocStreamingBuffer"/>
		///	<returns>The underlying bytes of the buffer.</returns>
		public byte[] Bytes
		{
			get
			{
				// These bytes may be a larger array. The data starts at Offset and runs for Length
				// bytes.
				return _InternalStreamingBuffer.Bytes;
			}
		}

		/// <summary>
		/// Gets whether the streaming buffer has been allocted.
		/// @since 1.1
		/// </summary>
		/// <seealso cref="Bytes"/>
		/// <seealso cref="Offset"/>
		/// <seealso cref="Length"/>
		/// <seealso cref="Free"/>
		/// <seealso cref="N5101ASession.AllocStreamingBuffer"/>
		/// <returns>Whether the streaming buffer has been allocated.</returns>
		public bool IsAllocated
		{
			get
			{
				return _InternalStreamingBuffer.IsAllocated;
			}
		}

		/// <summary>
		/// Gets the offset into the underlying byte array to the actual buffer.
		/// @since 1.1
		/// </summary>
		/// <seealso cref="Bytes"/>
		/// <seealso cref="Length"/>
		/// <seealso cref="IsAllocated"/>
		/// <seealso cref="Free"/>
		/// <seealso cref="N5101ASession.AllocStreamingBuffer"/>
		/// <returns>The offset.</returns>
		public int Offset
		{
			get
			{
				return _InternalStreamingBuffer.Offset;
			}
		}

		/// <summary>
		/// Gets the length of the buffer.
		/// @since 1.1
		/// </summary>
		/// <seealso cref="Bytes"/>
		/// <seealso cref="Offset"/>
		/// <seealso cref="IsAllocated"/>
		/// <seealso cref="Free"/>
		/// <seealso cref="N5101ASession.AllocStreamingBuffer"/>
		/// <returns>The length in bytes.</returns>
		public int Length
		{
			get
			{
				return _InternalStreamingBuffer.Length;
			}
		}

		/// <summary>
		/// Frees this streaming buffer.
		/// @since 1.1
		/// </summary>
		/// <remarks><para>On return the <see cref="Bytes"/>, <see cref="Offset"/>, and
		/// <see cref="Length"/> properties are undefined, and <see cref="IsAllocated"/>
		/// will return false.</para>
		/// <para>It is safe to call this method more than once although only the first call
		/// will free the buffer.  Subsequent calls will have no effect.</para></remarks>
		/// <seealso cref="Bytes"/>
		/// <seealso cref="Offset"/>
		/// <seealso cref="Length"/>
		/// <seealso cref="IsAllocated"/>
		/// <seealso cref="N5101ASession.AllocStreamingBuffer"/>
		public void Free()
		{
			// Freeing is delegated. The session's array streaming methods call this in finally
			// blocks after using a staging buffer.
			_InternalStreamingBuffer.Free();
		}
	}
}
