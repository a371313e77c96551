using System;
using System.Collections;
using System.Reflection;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// TypeReflection class is used to reflect a apriori knowledge of type.
	/// </summary>
	internal sealed class TypeMember
	{
		/// <summary>
		/// One process-wide cache of member tables, keyed by type. Nothing here removes entries.
		/// </summary>
		private static TypeMember loader;

		/// <summary>
		/// Get instance initilization routine is thread safe.
		/// </summary>
		/// <returns></returns>
		private static TypeMember GetLoader()
		{
			if (loader == null)
			{
				lock (typeof(TypeMember))
				{
					if (loader == null)
						loader = new TypeMember();
				}
			}

			return loader;
		}

		/// <summary>
		/// Key is type; value is Hashtable of MemberInfo, which belongs to specified type.
		/// The secondary Hastable’s key is property/member's name; value is a MemberInfo.
		/// </summary>
		private Hashtable hashType;

		internal TypeMember()
		{
			hashType = new Hashtable();
		}

		/// <summary>
		/// This method is thread safe.
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static Hashtable GetHashInfo(Type type)
		{
			if (type == null)
				throw new ArgumentNullException("type");

			TypeMember member = GetLoader();
			Hashtable hash = member.hashType;

			// The check and the build of a missing table happen under the lock, so two threads
			// cannot build the same type's table at once.
			lock (typeof(Hashtable))
			{
				if (hash.ContainsKey(type) == false)
				{
					Hashtable info = new Hashtable();

					// Fields go in first and properties second, so a property overwrites a field
					// with the same name. Static members are left out, so Note rejects their
					// names.
					foreach (MemberInfo memberInfo in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
						info[memberInfo.Name] = memberInfo;

					foreach (MemberInfo memberInfo in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
						info[memberInfo.Name] = memberInfo;

					hash[type] = info;
				}
			}

			return hash[type] as Hashtable;
		}

	}
}
