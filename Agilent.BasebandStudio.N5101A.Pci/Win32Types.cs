// Win32 structures used by Module's kernel32/setupapi entry points, laid out as in the Windows
// headers (natural alignment).

public struct _OVERLAPPED
{
    /// <summary>
    /// Windows stores the request's status code here, and OverlappedWithEvent.Status reads it back.
    /// </summary>
    public System.UIntPtr Internal;
    public System.UIntPtr InternalHigh;
    public uint Offset;
    public uint OffsetHigh;
    /// <summary>
    /// The event handle that GetOverlappedResult waits on; OverlappedWithEvent fills it from a
    /// ManualResetEvent.
    /// </summary>
    public unsafe void* hEvent;
}

public struct _GUID
{
    public uint Data1;
    public ushort Data2;
    public ushort Data3;
    public unsafe fixed byte Data4[8];
}

public struct _SECURITY_ATTRIBUTES
{
    public uint nLength;
    public unsafe void* lpSecurityDescriptor;
    public int bInheritHandle;
}

public struct _SP_DEVINFO_DATA
{
    /// <summary>
    /// cbSize must be set to this structure's size before the structure is passed to SetupAPI, as
    /// Discover does.
    /// </summary>
    public uint cbSize;
    public _GUID ClassGuid;
    public uint DevInst;
    public System.UIntPtr Reserved;
}

public struct _SP_DEVICE_INTERFACE_DATA
{
    public uint cbSize;
    public _GUID InterfaceClassGuid;
    public uint Flags;
    public System.UIntPtr Reserved;
}

public struct _SP_DEVICE_INTERFACE_DETAIL_DATA_A
{
    public uint cbSize;
    /// <summary>
    /// Declared with one element, but the path runs past the end of the structure into the buffer
    /// Discover allocates at the size SetupAPI reports.
    /// </summary>
    public unsafe fixed sbyte DevicePath[1];
}

public struct HWND__
{
    public int unused;
}

public struct _s__ThrowInfo
{
    public uint attributes;
}
