/*
 * Drives one board through a Win32 file handle opened for overlapped I/O. Every operation creates
 * a fresh transaction object that builds its IOCTL message in unmanaged memory and issues it on
 * _NativeHandle. Register reads and writes, flash progress and ConfigureU2 run synchronously,
 * calling Begin and then End at once. Flash, U2 register, app-signal and streaming operations are
 * exposed as Begin/End/Cancel triples around the returned IAsyncResult. Open must succeed before
 * any of these, and Close resets the handle to -1. The transaction classes for flash reads and
 * writes, U1 register access and app-signal waits follow the session class.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;


namespace Agilent.BasebandStudio.N5101A.Pci
{
    public unsafe partial class PciMercurySession : Agilent.BasebandStudio.N5101A.Runtime.InternalN5101ASession
    {
        #region Constructors

        #endregion

        #region Methods

        /// <summary>
        /// Synchronous register read: Begin and End on a fresh transaction with no async state,
        /// then the value its CheckResult copied out.
        /// </summary>
        private uint ReadU1Register( int whichRegister )
        {
            ReadU1RegisterAsyncResult transaction = new ReadU1RegisterAsyncResult();
            transaction.Begin( this._NativeHandle, (uint)whichRegister, null );
            transaction.End();

            return transaction.Value;
        }

        /// <summary>
        /// Synchronous register write. Every bool setter below funnels through here with 1 or 0.
        /// </summary>
        private void WriteU1Register( int whichRegister, uint value )
        {
            WriteU1RegisterAsyncResult transaction = new WriteU1RegisterAsyncResult();
            transaction.Begin( this._NativeHandle, (uint)whichRegister, value, null );
            transaction.End();
        }

        /// <summary>
        /// Synchronous progress query shared by both flash progress methods. It returns the
        /// written/total fraction computed from the driver's byte counts.
        /// </summary>
        private double GetFlashProgress()
        {
            GetFlashProgressAsyncResult getFlashProgressTransaction = new GetFlashProgressAsyncResult();
            getFlashProgressTransaction.Begin( this._NativeHandle, null );
            getFlashProgressTransaction.End();

            return getFlashProgressTransaction.Progress;
        }

        #region N5101ASession Members

        #region Session Members

        public override void Open()
        {
            // CreateFileA needs an ANSI string in unmanaged memory. The finally block frees it
            // whether or not the open succeeds.
            IntPtr pDevicePath = Marshal.StringToHGlobalAnsi( this._DevicePath );

            try
            {
                // Requests read/write access. Share mode 0 gives exclusive use, OPEN_EXISTING
                // means only an existing device path succeeds, and FILE_FLAG_OVERLAPPED lets the
                // transaction classes issue overlapped IOCTLs.
                this._NativeHandle = new IntPtr( Module.CreateFileA( (SByte*)( pDevicePath.ToPointer() ), GENERIC_WRITE | GENERIC_READ, 0, null, OPEN_EXISTING, FILE_FLAG_OVERLAPPED, null ) );
                
                // -1 is INVALID_HANDLE_VALUE. The field already holds it when the exception is
                // thrown, so a later Close skips CloseHandle.
                if( this._NativeHandle == new IntPtr( -1 ) )
                {
                    throw new System.ComponentModel.Win32Exception();
                }
            }
            finally
            {
                Marshal.FreeHGlobal( pDevicePath );
            }
        }

        public override void Close()
        {
            // The -1 guard makes a second Close do nothing, because the handle is set to -1 right
            // after closing.
            if( this._NativeHandle != new IntPtr( -1 ) )
            {
                Module.CloseHandle( (void*)this._NativeHandle );
                this._NativeHandle = new IntPtr( -1 );
            }
        }

        #endregion

        #region FlashChannel Members

        public override IAsyncResult BeginReadFlash( uint flashOffsetInBytes, uint numBytesToRead, byte[] bytes, uint offset, object asyncState )
        {
            // The transaction pins bytes until its Cleanup, so the array stays fixed in memory
            // while the read is pending.
            ReadFlashAsyncResult transaction = new ReadFlashAsyncResult();
            transaction.Begin( this._NativeHandle, flashOffsetInBytes, numBytesToRead, bytes, offset, asyncState );

            return transaction;
        }

        public override IAsyncResult BeginWriteFlash( uint flashOffsetInBytes, uint numBytesToWrite, byte[] bytes, uint offset, object asyncState )
        {
            // The write transaction copies the data out of bytes inside Begin, so the caller's
            // array may be reused once this returns.
            WriteFlashAsyncResult transaction = new WriteFlashAsyncResult();
            transaction.Begin( this._NativeHandle, flashOffsetInBytes, numBytesToWrite, bytes, offset, asyncState );

            return transaction;
        }

        /// <summary>
        /// If the result came from a different Begin method, the as-cast yields null and End throws
        /// NullReferenceException rather than InvalidCastException. The same holds for every End
        /// and Cancel method here.
        /// </summary>
        public override void EndReadFlash( IAsyncResult asyncResult )
        {
            (asyncResult as ReadFlashAsyncResult).End();
        }

        public override void EndWriteFlash( IAsyncResult asyncResult )
        {
            (asyncResult as WriteFlashAsyncResult).End();
        }

        /// <summary>
        /// The transaction argument is not used. Read and write progress both come from a separate
        /// GET_FLASH_PROGRESS request on the session handle.
        /// </summary>
        public override double GetReadFlashProgress( IAsyncResult transaction )
        {
            return GetFlashProgress();
        }

        public override double GetWriteFlashProgress( IAsyncResult transaction )
        {
            return GetFlashProgress();
        }

        #endregion

        #region MiscChannel Members

        public override bool RearPanelLed
        {
            get
            {
                // Any nonzero register value reads as true.
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.REAR_PANEL_LED ) != 0 );
            }
            set
            {
                // true is written as 1 and false as 0.
                this.WriteU1Register( (int)Mercury.U1RegisterCodes.REAR_PANEL_LED, ( ( ( value ) ) ? ( 1u ) : ( 0u ) ) );
            }
        }

        public override bool BoardLed
        {
            get
            {
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.CONTROL_PLANE_LED ) != 0 );
            }
            set
            {
                this.WriteU1Register( (int)Mercury.U1RegisterCodes.CONTROL_PLANE_LED, ( ( value ) ? (1u) : (0u) ) );
            }
        }

        #endregion

        #region AppSignalFromU2Channel Members

        /// <summary>
        /// Signals from U2 are read-only here. Each one is a U1 register read where nonzero means
        /// true.
        /// </summary>
        public override bool AppSignal0FromU2
        {
            get
            {
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_0_FROM_VIRTEX2 ) != 0 );
            }
        }

        public override bool AppSignal1FromU2
        {
            get
            {
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_1_FROM_VIRTEX2 ) != 0 );
            }
        }

        public override bool AppSignal2FromU2
        {
            get
            {
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_2_FROM_VIRTEX2 ) != 0 );
            }
        }

        public override bool AppSignal3FromU2
        {
            get
            {
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_3_FROM_VIRTEX2 ) != 0 );
            }
        }

        /// <summary>
        /// Returns the pending transaction at once. Pass it to EndWaitForAppSignalFromU2 to finish
        /// or to CancelWaitForAppSignalFromu2 to abandon it.
        /// </summary>
        public override IAsyncResult BeginWaitForAppSignalFromU2( int whichAppSignal, object asyncState )
        {
            WaitForAppSignalFromU2AsyncResult transaction = new WaitForAppSignalFromU2AsyncResult();
            transaction.Begin( this._NativeHandle, whichAppSignal, asyncState );

            return transaction;
        }

        public override void EndWaitForAppSignalFromU2( IAsyncResult asyncResult )
        {
            (asyncResult as WaitForAppSignalFromU2AsyncResult).End();
        }

        /// <summary>
        /// Cancel is called on the transaction itself, so the same object returned by
        /// BeginWaitForAppSignalFromU2 must be passed in.
        /// </summary>
        public override void CancelWaitForAppSignalFromu2( IAsyncResult asyncResult )
        {
            (asyncResult as WaitForAppSignalFromU2AsyncResult).Cancel();
        }

        #endregion

        #region AppSignalToU2Channel Members

        public override bool AppSignal0ToU2
        {
            get
            {
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_0_TO_VIRTEX2 ) != 0 );
            }
            set
            {
                this.WriteU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_0_TO_VIRTEX2, ( ( value ) ? ( 1u ) : ( 0u ) ) ); 
            }
        }

        public override bool AppSignal1ToU2
        {
            get
            {
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_1_TO_VIRTEX2 ) != 0 );
            }
            set
            {
                this.WriteU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_1_TO_VIRTEX2, ( ( value ) ? ( 1u ) : ( 0u ) ) ); 
            }
        }

        public override bool AppSignal2ToU2
        {
            get
            {
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_2_TO_VIRTEX2 ) != 0 );
            }
            set
            {
                this.WriteU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_2_TO_VIRTEX2, ( ( value ) ? ( 1u ) : ( 0u ) ) ); 
            }
        }

        public override bool AppSignal3ToU2
        {
            get
            {
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_3_TO_VIRTEX2 ) != 0 );
            }
            set
            {
                this.WriteU1Register( (int)Mercury.U1RegisterCodes.APP_SIGNAL_3_TO_VIRTEX2, ( ( value ) ? ( 1u ) : ( 0u ) ) ); 
            }
        }

        /// <summary>
        /// Read-only flag taken from its own U1 register, where nonzero means true.
        /// </summary>
        public override bool Failsafe
        {
            get
            {
                return ( ReadU1Register( (int)Mercury.U1RegisterCodes.FAILSAFE ) != 0 );
            }
        }

        #endregion

        #region TestChannel Members

        /// <summary>
        /// Unlike the flag properties, this reads and writes the raw 32-bit register value
        /// unchanged.
        /// </summary>
        public override uint TestRegister
        {
            get
            {
                return ReadU1Register( (int)Mercury.U1RegisterCodes.TEST_REGISTER );
            }
            set
            {
                WriteU1Register( (int)Mercury.U1RegisterCodes.TEST_REGISTER, value );
            }
        }

        #endregion

        #region TemperatureChannel Members

        public override int LocalTemperature
        {
            get
            {
                // Cast from uint under the default unchecked context, so a register value of
                // 0xFFFFFFFB comes back as -5.
                return ( (int)ReadU1Register( (int)Mercury.U1RegisterCodes.LOCAL_TEMPERATURE_IN_CENTIGRADE ) );
            }
        }

        public override int RemoteTemperature
        {
            get
            {
                return ( (int)ReadU1Register( (int)Mercury.U1RegisterCodes.REMOTE_TEMPERATURE_IN_CENTIGRADE ) );
            }
        }

        #endregion

        #region VirtexChannel Members

        /// <summary>
        /// Blocks until End returns. The bytes are copied to aligned unmanaged memory in Begin, so
        /// the caller's array is not held.
        /// </summary>
        public override void ConfigureU2( byte[] bytes)
        {
            ConfigureU2AsyncResult transaction = new ConfigureU2AsyncResult();
            transaction.Begin( _NativeHandle, bytes, null );
            transaction.End();
        }

        /// <summary>
        /// Returns the pending transaction. EndReadU2Register later yields the 64-bit register
        /// value.
        /// </summary>
        public override IAsyncResult BeginReadU2Register( UInt16 address, object asyncState )
        {
            ReadU2RegisterAsyncResult transaction = new ReadU2RegisterAsyncResult();
            transaction.Begin( this._NativeHandle, address, asyncState );

            return transaction;
        }

        public override IAsyncResult BeginWriteU2Register( UInt16 address, UInt64 value, object asyncState )
        {
            WriteU2RegisterAsyncResult transaction = new WriteU2RegisterAsyncResult();
            transaction.Begin( this._NativeHandle, address, value, asyncState );

            return transaction;
        }

        public override UInt64 EndReadU2Register( IAsyncResult asyncResult )
        {
            ReadU2RegisterAsyncResult transaction = asyncResult as ReadU2RegisterAsyncResult;
            transaction.End();

            return transaction.Value;
        }

        public override void EndWriteU2Register( IAsyncResult asyncResult )
        {
            (asyncResult as WriteU2RegisterAsyncResult).End();
        }

        public override void CancelReadU2Register( IAsyncResult asyncResult )
        {
            (asyncResult as ReadU2RegisterAsyncResult).Cancel();
        }

        public override void CancelWriteU2Register( IAsyncResult asyncResult )
        {
            (asyncResult as WriteU2RegisterAsyncResult).Cancel();
        }

        #endregion

        #region StreamingBufferChannel Members

        public override Agilent.BasebandStudio.N5101A.Runtime.InternalStreamingBuffer AllocStreamingBuffer( int lengthInBytes )
        {
            // The session's stream methods accept only buffers of this type, because they cast to
            // PciStreamingBuffer.
            return new PciStreamingBuffer( lengthInBytes );
        }

        #endregion

        #region StreamFromStreamingBufferChannel Members

        public override IAsyncResult BeginStreamFromU2( Agilent.BasebandStudio.N5101A.Runtime.InternalStreamingBuffer buffer, int offset, int count, object asyncState )
        {
            StreamFromU2AsyncResult transaction = new StreamFromU2AsyncResult();
            // The as-cast gives null for any other InternalStreamingBuffer subtype, and that null
            // is what reaches Begin.
            transaction.Begin( _NativeHandle, buffer as PciStreamingBuffer, offset, count, asyncState );

            return transaction;
        }

        public override void EndStreamFromU2( IAsyncResult asyncResult )
        {
            (asyncResult as StreamFromU2AsyncResult).End();
        }

        public override void CancelStreamFromU2( IAsyncResult asyncResult )
        {
            (asyncResult as StreamFromU2AsyncResult).Cancel();
        }

        #endregion

        #region StreamToStreamingBufferChannel Members

        public override IAsyncResult BeginStreamToU2( Agilent.BasebandStudio.N5101A.Runtime.InternalStreamingBuffer buffer, int offset, int count, object asyncState )
        {
            StreamToU2AsyncResult transaction = new StreamToU2AsyncResult();
            transaction.Begin( _NativeHandle, buffer as PciStreamingBuffer, offset, count, asyncState );

            return transaction;
        }

        public override void EndStreamToU2( IAsyncResult asyncResult )
        {
            (asyncResult as StreamToU2AsyncResult).End();
        }

        public override void CancelStreamToU2( IAsyncResult asyncResult )
        {
            (asyncResult as StreamToU2AsyncResult).Cancel();
        }

        #endregion

        #endregion

        #endregion
        #region Properties

        /// <summary>
        /// Exposes the raw handle, which is -1 after Close or after a failed Open.
        /// </summary>
        public IntPtr NativeHandle
        {
            get
            {
                return this._NativeHandle;
            }

        }

        #endregion

        #region Data Members

        /// <summary>
        /// Standard Win32 access, creation and flag values for CreateFileA.
        /// </summary>
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint OPEN_EXISTING = 3;
        /// <summary>
        /// Same numeric value as GENERIC_WRITE, but it goes in the flags argument, not the access
        /// mask.
        /// </summary>
        private const uint FILE_FLAG_OVERLAPPED = 0x40000000;

        private string _DevicePath;
        /// <summary>
        /// Every transaction this session creates is issued against this handle, so Open has to
        /// succeed first.
        /// </summary>
        private IntPtr _NativeHandle;

        #endregion

        #region Destructors

        #endregion
    }

    /// <summary>
    /// Reads flash straight into a caller's array. The request struct is the IOCTL input, and the
    /// pinned array, advanced by offset, is the output buffer.
    /// </summary>
    internal unsafe class ReadFlashAsyncResult : IoctlAsyncResult
    {
        #region Constructors

        #endregion

        #region Static Methods

        #endregion

        #region Methods

        #region IoctlAsyncResult Members

        /// <summary>
        /// Frees the request and releases the pin, after which the runtime may move the caller's
        /// array again.
        /// </summary>
        protected override void Cleanup()
        {
            base.Cleanup();

            Module.delete( _ReadFlash );
            _PinnedBytes.Free();
            _NumBytesToRead = 0;
            this._ReadFlash = null;
        }

        protected override void CheckResult( uint result )
        {
            // Debug-only check that the driver returned exactly the requested number of bytes.
            System.Diagnostics.Debug.Assert( result == _NumBytesToRead );
        }

        public unsafe void Begin( IntPtr handle, uint flashOffsetInBytes, uint numBytesToRead, byte[] bytes, uint offset, object asyncState )
        {
            _NumBytesToRead = numBytesToRead;

            this._ReadFlash = (Mercury._MERCURY_READ_FLASH*)Module.@new( (uint)sizeof( Mercury._MERCURY_READ_FLASH ) );

            // MessageSize is the struct size, which is also the input length passed below.
            _ReadFlash->MessageSize = (uint)sizeof( Mercury._MERCURY_READ_FLASH );
            _ReadFlash->FlashOffsetInBytes = flashOffsetInBytes;
            _ReadFlash->NumBytesToRead = numBytesToRead;

            // Pinned so the array cannot move while the driver writes into it. The pin lasts until
            // Cleanup.
            _PinnedBytes = GCHandle.Alloc( bytes, GCHandleType.Pinned );

            // Output starts offset bytes into the array. With offset 256 and numBytesToRead 1024,
            // the driver writes bytes[256] through bytes[1279]. offset + numBytesToRead has to
            // stay within bytes.Length, because only the raw pointer reaches the driver.
            IntPtr outBuffer = new IntPtr( (void*)( (byte*)_PinnedBytes.AddrOfPinnedObject().ToPointer() + offset ) );
            IntPtr inBuffer = new IntPtr( (void*)this._ReadFlash );

            // This unqualified call resolves to the seven-argument IoctlAsyncResult.Begin.
            Begin( handle, (uint)Mercury.IoControlCodes.IOCTL_MERCURY_READ_FLASH, inBuffer, (uint)sizeof(Mercury._MERCURY_READ_FLASH), outBuffer, numBytesToRead, asyncState );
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

        private uint _NumBytesToRead = 0;
        private unsafe Mercury._MERCURY_READ_FLASH* _ReadFlash;
        private System.Runtime.InteropServices.GCHandle _PinnedBytes;

        #endregion

        #region Destructors

        #endregion
    }

    /// <summary>
    /// Sends one buffer holding a 12-byte header followed by a copy of the data to write. There is
    /// no output buffer.
    /// </summary>
    internal unsafe class WriteFlashAsyncResult : IoctlAsyncResult
    {
        #region Constructors

        public WriteFlashAsyncResult() : base()
        {
            this._InBuffer = null;
        }

        #endregion

        #region Static Methods

        #endregion

        #region Methods

        #region IoctlAsyncResult Members

        protected override void Cleanup()
        {
            base.Cleanup();
            Module.delete( _InBuffer );
            _InBuffer = null;
        }

        protected override void CheckResult( uint result )
        {
            // Debug-only check that the write returned no bytes.
            System.Diagnostics.Debug.Assert( result == 0 );
        }

        public unsafe void Begin( IntPtr handle, uint flashOffsetInBytes, uint numBytesToWrite, byte[] bytes, uint offset, object asyncState )
        {
            // The header length is fixed at 12 rather than taken from sizeof, and the payload
            // starts right after it.
            uint structSize = 12;
            // For example, 4096 data bytes give a 4108-byte buffer with the payload at bytes 12 to
            // 4107.
            UInt32 inBufferSize = numBytesToWrite + structSize;
            _InBuffer = (byte*)Module.@new( inBufferSize );

            Mercury._MERCURY_WRITE_FLASH* writeFlash = (Mercury._MERCURY_WRITE_FLASH*)_InBuffer;
            writeFlash->MessageSize = structSize;
            writeFlash->FlashOffsetInBytes = flashOffsetInBytes;
            writeFlash->NumBytesToWrite = numBytesToWrite;

            IntPtr inputBufferToCopyTo = new IntPtr( (void*)( _InBuffer + structSize ) );
            IntPtr inputBufferToCopyFrom = new IntPtr( (void*)(_InBuffer) );
            // Marshal.Copy checks the range against the array and throws
            // ArgumentOutOfRangeException if offset + numBytesToWrite runs past its end.
            Marshal.Copy( bytes, (int)offset, inputBufferToCopyTo, (int)numBytesToWrite );
            IntPtr outputBuffer = new IntPtr( 0 );
            // The whole buffer from its start, header included, is the IOCTL input, and its length
            // counts both parts.
            base.Begin( handle, (uint)Mercury.IoControlCodes.IOCTL_MERCURY_WRITE_FLASH, inputBufferToCopyFrom, inBufferSize, outputBuffer, 0, asyncState );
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

        unsafe private byte* _InBuffer;

        #endregion
    }

    /// <summary>
    /// Reads one 32-bit U1 register. A request naming the register goes in, and a single uint comes
    /// back in a separately allocated response.
    /// </summary>
    internal unsafe class ReadU1RegisterAsyncResult : IoctlAsyncResult
    {
        #region Constructors

        public ReadU1RegisterAsyncResult() : base()
        {
            this._ReadU1Register = null;
            this._ReadU1RegisterResponse = null;
            this._Value = 0;
        }

        #endregion

        #region Static Methods

        #endregion

        #region Methods

        #region IoctlAsyncResult Members

        protected override void Cleanup()
        {
            base.Cleanup();
            Module.delete( _ReadU1Register );
            Module.delete( _ReadU1RegisterResponse );
            _ReadU1Register = null;
            _ReadU1RegisterResponse = null;
        }

        protected override void CheckResult( uint result )
        {
            // Debug-only check that exactly four bytes came back. The value is then copied into
            // _Value so it outlives the unmanaged response that Cleanup frees.
            System.Diagnostics.Debug.Assert( result == sizeof( uint ) );

            this._Value = *_ReadU1RegisterResponse;
        }

        public unsafe void Begin( IntPtr handle, uint whichRegister, object asyncState )
        {
            this._ReadU1Register = (Mercury._MERCURY_READ_U1_REGISTER*)Module.@new( (uint)sizeof( Mercury._MERCURY_READ_U1_REGISTER ) );
            *_ReadU1Register = new Mercury._MERCURY_READ_U1_REGISTER();

            _ReadU1Register->MessageSize = (uint)sizeof( Mercury._MERCURY_READ_U1_REGISTER );
            _ReadU1Register->RegisterCode = whichRegister;

            // The response is zeroed before the call, so a reply that was never filled reads as 0.
            this._ReadU1RegisterResponse = (uint*)Module.@new( sizeof( UInt32 ) );
            *_ReadU1RegisterResponse = 0;

            IntPtr outBuffer = new IntPtr( (void*)this._ReadU1RegisterResponse );
            IntPtr inBuffer = new IntPtr( (void*)this._ReadU1Register);
            base.Begin( handle, (uint)Mercury.IoControlCodes.IOCTL_MERCURY_READ_U1_REGISTER, inBuffer, (uint)sizeof( Mercury._MERCURY_READ_U1_REGISTER ), outBuffer, sizeof( uint), asyncState );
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

        private unsafe Mercury._MERCURY_READ_U1_REGISTER* _ReadU1Register;
        private unsafe UInt32* _ReadU1RegisterResponse;
        private uint _Value;

        #endregion

        #region Destructors

        #endregion

        /// <summary>
        /// Stays 0 until CheckResult copies the register value in.
        /// </summary>
        public uint Value { get { return this._Value; } }
    }

    /// <summary>
    /// Writes one 32-bit U1 register. The register code and value travel in the request struct, and
    /// nothing comes back.
    /// </summary>
    internal unsafe class WriteU1RegisterAsyncResult : IoctlAsyncResult
    {
        #region Constructors

        public WriteU1RegisterAsyncResult() : base()
        {
            _WriteU1Register = null;
        }

        #endregion

        #region Static Methods

        #endregion

        #region Methods

        #region IoctlAsyncResult Members

        protected override void Cleanup()
        {
            base.Cleanup();
            Module.delete( _WriteU1Register );
            _WriteU1Register = null;
        }

        protected override void CheckResult( uint result )
        {
            // Debug-only check that no output bytes were returned.
            System.Diagnostics.Debug.Assert( result == 0 );
        }

        public unsafe void Begin( IntPtr handle, uint whichRegister, uint value, object asyncState )
        {
            this._WriteU1Register = (Mercury._MERCURY_WRITE_U1_REGISTER*)Module.@new( (uint)sizeof( Mercury._MERCURY_WRITE_U1_REGISTER ) );
            *_WriteU1Register = new Mercury._MERCURY_WRITE_U1_REGISTER();

            _WriteU1Register->MessageSize = (uint)sizeof( Mercury._MERCURY_WRITE_U1_REGISTER );
            _WriteU1Register->RegisterCode = whichRegister;
            _WriteU1Register->Value = value;

            IntPtr inBuffer = new IntPtr( (void*)this._WriteU1Register );
            IntPtr outBuffer = new IntPtr( 0 );
            base.Begin( handle, (uint)Mercury.IoControlCodes.IOCTL_MERCURY_WRITE_U1_REGISTER, inBuffer, (uint)sizeof(Mercury._MERCURY_WRITE_U1_REGISTER), outBuffer, 0, asyncState );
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

        private unsafe Mercury._MERCURY_WRITE_U1_REGISTER* _WriteU1Register;

        #endregion

        #region Destructors

        #endregion
    }

    /// <summary>
    /// Issues the app-signal wait for one signal code. It has no output, and its result goes to the
    /// status checker instead of a byte-count check.
    /// </summary>
    internal unsafe class WaitForAppSignalFromU2AsyncResult : IoctlAsyncResult
    {
        #region Constructors

        public WaitForAppSignalFromU2AsyncResult() : base()
        {
            _WaitForAppSignalInput = null;
        }

        #endregion

        #region Static Methods

        #endregion

        #region Methods

        #region IoctlAsyncResult Members

        protected override void Cleanup()
        {
            base.Cleanup();
            Module.delete( _WaitForAppSignalInput );
            _WaitForAppSignalInput = null;
        }

        protected override void CheckResult( uint result )
        {
            MercuryStatusChecker.CheckStatus( result );
        }

        public unsafe void Begin( IntPtr handle, int whichAppSignal, object asyncState )
        {
            this._WaitForAppSignalInput = (Mercury._MERCURY_WAIT_FOR_APP_SIGNAL_INPUT*)Module.@new( (uint)sizeof( Mercury._MERCURY_WAIT_FOR_APP_SIGNAL_INPUT ) );

            _WaitForAppSignalInput->MessageSize = (uint)sizeof( Mercury._MERCURY_WAIT_FOR_APP_SIGNAL_INPUT );
            // The caller's signal number is passed on unchanged; no range check happens here.
            _WaitForAppSignalInput->AppSignalCode = whichAppSignal;

            IntPtr inBuffer = new IntPtr( (void*)_WaitForAppSignalInput );
            IntPtr outBuffer = new IntPtr( 0 );
            base.Begin( handle, (uint)Mercury.IoControlCodes.IOCTL_MERCURY_WAIT_FOR_APP_SIGNAL, inBuffer, (uint)sizeof(Mercury._MERCURY_WAIT_FOR_APP_SIGNAL_INPUT), outBuffer, 0, asyncState );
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

        private unsafe Mercury._MERCURY_WAIT_FOR_APP_SIGNAL_INPUT* _WaitForAppSignalInput;

        #endregion

        #region Destructors

        #endregion
    }
}
