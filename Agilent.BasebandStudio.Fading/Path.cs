using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Runtime.Serialization;

namespace Agilent.BasebandStudio.Fading
{
    /// <summary>
    /// Represents a single path in a channel.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Every channel has one or more paths. A path is a route between a transmitter and
    /// a receiver, and is used to create the conditions for the multipath effects that
    /// are encoded into the signal as it travels.
    /// </para>
    /// <para>
    /// The number and type of the paths available depends on the type of the channel,
    /// as shown in the table below.
    /// </para>
    ///
    /// <list type="table">
    /// <listheader>
    ///     <term>Channel type</term>
    ///     <description>Channel paths</description>
    /// </listheader>
    /// <item>
    ///     <term><see cref="FcRayleighChannel" /></term>
    ///     <description>Either 6 or 12 <see cref="FcRayleighPath" /> paths</description>
    /// </item>
    /// <item>
    ///     <term><see cref="eMatrixChannel" /></term>
    ///     <description>1 eight-by-two <see cref="eMatrixPath" /> path</description>
    /// </item>
    /// <item>
    ///     <term><see cref="BirthDeathChannel" /></term>
    ///     <description>2 two-by-one <see cref="BirthDeathPath" /> paths</description>
    /// </item>
    /// </list>
    /// </remarks>
    [Serializable]
    public abstract class Path : ISerializable
    {
        /// <summary>
        /// A new path has 0 dB loss, is disabled, and has index -1, which marks it as not being in
        /// any collection.
        /// </summary>
        private double loss = 0;
        private bool enabled = false;
        private int index = -1;
        private Channel channel = null;
        private PathCollection pathCollection = null;

        // Event handlers
        private EventHandler channelEventHandler = null;
        private EventHandler indexEventHandler = null;
        private EventHandler enabledEventHandler = null;
        private EventHandler lossEventHandler = null;

        /// <summary>
        /// Initializes a new instance of the Path class.
        /// </summary>
        protected Path()
            : base()
        {
        }

