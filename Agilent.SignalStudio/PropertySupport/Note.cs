/*
 * Stores annotation values per object and per member: the outer Hashtable maps each object to an
 * inner Hashtable from member name to value. Every public accessor first calls CheckHashObj, which
 * rejects null and creates an empty inner table for an unseen object, so even reads and Contains
 * add an entry. Member names are checked against TypeMember.GetHashInfo for the object's runtime
 * type; unknown names raise MemberNotFoundException. CopyNotes copies the active, read-only and
 * bold flags of each public property from one object to another.
 */
using System;
using System.Data;
using System.Collections;
using System.Globalization;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    ///  All note classes are designed to support the attributes.
    ///  There may be problems in the Hashtable if GetHashCode and Equals
    ///  are not overridden properly, so be careful.
    /// </summary>
    public sealed class Note
    {
        /// <summary>
        /// Keys are the annotated objects themselves, so lookups depend on their GetHashCode and
        /// Equals. An object whose hash code changes after it is stored can no longer find its
        /// inner table.
        /// </summary>
        private readonly Hashtable hashObj;

		internal Hashtable HashObj
		{
			get {return hashObj;}
		}

        public Note()
        {
            hashObj = new Hashtable();
        }

        /// <summary>
        /// Set the value of the attribute to a member of the  given type of
        /// the object.
        /// </summary>
        public void SetValue(Object obj, String memberName, Object value)
        {
            CheckHashObj(obj);
            Hashtable hashInfo = TypeMember.GetHashInfo(obj.GetType());
            InternalSetValue(hashInfo, obj, memberName, value);
        }

        private void InternalSetValue(Hashtable hashInfo, Object obj,
            String memberName, Object value)
        {
            if (memberName == null)
            {
                throw new ArgumentNullException("memberName");
            }
            // The name is checked against the type's member map, not the inner table. Storing a
            // value for a member that has none yet therefore succeeds and adds the name to the
            // object's inner table.
            if (hashInfo.ContainsKey(memberName))
            {
                ((Hashtable)hashObj[obj])[memberName] = value;
            } 
            else
            {
                throw new MemberNotFoundException( memberName
                    + " is not defined in " + obj.GetType()
                    + " when SetValue() is called.");
            }
        }

        /// <summary>
        /// Get the value of the attribute to a member of the given type of 
        /// the object.
        /// </summary>
        public Object GetValue(Object obj, String memberName)
        {
            CheckHashObj(obj);
            Hashtable hashInfo = TypeMember.GetHashInfo(obj.GetType());
            return InternalGetValue(hashInfo, obj, memberName);
        }

        private Object InternalGetValue(Hashtable hashInfo, Object obj, String memberName)
        {
            if (memberName == null)
            {
                throw new ArgumentNullException("memberName");
            }
            if (hashInfo.ContainsKey(memberName))
            {
                // Returns null when the member exists on the type but nothing has been stored for
                // it; ReadOnlyNote.GetValue reads that null as "not yet set".
                return ((Hashtable)hashObj[obj])[memberName];
            } 
            else
            {
                throw new MemberNotFoundException( memberName
                    + " is not defined in " + obj.GetType()
                    + " when InternalGetValue() is called.");
            }
        }

        /// <summary>
        /// Indict wheter to contains the attribute to a member of the given type 
        /// of the object.
        /// </summary>
        public bool Contains(Object obj, String memberName)
        {
            CheckHashObj(obj);
            Hashtable hashInfo = TypeMember.GetHashInfo( obj.GetType() );
            return InternalContains(hashInfo, obj, memberName);
        }

        private bool InternalContains(Hashtable hashInfo, Object obj, String memberName)
        {
            // No explicit null check on memberName here: Hashtable.ContainsKey itself throws
            // ArgumentNullException for a null key.
            if ( hashInfo.ContainsKey(memberName) )
            {
                Hashtable hashMember = hashObj[obj] as Hashtable;
                // Contains calls CheckHashObj just before, so a null here means the object just
                // inserted could not be found again under its own key.
                if (hashMember != null)
                {
                    return hashMember.Contains(memberName);
                }
                else
                {
                    // If the wrong errors happen here, please check the hashcode and equals
                    // method of the object.
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture,
                        "Hashtable error in Contans(obj, memberName), check GetHashCode() and Equals().",
                        memberName));
                }
            } 
            else
            {
                throw new MemberNotFoundException( memberName
                    + " is not defined in " + obj.GetType()
                    + " when InternalContains() is called.");
            }
        }

        private void CheckHashObj(Object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            if (!hashObj.ContainsKey(obj))
            {
                // An object seen for the first time gets an empty inner table, so the casts in
                // InternalSetValue and InternalGetValue always find one.
                hashObj[obj] = new Hashtable();
            }
        }

        /// <summary>
        /// Copy type informations assigned by the attribute from src to dest object.
        /// </summary>
        public static void CopyNotes(Object src, Object dest)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }
            if (dest == null)
            {
                throw new ArgumentNullException("dest");
            }
            Type srcType = src.GetType();
            Type destType = dest.GetType();
            // This requires dest to be of src's type or a type derived from or implementing it.
            // Every property read from srcType therefore also exists on dest.
            if (!srcType.IsAssignableFrom(destType))
            {
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, 
                    "src type cannot be assignable from dest type."));
            }
            // GetProperties returns only public properties, so flags stored for other members are
            // not copied.
            System.Reflection.PropertyInfo [] propertyInfos = srcType.GetProperties();
            foreach (System.Reflection.PropertyInfo propertyInfo in propertyInfos)
            {
                String propertyName = propertyInfo.Name;
                // A flag is copied when either object has one stored, so dest's own value is
                // overwritten by src's even if only dest had a value.
                if (ActiveNote.Contains(src, propertyInfo.Name) ||
                    ActiveNote.Contains(dest, propertyInfo.Name))
                {
                    ActiveNote.SetValue(dest, propertyName, 
                        ActiveNote.GetValue(src, propertyName));
                }
                // For ReadOnly, a missing src value is resolved from the attribute (or false) and
                // cached on src before it is copied.
                if (ReadOnlyNote.Contains(src, propertyInfo.Name) ||
                    ReadOnlyNote.Contains(dest, propertyInfo.Name))
                {
                    ReadOnlyNote.SetValue(dest, propertyName,
                        ReadOnlyNote.GetValue(src, propertyName));
                }
                if (BoldNote.Contains(src, propertyInfo.Name) ||
                    BoldNote.Contains(dest, propertyInfo.Name))
                {
                    BoldNote.SetValue(dest, propertyName,
                        BoldNote.GetValue(src, propertyName));
                }
            }
        }
    }
}
