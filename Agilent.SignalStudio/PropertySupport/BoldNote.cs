using System;
using System.Collections;

namespace Agilent.SignalStudio.PropertySupport {
    /// <summary>
    /// The BoldNote class.
    /// </summary>
    public sealed class BoldNote : BaseNote {
        /// <summary>
        /// Default constructor.
        /// </summary>
        internal BoldNote() { 
        }

        /// <summary>
        /// This is created lazily on first use. Clear drops it, so the next call to GetLoader
        /// starts with an empty note.
        /// </summary>
        private static BoldNote loader;
        // simulate the atomic load 
        internal static BoldNote GetLoader() { 
            // This is double-checked creation. The second test inside the lock stops two threads
            // from each creating an instance.
            if (loader == null) 
            { 
                lock (typeof(BoldNote)) 
                { 
                    if (loader == null) 
                        loader = new BoldNote(); 
                } 
            } 
            return loader; 
        }

        /// <summary>
        /// Clears the bold type notes.
        /// </summary>
        public static void Clear() {
            lock (typeof(BoldNote)) {
                // All bold notes are discarded at once, because the whole instance is replaced on
                // next access.
                loader = null;
            }
        }

        /// <summary>
        ///	Sets the note of all members of the specified object.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="value">The value of the note.</param>
        public static void SetAllValue(object obj, bool value) {
            if (obj == null) {
                throw new ArgumentNullException("obj");
            }
            // Every member known to TypeMember for the object's type is given the same value.
            Hashtable hashInfo = TypeMember.GetHashInfo(obj.GetType());
            
            foreach (DictionaryEntry entry in hashInfo) {
                SetValue(obj, entry.Key as string, value);
            }
        }

        /// <summary>
        /// Sets the note for a member.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="memberName">The name of the member.</param>
        /// <param name="value">The value of the note.</param>
        public static void SetValue(object obj, string memberName, bool value) {
            GetLoader().note.SetValue(obj, memberName, value);
        }

        /// <summary>
        /// Returns if the member is a bold member.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="memberName">The name of the member.</param>
        /// <returns>Returns true if the member is a bold member or has no note. Otherwise false.</returns>
        public static bool GetValue(object obj, string memberName) {
            object objValue = GetLoader().note.GetValue(obj, memberName);
            // A member with no note counts as bold, so the default is true rather than false.
            if (objValue == null) {
                return true;
            } else {
                return (bool) objValue;
            }
        }

        /// <summary>
        /// Returns if the note contains the specified member informations.
        /// </summary>
        /// <param name="obj">The object instance.</param>
        /// <param name="memberName">The name of the member.</param>
        /// <returns>True if the note contains the member. Otherwise false.</returns>
        public static bool Contains(object obj, string memberName) {
            return GetLoader().note.Contains(obj, memberName);
        }
    }
}