        /// <summary>Initializes a new instance of the <see cref='Path' /> class.</summary>
        /// <param name="info">The SerializationInfo object containing the data required to serialize the new SerializationInfo object.</param>
        /// <param name="context">The StreamingContext object containing the source and destination of the serialized steam associated with the new SerializationInfo object.</param>
        /// <remarks>This constructor is used during object deserialization.</remarks>
        /// <exclude/>
        protected Path(SerializationInfo info, StreamingContext context)
            : this()
        {
            // The entries are gathered up front so that missing entries leave the field defaults
            // in place and do not throw.
            StringCollection names = new StringCollection();
            foreach (SerializationEntry entry in info)
            {
                names.Add(entry.Name);
            }

            String entryName = null;
            Object entryValue = null;

            // The "Path+" prefix keeps these keys apart from the unprefixed keys that derived
            // classes add to the same SerializationInfo.
            entryName = "Path+enabled";
            if (names.Contains(entryName))
            {
                this.enabled = info.GetBoolean(entryName);
            }

            entryName = "Path+loss";
            if (names.Contains(entryName))
            {
                this.loss = info.GetDouble(entryName);
            }

            entryName = "Path+channel";
            if (names.Contains(entryName))
            {
                entryValue = info.GetValue(entryName, typeof(Channel));
                this.channel = (Channel)entryValue;
            }

            entryName = "Path+pathCollection";
            if (names.Contains(entryName))
            {
                entryValue = info.GetValue(entryName, typeof(PathCollection));
                this.pathCollection = (PathCollection)entryValue;
            }
            else
            {
                // When an older stream lacks the collection entry, the owner's Paths collection is
                // used instead.
                if (this.channel != null)
                {
                    this.pathCollection = this.channel.Paths;
                }
            }

            entryName = "Path+index";
            if (names.Contains(entryName))
            {
                this.index = info.GetInt32(entryName);
            }
            else
            {
                // IndexOf can return -1 here if the collection's items are not restored yet.
                // PathCollection.OnDeserialization sets the indices again afterwards.
                if (this.pathCollection != null)
                {
                    this.index = this.pathCollection.IndexOf(this);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether this path is enabled or disabled.
        /// </summary>
        /// <value>
        /// A value that indicates whether this path is enabled or disabled.
        /// </value>
        /// <remarks>
        /// <para>
        /// You can enable and disable individual paths in a channel.
        /// </para>
        /// </remarks>
        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                // Assigning the current value is silent and raises no events.
                if (value != this.enabled)
                {
                    this.enabled = value;
                    this.RaiseEnabledChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the loss in dB for this path.
        /// </summary>
        /// <value>
        /// The path loss in dB.
        /// </value>
        /// <remarks>
        /// <para>
        /// To simulate fading, the system sends a signal to the output connectors,
        /// modified by the parameters of each path within the channel.
        /// To calculate the output, the signal from each path is added to the signals from all other active paths.
        /// Therefore, you must change the path loss from 0 dB (no loss) by entering a positive number
        /// to avoid exceeding the maximum output signal level.
        /// </para>
        /// </remarks>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes",
            Justification = "We would like to use this method as if it were private, we would " +
                            "rather not go to the trouble to make it internal, let alone protected, " +
                            "just to silence the rule.")]
        public double Loss
        {
            get
            {
                return this.loss;
            }
            set
            {
                // NaN is checked separately because every comparison with NaN is false. For
                // example, 3.0 is accepted and -0.5 throws.
                if (value < 0.0 || double.IsNaN(value))
                {
                    String message = String.Format(
                        "The path loss must be greater than or equal to {0} dB.", 0.0);
                    throw new ArgumentOutOfRangeException("Loss", value, message);
                }

                if (value != this.loss)
                {
                    this.loss = value;
                    this.RaiseLossChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the channel that the path belongs to, or shared to.
        /// </summary>
        /// <value>
        /// The channel that the path belongs to, or shared to.
        /// If the owner changes, the old Path is automatically removed from the owner collection of the old channel,
        /// and the new path is automatically added to the owner collection of the new channel.
        /// </value>
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes",
            Justification = "We would like to use this method as if it were private, we would " +
                            "rather not go to the trouble to make it internal, let alone protected, " +
                            "just to silence the rule.")]
        public Channel Channel
        {
            get
            {
                return this.channel;
            }
            set
            {
                // The setter never writes the field directly. Remove and Add call back into
                // SetItemInPathCollection, which updates channel, collection and index. If Add
                // throws (path limit, wrong type, or a read-only collection), the path has already
                // left its old channel.
                if (!Object.ReferenceEquals(this.channel, value))
                {
                    // The value changes. 'SetItemInPathCollection' will be called back by 'channel.Paths'
                    // later.
                    if (this.channel != null)
                    {
                        this.channel.Paths.Remove(this);
                    }

                    if (value != null)
                    {
                        value.Paths.Add(this);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the index of the Path inside Channel.Paths
        /// </summary>
        /// <value>
        /// The index of the Path inside Channel.Paths
        /// </value>
        public int Index
        {
            get
            {
                return this.index;
            }
        }

        /// <summary>
        /// Gets the number of the Path inside Channel.Paths
        /// This is simply Index + 1.
        /// </summary>
        public int Number
        {
            get
            {
                // A path that is not in a collection returns 0 here (-1 + 1).
                return index + 1;
            }
        }

        #region ISerializable Members

        /// <summary>Populates a SerializationInfo with the data needed to serialize the target object.</summary>
        /// <param name="info">The SerializationInfo object to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        /// <remarks>This function is called during object serialization.</remarks>
        /// <exclude/>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Path+enabled", this.enabled);
            info.AddValue("Path+loss", this.loss);
            // The owner and the collection are stored as object references, so serializing a path
            // also serializes the channel graph that owns it.
            info.AddValue("Path+channel", this.channel);
            info.AddValue("Path+pathCollection", this.pathCollection);
            info.AddValue("Path+index", this.index);
        }

        #endregion

        /// <summary>
        /// Updates the <see cref="pathCollection" /> and <see cref="Path.index" /> members
        /// to the specified values.
        /// </summary>
        internal void SetItemInPathCollection(PathCollection pathCollection, int index)
        {
            // The old values are captured before the fields are overwritten, so each event fires
            // only on a real change. IndexChanged is raised before ChannelChanged.
            Channel oldChannel = this.channel;

            int oldIndex = this.index;
            // The channel is always taken from the collection, so the two fields cannot disagree
            // after this call.
            this.channel = ((pathCollection != null) ? pathCollection.Channel : null);
            this.pathCollection = pathCollection;
            this.index = index;

            if (oldIndex != this.index && this.indexEventHandler != null)
            {
                this.indexEventHandler(this, EventArgs.Empty);
            }

            if (!Object.ReferenceEquals(oldChannel, this.channel)
                && this.channelEventHandler != null)
            {
                this.channelEventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Creates a copy of the specified path, without owner.
        /// </summary>
        internal static Path CreateCopy(Path oldPath)
        {
            // MemberwiseClone copies the subscriber delegates too. They are cleared so that the
            // clone never raises handlers that belong to the original.
            Path path = (Path)oldPath.MemberwiseClone();
            path.channelEventHandler = null;
            path.indexEventHandler = null;
            path.enabledEventHandler = null;
            path.lossEventHandler = null;
            // Handlers are already null at this point, so detaching the clone raises no events.
            path.SetItemInPathCollection(null, -1);
            return path;
        }

        /// <exclude/>
        [System.Diagnostics.Conditional("DEBUG")]
        static void AssertDeepCopy(Path original, Path copy)
        {
            // Only fields declared on Path are inspected, not those of derived classes.
            Type type = typeof(Path);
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

        /// <summary>
        /// Occurs when the value of the <see cref="Path.Channel" /> property changes.
        /// </summary>
        public event EventHandler ChannelChanged
        {
            // Synchronized accessors lock on this instance. Raising an event does not take that
            // lock.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.channelEventHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.channelEventHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="Path.Index" /> property changes.
        /// </summary>
        public event EventHandler IndexChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.indexEventHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.indexEventHandler -= value;
            }
        }

        /// <summary>
        /// Occurs when the value of the <see cref="Path.Enabled" /> property changes.
        /// </summary>
        public event EventHandler EnabledChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.enabledEventHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.enabledEventHandler -= value;
            }
        }

        /// <summary>
        /// The path's own event fires first. RaiseModified then passes the change up to the
        /// collection and the channel.
        /// </summary>
        private void RaiseEnabledChanged()
        {
            if (this.enabledEventHandler != null)
            {
                this.enabledEventHandler(this, EventArgs.Empty);
            }

            this.RaiseModified();
        }

        /// <summary>
        /// Occurs when the value of the <see cref="Path.Loss" /> property changes.
        /// </summary>
        public event EventHandler LossChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.lossEventHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.lossEventHandler -= value;
            }
        }

        private void RaiseLossChanged()
        {
            if (this.lossEventHandler != null)
            {
                this.lossEventHandler(this, EventArgs.Empty);
            }

            this.RaiseModified();
        }

        /// <summary>
        /// A detached path stops here, so only its own events fire.
        /// </summary>
        internal void RaiseModified()
        {
            if (this.pathCollection != null)
            {
                this.pathCollection.RaiseModified(this.index);
            }
        }

        /// <exclude/>
        [Obsolete("The RaiseObjectSerializationStateChangedEvent method has been obsolesced.")]
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes",
            Justification = "We would like to use this method as if it were private, we would " +
                            "rather not go to the trouble to make it internal, let alone protected, " +
                            "just to silence the rule.")]
        protected void RaiseObjectSerializationStateChangedEvent()
        {
            this.RaiseModified();
        }

        /// <summary>
        /// Creates a copy of this path, without owner.
        /// </summary>
        /// <exclude/>
        protected internal abstract Path Copy();

        /// <summary>
        /// Gets the maximum possible equivalent backoff caused by the path impairments.
        /// </summary>
        /// <returns>The maximum possible equivalent backoff caused by the path impairments.</returns>
        /// <remarks>
        /// This function can and will access framework functions that will cause instantiation
        /// of the Channel, and hence prevent moving the Channel into the acting module.
        /// Therefore, this function should always be called from the set-method of the
        /// Platform jobs, i.e. Fade.Start() and Fade.Update().
        /// </remarks>
        /// <exclude/>
        protected internal abstract double GetImpairmentsBackoff();
    }
}
