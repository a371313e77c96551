/*
 * Declares native C runtime, C++ library and CLR entry points, and wraps them in managed code for
 * a mixed-mode module. The code falls into three groups: numeric helpers, module load and unload
 * plumbing, and a reference-counted lock object. The numeric helpers are floating modulo, Gaussian
 * random numbers, Bessel functions of the first kind, the incomplete gamma function with its
 * series and continued-fraction halves, and overflow-resistant hypotenuse. Load and unload run
 * through adt, ads, adp and adr, which share the counter uv, the flags ur, uu and ve, and a
 * GCHandle slot holding the current failure message. Exit-callback lists are allocated by
 * _initatexit_m and _initatexit_app_domain, and the lock object is counted by aem/aen through yu.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using std;
using g;

internal partial class Module1
{
	/// <summary>
	/// Set to Progress.State.Reset by adc.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State uc;

	/// <summary>
	/// Cleared by adb.
	/// </summary>
	[FixedAddressValueType]
	internal static bool ue;

	/// <summary>
	/// Set to Progress.State.Reset by adg.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State uh;

	/// <summary>
	/// Set to Progress.State.Reset by ade.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State uk;

	/// <summary>
	/// One-shot guard for adr. Interlocked.Exchange sets it to 1, so the exit work runs at most
	/// once until ada sets it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int un;

	/// <summary>
	/// Gate read by adr: while it is 0 the unload handler does nothing. acz sets it to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int up;

	/// <summary>
	/// Set to Progress.State.Reset by adf.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State us;

	/// <summary>
	/// Capacity of the app-domain exit list, set to 32 entries by _initatexit_app_domain.
	/// </summary>
	[FixedAddressValueType]
	internal static ulong __exit_list_size_app_domain;

	/// <summary>
	/// Start of the app-domain exit list. It holds the value returned by _encode_pointer, not the
	/// raw buffer address.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate* managed<void>* __onexitbegin_app_domain;

	/// <summary>
	/// End of the app-domain exit list. It starts equal to the begin pointer, which marks an empty
	/// list.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static delegate* managed<void>* __onexitend_app_domain;

	/// <summary>
	/// Nesting count for the lock object. aem raises it, and aen or aet lower it, calling aek when
	/// it reaches zero.
	/// </summary>
	[FixedAddressValueType]
	internal static int yu;

	/// <summary>
	/// Pointer form of a GCHandle. aeg turns it back into a handle when it is non-null, and aeh and
	/// aem clear it.
	/// </summary>
	[FixedAddressValueType]
	internal unsafe static void* yv;

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?_GetGammaE@?$nm_TSDFMorseChar@$11@@@@Q4AEKPBD@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe ulong aew(sbyte* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?_Yax@?$_Iosb@H@std@@QAB_NABW4_Iostate@12@@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool aex(int* p0, int* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?good@ios_base@std@@QBE_NXZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool aey(ios_base* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?rdstate@ios_base@std@@QBEHXZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int aez(ios_base* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?tellg@?$basic_istream@DU?$char_traits@D@std@@@std@@QAE_JXZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe long afa(ios_base* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?seekg@?$basic_istream@DU?$char_traits@D@std@@@std@@QAEAAV12@_J@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe long afa(ios_base* p0, long p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??4?$allocator@D@std@@QAEAAV01@ABV01@@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe al* afb(al* p0, al* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?_Tidy@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@IAEXV23@@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void afc(al* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?c_str@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QBEPBDXZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte* afd(al* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?_Xran@?$basic_istream@DU?$char_traits@D@std@@@std@@EAAXXZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void afe(std.bg* p0, int p1, [MarshalAs(UnmanagedType.U1)] bool p2);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?width@?$basic_ios@DU?$char_traits@D@std@@@std@@QBEHXZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.ax* aff(std.bg* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??Dios_base@std@@QBE_NXZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.av* afg(std.av* p0, double p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?good@ios_base@std@@QBE_NXZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.av* afh(std.av* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?rdbuf@ios_base@std@@QBEPAV?$basic_streambuf@DU?$char_traits@D@std@@@2@XZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int afi(std.ax* p0, sbyte p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?_Tidy@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@IAEXV23@@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void afj(std.ax* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?fail@ios_base@std@@QBE_NXZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe sbyte afk(std.bg* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??4Init@ios_base@std@@QAEAAV012@ABV012@@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe br* afl(br* p0, br* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?width@?$basic_ios@DU?$char_traits@D@std@@@std@@QAEHH@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void afm(std.ax* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??0ios_base@std@@QAE@XZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.av* afn(std.bg* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??1_Iosb@H@std@@QAE@XZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void afo(std.av* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?gcount@?$basic_istream@DU?$char_traits@D@std@@@std@@QBE_JXZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe long afp(std.ax* p0, sbyte* p1, long p2);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "_ValidateRead ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool afq();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "__CxxUnregisterExceptionObject", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "__CxxQueryExceptionSize", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "__CxxDetectRethrow", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxDetectRethrow(void* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "__CxxRegisterExceptionObject", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "__CxxExceptionFilter", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??4exception@std@@QAEAAV01@ABV01@@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.exception* afr(std.exception* p0, std.exception* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "_CxxThrowException", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void afs(void* p0);

	/// <summary>
	/// Native delete used by abd and aed to free an object after its cleanup call.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??3@YAXPAX@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void delete(void* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??1exception@std@@QAE@XZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void aft(std.exception* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??0?$allocator@D@std@@QAE@XZ", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.al* afb(std.al* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??0?$allocator@D@std@@QAE@ABD@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.al* afu(std.al* p0, sbyte* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??2@YAPAXI@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* afv(ulong p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??2@YAPAXI@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* @new(ulong p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??4?$allocator@D@std@@QAEAAV01@ABD@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.al* afb(std.al* p0, sbyte* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??0?$allocator@D@std@@QAE@ABV01@@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe std.al* afu(std.al* p0, std.al* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??8?$allocator@D@std@@QBE_NABV01@@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern unsafe bool afw(std.al* p0, sbyte* p1);

	[DllImport("?ldexp@simd@Concurrency@@YANNH@Z", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?ldexp@@YANNH@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern double ldexp(double p0, int p1);

	[DllImport("?frexp@simd@Concurrency@@YANNPAH@Z", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?frexp@@YANNPAH@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public unsafe static extern double frexp(double p0, int* p1);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "_fclose_nolock", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int fclose(_iobuf* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "_fopen_nolock", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe _iobuf* fopen(sbyte* p0, sbyte* p1);

	/// <summary>
	/// Used by rand_init, which discards one value and returns the negated next one.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "rand", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern int rand();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "srand", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void srand(uint p0);

	[DllImport("?sinh@simd@Concurrency@@YANN@Z", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?sinh@@YANN@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern double sinh(double p0);

	[DllImport("?cosh@simd@Concurrency@@YANN@Z", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "?cosh@@YANN@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern double cosh(double p0);

	/// <summary>
	/// Read by acm and rand_init; rand_init passes null so only the return value is used.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "_time64", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe long _time64(long* p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public unsafe static extern void* _getFiberPtrId();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "_amsg_exit", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int p0);

	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "Sleep", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint p0);

	/// <summary>
	/// adt calls this two-argument form with the message read from the GCHandle slot and the caught
	/// exception.
	/// </summary>
	[DllImport("", EntryPoint = "#44", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void afx(string p0, Exception p1);

	[DllImport("", EntryPoint = "#24", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void afx(string p0);

	[DllImport("mscoree", EntryPoint = "_CorExeMain", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void afy();

	/// <summary>
	/// ads calls this with the exception from the failed load and, if cleanup itself throws, the
	/// cleanup exception.
	/// </summary>
	[DllImport("", EntryPoint = "#30", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void afz(Exception p0, Exception p1);

	/// <summary>
	/// adm passes adr here so it runs when the domain unloads.
	/// </summary>
	[DllImport("", EntryPoint = "#22", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void aga(System.EventHandler p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "_cexit", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "__FrameUnwindFilter", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "terminate", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void terminate();

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "??0facet@locale@std@@IAE@I@Z", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe locale.facet* agc(locale.facet* p0);

	/// <summary>
	/// agd and age bracket the list walk in _Fac_tidy_m, both called with lock kind 0.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "std::_Lockit::_Lockit", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void agd(int p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "std::_Lockit::~_Lockit", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void age(int p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "abort", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern void abort();

	/// <summary>
	/// The initatexit methods store this encoded result, so anything reading ys or
	/// __onexitbegin_app_domain must decode it first.
	/// </summary>
	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "_encode_pointer", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encode_pointer(void* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "_decode_pointer", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _decode_pointer(void* p0);

	[DllImport("", CallingConvention = CallingConvention.Cdecl, PreserveSig = true, CharSet = CharSet.None, ExactSpelling = false, EntryPoint = "_encoded_null", SetLastError = true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public static extern unsafe void* _encoded_null();

	/// <summary>
	/// Returns the left operand unchanged; b is never read.
	/// </summary>
	[SpecialName]
	internal unsafe static _Container_base_aux* aab(_Container_base_aux* a, _Container_base_aux* b)
	{
		return a;
	}

	/// <summary>
	/// Reads the first eight bytes of the Complex as a double, the same value real returns.
	/// </summary>
	internal unsafe static double aaq(Complex* a)
	{
		return *(double*)a;
	}

	/// <summary>
	/// The first argument is ignored. The exception message is the native char string that afd
	/// returns for s, copied into a managed string.
	/// </summary>
	internal unsafe static void abb(NamedObj* __unnamed000, al* s)
	{
		throw new ApplicationException(new string(afd(s)));
	}

	/// <summary>
	/// Destructor-with-flag pattern. afc releases the contents first, and the memory is freed only
	/// when bit 0 of b is set. With b = 1 the object is deleted; with b = 0 only its contents are
	/// released. The pointer is returned either way, so after b = 1 it must not be dereferenced.
	/// </summary>
	internal unsafe static void* abd(al* a, uint b)
	{
		afc(a);
		if ((b & 1u) != 0)
		{
			delete(a);
		}
		return a;
	}

	/// <summary>
	/// Both port kinds are handed to abl through the MultiPortHole view, so abs and abv behave the
	/// same.
	/// </summary>
	internal unsafe static void abs(MultiInTSDFPort* a)
	{
		abl((MultiPortHole*)a);
	}

	internal unsafe static void abv(MultiOutTSDFPort* a)
	{
		abl((MultiPortHole*)a);
	}

	/// <summary>
	/// Ignores the channel pointer and returns the static star_nm_TSDFWLAN_11n_Channel string.
	/// </summary>
	internal unsafe static sbyte* acb(WLAN_11n_Channel* a)
	{
		return star_nm_TSDFWLAN_11n_Channel;
	}

	internal unsafe static double real(Complex* x)
	{
		return *(double*)x;
	}

	/// <summary>
	/// The remainder keeps the sign of a, found by repeatedly stepping |b| toward zero, so the loop
	/// count grows with |a|/|b|. For a = 7, b = 3: 4, then 1, giving 1. For a = -7, b = 3: -4, then
	/// -1, giving -1. A value with |a| equal to |b| is returned as is, and b = 0 yields 0.
	/// </summary>
	internal static double doubleMod(double a, double b)
	{
		if (b == 0.0)
		{
			return 0.0;
		}
		double result = a;
		double limit = Math.Abs(b);
		if (Math.Abs(a) > limit)
		{
			do
			{
				// A non-positive result moves up by limit and a positive one moves down, so every
				// step brings it closer to zero.
				result = ((!(result > 0.0)) ? (result + limit) : (result - limit));
			}
			while (Math.Abs(result) > limit);
		}
		return result;
	}

	/// <summary>
	/// Thin wrapper that forwards the pointer to the native 64-bit time call.
	/// </summary>
	internal unsafe static long acm(long* _Time)
	{
		return _time64(_Time);
	}

	/// <summary>
	/// Seeds rand from the current time truncated to uint and throws away the first value. The
	/// second value is negated, so the result is zero or negative. That sign is what rand_normal's
	/// *idum &lt; 0 test looks for.
	/// </summary>
	internal unsafe static int rand_init()
	{
		srand((uint)_time64(null));
		rand();
		return -rand();
	}

	/// <summary>
	/// Polar method: produces two normal deviates per accepted point and returns them on alternate
	/// calls. sj holds the spare and sk marks it as available. A negative *idum forces a fresh pair
	/// even if a spare is waiting.
	/// </summary>
	internal unsafe static double rand_normal(int* idum)
	{
		if (*idum < 0 || sk == 0)
		{
			double v1;
			double rsq;
			double v2;
			do
			{
				v1 = rand_uniform(idum) * 2.0 - 1.0;
				v2 = rand_uniform(idum) * 2.0 - 1.0;
				// Points on or outside the unit circle are rejected, and so is the origin, because
				// rsq = 0 would make Math.Log return negative infinity and divide by zero.
				rsq = v2 * v2 + v1 * v1;
			}
			while (rsq >= 1.0 || rsq == 0.0);
			// Worked example: v1 = 0.6, v2 = -0.4 gives rsq = 0.52. ln 0.52 is about -0.6539, and
			// times -2 over 0.52 that is about 2.5152. fac is then about 1.5859, so sj is about
			// 0.9515 and the call returns about -0.6344.
			double fac = Math.Sqrt(Math.Log(rsq) * -2.0 / rsq);
			sj = fac * v1;
			sk = 1;
			// The freshly returned value is narrowed to float precision, but the spare in sj keeps
			// full double precision.
			return (float)(fac * v2);
		}
		// Second call of a pair: clears the flag and hands back the spare stored last time.
		sk = 0;
		return sj;
	}

	/// <summary>
	/// Even in x, since only x*x and |x| are used. Below 8 it is a ratio of two polynomials in y =
	/// x²; at x = 0 the ratio is 57568490574/57568490411, about 1.000000003.
	/// </summary>
	internal static double bessj0(double x)
	{
		double y;
		double ax = Math.Abs(x);
		double result;
		if (ax < 8.0)
		{
			y = x * x;
			result = (((((77392.33017 - y * 184.9052456) * y - 11214424.18) * y + 651619640.7) * y - 1.3362590354E+10) * y + 57568490574.0) / (((((y + 267.8532712) * y + 59272.64853) * y + 9494680.718) * y + 1029532985.0) * y + 57568490411.0);
		}
		else
		{
			// For |x| ≥ 8 it switches to cosine and sine of a shifted argument, weighted by
			// polynomials in (8/|x|)². The result is scaled by a square root that shrinks as |x|
			// grows.
			double z = 8.0 / ax;
			y = z * z;
			double xx = ax - 0.785398164;
			result = (Math.Cos(xx) * ((((0.0000002093887211 * y - 0.000002073370639) * y + 0.00002734510407) * y - 0.001098628627) * y + 1.0) - Math.Sin(xx) * z * ((((0.0000007621095161 - y * 0.0000000934945152) * y - 0.000006911147651) * y + 0.0001430488765) * y - 0.01562499995)) * Math.Sqrt(0.636619772 / ax);
		}
		return result;
	}

	/// <summary>
	/// Odd in x. The small branch multiplies by x, so x = 0 gives 0, and the large branch works on
	/// |x| and flips the sign for negative x.
	/// </summary>
	internal static double bessj1(double x)
	{
		double ax = Math.Abs(x);
		double result;
		if (ax < 8.0)
		{
			double y = x * x;
			result = (((((15704.4826 - y * 30.16036606) * y - 2972611.439) * y + 242396853.1) * y - 7895059235.0) * y + 72362614232.0) * x / (((((y + 376.9991397) * y + 99447.43394) * y + 18583304.74) * y + 2300535178.0) * y + 144725228442.0);
		}
		else
		{
			double z = 8.0 / ax;
			double y = z * z;
			double xx = ax - 2.356194491;
			result = (Math.Cos(xx) * ((((0.000002457520174 - y * 2.40337019E-07) * y - 0.00003516396496) * y + 0.00183105) * y + 1.0) - Math.Sin(xx) * z * ((((0.000000105787412 * y - 0.00000088228987) * y + 0.000008449199096) * y - 0.0002002690873) * y + 0.04687499995)) * Math.Sqrt(0.636619772 / ax);
			if (x < 0.0)
			{
				result = 0.0 - result;
			}
		}
		return result;
	}

	/// <summary>
	/// Orders 0 and 1 come straight from bessj0 and bessj1. Higher orders use the recurrence J(j+1)
	/// = (2j/|x|)·J(j) − J(j−1), going upward when |x| &gt; n and downward otherwise. x = 0 with n
	/// ≥ 2 returns 0. Negative n is not rejected: the upward loop does not run and the result is
	/// based on J1 of |x|.
	/// </summary>
	internal static double bessj(int n, double x)
	{
		if (n == 0)
		{
			return bessj0(x);
		}
		if (n == 1)
		{
			return bessj1(x);
		}
		double ax = Math.Abs(x);
		if (ax == 0.0)
		{
			return 0.0;
		}
		double tox = 2.0 / ax;
		double answer;
		// Upward recurrence from J0 and J1. For example n = 2, |x| = 3: one pass gives (2/3)·J1(3)
		// − J0(3).
		if (ax > (double)n)
		{
			double previous = bessj0(ax);
			double current = bessj1(ax);
			for (int j = 1; j < n; j++)
			{
				double next = (double)j * tox * current - previous;
				previous = current;
				current = next;
			}
			answer = current;
		}
		else
		{
			// The downward start is an even index above n. For n = 2: sqrt(80) truncates to 8, and
			// (8 + 2)/2*2 = 10.
			int start = ((int)Math.Sqrt((double)n * 40.0) + n) / 2 * 2;
			bool addToSum = false;
			double sum = 0.0;
			answer = 0.0;
			double higher = 0.0;
			double current = 1.0;
			for (int j = start; j > 0; j--)
			{
				// Each pass turns J(j) and J(j+1) into J(j−1). The values are unscaled until the
				// final division.
				double lower = (double)j * tox * current - higher;
				higher = current;
				current = lower;
				// Once a value passes 1e10, everything carried so far is scaled by 1e-10, so later
				// steps do not overflow. The final ratio is unaffected because the sum and answer
				// shrink by the same factor.
				if (Math.Abs(lower) > 1E+10)
				{
					current = lower * 1E-10;
					higher *= 1E-10;
					answer *= 1E-10;
					sum *= 1E-10;
				}
				// addToSum starts false and flips each pass. With an even start, the values of
				// even order are added, including J0 on the last pass where j = 1.
				if (addToSum)
				{
					sum += current;
				}
				addToSum = !addToSum;
				// After the shift, higher holds the unnormalized J(n).
				if (j == n)
				{
					answer = higher;
				}
			}
			// current now holds the unnormalized J0, so 2·sum − current equals J0 + 2(J2 + J4 +
			// …). That sum is 1 for normalized values, so dividing by it scales answer to the true
			// J(n).
			answer /= sum * 2.0 - current;
		}
		// J(n) of −x equals (−1)^n · J(n)(x), so only odd orders flip sign for negative x.
		return (x < 0.0 && (n & 1) != 0) ? (0.0 - answer) : answer;
	}

	/// <summary>
	/// Computes sqrt(a² + b²) by factoring out the larger magnitude, so the square is taken only of
	/// a ratio ≤ 1 and cannot overflow. The ratio is also left in the shared field sr. Example: a =
	/// 3, b = 4 gives ratio 0.75, sqrt(1.5625) = 1.25, and 1.25 × 4 = 5. Both zero returns 0.
	/// </summary>
	internal static double pythag(double a, double b)
	{
		double absA = Math.Abs(a);
		double absB = Math.Abs(b);
		double result;
		if (absA > absB)
		{
			double ratio = (sr = absB / absA);
			double square = ((ratio != 0.0) ? (ratio * ratio) : 0.0);
			result = Math.Sqrt(square + 1.0) * absA;
		}
		else if (absB == 0.0)
		{
			result = 0.0;
		}
		else
		{
			double ratio = (sr = absA / absB);
			double square = ((ratio != 0.0) ? (ratio * ratio) : 0.0);
			result = Math.Sqrt(square + 1.0) * absB;
		}
		return result;
	}

	/// <summary>
	/// Uses P(0.5, x²) with the sign of x. The 1.5 cutoff is a + 1 for a = 0.5, so both branches
	/// pick the same half as gammp(0.5, x²). At x = 0, gser returns 0.
	/// </summary>
	internal static double Merf(double x)
	{
		double result;
		if (x < 0.0)
		{
			double square = x * x;
			double gamma = ((!(square < 1.5)) ? (1.0 - gcf(0.5, square)) : gser(0.5, square));
			result = 0.0 - gamma;
		}
		else
		{
			double square = x * x;
			double gamma = ((!(square < 1.5)) ? (1.0 - gcf(0.5, square)) : gser(0.5, square));
			result = gamma;
		}
		return result;
	}

	/// <summary>
	/// Uses the series for x &lt; a + 1, where it converges fast. Otherwise it takes 1 minus the
	/// continued fraction.
	/// </summary>
	internal static double gammp(double a, double x)
	{
		return (!(x < a + 1.0)) ? (1.0 - gcf(a, x)) : gser(a, x);
	}

	/// <summary>
	/// Adds terms x^k / (a(a+1)…(a+k)) until a term falls below 3e-7 of the sum, then scales by
	/// exp(a·ln x − x − gammln(a)). x = 0 returns 0 at once. If 100 terms do not reach that
	/// tolerance, the result is 0 rather than a partial sum.
	/// </summary>
	internal static double gser(double a, double x)
	{
		double gln = gammln(a);
		if (x == 0.0)
		{
			return 0.0;
		}
		double ap = a;
		double sum = 1.0 / a;
		double term = sum;
		int iteration = 1;
		do
		{
			ap += 1.0;
			term = x / ap * term;
			sum += term;
			if (Math.Abs(term) < Math.Abs(sum) * 3E-07)
			{
				return Math.Exp(Math.Log(x) * a - x - gln) * sum;
			}
			iteration++;
		}
		while (iteration <= 100);
		return 0.0;
	}

	internal static double gcf(double a, double x)
	{
		double gln = gammln(a);
		double b = x + 1.0 - a;
		// c starts near 1e30, and any d or c close to zero is floored at 1e-30. This keeps the
		// later divisions an/c and 1/d finite.
		double c = 9.999999999999999E+29;
		double d = 1.0 / b;
		double h = d;
		for (int i = 1; i <= 100; i++)
		{
			double an = -i * ((double)i - a);
			b += 2.0;
			d = an * d + b;
			if (Math.Abs(d) < 1E-30)
			{
				d = 1E-30;
			}
			c = an / c + b;
			if (Math.Abs(c) < 1E-30)
			{
				c = 1E-30;
			}
			d = 1.0 / d;
			double delta = d * c;
			h *= delta;
			// Stops when a step changes h by less than 3e-7. Otherwise, after 100 steps, the
			// current h is used as is.
			if (Math.Abs(delta - 1.0) < 3E-07)
			{
				break;
			}
		}
		// Gives the upper part Q(a, x). Callers turn it into P by subtracting it from 1.
		return Math.Exp(Math.Log(x) * a - x - gln) * h;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool aco()
	{
		int result;
		if (__native_dllmain_reason == uint.MaxValue)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool acp()
	{
		return (byte)((__native_dllmain_reason == 1u) ? 1u : 0u) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool acq()
	{
		return (byte)((__native_dllmain_reason == 0u) ? 1u : 0u) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool acr()
	{
		int result;
		if (__native_vcclrit_reason == uint.MaxValue)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool acs()
	{
		if (__native_dllmain_reason == uint.MaxValue)
		{
			return true;
		}
		if (__native_vcclrit_reason != uint.MaxValue)
		{
			return true;
		}
		return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
	}

	/// <summary>
	/// Ignores the cookie, does nothing that touches module state, and returns 0.
	/// </summary>
	internal unsafe static int act(void* cookie)
	{
		GC.KeepAlive(int.MaxValue);
		return 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool acw()
	{
		int result;
		if ((acu() && !ur) || (acv() && !uu && __native_startup_state == __enative_startup_state.__uninitialized))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return (byte)result != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool acx()
	{
		// Reports the flag ut as is.
		return ut;
	}

	internal static void acz()
	{
		up = 0;
	}

	internal static void ada()
	{
		un = 0;
	}

	internal static void adb()
	{
		ue = false;
	}

	internal static void adc()
	{
		uc = Progress.State.Reset;
	}

	internal static void ade()
	{
		uk = Progress.State.Reset;
	}

	internal static void adf()
	{
		us = Progress.State.Reset;
	}

	internal static void adg()
	{
		uh = Progress.State.Reset;
	}

	/// <summary>
	/// The message is stored in the slot before acy runs. If acy throws, adt's handler reads it
	/// back through adz and reports it.
	/// </summary>
	internal unsafe static void adi(LanguageSupport* support)
	{
		ady((fa*)support, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		acy();
	}

	[DebuggerStepThrough]
	internal unsafe static void adm(LanguageSupport* support)
	{
		ady((fa*)support, "The C++ module failed to load during registration for the unload events.\n");
		aga(adr);
	}

	/// <summary>
	/// Runs the app-domain exit callbacks without touching uv.
	/// </summary>
	internal static void ado()
	{
		_app_exit_callback();
	}

	/// <summary>
	/// Runs the exit callbacks and clears ur. Only when ve is set does it call _cexit, then return
	/// the native startup state to uninitialized and clear ve. That order resets the state only
	/// after runtime shutdown has finished. uu is cleared in every case.
	/// </summary>
	internal unsafe static int adp(void* cookie)
	{
		_exit_callback();
		ur = false;
		if (ve)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.__uninitialized;
			ve = false;
		}
		uu = false;
		return 0;
	}

	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal unsafe static void adr(object source, System.EventArgs arguments)
	{
		// Does nothing while up is 0. Exchange returns the old value of un, so only the first
		// caller that sees 0 does the exit work.
		if (up != 0 && Interlocked.Exchange(ref un, 1) == 0)
		{
			// The decrement happens before the exit callbacks, but adq runs only after them, and
			// only if this was the last count on uv.
			bool flag = Interlocked.Decrement(ref uv) == 0;
			_app_exit_callback();
			if (flag)
			{
				adq();
			}
		}
	}

	/// <summary>
	/// Cleanup after a failed load: gives back the count taken in adt and runs the exit callbacks.
	/// If that cleanup throws, afz receives both the load exception and the cleanup exception.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void ads(LanguageSupport* support, Exception innerException)
	{
		try
		{
			bool flag = Interlocked.Decrement(ref uv) == 0;
			ado();
			if (flag)
			{
				adq();
			}
		}
		catch (Exception e)
		{
			afz(innerException, e);
		}
		catch
		{
			afz(innerException, null);
		}
	}

	/// <summary>
	/// Load sequence. A generic failure message goes in the slot and uv is raised before adn runs.
	/// Any exception reports whatever message was stored last, together with the exception.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void adt(LanguageSupport* support)
	{
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			ady((fa*)support, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The increment and the flag are set inside a finally block so they cannot be
			// separated by an asynchronous abort. flag then tells the handlers exactly whether uv
			// must be given back.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref uv);
				flag = true;
			}
			adn(support);
		}
		catch (Exception e)
		{
			// ads is called only if uv was raised, so a failure before the increment does not
			// drive the count down.
			if (flag)
			{
				ads(support, e);
			}
			afx(adz((fa*)support), e);
		}
		catch
		{
			if (flag)
			{
				ads(support, null);
			}
			afx(adz((fa*)support), null);
		}
	}

	/// <summary>
	/// Allocates the message slot for support and returns the same pointer. It must be paired with
	/// adv.
	/// </summary>
	internal unsafe static LanguageSupport* adu(LanguageSupport* support)
	{
		adw((fa*)support);
		return support;
	}

	internal unsafe static void adv(LanguageSupport* support)
	{
		adx((fa*)support);
	}

	[DebuggerStepThrough]
	internal unsafe static fa* adw(fa* handle)
	{
		// Creates a GCHandle with no target and writes its IntPtr into the first eight bytes at
		// handle. ady and adz later read it from there.
		IntPtr value = (IntPtr)GCHandle.Alloc(null);
		*(long*)handle = (long)value;
		return handle;
	}

	[DebuggerStepThrough]
	internal unsafe static void adx(fa* handle)
	{
		// Frees the handle stored at handle and zeroes the slot. ady and adz must not be called on
		// it afterwards.
		IntPtr value = new IntPtr(*(long*)handle);
		GCHandle gCHandle = (GCHandle)value;
		gCHandle.Free();
		*(long*)handle = 0L;
	}

	[DebuggerStepThrough]
	internal unsafe static fa* ady(fa* handle, string t)
	{
		IntPtr value = new IntPtr(*(long*)handle);
		GCHandle gCHandle = (GCHandle)value;
		// Replaces the slot's target with t. The previous message is simply dropped.
		gCHandle.Target = t;
		return handle;
	}

	/// <summary>
	/// Returns the string last stored by ady, or null if none was stored since adw.
	/// </summary>
	internal unsafe static string adz(fa* handle)
	{
		IntPtr value = new IntPtr(*(long*)handle);
		GCHandle gCHandle = (GCHandle)value;
		return (string)gCHandle.Target;
	}

	/// <summary>
	/// Any nonzero result from the registration ends the process through abort instead of returning
	/// an error.
	/// </summary>
	internal unsafe static void _AtModuleExit_m(delegate* managed<void> pf)
	{
		if (_atexit_m_appdomain(pf) != 0)
		{
			abort();
		}
	}

	/// <summary>
	/// Under native lock kind 0, pops and destroys each node of the list headed by xg until it is
	/// empty.
	/// </summary>
	internal unsafe static void _Fac_tidy_m()
	{
		int lockKind = 0;
		bool flag = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
			}
			finally
			{
				agd(lockKind);
				flag = true;
			}
			while (xg != null)
			{
				_Fac_node* node = xg;
				// Each node's first eight bytes hold the next pointer. It is read into xg before
				// aed frees the node.
				xg = (_Fac_node*)(*(long*)xg);
				aed(node, 1u);
			}
		}
		finally
		{
			if (flag)
			{
				age(lockKind);
			}
		}
	}

	/// <summary>
	/// Same destroy-then-optional-free pattern as abd, with aec doing the cleanup. _Fac_tidy_m
	/// passes 1, so every node is freed.
	/// </summary>
	internal unsafe static void* aed(_Fac_node* a, uint b)
	{
		aec(a);
		if ((b & 1u) != 0)
		{
			delete(a);
		}
		return a;
	}

	/// <summary>
	/// Returns the left operand unchanged; b is never read.
	/// </summary>
	[SpecialName]
	internal unsafe static std.bl* aef(std.bl* a, std.bl* b)
	{
		return a;
	}

	/// <summary>
	/// When yv is set, rebuilds the GCHandle from it and returns the handle boxed as a ValueType.
	/// Otherwise it returns null.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static ValueType aeg()
	{
		if (yv != null)
		{
			IntPtr ptr = new IntPtr(yv);
			return (ValueType)GCHandle.FromIntPtr(ptr);
		}
		return null;
	}

	[DebuggerStepThrough]
	internal unsafe static void aeh(object value)
	{
		yv = null;
		aei(value);
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool ael()
	{
		int result;
		if (aej() == null)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return (byte)result != 0;
	}

	[DebuggerStepThrough]
	internal unsafe static void aem()
	{
		if (!ael())
		{
			object value = new object();
			yv = null;
			aei(value);
			yu = 0;
		}
		yu++;
	}

	[DebuggerStepThrough]
	internal static void aen()
	{
		yu--;
		if (yu == 0)
		{
			aek();
		}
	}

	/// <summary>
	/// Enters the monitor on the lock object. It needs an existing object, because Monitor.Enter
	/// throws ArgumentNullException on null.
	/// </summary>
	[DebuggerStepThrough]
	internal static void aeo()
	{
		Monitor.Enter(aej());
	}

	/// <summary>
	/// Must follow a matching aeo on the same thread, as Monitor.Exit requires.
	/// </summary>
	[DebuggerStepThrough]
	internal static void aep()
	{
		Monitor.Exit(aej());
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool aeq()
	{
		bool result = false;
		if (ael())
		{
			Monitor.Enter(aej());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool aer()
	{
		bool result = false;
		if (ael())
		{
			Monitor.Exit(aej());
			result = true;
		}
		return result;
	}

	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool aes()
	{
		aem();
		return ael();
	}

	[DebuggerStepThrough]
	internal static void aet()
	{
		yu--;
		if (yu == 0)
		{
			aek();
		}
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		bool flag = true;
		int result = 0;
		if (aes() == flag)
		{
			// 256 bytes are allocated and recorded as room for 32 entries. Begin and end start
			// equal, which marks an empty list.
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			ys = (delegate* managed<void>*)_encode_pointer(intPtr.ToPointer());
			yt = ys;
			yr = 32uL;
			result = 1;
		}
		return result;
	}

	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		bool flag = true;
		if (aes() == flag)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(256);
			__onexitbegin_app_domain = (delegate* managed<void>*)_encode_pointer(intPtr.ToPointer());
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32uL;
		}
		return 1;
	}

	[DebuggerStepThrough]
	internal static ModuleHandle aeu()
	{
		Module module = typeof(ThisModule).Module;
		return module.ModuleHandle;
	}

	[DebuggerStepThrough]
	internal unsafe static delegate* managed<void*> aev(delegate* managed<void*> methodToken)
	{
		ModuleHandle moduleHandle = aeu();
		RuntimeMethodHandle methodHandle = moduleHandle.ResolveMethodHandle((int)(nint)methodToken);
		IntPtr functionPointer = methodHandle.GetFunctionPointer();
		return (delegate* managed<void*>)functionPointer.ToPointer();
	}
}
