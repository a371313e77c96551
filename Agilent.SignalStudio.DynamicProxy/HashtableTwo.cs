using System;
using System.Collections;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Invokes two keys to get corresponding value.
	/// </summary>
	public class HashtableTwo
	{
		#region Constructor
		public HashtableTwo()
		{
			hash = new Hashtable();
		}

		#endregion Constructor
		#region Public Method

		/// <summary>
		/// All operations of hash table can be invoked through this indexer in this class.
		/// </summary>
		public virtual object this[object obj1, object obj2]
		{
			get
			{
				// A missing outer key reads as null, the same as a stored null value.
				Hashtable tempHash = hash[obj1] as Hashtable;

				if(tempHash == null)
				{
					return null;
				}


				return tempHash[obj2];


			}
			set
			{
				// The inner table for the first key is created on first write.
				Hashtable tempHash = hash[obj1] as Hashtable;


				if(tempHash == null)
				{
					tempHash = new Hashtable();
					hash[obj1] = tempHash;
				}

				tempHash[obj2] = value;

			}
		}

		/// <summary>
		/// Determines whether the hash table contains the specified key.
		/// </summary>
		public virtual bool ContainsKey(object obj1, object obj2)
		{
			Hashtable tempHash = hash[obj1] as Hashtable;
		
			if(tempHash == null)
			{
				return false;
			}
			if(tempHash.ContainsKey(obj2))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Equal with ContainKey().
		/// </summary>
		public virtual bool Contains(object obj1, object obj2)
		{
			return this.ContainsKey(obj1, obj2);
		}

		/// <summary>
		/// Determines whether the hash table contains the specified value.
		/// </summary>
		public virtual bool ContainsValue(object value)
		{
			// Search walks every inner table, so its cost grows with the total number of entries.
			if(value == null)
			{
				throw new ArgumentNullException();
			}


			foreach(Hashtable table in hash.Values)
			{
				if(table.ContainsValue(value))
				{
					return true;
				}
			}
			return false;
		}
		#endregion Public Method


		#region Private Field
		private Hashtable hash;
		#endregion Private Field
	}
}
