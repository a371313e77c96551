/*
 * Wraps single overlapped device operations as async result objects built on IoctlAsyncResult and
 * OverlappedAsyncResult. Register reads and writes place their request and response blocks on the
 * C heap, so the addresses stay fixed while the driver uses them during the control call.
 * Streaming reads and writes move bytes directly into or out of a pinned managed array exposed by
 * PciStreamingBuffer. Begin stores the operation state and passes the handle to the base class.
 * Each CheckResult override treats the result through MercuryStatusChecker, and Cleanup releases
 * or clears whatever Begin took.
 */
using System;
using System.Runtime.InteropServices;

using _SP_DEVINFO_DATA = global::_SP_DEVINFO_DATA;
using _SP_DEVICE_INTERFACE_DATA = global::_SP_DEVICE_INTERFACE_DATA;
using _SP_DEVICE_INTERFACE_DETAIL_DATA_A = global::_SP_DEVICE_INTERFACE_DETAIL_DATA_A;

using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A.Pci
{

  /// <summary>
  /// Reads one U2 register through a device control request; Value is meaningful only after
  /// CheckResult has run without throwing.
  /// </summary>
  internal class ReadU2RegisterAsyncResult : IoctlAsyncResult
  {
    public unsafe ReadU2RegisterAsyncResult()
    {
      // Null pointers let Cleanup run even if Begin never allocated anything, because freeing null
      // does nothing.
      _ReadU2Register         = null;
      _ReadU2RegisterResponse = null;

      _Value = 0;
    }

    /// <summary>
    /// Native blocks are used instead of managed structs because the garbage collector could move a
    /// managed object while the driver still writes into it.
    /// </summary>
    public unsafe void Begin(IntPtr handle, ushort address, object asyncState)
    {
      _ReadU2Register = (Mercury._MERCURY_READ_U2_REGISTER*)global::Module.@new((uint)sizeof(Mercury._MERCURY_READ_U2_REGISTER));

      _ReadU2Register->Header.MessageType = 8;
      _ReadU2Register->U2Address          = address;

      _ReadU2RegisterResponse = (Mercury._MERCURY_READ_U2_REGISTER_RESPONSE*)global::Module.@new((uint)sizeof(Mercury._MERCURY_READ_U2_REGISTER_RESPONSE));

      // The response block receives the driver's output and is read back in CheckResult.
      base.Begin(handle, (uint)Mercury.IoControlCodes.IOCTL_MERCURY_READ_U2_REGISTER, new IntPtr(_ReadU2Register), (uint)sizeof(Mercury._MERCURY_READ_U2_REGISTER), new IntPtr(_ReadU2RegisterResponse), (uint)sizeof(Mercury._MERCURY_READ_U2_REGISTER_RESPONSE), asyncState);
    }

    protected internal override unsafe void End()
    {
      base.End();
    }

    protected internal override void Cancel()
    {
      base.Cancel();
    }

    public ulong Value
    {
      get
      {
        return _Value;
      }
    }

    protected override unsafe void Cleanup()
    {
      base.Cleanup();

      // Pointers are reset after freeing so that a second Cleanup frees null instead of freeing
      // the same block twice.
      global::Module.delete(_ReadU2Register);
      global::Module.delete(_ReadU2RegisterResponse);

      _ReadU2Register         = null;
      _ReadU2RegisterResponse = null;
    }

    protected override unsafe void CheckResult(uint result)
    {
      // Debug.Assert runs only in debug builds, so release builds do not check the returned byte
      // count.
      System.Diagnostics.Debug.Assert(result == sizeof(Mercury._MERCURY_READ_U2_REGISTER_RESPONSE));

      // Status is checked before U2Value is copied, so if CheckStatus throws, _Value keeps its
      // previous value.
      MercuryStatusChecker.CheckStatus(_ReadU2RegisterResponse->Status);

      _Value = _ReadU2RegisterResponse->U2Value;
    }

  private unsafe Mercury._MERCURY_READ_U2_REGISTER*           _ReadU2Register;
  private unsafe Mercury._MERCURY_READ_U2_REGISTER_RESPONSE*  _ReadU2RegisterResponse;
                 ulong                                        _Value;

  }

  internal partial class WriteU2RegisterAsyncResult : IoctlAsyncResult
  {
    /// <summary>
    /// Pointer fields start null so that Cleanup is harmless before any request block exists.
    /// </summary>
    public unsafe WriteU2RegisterAsyncResult()
    {
      _WriteU2Register         = null;
      _WriteU2RegisterResponse = null;

    }

    protected internal override void End()
    {
      base.End();
    }

    protected internal override void Cancel()
    {
      base.Cancel();
    }

    protected override unsafe void Cleanup()
    {
      base.Cleanup();

      global::Module.delete(_WriteU2Register);
      global::Module.delete(_WriteU2RegisterResponse);

      _WriteU2Register         = null;
      _WriteU2RegisterResponse = null;
    }

    protected override unsafe void CheckResult(uint result)
    {
      System.Diagnostics.Debug.Assert(result == sizeof(Mercury._MERCURY_WRITE_U2_REGISTER_RESPONSE));

      MercuryStatusChecker.CheckStatus(_WriteU2RegisterResponse->Status);
    }

    private unsafe Mercury._MERCURY_WRITE_U2_REGISTER*          _WriteU2Register;
    private unsafe Mercury._MERCURY_WRITE_U2_REGISTER_RESPONSE* _WriteU2RegisterResponse;

  }

  internal partial class PciStreamingBuffer : InternalStreamingBuffer
  {
    /// <summary>
    /// Index is relative to Offset: with Offset 16, index 3 reads _Bytes[19].
    /// </summary>
    public virtual byte this[int index]
    {
      get
      {
        return _Bytes[_Offset+index];
      }
      set
      {
        _Bytes[_Offset+index] = value;
      }
    }

    /// <summary>
    /// This is only valid while IsAllocated is true.
    /// </summary>
    public IntPtr Address
    {
      get
      {
        // Adds Offset to the pinned array's base: with a base of 0x1000 and Offset 16, the result
        // is 0x1010. AddrOfPinnedObject throws InvalidOperationException once the handle is freed.
        return new IntPtr(_PinnedBytes.AddrOfPinnedObject().ToInt64() + _Offset);
      }
    }

    public virtual byte[] Bytes
    {
      get
      {
        return _Bytes;
      }
    }

    public virtual bool IsAllocated
    {
      get
      {
        return _PinnedBytes.IsAllocated;
      }
    }

    public virtual int Offset
    {
      get
      {
        return _Offset;
      }
    }

    public virtual int Length
    {
      get
      {
        return _Length;
      }
    }

    /// <summary>
    /// After this, IsAllocated is false, and calling Free again throws, because GCHandle.Free
    /// rejects a handle that is not allocated.
    /// </summary>
    public virtual void Free()
    {
      _Bytes = null;

      _PinnedBytes.Free();

      _Offset = 0;
      _Length = 0;
    }

    private byte[]   _Bytes;
    /// <summary>
    /// Pins _Bytes so that Address stays valid for native reads and writes.
    /// </summary>
    private GCHandle _PinnedBytes;
    private int      _Offset;
    private int      _Length;

  }

  /// <summary>
  /// Reads _Count bytes from the device into the buffer, starting _Offset bytes past the buffer's
  /// own Offset. For example, buffer Offset 16 and offset 4 put the data 20 bytes into the array.
  /// </summary>
  internal class StreamFromU2AsyncResult : OverlappedAsyncResult
  {
    public unsafe StreamFromU2AsyncResult()
    {
      _Buffer = null;
      _Offset = 0;
      _Count  = 0;
    }

    public void Begin(IntPtr handle, PciStreamingBuffer buffer, int offset, int count, object asyncState)
    {
      _Buffer = buffer;
      _Offset = offset;
      _Count  = count;

      base.Begin(handle, asyncState);
    }

    protected internal override void End()
    {
      base.End();
    }

    protected internal override void Cancel()
    {
      base.Cancel();
    }

    protected override unsafe void Cleanup()
    {
      base.Cleanup();

      // Only the reference is dropped; the buffer stays owned and pinned by the caller.
      _Buffer = null;

      _Offset = 0;
      _Count  = 0;
    }

    /// <summary>
    /// Returns false both when the read fails outright and when it is still pending with
    /// ERROR_IO_PENDING.
    /// </summary>
    protected override unsafe bool BeginOperation(IntPtr handle, IntPtr overlapped)
    {
      // The buffer must stay allocated until the operation ends, and offset plus count must fit
      // within its Length.
      return (global::Module.ReadFile(handle.ToPointer(), (void*)((byte*)_Buffer.Address.ToPointer() + _Offset), unchecked((uint)_Count), null, (_OVERLAPPED*)overlapped.ToPointer()) != 0);
    }

    protected override void CheckResult(uint result)
    {
      // The completion value is passed on as a device status code rather than used as a byte
      // count.
      MercuryStatusChecker.CheckStatus(result);
    }

    private PciStreamingBuffer _Buffer;
    private int                _Offset;
    private int                _Count;

  }

  /// <summary>
  /// Mirrors StreamFromU2AsyncResult but writes from the pinned buffer to the device, so the bytes
  /// must not change until the write completes.
  /// </summary>
  internal class StreamToU2AsyncResult : OverlappedAsyncResult
  {
    public unsafe StreamToU2AsyncResult()
    {
      _Buffer = null;
      _Offset = 0;
      _Count  = 0;
    }

    public void Begin(IntPtr handle, PciStreamingBuffer buffer, int offset, int count, object asyncState)
    {
      _Buffer = buffer;
      _Offset = offset;
      _Count  = count;

      base.Begin(handle, asyncState);
    }

    protected internal override void End()
    {
      base.End();
    }

    protected internal override void Cancel()
    {
      base.Cancel();
    }

    protected override unsafe void Cleanup()
    {
      base.Cleanup();

      _Buffer = null;

      _Count  = 0;
      _Offset = 0;
    }

    protected override unsafe bool BeginOperation(IntPtr handle, IntPtr overlapped)
    {
      // The same address arithmetic as the read applies, and the same requirement that the buffer
      // stay allocated.
      return (global::Module.WriteFile(handle.ToPointer(), (void*)((byte*)_Buffer.Address.ToPointer() + _Offset), unchecked((uint)_Count), null, (_OVERLAPPED*)overlapped.ToPointer()) != 0);
    }

    protected override void CheckResult(uint result)
    {
      MercuryStatusChecker.CheckStatus(result);
    }

    private PciStreamingBuffer _Buffer;
    private int                _Offset;
    private int                _Count;

  }

}
