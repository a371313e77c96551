/*
 * Keeps per-object annotations in the Note stores owned by ActiveNote, BoldNote and ReadOnlyNote.
 * It clears them for one object, for every object, or recursively through an object graph.
 * ReadOnlyNote creates its single instance lazily under a lock and stores flags through
 * Note.SetValue. When no flag has been stored yet, it falls back to the member's ReadOnlyAttribute
 * and caches that answer.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.Reflection;

namespace Agilent.SignalStudio.PropertySupport
{
	public class BaseNote
	{
		protected Note note = new Note();

		protected internal BaseNote()
		{
		}

		public static Hashtable[] GetHashtables()
		{
			// The order is ActiveNote, BoldNote, ReadOnlyNote; each entry maps an annotated object
			// to its table of member values.
			return new Hashtable[]
				{
					ActiveNote.GetLoader().note.HashObj,
					BoldNote.GetLoader().note.HashObj,
					ReadOnlyNote.GetLoader().note.HashObj
				};
		}

		public static void ClearAllNotes()
		{
			foreach (Hashtable hashtable in GetHashtables())
			{
				hashtable.Clear();
			}
		}

		public static void ClearNotes(Object obj)
		{
			foreach (Note note in new Note[]{ActiveNote.GetLoader().note,
												BoldNote.GetLoader().note, 
												ReadOnlyNote.GetLoader().note})
			{
				if (note.HashObj.Contains(obj))
				{
					note.HashObj.Remove(obj);
				}
			}
		}

		public static void RecurseClearNotes(Object obj)
		{
			if (obj == null)
			{
				return;
			}
			ClearNotes(obj);
			// A collection is walked item by item and its own properties are not visited.
			ICollection collection = obj as ICollection;
			if (collection != null)
			{
				foreach (Object item in collection)
				{
					RecurseClearNotes(item);
				}
				return;
			}
			else
			{
				PropertyDescriptorCollection properties =
					TypeDescriptor.GetProperties(obj, true);
				foreach (PropertyDescriptor property in properties)
				{
					// Only reference-typed properties other than string, and only those exposing
					// child properties, are descended into.
					if (property.PropertyType.IsValueType || 
						property.PropertyType == typeof(string))
					{
						continue;
					}
					PropertyDescriptorCollection childs = property.GetChildProperties();
					if (childs.Count > 0)
					{
						RecurseClearNotes(property.GetValue(obj));
					}
				}
			}
		}	
	}

	public sealed class ReadOnlyNote : BaseNote
	{
		private static ReadOnlyNote loader;

		internal static ReadOnlyNote GetLoader()
		{
			if (loader == null)
			{
				lock(typeof(ReadOnlyNote))
				{
					// The second null check inside the lock stops two threads that both saw null
					// from each creating an instance.
					if (loader == null)
					{
						loader = new ReadOnlyNote();
					}
				}
			}
			return loader;
		}

		internal ReadOnlyNote()
		{
		}

		public static void Clear()
		{
			lock(typeof(ReadOnlyNote))
			{
				// Dropping the instance discards every stored read-only flag; the next GetLoader
				// call starts with an empty store.
				loader = null;
			}
		}

		/// <summary>
		/// Set value of the ReadOnly property for all properties in type of the object.
		/// </summary>
		public static void SetAllValue(Object obj, bool value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			Hashtable hashTable = TypeMember.GetHashInfo(obj.GetType());
			// The keys of the type's member map are member names, so every member of the runtime
			// type receives the same flag.
			foreach (DictionaryEntry entry in hashTable)
			{
				SetValue(obj, entry.Key as string, value);
			}
		}

		/// <summary>
		/// Set value of the ReadOnly property for a property in the given type of 
		/// the object.
		/// </summary>
		public static void SetValue(Object obj, String memberName, bool value)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			GetLoader().note.SetValue(obj, memberName, value);
		}

		/// <summary>
		/// Get value of the ReadOnly property for a property in the given type of 
		/// the object.
		/// </summary>
		public static bool GetValue(Object obj, String memberName)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			object value = GetLoader().note.GetValue(obj, memberName);
			// Null means no flag is stored for this member yet. The ReadOnlyAttribute, inherited
			// ones included, is then read, defaulting to false, and the result is stored so later
			// calls return the cached value.
			if (value == null)
			{
				Hashtable hashTable = TypeMember.GetHashInfo(obj.GetType());
				MemberInfo memberInfo = hashTable[memberName] as MemberInfo;
				foreach (Attribute attribute in memberInfo.GetCustomAttributes(typeof(Attribute), true) as Attribute[])
				{	
					ReadOnlyAttribute proper = attribute as ReadOnlyAttribute;
					if (proper != null)
					{
						SetValue(obj, memberName, proper.IsReadOnly);
						return proper.IsReadOnly;
					}
				}
				SetValue(obj, memberName, false);
				return false;
			}
			return (bool)value;
		}

		public static bool Contains(Object obj, String memberName)
		{
			return GetLoader().note.Contains(obj, memberName);
		}
	}
}
