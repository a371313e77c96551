/*
 * Wraps overlapped Win32 DeviceIoControl requests as IAsyncResult objects. OverlappedWithEvent
 * pairs a native OVERLAPPED pointer with a ManualResetEvent, and OverlappedAsyncResult uses that
 * event as its wait handle and polls it for IsCompleted. IoctlAsyncResult stores an IOCTL code
 * with its input and output buffers, and its BeginOperation issues them against the handle and
 * OVERLAPPED address it is given. Each concrete request class does three things. Its own Begin
 * allocates its unmanaged message, its Cleanup calls the base Cleanup before freeing that memory,
 * and its CheckResult checks the returned count or status.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Agilent.BasebandStudio.N5101A.Pci
{
    internal unsafe partial class OverlappedWithEvent
    {
        #region IOverlappedWithEvent Members

        /// <summary>
        /// Manual-reset, so once it is signalled it stays signalled for every waiter and for
        /// IsCompleted until it is reset.
        /// </summary>
        public ManualResetEvent Event
        {
            get
            {
                return _Event;
            }
        }

        public IntPtr Overlapped
        {
            get
            {
                // Wraps the stored native address without copying the structure, so whoever
                // receives it works on the same OVERLAPPED.
                return new IntPtr( (void*)this._Overlapped );
            }
        }

        #endregion

        #region Data Members

        private _OVERLAPPED* _Overlapped = null;
        private ManualResetEvent _Event;

        #endregion
    }

    internal abstract partial class OverlappedAsyncResult : IAsyncResult
    {
        #region Constructors

        #endregion

        #region Static Methods

        #endregion

        #region Methods

        /// <summary>
        /// Implemented by each request type to start its native call on the given handle, using the
        /// given OVERLAPPED address.
        /// </summary>
        protected abstract bool BeginOperation( IntPtr handle, IntPtr overlapped );

        #region OverlappedAsyncResult Members

        protected virtual void Cleanup()
        {
            // -1 is the Win32 INVALID_HANDLE_VALUE, marking that this object no longer refers to a
            // device handle.
            this._Handle = new IntPtr( -1 );
            this._AsyncState = null;
        }

        /// <summary>
        /// The default ignores the result. Subclasses override it to assert on the returned byte
        /// count or to pass the value to the status checker.
        /// </summary>
        protected virtual void CheckResult( uint result )
        {
        }

        #endregion

        #endregion

        #region Properties

        #region IAsyncResult Members

        public virtual object AsyncState
        {
            get
            {
                return _AsyncState;
            }
        }

        public virtual WaitHandle AsyncWaitHandle
        {
            get
            {
                // Waiting on this handle waits on the event held in the OverlappedWithEvent.
                return _OverlappedWithEvent.Event;
            }
        }

        public virtual bool CompletedSynchronously
        {
            get
            {
                return _CompletedSynchronously;
            }
        }

        public virtual bool IsCompleted
        {
            get
            {
                // A zero timeout makes this a non-blocking poll: it is true only if the event is
                // already signalled.
                return _OverlappedWithEvent.Event.WaitOne( 0, false );
            }
        }

        #endregion

        #endregion

        #region Data Members

        /// <summary>
        /// Starts at 0 and becomes -1 after Cleanup.
        /// </summary>
        private IntPtr _Handle = new IntPtr( 0 );
        private object _AsyncState = null;
        private OverlappedWithEvent _OverlappedWithEvent = null;
        private bool _CompletedSynchronously = false;

        #endregion
    }

    internal unsafe class IoctlAsyncResult : OverlappedAsyncResult
    {
        #region Methods

        #region OverlappedAsyncResult Members

        protected void Begin( IntPtr handle, uint ioControlCode, IntPtr inBuffer, uint inBufferSize, IntPtr outBuffer, uint outBufferSize, object asyncState )
        {
            // Stored before the base Begin because BeginOperation reads these fields when it
            // builds the DeviceIoControl call.
            this._IoControlCode = ioControlCode;
            this._InBuffer = inBuffer;
            this._InBufferSize = inBufferSize;
            this._OutBuffer = outBuffer;
            this._OutBufferSize = outBufferSize;

            base.Begin( handle, asyncState );
        }

        protected override bool BeginOperation( IntPtr handle, IntPtr overlapped )
        {
            // The bytes-returned pointer is null, which DeviceIoControl allows when an OVERLAPPED
            // is supplied. A nonzero return means the request finished at once; zero means it is
            // pending or failed.
            return ( Module.DeviceIoControl( handle.ToPointer(), this._IoControlCode, this._InBuffer.ToPointer(), this._InBufferSize, this._OutBuffer.ToPointer(), this._OutBufferSize, null, (_OVERLAPPED*)overlapped.ToPointer() ) != 0 );
        }

        protected override void Cleanup()
        {
            base.Cleanup();
            // Zeroing the code and buffer addresses here leaves no stale pointers. Subclass
            // overrides call this first and then free the memory these fields pointed to.
            _IoControlCode = 0;
            _InBuffer = new IntPtr( 0 );
            _InBufferSize = 0;
            _OutBuffer = new IntPtr( 0 );
            _OutBufferSize = 0;
        }

        #endregion

        #endregion

        #region Data Members

        private uint _IoControlCode = 0;
        private IntPtr _InBuffer = new IntPtr( 0 );
        private uint _InBufferSize = 0;
        private IntPtr _OutBuffer = new IntPtr( 0 );
        private uint _OutBufferSize = 0;

        #endregion
    }

    internal unsafe class ConfigureU2AsyncResult : IoctlAsyncResult
    {
        #region Constructors

        public ConfigureU2AsyncResult() : base()
        {
            this._UnmanagedBytes = null;
        }

        #endregion

        #region Static Methods

        #endregion

        #region Methods

        /// <summary>
        /// Copies the configuration bytes into a 64-byte-aligned unmanaged block, so the caller's
        /// array is not referenced after Begin. A null array throws at bytes.Length.
        /// </summary>
        public void Begin( IntPtr handle, Byte[] bytes, object asyncState )
        {
            uint numBytesToCopy = (uint)(bytes.Length);

            this._UnmanagedBytes = (Byte*)Module._aligned_malloc( numBytesToCopy, 64 );

            Marshal.Copy( bytes, 0, new IntPtr( (void*)this._UnmanagedBytes ), bytes.Length );
            IntPtr inBuffer = new IntPtr( (void*)this._UnmanagedBytes );
            IntPtr outBuffer = new IntPtr( 0 );

            // The copied bytes go in the output-buffer slot with their length, while the input
            // slot is a zero pointer of size 0.
            base.Begin( handle, (uint)Mercury.IoControlCodes.IOCTL_MERCURY_CONFIGURE_U2, outBuffer, 0, inBuffer, (uint)bytes.Length, asyncState );
        }

        #region IoctlAsyncResult Members

        protected override void Cleanup()
        {
            base.Cleanup();
            // Released with _aligned_free to match the _aligned_malloc in Begin.
            Module._aligned_free( this._UnmanagedBytes);
            this._UnmanagedBytes = null;
        }

        protected override void CheckResult( uint result )
        {
            // The result is handed to the shared status check rather than compared with a byte
            // count.
            MercuryStatusChecker.CheckStatus( result );
        }

        protected internal override void End()
        {
            base.End();
        }

        protected internal override void Cancel()
        {
            base.Cancel();
        }

        #endregion

        #endregion

        #region Data Members

        private Byte* _UnmanagedBytes;

        #endregion
    }

    internal unsafe class GetFlashProgressAsyncResult : IoctlAsyncResult
    {
        #region Constructors

        public GetFlashProgressAsyncResult() : base()
        {
            this._GetFlashProgressResponse = null;
            this._Progress = 0;
        }

        #endregion

        #region Static Methods

        #endregion

        #region Methods

        protected internal override void Begin( IntPtr handle, object asyncState )
        {
            // The response struct is allocated with Module.@new here and released with
            // Module.delete in Cleanup. The driver fills it through the output buffer.
            this._GetFlashProgressResponse = (Mercury._MERCURY_GET_FLASH_PROGRESS_RESPONSE*)Module.@new( (uint)sizeof( Mercury._MERCURY_GET_FLASH_PROGRESS_RESPONSE ) );

            IntPtr outputBuffer = new IntPtr( (void*)this._GetFlashProgressResponse );
            IntPtr inputBuffer = new IntPtr( 0 );

            base.Begin( handle, (uint)Mercury.IoControlCodes.IOCTL_MERCURY_GET_FLASH_PROGRESS, inputBuffer, 0, outputBuffer, (uint)( sizeof( Mercury._MERCURY_GET_FLASH_PROGRESS_RESPONSE ) ), asyncState );
        }

        #region IoctlAsyncResult Members

        protected override void Cleanup()
        {
            base.Cleanup();

            Module.delete( _GetFlashProgressResponse );
            _GetFlashProgressResponse = null;
        }

        protected override void CheckResult( uint result )
        {
            // Debug-only check that the driver returned a whole response struct.
            System.Diagnostics.Debug.Assert( result == (uint)sizeof( Mercury._MERCURY_GET_FLASH_PROGRESS_RESPONSE ) );

            // Gives the fraction of the flash transfer that is done; for example, 512 of 2048
            // bytes gives 0.25. If BytesToWrite is 0, the double division gives NaN (for 0/0) or
            // positive infinity instead of throwing.
            this._Progress = ( (double)( this._GetFlashProgressResponse->BytesWritten ) ) / ( (double)( this._GetFlashProgressResponse->BytesToWrite ) );
        }

        protected internal override void End()
        {
            base.End();
        }

        protected internal override void Cancel()
        {
            base.Cancel();
        }

        #endregion
        #endregion

        #region Data Members

        private Mercury._MERCURY_GET_FLASH_PROGRESS_RESPONSE* _GetFlashProgressResponse;
        private double _Progress;

        #endregion

        /// <summary>
        /// Stays 0 until CheckResult has run.
        /// </summary>
        public double Progress { get { return this._Progress; } }
    }
}
