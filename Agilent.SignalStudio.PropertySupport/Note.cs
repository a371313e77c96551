using System;
using System.Globalization;
using System.Drawing.Design;
using System.Security;
using System.Collections;
using System.Reflection;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// Holds properties/notes of object.
	/// </summary>
	public sealed class Note
	{
		/// <summary>
		/// Key is object reference; value is Hashtable which belongs to object type.
		/// The secondary Hastable’s key is property/member's name; value is a bool flag of attribute.
		/// </summary>
		private Hashtable hashObj;

		internal Hashtable HashObj
		{
			get { return hashObj; }
		}

		public Note()
		{
			hashObj = new Hashtable();
		}

		/// <summary>
		/// Sets flag value in case of key is contained because key should not be null.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="memberName">Member name could not be null.</param>
		/// <param name="value"></param>
		public void SetValue(object obj, string memberName, object value)
		{
			// CheckHashObj must run first: InternalSetValue indexes hashObj[obj] without a null
			// check and would throw NullReferenceException for an object seen for the first time.
			CheckHashObj(obj);
			// Only public instance fields and properties of obj's runtime type are accepted as
			// member names; any other name throws MemberNotFoundException.
			Hashtable hashInfo = TypeMember.GetHashInfo(obj.GetType());
			InternalSetValue(hashInfo, obj, memberName, value);
		}

		/// <summary>
		/// Sets flag value in case of key is contained because key should not be null.
		/// </summary>
		/// <param name="hashInfo"></param>
		/// <param name="obj"></param>
		/// <param name="memberName">Member name could not be null.</param>
		/// <param name="value"></param>
		void InternalSetValue(Hashtable hashInfo, object obj, string memberName, object value)
		{
			if (memberName == null) throw new ArgumentNullException("memberName");
			
			if (hashInfo.ContainsKey(memberName) == true)
				((Hashtable)hashObj[obj])[memberName] = value;
			else
				throw new MemberNotFoundException(memberName + " is not defined in " + obj.GetType() + " when SetValue() is called.");
		}

		/// <summary>
		/// Gets flag value in case of key is contained.
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="memberName">Member name could not be null.</param>
		/// <returns>
		/// Returns null in case of obj or key is not contained. To verify contained.
		/// Use overloaded method Contains(obj, memberName).</returns>
		public object GetValue(object obj, string memberName)
		{
			// Getting a value also creates an empty entry for obj. The result is null while the
			// member is known but no flag has been stored for it.
			CheckHashObj(obj);
			Hashtable hashInfo = TypeMember.GetHashInfo(obj.GetType());
			return InternalGetValue(hashInfo, obj, memberName);
		}

		/// <summary>
		/// Gets flag value in case of key is contained.
		/// </summary>
		/// <param name="hashInfo"></param>
		/// <param name="obj"></param>
		/// <param name="memberName">Member name could not be null.</param>
		/// <returns>Returns null in case of obj or key is not contained.
		/// To verify contained, use overloaded method Contains(obj, memberName).</returns>
		object InternalGetValue(Hashtable hashInfo, object obj, string memberName)
		{
			if (memberName == null) throw new ArgumentNullException("memberName");

			if(hashInfo.ContainsKey(memberName) == true)
				return ((Hashtable)hashObj[obj])[memberName];
			else
				throw new MemberNotFoundException(memberName + " is not defined in " + obj.GetType() + " when InternalGetValue() is called.");
		}

		/// <summary>
		/// Gets the indicator whether property contained (key/value pair).
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="memberName">Member name could not be null.</param>
		/// <returns></returns>
		public bool Contains(object obj, string memberName)
		{
			CheckHashObj(obj);
			Hashtable hashInfo = TypeMember.GetHashInfo(obj.GetType());
			return InternalContains(hashInfo, obj, memberName);
		}

		/// <summary>
		/// Gets the indicator whether property contained (key/value pair).
		/// </summary>
		/// <param name="hashInfo"></param>
		/// <param name="obj"></param>
		/// <param name="memberName">Member name could not be null.</param>
		/// <returns></returns>
		bool InternalContains(Hashtable hashInfo, object obj, string memberName)
		{
			if(hashInfo.ContainsKey(memberName) == true)
			{
				// hashObj uses obj's GetHashCode and Equals. Objects that compare equal share one
				// entry, and an object whose hash code changes after it is stored is no longer
				// found here.
				Hashtable info = (hashObj[obj] as Hashtable);

				if (info != null)
					return info.Contains(memberName);
				else
					throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
						"Hashtable error in Contans(obj, memberName), check GetHashCode() and Equals()."));
			}
			else
				throw new MemberNotFoundException(memberName + " is not defined in " + obj.GetType() + " when InternalContains() is called.");
		}

		/// <summary>
		/// DeReference needs to be taken into account because we use object as key.
		/// </summary>
		/// <param name="obj"></param>
		void CheckHashObj(object obj)
		{
			if (obj == null) throw new ArgumentNullException("obj");
			// Nothing in this class removes entries, so every obj passed in stays referenced for
			// as long as this Note lives.
			if (hashObj.ContainsKey(obj) == false)
			{
				Hashtable info = new Hashtable();
				hashObj[obj] = info;
			}
		}

		/// <summary>
		/// Copy notes to dest from src in case of properties are contained.
		/// src's flags are readonly, so don't have to mind src contained.
		/// </summary>
		/// <param name="src"></param>
		/// <param name="dest"></param>
		public static void CopyNotes(object src, object dest)
		{
			if (src == null)
				throw new ArgumentNullException("src");
			else if (dest == null)
				throw new ArgumentNullException("dest");

			// DestType derives SrcType
			Type srcType = src.GetType();
			Type destType = dest.GetType();
			// dest must be of src's type or a type derived from it, so every src property name is
			// also in dest's member table. Without this check SetValue on dest would throw
			// MemberNotFoundException.
			if (srcType.IsAssignableFrom(destType) == false)
				throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
					"src type cannot be assignable from dest type."));

			// Only public properties are walked, so flags stored for public fields are not copied.
			PropertyInfo[] propertyInfos = srcType.GetProperties();
			string memberName;

			foreach (PropertyInfo propInfo in propertyInfos)
			{
				memberName = propInfo.Name;

				// A flag is copied when either side holds an entry. If only dest has one,
				// ReadOnlyNote.GetValue on src resolves src's default from ReadOnlyAttribute (or
				// false), stores it on src, and that value overwrites dest's flag.
				if (ActiveNote.Contains(src, propInfo.Name) == true || ActiveNote.Contains(dest, propInfo.Name) == true)
					ActiveNote.SetValue(dest, memberName, ActiveNote.GetValue(src, memberName));

				if (ReadOnlyNote.Contains(src, propInfo.Name) == true || ReadOnlyNote.Contains(dest, propInfo.Name) == true)
					ReadOnlyNote.SetValue(dest, memberName, ReadOnlyNote.GetValue(src, memberName));

				if (BoldNote.Contains(src, propInfo.Name) == true || BoldNote.Contains(dest, propInfo.Name) == true)
					BoldNote.SetValue(dest, memberName, BoldNote.GetValue(src, memberName));
			}
		}

	}
}
