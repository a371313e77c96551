/*
 * Declares the native entry points that the streaming and register classes call. The kernel32 and
 * setupapi imports find devices by interface class, open them, and issue overlapped reads, writes
 * and device I/O control requests. The C runtime imports provide plain and aligned heap
 * allocation. SetLastError = true keeps each Win32 error code so that Marshal.GetLastWin32Error
 * can read it after a call returns zero or an invalid handle.
 */
using System.Security;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal class Module
{
  /// <summary>
  /// When the handle was opened for overlapped I/O and an _OVERLAPPED pointer is passed, this can
  /// return zero with ERROR_IO_PENDING before the request finishes. The final byte count then comes
  /// from GetOverlappedResult.
  /// </summary>
  [DllImport("kernel32", SetLastError = true)]
  public unsafe static extern int DeviceIoControl(void* device, uint ioControlCode, void* inBuffer, uint inBufferSize, void* outBuffer, uint outBufferSize, uint* bytesReturned, _OVERLAPPED* overlapped);
  /// <summary>
  /// Cancels only the I/O on this handle that the calling thread started; the cancelled operations
  /// still complete through their overlapped structures.
  /// </summary>
  [DllImport("kernel32", SetLastError = true)]
  public unsafe static extern int CancelIo(void* file);
  /// <summary>
  /// A nonzero wait blocks until the operation finishes; zero returns at once and fails with
  /// ERROR_IO_INCOMPLETE while it is still running.
  /// </summary>
  [DllImport("kernel32", SetLastError = true)]
  public unsafe static extern int GetOverlappedResult(void* file, _OVERLAPPED* overlapped, uint* numberOfBytesTransferred, int wait);
  /// <summary>
  /// Releases the set returned by SetupDiGetClassDevsA; each set obtained must be passed here once.
  /// </summary>
  [DllImport("setupapi", SetLastError = true)]
  public unsafe static extern int SetupDiDestroyDeviceInfoList(void* deviceInfoSet);
  /// <summary>
  /// The A suffix means the enumerator and the paths that come back are ANSI strings; failure
  /// returns INVALID_HANDLE_VALUE, not null.
  /// </summary>
  [DllImport("setupapi", SetLastError = true)]
  public unsafe static extern void* SetupDiGetClassDevsA(_GUID* ClassGuid, sbyte* Enumerator, HWND__* hwndParent, uint flags);
  /// <summary>
  /// Callers step memberIndex upward from 0; the call returns zero with ERROR_NO_MORE_ITEMS once
  /// the index passes the last interface.
  /// </summary>
  [DllImport("setupapi", SetLastError = true)]
  public unsafe static extern int SetupDiEnumDeviceInterfaces(void* deviceInfoSet, _SP_DEVINFO_DATA* deviceInfoData, _GUID* interfaceClassGuid, uint memberIndex, _SP_DEVICE_INTERFACE_DATA* deviceInterfaceData);
  /// <summary>
  /// Usually called twice: first with a null detail buffer to learn requiredSize, then with a
  /// buffer of that size whose cbSize is set to the structure size.
  /// </summary>
  [DllImport("setupapi", SetLastError = true)]
  public unsafe static extern int SetupDiGetDeviceInterfaceDetailA(void* deviceInfoSet, _SP_DEVICE_INTERFACE_DATA* deviceInterfaceData, _SP_DEVICE_INTERFACE_DETAIL_DATA_A* deviceInterfaceDetailData, uint deviceInterfaceDetailDataSize, uint* requiredSize, _SP_DEVINFO_DATA* deviceInfoData);
  [DllImport("setupapi", SetLastError = true)]
  public unsafe static extern int SetupDiGetDeviceRegistryPropertyA(void* deviceInfoSet, _SP_DEVINFO_DATA* deviceInfoData, uint property, uint* propertyRegDataType, byte* propertyBuffer, uint propertyBufferSize, uint* requiredSize);
  [DllImport("kernel32", SetLastError = true)]
  public unsafe static extern int CloseHandle(void* @object);
  /// <summary>
  /// Takes an ANSI path, such as the device path from the interface detail data, and returns
  /// INVALID_HANDLE_VALUE on failure.
  /// </summary>
  [DllImport("kernel32", SetLastError = true)]
  public unsafe static extern void* CreateFileA(sbyte* fileName, uint desiredAccess, uint shareMode, _SECURITY_ATTRIBUTES* securityAttributes, uint creationDisposition, uint flagsAndAttributes, void* templateFile);
  /// <summary>
  /// With a non-null overlapped pointer, the bytes-read pointer may be null, and the count is read
  /// later from GetOverlappedResult.
  /// </summary>
  [DllImport("kernel32", SetLastError = true)]
  public unsafe static extern int ReadFile(void* file, void* buffer, uint numberOfBytesToRead, uint* numberOfBytesRead, _OVERLAPPED* overlapped);
  [DllImport("kernel32", SetLastError = true)]
  public unsafe static extern int WriteFile(void* file, void* buffer, uint numberOfBytesToWrite, uint* numberOfBytesWritten, _OVERLAPPED* overlapped);
  /// <summary>
  /// These are native functions of the C runtime. SuppressUnmanagedCodeSecurity skips
  /// the security stack walk on each call.
  /// </summary>
  [DllImport("msvcrt", EntryPoint = "_aligned_free")]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern void _aligned_free(void* p0);
  /// <summary>
  /// Takes the size, then an alignment that must be a power of two; the block must be released with
  /// _aligned_free, never with free or delete.
  /// </summary>
  [DllImport("msvcrt", EntryPoint = "_aligned_malloc")]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern void* _aligned_malloc(uint p0, uint p1);
  [DllImport("msvcrt", EntryPoint = "free")]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern void delete(void* p0);
  /// <summary>
  /// Binds to C malloc: the returned memory is not zeroed, and null is returned when allocation
  /// fails.
  /// </summary>
  [DllImport("msvcrt", EntryPoint = "malloc")]
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern void* @new(uint p0);
  /// <summary>
  /// These entries carry no DllImport; MethodImplOptions.Unmanaged marks them as implemented in
  /// native code.
  /// </summary>
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern void __CxxUnregisterExceptionObject(void* p0, int p1);
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern int __CxxRegisterExceptionObject(void* p0, void* p1);
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public static extern int __CxxQueryExceptionSize();
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern int __CxxDetectRethrow(void* p0);
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern void free(void* p0);
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern void* malloc(uint p0);
  [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
  public unsafe static extern int ac(void* p0, uint p1, void* p2);
}
