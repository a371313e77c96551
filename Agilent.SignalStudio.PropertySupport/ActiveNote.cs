using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// One shared instance holds the active (shown and written) flags for all objects in the process.
	/// </summary>
	public sealed class ActiveNote : BaseNote
	{
		private static ActiveNote loader;

		internal static ActiveNote GetLoader()
		{
			if (loader == null)
			{
				lock (typeof(ActiveNote))
				{
					if (loader == null)
						loader = new ActiveNote();
				}
			}

			return loader;
		}

		internal ActiveNote()
		{
		}

		public static void SetValue(object obj, string memberName, bool value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			GetLoader().note.SetValue(obj, memberName, value);
		}

		/// <summary>
		/// With no recorded value, the first read falls back to BrowsableAttribute and then to true,
		/// and stores the result.
		/// </summary>
		public static bool GetValue(object obj, string memberName)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			object value = GetLoader().note.GetValue(obj, memberName);
			if (value == null)
			{
				MemberInfo memberInfo = TypeMember.GetHashInfo(obj.GetType())[memberName] as MemberInfo;
				bool active = true;
				foreach (BrowsableAttribute attribute in memberInfo.GetCustomAttributes(typeof(BrowsableAttribute), true))
				{
					active = attribute.Browsable;
				}
				SetValue(obj, memberName, active);
				return active;
			}
			return (bool)value;
		}

		public static bool Contains(object obj, string memberName)
		{
			return GetLoader().note.Contains(obj, memberName);
		}
	}
}
