/*
 * Bridges to the native licence library: is_feature_licensed copies three strings into native
 * buffers, passes them to Module.d, frees them and returns its int; get_error_string reads text
 * for an error number.
 */
using System;

namespace Agilent.BasebandStudio.IOConfig.Runtime
{
	public partial class BasebandStudioLicenseManager
	{
		public int is_feature_licensed(string hostid, string feature, string version)
		{
			unsafe
			{
				// Each string becomes a Length+1 byte buffer ending in 0; chars are cast to sbyte,
				// keeping only the low byte, so "AB" gives 'A','B',0.
				char[] a = hostid.ToCharArray();

				IntPtr m0 = new IntPtr(Module.@new((uint)(a.Length + 1)));
				sbyte* p0 = (sbyte*)m0.ToPointer();

				for (int i = 0; i < a.Length; i++)
				{
					p0[i] = (sbyte)a[i];
				}

				p0[a.Length] = 0;

				char[] b = feature.ToCharArray();

				IntPtr m1 = new IntPtr(Module.@new((uint)(b.Length + 1)));
				sbyte* p1 = (sbyte*)m1.ToPointer();

				for (int i = 0; i < b.Length; i++)
				{
					p1[i] = (sbyte)b[i];
				}

				p1[b.Length] = 0;

				char[] c = version.ToCharArray();

				IntPtr m2 = new IntPtr(Module.@new((uint)(c.Length + 1)));
				sbyte* p2 = (sbyte*)m2.ToPointer();

				for (int i = 0; i < c.Length; i++)
				{
					p2[i] = (sbyte)c[i];
				}

				p2[c.Length] = 0;

				int result = Module.d(p0, p1, p2);

				Module.delete((void*)m0.ToPointer());
				Module.delete((void*)m1.ToPointer());
				Module.delete((void*)m2.ToPointer());

				return result;
			}
		}

		public string get_error_string(int error_number)
		{
			unsafe
			{
				// Copies the zero-terminated native text; this method does not release it.
				IntPtr a = new IntPtr(Module.e(error_number));
				sbyte* s = (sbyte*)a.ToPointer();

				return new string(s);
			}
		}
	}
}
