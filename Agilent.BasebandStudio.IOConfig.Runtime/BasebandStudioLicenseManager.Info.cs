using System.Collections;

namespace Agilent.BasebandStudio.IOConfig.Runtime
{
	public partial class BasebandStudioLicenseManager
	{
		/// <summary>
		/// Every licence the native licence library knows. Its list (Module.g) holds four strings
		/// per licence, feature, bar code, version and expiration date, and ends with a null.
		/// </summary>
		public BasebandStudioLicenseInfo[] license_info_for_all
		{
			get
			{
				unsafe
				{
					ArrayList list = new ArrayList();
					sbyte** s = Module.g();

					for (int i = 0; s != null && s[i] != null; i += 4)
					{
						list.Add(new BasebandStudioLicenseInfo(new string(s[i]), new string(s[i + 1]), new string(s[i + 2]), new string(s[i + 3])));
					}

					return (BasebandStudioLicenseInfo[])list.ToArray(typeof(BasebandStudioLicenseInfo));
				}
			}
		}
	}
}
