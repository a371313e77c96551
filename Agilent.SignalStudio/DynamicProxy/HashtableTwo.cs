/*
 * Stores values under a pair of keys by nesting Hashtables: the outer table maps the first key to
 * an inner table keyed by the second. Inner tables are created on first write and are never
 * removed, and no member deletes entries.
 */
using System;
using System.Collections;
namespace Agilent.SignalStudio.DynamicProxy
{
    /// <summary>
    /// 将Hashtable类扩展为能提供双关键字检索Hashtable
    /// </summary>
    public class HashtableTwo
    {
        private Hashtable hash;
        /// <summary>
        /// 构造函数
        /// </summary>
        public HashtableTwo()
        {
            hash = new Hashtable();
        }
        /// <summary>
        /// 取指定关键字的值
        /// </summary>
        public virtual object this[object obj1, object obj2]
        {
            get
            {
                // A missing first key, a missing second key and a stored null all read back as
                // null; ContainsKey tells these cases apart.
                Hashtable tmp = hash[obj1] as Hashtable;
                if (null == tmp)
                {
                    return null;
                }
                return tmp[obj2];
            }
            set
            {
                // A null first or second key makes the underlying Hashtable throw
                // ArgumentNullException.
                Hashtable tmp = hash[obj1] as Hashtable;
                if (null == tmp)
                {
                    tmp = new Hashtable();
                    hash[obj1] = tmp;
                }
                tmp[obj2] = value;
            }
        }
        /// <summary>
        /// 是否包含指定关键字的值
        /// </summary>
        /// <returns>true:包含;false:不包含</returns>
        public virtual bool ContainsKey(object obj1, object obj2)
        {
            Hashtable tmp = hash[obj1] as Hashtable;
            if (null == tmp)
            {
                return false;
            }
            // Returns true for a pair stored with a null value, which a null check on the indexer
            // cannot detect.
            if (tmp.ContainsKey(obj2))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 是否包含指定关键字的值
        /// </summary>
        /// <returns>true:包含;false:不包含</returns>
        public virtual bool Contains(object obj1, object obj2)
        {
            return ContainsKey(obj1, obj2);
        }
        /// <summary>
        /// 是否包含指定的值
        /// </summary>
        /// <param name="value">要检索的值</param>
        /// <returns>true:包含;false:不包含</returns>
        /// <exception cref="System.ArgumentNullException">如果value为null</exception>
        public virtual bool ContainsValue(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException();
            }
            // Scans each inner table in turn, so the cost grows with the total number of stored
            // pairs; the first match ends the search.
            foreach(Hashtable h in hash.Values)
            {
                if (h.ContainsValue(value))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
