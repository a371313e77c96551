// The card driver's interface: I/O control codes, U1 register codes and the request and
// response structures, laid out as the driver reads and writes them.
namespace Mercury
{
    /// <summary>
    /// Control codes sent to the driver with each request. The driver acts on these exact values,
    /// so they must not be renumbered.
    /// </summary>
    public enum IoControlCodes : uint
    {
        IOCTL_MERCURY_CONFIGURE_U2 = 0x222001,
        IOCTL_MERCURY_READ_FLASH = 0x222006,
        IOCTL_MERCURY_WRITE_FLASH = 0x222008,
        IOCTL_MERCURY_GET_FLASH_PROGRESS = 0x22200C,
        IOCTL_MERCURY_READ_U1_REGISTER = 0x222010,
        IOCTL_MERCURY_WRITE_U1_REGISTER = 0x222014,
        IOCTL_MERCURY_WAIT_FOR_APP_SIGNAL = 0x222018,
        IOCTL_MERCURY_READ_U2_REGISTER = 0x222024,
        IOCTL_MERCURY_WRITE_U2_REGISTER = 0x222028
    }

    /// <summary>
    /// Members take implicit values from 0 in declaration order, so inserting or reordering one
    /// changes the code of every member after it.
    /// </summary>
    public enum U1RegisterCodes
    {
        REAR_PANEL_LED,
        CONTROL_PLANE_LED,
        APP_SIGNAL_0_FROM_VIRTEX2,
        APP_SIGNAL_1_FROM_VIRTEX2,
        APP_SIGNAL_2_FROM_VIRTEX2,
        APP_SIGNAL_3_FROM_VIRTEX2,
        APP_SIGNAL_0_TO_VIRTEX2,
        APP_SIGNAL_1_TO_VIRTEX2,
        APP_SIGNAL_2_TO_VIRTEX2,
        APP_SIGNAL_3_TO_VIRTEX2,
        FAILSAFE,
        TEST_REGISTER,
        LOCAL_TEMPERATURE_IN_CENTIGRADE,
        REMOTE_TEMPERATURE_IN_CENTIGRADE
    }

    public static class Interface
    {
        /// <summary>
        /// The device interface class of the card: {6C3E2A50-8B1D-4F27-9E0A-5101A0000001}.
        /// </summary>
        public static unsafe _GUID Guid
        {
            // Builds a new structure on each read. The fixed Data4 buffer cannot take an array
            // directly, so its eight bytes are copied one at a time.
            get
            {
                _GUID guid = new _GUID();
                guid.Data1 = 0x6C3E2A50;
                guid.Data2 = 0x8B1D;
                guid.Data3 = 0x4F27;
                byte[] data4 = { 0x9E, 0x0A, 0x51, 0x01, 0xA0, 0x00, 0x00, 0x01 };
                for (int i = 0; i < 8; i++)
                    guid.Data4[i] = data4[i];
                return guid;
            }
        }
    }

    /// <summary>
    /// Field order and types in these structures set the byte layout the driver reads, so fields
    /// must not be reordered or retyped.
    /// </summary>
    public struct _MERCURY_U2_HEADER
    {
        public uint MessageType;
    }

    /// <summary>
    /// Natural alignment adds two trailing bytes after U2Address, making this structure 8 bytes
    /// long.
    /// </summary>
    public struct _MERCURY_READ_U2_REGISTER
    {
        public _MERCURY_U2_HEADER Header;
        public ushort U2Address;
    }

    /// <summary>
    /// Natural alignment puts four padding bytes between Status and U2Value, so U2Value sits at
    /// offset 8 and the structure is 16 bytes.
    /// </summary>
    public struct _MERCURY_READ_U2_REGISTER_RESPONSE
    {
        public uint Status;
        public ulong U2Value;
    }

    /// <summary>
    /// Padding after U2Address places U2Value at offset 8, giving 16 bytes;
    /// WriteU2RegisterAsyncResult passes this sizeof as the request length.
    /// </summary>
    public struct _MERCURY_WRITE_U2_REGISTER
    {
        public _MERCURY_U2_HEADER Header;
        public ushort U2Address;
        public ulong U2Value;
    }

    public struct _MERCURY_WRITE_U2_REGISTER_RESPONSE
    {
        public uint Status;
    }

    public struct _MERCURY_READ_FLASH
    {
        public uint MessageSize;
        public uint FlashOffsetInBytes;
        public uint NumBytesToRead;
    }

    /// <summary>
    /// The bytes to write follow this header in the same buffer.
    /// </summary>
    public struct _MERCURY_WRITE_FLASH
    {
        public uint MessageSize;
        public uint FlashOffsetInBytes;
        public uint NumBytesToWrite;
    }

    public struct _MERCURY_READ_U1_REGISTER
    {
        public uint MessageSize;
        public uint RegisterCode;
    }

    public struct _MERCURY_WRITE_U1_REGISTER
    {
        public uint MessageSize;
        public uint RegisterCode;
        public uint Value;
    }

    public struct _MERCURY_WAIT_FOR_APP_SIGNAL_INPUT
    {
        public uint MessageSize;
        public int AppSignalCode;
    }

    public struct _MERCURY_GET_FLASH_PROGRESS_RESPONSE
    {
        public uint BytesWritten;
        public uint BytesToWrite;
    }
}
