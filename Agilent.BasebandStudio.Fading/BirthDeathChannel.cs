using System;
using System.Collections.Specialized;
using System.Reflection;
using System.Runtime.Serialization;

namespace Agilent.BasebandStudio.Fading
{
    /// <summary>
    /// Represents the channel model used to simulate radio propagation between a transmitter and a receiver.
    /// </summary>
    [Serializable]
    public class BirthDeathChannel : Channel, ISerializable
    {
        /// <summary>
        /// Holds the channel's fixed set of two paths. Both Copy and deserialization replace it
        /// with a whole new collection.
        /// </summary>
        private BirthDeathPathCollection pathCollection;

        /// <summary>
        ///     Gets a value that indicates whether the channel hardware supports adding an Additive White Gaussian Noise
        ///     (AWGN) impairment on top of the simulated fading.
        /// </summary>
        /// <value>
        ///     true if The channel hardware supports adding AWGN to the faded signal; otherwise, false.
        /// </value>
        public override bool AwgnSupported => true;

        /// <summary>
        /// Gets the collection that contains the propagation paths in the birth-death channel.
        /// </summary>
        /// <value>
        /// A collection of paths.
        /// </value>
        public BirthDeathPathCollection Paths => pathCollection;

        /// <summary>
        ///  Gets the maximum number of paths supported in the birth-death channel.
        /// </summary>
        /// <value>
        /// The maximum number of paths supported in the birth-death channel.
        /// </value>
        /// <remarks>
        /// <para>
        /// The method throws an exception if you attempt to add more paths than the channel allows
        /// using the <see cref="BirthDeathChannel.Paths" /> collection.
        /// </para>
        /// </remarks>
        public override int MaxPaths => 2;

        /// <summary>
        ///  Gets the type of the paths supported in the birth-death channel.
        /// </summary>
        /// <value>
        /// The type of the paths supported in the birth-death channel.
        /// </value>
        /// <remarks>
        /// <para>
        /// The validation process in the <see cref="Channel.Paths" /> collection uses this
        /// PropertyType  to check that the new paths  are of the same type as the entries already in the collection.
        /// </para>
        /// </remarks>
        public override Type PathType => typeof(BirthDeathPath);

        /// <summary>
        /// Initializes a new instance of the <see cref="BirthDeathChannel" /> class.
        /// </summary>
        public BirthDeathChannel()
            : base()
        {
            // The collection constructor creates and attaches both paths itself, so a new channel
            // always starts with two enabled paths at default settings.
            this.pathCollection = new BirthDeathPathCollection(this);
        }

        /// <summary>Initializes a new instance of the <see cref='BirthDeathChannel' /> class.</summary>
        /// <param name="info">The SerializationInfo object containing the data required to serialize the new SerializationInfo object.</param>
        /// <param name="context">The StreamingContext object containing the source and destination of the serialized steam associated with the new SerializationInfo object.</param>
        /// <remarks>This constructor is used during object deserialization.</remarks>
        /// <exclude/>
        protected BirthDeathChannel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // SerializationInfo.GetValue throws when an entry is missing, so the entry names are
            // gathered first and each entry is read only if present.
            StringCollection names = new StringCollection();
            foreach (SerializationEntry entry in info)
            {
                names.Add(entry.Name);
            }

            String entryName = null;
            Object entryValue = null;

            entryName = "pathCollection";
            // If the stream has no path collection, the field stays null.
            if (names.Contains(entryName))
            {
                entryValue = info.GetValue(entryName, typeof(BirthDeathPathCollection));
                this.pathCollection = (BirthDeathPathCollection)entryValue;
            }
        }

        #region ISerializable Members

        /// <summary>Populates a SerializationInfo with the data needed to serialize the target object.</summary>
        /// <param name="info">The SerializationInfo object to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        /// <remarks>This function is called during object serialization.</remarks>
        /// <exclude/>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base entries are written first, so a derived stream always carries everything
            // the base constructor reads back.
            base.GetObjectData(info, context);

            info.AddValue("pathCollection", this.pathCollection);
        }

        #endregion

        /// <summary>
        /// Creates a copy of the current <see cref='BirthDeathChannel' /> instance.
        /// </summary>
        /// <returns><para>A copy of the current instance.</para></returns>
        /// <exclude/>
        protected internal override Channel Copy()
        {
            // The 'this' instance may be derived from the class 'BirthDeathChannel'.
            // We need to make sure that the copy is also of the same type.
            BirthDeathChannel copy = (BirthDeathChannel)BirthDeathChannel.CreateCopy(this);

            // A fresh collection owned by the copy is built here, so the copied paths report the
            // copy as their channel and not this instance. It already holds two default paths,
            // which the loop then overwrites.
            copy.pathCollection = new BirthDeathPathCollection(copy);
            for (int i = 0; i < copy.Paths.Count; i++)
            {
                // CopyFrom goes through the public setters, so each value is range-checked again
                // and raises change events on the copy. The loop assumes this channel has at least
                // as many paths as the new collection.
                copy.Paths[i].CopyFrom(this.Paths[i]);
            }

            return copy;
        }

        /// <exclude/>
        [System.Diagnostics.Conditional("DEBUG")]
        private void AssertDeepCopy(Channel original, Channel copy)
        {
            // Value-type fields are boxed separately on each GetValue call, so they are never
            // reference-equal and never trip the assert. Only a shared, non-null reference field
            // is reported.
            Type type = base.GetType();
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Static |
                                 BindingFlags.NonPublic | BindingFlags.Public;
            foreach (FieldInfo field in type.GetFields(flags))
            {
                Object fieldValueOriginal = field.GetValue(original);
                Object fieldValueCopy = field.GetValue(copy);
                if (Object.ReferenceEquals(fieldValueOriginal, fieldValueCopy)
                    && fieldValueOriginal != null)
                {
                    String message = String.Format(
                        "Failed to deep copy reference field '{0}'.", field.Name);
                    System.Diagnostics.Debug.Assert(false, message);
                }
            }
        }

        /// <summary>Provides access to the path collection of the channel.</summary>
        /// <returns>The PathCollection of this channel.</returns>
        /// <exclude/>
        protected internal override PathCollection GetPathCollection()
        {
            // Returns the same instance as Paths.
            return this.pathCollection;
        }
    }
}
