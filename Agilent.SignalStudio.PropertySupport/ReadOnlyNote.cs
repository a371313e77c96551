using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// One shared instance holds the read-only flags for all objects in the process.
	/// </summary>
	public sealed class ReadOnlyNote : BaseNote
	{
		private static ReadOnlyNote loader;

		internal static ReadOnlyNote GetLoader()
		{
			if (loader == null)
			{
				lock (typeof(ReadOnlyNote))
				{
					if (loader == null)
						loader = new ReadOnlyNote();
				}
			}

			return loader;
		}

		internal ReadOnlyNote()
		{
		}

		/// <summary>
		/// The next GetLoader call builds a new ReadOnlyNote instance.
		/// </summary>
		public static void Clear()
		{
			lock (typeof(ReadOnlyNote))
			{
				loader = null;
			}
		}

		/// <summary>
		/// Sets all attribute values to the given value.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="value"></param>
		public static void SetAllValue(object obj, bool value)
		{
			// Covers every public instance field and property of obj's runtime type.
			if (obj == null)
				throw new ArgumentNullException("obj");

			Hashtable hashInfo = TypeMember.GetHashInfo(obj.GetType());
			foreach (DictionaryEntry item in hashInfo)
				SetValue(obj, item.Key as string, value);
		}

		/// <summary>
		/// Sets attribute value.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="memberName">The property name. Can't be null.</param>
		/// <param name="value"></param>
		public static void SetValue(object obj, string memberName, bool value)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			GetLoader().note.SetValue(obj, memberName, value);
		}

		/// <summary>
		/// Get attribute default from ReadOnlyAttribute if sepecified, otherwise value is false.
		/// </summary>
		/// <param name="obj">Can't be null.</param>
		/// <param name="memberName">Can't be null.</param>
		/// <returns></returns>
		public static bool GetValue(object obj, string memberName)
		{
			if (obj == null)
				throw new ArgumentNullException("obj");

			object value = GetLoader().note.GetValue(obj, memberName);
			// Null means no flag is stored yet. The default comes from an inherited
			// ReadOnlyAttribute, or false, and is stored so later Contains calls return true for
			// this member.
			if (value == null)
			{
				Hashtable hashInfo = TypeMember.GetHashInfo(obj.GetType());
				MemberInfo memberInfo = hashInfo[memberName] as MemberInfo;

				System.Attribute[] atts = memberInfo.GetCustomAttributes(typeof(System.Attribute), true) as System.Attribute[];
				foreach (System.Attribute att in atts)
				{
					ReadOnlyAttribute readonlyAtt = att as ReadOnlyAttribute;
					if (readonlyAtt != null)
					{
						SetValue(obj, memberName, readonlyAtt.IsReadOnly);
						return readonlyAtt.IsReadOnly;
					}
				}

				SetValue(obj, memberName, false);
				return false;
			}
			else
				return (bool)value;
		}

		/// <summary>
		/// A null obj throws ArgumentNullException from Note, and an unknown member name throws
		/// MemberNotFoundException rather than returning false. The call also creates an empty
		/// entry for obj.
		/// </summary>
		public static bool Contains(object obj, string memberName)
		{ return GetLoader().note.Contains(obj, memberName); }

	}
}
