/*
 * Handles the native side of talking to the PCI card: finding its device interfaces through
 * SetupAPI, running driver requests as overlapped I/O, and turning driver status codes into
 * exceptions. A request goes through Begin and then End or Cancel. Begin allocates an
 * OverlappedWithEvent and starts the operation, and End waits on its event and checks the result.
 * Every exit path runs Cleanup and frees the OVERLAPPED block. Request buffers live in native
 * memory or pinned arrays, so they keep their address while a request is pending.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using Agilent.BasebandStudio.N5101A.Runtime;

namespace Agilent.BasebandStudio.N5101A.Pci
{
    internal unsafe partial class OverlappedWithEvent
    {
        /// <summary>
        /// The OVERLAPPED block is native memory, so it stays put while the driver holds it.
        /// </summary>
        public OverlappedWithEvent()
        {
            // The block is zeroed right after allocation, because Windows expects the offsets and
            // internal fields of an OVERLAPPED to start at zero.
            _Overlapped = (_OVERLAPPED*)Module.@new( (uint)sizeof( _OVERLAPPED ) );
            *_Overlapped = new _OVERLAPPED();
            _Event = new ManualResetEvent( false );
            // GetOverlappedResult waits on this event while a request is pending.
            _Overlapped->hEvent = _Event.Handle.ToPointer();
        }

        public uint Status
        {
            get
            {
                // Internal holds the status Windows records for the request. Fail passes it to
                // MercuryStatusChecker, so a card error takes precedence over the Win32 error.
                return (uint)_Overlapped->Internal;
            }
        }

        /// <summary>
        /// Frees the OVERLAPPED block; the event stays usable for IsCompleted.
        /// </summary>
        public void Dispose()
        {
            // Status and Overlapped must not be used after this. End, Cancel and Fail each call it
            // as their last step.
            Module.delete( _Overlapped );
            _Overlapped = null;
        }
    }

    internal abstract unsafe partial class OverlappedAsyncResult
    {
        /// <summary>
        /// Win32 error meaning an overlapped request has started but not finished; any other error
        /// fails the request at once.
        /// </summary>
        private const int ERROR_IO_PENDING = 997;

        /// <summary>
        /// Starts the request. A pending request is waited for on a pool thread, which then sets
        /// the event: the driver cannot signal a managed wait handle.
        /// </summary>
        protected internal virtual void Begin( IntPtr handle, object asyncState )
        {
            _Handle = handle;
            _AsyncState = asyncState;
            _OverlappedWithEvent = new OverlappedWithEvent();

            // A true result means the operation finished inside the call, so the event is set now
            // and End will not block.
            if( BeginOperation( handle, _OverlappedWithEvent.Overlapped ) )
            {
                _CompletedSynchronously = true;
                _OverlappedWithEvent.Event.Set();
            }
            else
            {
                int error = Marshal.GetLastWin32Error();

                // Fail always throws, so a real error never reaches the pool-thread wait below.
                if( error != ERROR_IO_PENDING )
                    Fail( error );

                // The delegate captures this local and the handle parameter, so it works on the
                // objects this call created.
                OverlappedWithEvent overlappedWithEvent = _OverlappedWithEvent;
                ThreadPool.QueueUserWorkItem( delegate
                {
                    uint bytes;
                    // The last argument 1 makes GetOverlappedResult block until the request
                    // completes; only then is the event set for End or Cancel.
                    Module.GetOverlappedResult( handle.ToPointer(), (_OVERLAPPED*)overlappedWithEvent.Overlapped.ToPointer(), &bytes, 1 );
                    overlappedWithEvent.Event.Set();
                } );
            }
        }

        /// <summary>
        /// Waits for the request, checks its result and releases it.
        /// </summary>
        protected internal virtual void End()
        {
            // Returns at once for a request that finished in Begin; otherwise blocks until the
            // pool thread has seen completion.
            _OverlappedWithEvent.Event.WaitOne();

            uint bytes;
            // The request is complete by now, so this call only collects the byte count and the
            // outcome without waiting.
            if( Module.GetOverlappedResult( _Handle.ToPointer(), (_OVERLAPPED*)_OverlappedWithEvent.Overlapped.ToPointer(), &bytes, 1 ) == 0 )
                Fail( Marshal.GetLastWin32Error() );

            // The finally frees the request's resources whether CheckResult accepts the byte count
            // or throws.
            try
            {
                CheckResult( bytes );
            }
            finally
            {
                Cleanup();
                _OverlappedWithEvent.Dispose();
            }
        }

        /// <summary>
        /// Cancels the request and waits until the driver has let go of it.
        /// </summary>
        protected internal virtual void Cancel()
        {
            uint bytes;
            // CancelIo only asks for cancellation and returns, so the blocking GetOverlappedResult
            // after it is what holds until the request has ended.
            Module.CancelIo( _Handle.ToPointer() );
            Module.GetOverlappedResult( _Handle.ToPointer(), (_OVERLAPPED*)_OverlappedWithEvent.Overlapped.ToPointer(), &bytes, 1 );
            // Also waits for a pending request's pool thread to set the event, so that thread has
            // finished with the block before Dispose frees it.
            _OverlappedWithEvent.Event.WaitOne();
            Cleanup();
            _OverlappedWithEvent.Dispose();
        }

        /// <summary>
        /// A failed request throws the card's error if the driver gave one, else the Win32 error.
        /// </summary>
        private void Fail( int error )
        {
            // Read before Dispose frees the block that holds the status.
            uint status = _OverlappedWithEvent.Status;
            // Leaves the event signalled, so any later WaitOne on it returns instead of blocking.
            _OverlappedWithEvent.Event.Set();
            Cleanup();
            _OverlappedWithEvent.Dispose();
            // Throws here for a card error; for any other status, control falls through to the
            // Win32 exception.
            MercuryStatusChecker.CheckStatus( status );
            throw new Win32Exception( error );
        }
    }

    internal partial class MercuryStatusChecker
    {
        /// <summary>
        /// Card errors come as 0xE0000000 | N5101AError; any other value (success, a byte count)
        /// passes.
        /// </summary>
        public static void CheckStatus( uint status )
        {
            // Example: 0xE0000003 has all three top bits set and goes on as code 3, while
            // 0x00000200 has none of them and returns.
            if( ( status & 0xE0000000 ) != 0xE0000000 )
                return;

            // For a uint, ~0xE0000000 is 0x1FFFFFFF, which keeps the low 29 bits as the error
            // code.
            N5101AError error = (N5101AError)( status & ~0xE0000000 );
            string message;

            switch( error )
            {
                case N5101AError.DeviceNotFound: message = "Device not found"; break;
                case N5101AError.SimulationConfiguration: message = "Simulation configuration error"; break;
                case N5101AError.NotQwordAligned: message = "Not qword aligned"; break;
                case N5101AError.DoneDidNotGoHigh: message = "DONE did not go high"; break;
                case N5101AError.InitDeasserted: message = "INIT deasserted"; break;
                case N5101AError.NoTargetResponse: message = "No target response"; break;
                // A code with no case becomes Critical, so the exception always carries a named
                // error.
                default: error = N5101AError.Critical; message = "Critical error"; break;
            }

            throw new N5101AException( error, message );
        }
    }

    public partial class PciMercuryExplorer
    {
        private const uint DIGCF_PRESENT = 0x2;
        private const uint DIGCF_DEVICEINTERFACE = 0x10;
        private const uint SPDRP_LOCATION_INFORMATION = 0x0D;
        private const uint SPDRP_BUSNUMBER = 0x15;
        private const uint SPDRP_ADDRESS = 0x1C;

        /// <summary>
        /// Adds a PciMercuryResource for every present card interface.
        /// </summary>
        public unsafe void Discover( ArrayList resourceList )
        {
            _GUID guid = Mercury.Interface.Guid;
            // Asks only for present devices that expose the card's interface class; the outer
            // finally destroys the set.
            void* deviceInfoSet = Module.SetupDiGetClassDevsA( &guid, null, null, DIGCF_PRESENT | DIGCF_DEVICEINTERFACE );

            // SetupDiGetClassDevsA returns INVALID_HANDLE_VALUE on failure, and in that case no
            // resources are added.
            if( deviceInfoSet == (void*)-1 )
                return;

            try
            {
                _SP_DEVICE_INTERFACE_DATA interfaceData = new _SP_DEVICE_INTERFACE_DATA();
                interfaceData.cbSize = (uint)sizeof( _SP_DEVICE_INTERFACE_DATA );

                // The loop ends when SetupDiEnumDeviceInterfaces returns 0, which happens once
                // index passes the last interface.
                for( uint index = 0; Module.SetupDiEnumDeviceInterfaces( deviceInfoSet, null, &guid, index, &interfaceData ) != 0; index++ )
                {
                    uint requiredSize = 0;
                    // This first call has no buffer and only reports the size the variable-length
                    // detail needs, device path included.
                    Module.SetupDiGetDeviceInterfaceDetailA( deviceInfoSet, &interfaceData, null, 0, &requiredSize, null );

                    _SP_DEVICE_INTERFACE_DETAIL_DATA_A* detail = (_SP_DEVICE_INTERFACE_DETAIL_DATA_A*)Module.@new( requiredSize );
                    try
                    {
                        // cbSize must be the size of the fixed structure, not requiredSize;
                        // SetupAPI rejects the call otherwise.
                        detail->cbSize = (uint)sizeof( _SP_DEVICE_INTERFACE_DETAIL_DATA_A );
                        _SP_DEVINFO_DATA infoData = new _SP_DEVINFO_DATA();
                        infoData.cbSize = (uint)sizeof( _SP_DEVINFO_DATA );

                        // continue still runs the finally below, so the detail buffer is freed for
                        // a skipped interface too.
                        if( Module.SetupDiGetDeviceInterfaceDetailA( deviceInfoSet, &interfaceData, detail, requiredSize, null, &infoData ) == 0 )
                            continue;

                        // Starting at 0 means a failed property read yields bus 0 and device 0,
                        // and the zero byte below makes the location an empty string.
                        uint busNumber = 0;
                        uint address = 0;
                        byte* location = stackalloc byte[256];
                        location[0] = 0;
                        Module.SetupDiGetDeviceRegistryPropertyA( deviceInfoSet, &infoData, SPDRP_BUSNUMBER, null, (byte*)&busNumber, sizeof( uint ), null );
                        Module.SetupDiGetDeviceRegistryPropertyA( deviceInfoSet, &infoData, SPDRP_ADDRESS, null, (byte*)&address, sizeof( uint ), null );
                        Module.SetupDiGetDeviceRegistryPropertyA( deviceInfoSet, &infoData, SPDRP_LOCATION_INFORMATION, null, location, 255, null );

                        // The PCI address holds the device number in its high word.
                        resourceList.Add( new PciMercuryResource( new string( detail->DevicePath ), (int)busNumber, (int)( address >> 16 ), new string( (sbyte*)location ), new Hashtable() ) );
                    }
                    finally
                    {
                        Module.delete( detail );
                    }
                }
            }
            finally
            {
                Module.SetupDiDestroyDeviceInfoList( deviceInfoSet );
            }
        }
    }

    public partial class PciMercuryAddress
    {
        public PciMercuryAddress( int busNumber, int deviceNumber ) : base( CreateChildren( busNumber, deviceNumber ) )
        {
            _BusNumber = busNumber;
            _DeviceNumber = deviceNumber;
        }
    }

    public unsafe partial class PciMercurySession
    {
        public PciMercurySession( string devicePath )
        {
            _DevicePath = devicePath;
            // -1 is INVALID_HANDLE_VALUE, which marks the session as not yet opened.
            _NativeHandle = new IntPtr( -1 );
        }
    }

    internal partial class PciStreamingBuffer
    {
        /// <summary>
        /// The array gets 8 spare bytes so the buffer can start on a qword boundary.
        /// </summary>
        public PciStreamingBuffer( int lengthInBytes )
        {
            _Bytes = new byte[lengthInBytes + 8];
            // Pinning keeps the array at one address, so the offset computed from it stays valid
            // for the buffer's lifetime.
            _PinnedBytes = GCHandle.Alloc( _Bytes, GCHandleType.Pinned );
            // Example: an address of 3 mod 8 gives (8 - 3) % 8 = 5, so the buffer starts 5 bytes
            // in. An aligned address gives (8 - 0) % 8 = 0, and the outer % 8 turns 8 into 0. The
            // largest offset, 7, fits in the 8 spare bytes.
            _Offset = (int)( ( 8 - _PinnedBytes.AddrOfPinnedObject().ToInt64() % 8 ) % 8 );
            _Length = lengthInBytes;
        }
    }

    internal partial class WriteU2RegisterAsyncResult
    {
        public unsafe void Begin( IntPtr handle, ushort address, ulong value, object asyncState )
        {
            // Request and response are allocated in native memory so they keep their addresses
            // while the driver works on them.
            _WriteU2Register = (Mercury._MERCURY_WRITE_U2_REGISTER*)global::Module.@new( (uint)sizeof( Mercury._MERCURY_WRITE_U2_REGISTER ) );

            _WriteU2Register->Header.MessageType = 9;
            _WriteU2Register->U2Address = address;
            _WriteU2Register->U2Value = value;

            _WriteU2RegisterResponse = (Mercury._MERCURY_WRITE_U2_REGISTER_RESPONSE*)global::Module.@new( (uint)sizeof( Mercury._MERCURY_WRITE_U2_REGISTER_RESPONSE ) );

            // Both byte sizes come from sizeof, so they follow the structure layouts in Mercury
            // and tell the driver each buffer's length.
            base.Begin( handle, (uint)Mercury.IoControlCodes.IOCTL_MERCURY_WRITE_U2_REGISTER, new IntPtr( _WriteU2Register ), (uint)sizeof( Mercury._MERCURY_WRITE_U2_REGISTER ), new IntPtr( _WriteU2RegisterResponse ), (uint)sizeof( Mercury._MERCURY_WRITE_U2_REGISTER_RESPONSE ), asyncState );
        }
    }
}
