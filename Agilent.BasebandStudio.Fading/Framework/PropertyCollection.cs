using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Agilent.BasebandStudio.Framework
{
    /// <summary>
    /// A mapping of names to values for <see cref="CustomModulationFormat"/>
    /// and <see cref="CustomChannelCoding"/> properties.
    /// </summary>
    /// <remarks>
    /// Some properties require certain input formats that are not of instrument
    /// command parameter format, but rather meta file format. In such cases, the
    /// returned parameters for configuring the hardware and the meta file can differ.
    /// One usage for PropertyCollections is:
    /// <list type="ALPHA">
    /// <item>Query the parameters required to be set on the instrument, which is
    /// a part of the hardware system. For example, a CDMA2Kfwd hardware system
    /// might have a ModFormatProperty that jumps to different cases for șQPSK
    /// with no filtering and șQPSK with Chip Waveform filtering.</item>
    /// <item>Set them on the instrument for configuring Hardware System as per
    /// required. For above-given example for ModFormatProperty,
    /// Configure the modulation type and filter.</item> 
    /// </list>
    /// </remarks>
    [Serializable]
    public class PropertyCollection : System.Collections.Hashtable
    {
        /// <summary>
        /// May be any object. Change notifications are sent to it by calling its RaiseModified
        /// method through reflection.
        /// </summary>
        private object owner;

        /// <summary>
        /// Gets or sets the <see cref="CustomModulationFormat"/> or
        /// <see cref="CustomChannelCoding"/> that owns this
        /// <see cref="PropertyCollection"/>. May be <see langword="null"/>.
        /// </summary>
        /// <remarks>
        /// In the debugger, if the owner of the property collection is a custom
        /// modulation format or a custom channel coding, it will return the name
        /// of the given modulation format or channel coding along with the key-
        /// value pairs. Otherwise it will return the property collection itself.
        /// </remarks>
        internal object Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        /// <overloads>
        /// Construct a new instance of the
        /// <see cref="PropertyCollection"/> class.
        /// </overloads>
        /// <summary>
        /// Constructs a new instance of the
        /// <see cref="PropertyCollection"/> class.
        /// </summary>
        public PropertyCollection()
        {
        }

        internal PropertyCollection(object owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Used to facilitate the serialization of an <see cref="PropertyCollection"/>.
        /// </summary>
        /// <param name="info">See <see cref="System.Runtime.Serialization.ISerializable"/>
        /// for more information.</param>
        /// <param name="context">See <see cref="System.Runtime.Serialization.ISerializable"/>
        /// for more information.</param>
        protected PropertyCollection(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Data written before "owner" was serialized has no such entry. GetValue then throws,
            // and the owner is left null instead of failing the whole deserialization.
            try
            {
                owner = info.GetValue("owner", typeof(object));
            }
            catch
            {
            }
        }

        #region ISerializable Members

        /// <summary>
        /// ISerializable implementation. 
        /// </summary>
        /// <param name="info">See System.Runtime.Serialization.ISerialization for more information.</param>
        /// <param name="context">See System.Runtime.Serialization.ISerialization for more information.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Hashtable writes the entries; the owner is stored under the name the deserializing
            // constructor reads.
            base.GetObjectData(info, context);

            info.AddValue("owner", owner, typeof(object));
        }

        #endregion

        /// <summary>
        /// See <see cref="System.Collections.Hashtable"/> for more information.
        /// </summary>
        public override object this[object key]
        {
            get
            {
                return base[key];
            }
            // Notifies even when the new value equals the old one. Add and the indexer notify only
            // after the base call succeeds, so a duplicate key passed to Add throws without
            // notifying.
            set
            {
                base[key] = value;
                RaiseModified();
            }
        }

        /// <summary>
        /// See <see cref="System.Collections.Hashtable"/> for more information.
        /// </summary>
        /// <param name="key">See <see cref="System.Collections.Hashtable"/> for
        /// more information.</param>
        /// <param name="value">See <see cref="System.Collections.Hashtable"/> for
        /// more information.</param>
        public override void Add(object key, object value)
        {
            base.Add(key, value);
            RaiseModified();
        }

        /// <summary>
        /// See <see cref="System.Collections.Hashtable"/> for more information.
        /// </summary>
        public override void Clear()
        {
            // Clearing an already empty collection sends no notification.
            bool wasEmptyAlready = (Count == 0);

            base.Clear();

            if (!wasEmptyAlready)
            {
                RaiseModified();
            }
        }

        /// <summary>
        /// See <see cref="System.Collections.Hashtable"/> for more information.
        /// </summary>
        /// <param name="key">See <see cref="System.Collections.Hashtable"/> for
        /// more information.</param>
        public override void Remove(object key)
        {
            // Removing a key that is not present sends no notification.
            bool contained = Contains(key);

            base.Remove(key);

            if (contained)
            {
                RaiseModified();
            }
        }


        [Obsolete("The RaiseObjectSerializationStateChangedEvent method has been obsolesced.")]
        protected void RaiseObjectSerializationStateChangedEvent()
        {
            RaiseModified();
        }

        /// <summary>
        /// Looks up an instance method named RaiseModified on the owner's runtime type. If there is
        /// no such method, or the method throws, the notification is dropped without any error
        /// reaching the caller.
        /// </summary>
        private void RaiseModified()
        {
            if (owner != null)
            {
                try
                {
                    // This is kind of odd client code in the framework but I didn't
                    // want to have to bother with making it internal in
                    // the Fading library and custom N5115B NWAV library...
                    Type ownerType = owner.GetType();
                    System.Reflection.MethodInfo methodInfo = ownerType.GetMethod(
                        "RaiseModified",
                        System.Reflection.BindingFlags.Public | 
                        System.Reflection.BindingFlags.NonPublic | 
                        System.Reflection.BindingFlags.Instance);
           
                    methodInfo.Invoke(owner, null);
                }
                catch { }
            }
        }
    }
}
