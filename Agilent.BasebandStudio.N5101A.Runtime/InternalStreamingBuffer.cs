/*
 * Describes a streaming buffer with indexed byte access and explicit freeing.
 */
namespace Agilent.BasebandStudio.N5101A.Runtime {
	public interface InternalStreamingBuffer {
		byte this[int index] { get; set; }
		byte[] Bytes { get; }
		bool IsAllocated { get; }
		int Offset { get; }
		int Length { get; }
		void Free();
	}
}
