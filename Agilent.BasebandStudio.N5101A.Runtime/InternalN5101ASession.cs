/*
 * Declares the abstract contract for an open session on the device, covering flash access, LEDs
 * and application signals, debug readings, U2 register access and U2 streaming. Most operations
 * follow the Begin/End asynchronous pattern: a Begin call returns an IAsyncResult, which is the
 * handle later passed to the matching End, Cancel or progress method. Streaming calls work on
 * buffers obtained from AllocStreamingBuffer.
 */
using System;
using System.Runtime.InteropServices;

namespace Agilent.BasebandStudio.N5101A.Runtime {
	/// <summary>
	/// Deriving from MarshalByRefObject means sessions cross application-domain or remoting
	/// boundaries as references to one live object, not as copies.
	/// </summary>
	public abstract class InternalN5101ASession : MarshalByRefObject {
		public abstract void Open();
		public abstract void Close();

		/// <summary>
		/// [In, Out] asks the marshaler to copy the array back to the caller, so data the
		/// implementation writes into it is visible across a marshaling boundary.
		/// </summary>
		public abstract IAsyncResult BeginReadFlash(uint flashOffsetInBytes, uint numBytesToRead, [In, Out] byte[] bytes, uint offset, object asyncState);
		public abstract IAsyncResult BeginWriteFlash(uint flashOffsetInBytes, uint numBytesToWrite, byte[] bytes, uint offset, object asyncState);
		public abstract void EndReadFlash(IAsyncResult asyncResult);
		public abstract void EndWriteFlash(IAsyncResult asyncResult);
		/// <summary>
		/// Takes the IAsyncResult from the matching Begin call, so progress can be polled while
		/// that operation is outstanding.
		/// </summary>
		public abstract double GetReadFlashProgress(IAsyncResult asyncResult);
		public abstract double GetWriteFlashProgress(IAsyncResult asyncResult);

		#region App Signals/LEDs
		public abstract bool RearPanelLed { get; set; }
		public abstract bool BoardLed { get; set; }
		public abstract bool AppSignal0FromU2 { get; }
		public abstract bool AppSignal1FromU2 { get; }
		public abstract bool AppSignal2FromU2 { get; }
		public abstract bool AppSignal3FromU2 { get; }
		/// <summary>
		/// The returned IAsyncResult is the handle passed to either EndWaitForAppSignalFromU2 or
		/// CancelWaitForAppSignalFromu2.
		/// </summary>
		public abstract IAsyncResult BeginWaitForAppSignalFromU2(int whichAppSignal, object asyncState);
		public abstract void EndWaitForAppSignalFromU2(IAsyncResult asyncResult);
		public abstract void CancelWaitForAppSignalFromu2(IAsyncResult asyncResult);
		public abstract bool AppSignal0ToU2 { get; set; }
		public abstract bool AppSignal1ToU2 { get; set; }
		public abstract bool AppSignal2ToU2 { get; set; }
		public abstract bool AppSignal3ToU2 { get; set; }
		#endregion

		#region Configuration and Debug
		public abstract bool Failsafe { get; }
		public abstract uint TestRegister { get; set; }
		public abstract int LocalTemperature { get; }
		public abstract int RemoteTemperature { get; }
		#endregion

		#region U2 Control
		public abstract void ConfigureU2(byte[] bytes);
		public abstract IAsyncResult BeginReadU2Register(ushort address, object asyncState);
		public abstract IAsyncResult BeginWriteU2Register(ushort address, ulong value, object asyncState);
		public abstract ulong EndReadU2Register(IAsyncResult asyncResult);
		public abstract void EndWriteU2Register(IAsyncResult asyncResult);
		public abstract void CancelReadU2Register(IAsyncResult asyncResult);
		public abstract void CancelWriteU2Register(IAsyncResult asyncResult);
		#endregion

		#region U2 Streaming
		public abstract InternalStreamingBuffer AllocStreamingBuffer(int lengthInBytes);
		/// <summary>
		/// Offset and count select the part of the buffer that takes part in the transfer.
		/// </summary>
		public abstract IAsyncResult BeginStreamFromU2([In, Out] InternalStreamingBuffer buffer, int offset, int count, object asyncState);
		public abstract IAsyncResult BeginStreamToU2(InternalStreamingBuffer buffer, int offset, int count, object asyncState);
		public abstract void EndStreamFromU2(IAsyncResult asyncResult);
		public abstract void EndStreamToU2(IAsyncResult asyncResult);
		public abstract void CancelStreamFromU2(IAsyncResult asyncResult);
		public abstract void CancelStreamToU2(IAsyncResult asyncResult);
		#endregion
	}
}
