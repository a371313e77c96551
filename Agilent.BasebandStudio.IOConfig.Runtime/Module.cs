using System.Runtime.InteropServices;


/// <summary>
/// Extern declarations with no bodies here; DllImport binds them to the native licence library
/// (bslicense.dll, the stand-in of stubs/licence under Mono). Unmanaged marks each as native code, and PreserveSig
/// keeps the declared signature, so returns such as int come back as the raw value rather than as
/// an HRESULT that would be turned into an exception. SuppressUnmanagedCodeSecurity skips the
/// unmanaged-code permission stack walk on every call, so any caller that reaches these methods
/// runs them without that check.
/// </summary>
class Module {
	[DllImport("bslicense.dll")]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig|System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void delete(void* p0);

	[DllImport("bslicense.dll")]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig|System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int d(sbyte* p0, sbyte* p1, sbyte* p2);

	/// <summary>
	/// Its pointer result is passed back to delete by BasebandStudioLicenseManager.
	/// </summary>
	[DllImport("bslicense.dll")]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig|System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void* @new(uint p0);

	[DllImport("bslicense.dll")]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig|System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe sbyte* e(int p0);

	[DllImport("bslicense.dll")]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig|System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe void f(sbyte* p0, sbyte* p1, sbyte* p2, sbyte* p3);

	[DllImport("bslicense.dll")]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig|System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe sbyte** g();

	[DllImport("bslicense.dll")]
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig|System.Runtime.CompilerServices.MethodImplOptions.Unmanaged), System.Security.SuppressUnmanagedCodeSecurityAttribute]
	public static extern unsafe int h(void* p0, uint p1, void* p2);
}
