using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agilent.BasebandStudio.Fading
{
    /// <summary>
    /// Returns a BirthDeathPath object.
    /// </summary>
    /// <remarks>
    /// <para>
    /// You can check the number of paths in a channel by entering the following code:\n
    /// CrClass.Channel.Paths[x]
    /// where CrClass is the object created when you set a measurement, and x is the numeric identifier for the path.
    ///
    /// Path parameter values, such as, Path Tapping Method, are stored inside the configuration set to which
    /// the channel belongs.All available configuration sets are stored on the control PC harddrive. To update
    /// a parameter value, you must set the value, and then save the configuration set using the method,
    /// Channel.Configuration.Save(Agilent.BasebandStudio.Framework.Configuration).
    ///
    /// To set the Path Loss and Delay parameters, use the <see cref="BirthDeathPath.Loss" /> property.
    /// </para>
    /// </remarks>
    [Serializable]
    public class BirthDeathPath : Path, IEditableObject, ISerializable
    {
        // Initialize with default values
        private double delayQuantization = 1e-6;
        /// <summary>
        /// The defaults lie inside the setter ranges: -5 µs within [-25 µs, -100 ns], 5 µs within
        /// [100 ns, 25 µs], a 1 µs step within [100 ns, 5 µs], and 0.191 s within [0.1 s, 1 s].
        /// </summary>
        private double minimumDelay = -5e-6;
        private double maximumDelay = 5e-6;
        private double dwellTime = 0.191;

        // Event handlers
        private EventHandler delayQuantizationEventHandler = null;
        private EventHandler minimumDelayEventHandler = null;
        private EventHandler maximumDelayEventHandler = null;
        private EventHandler dwellTimeEventHandler = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="BirthDeathPath" /> class.
        /// </summary>
        public BirthDeathPath()
            : base()
        {
        }

        /// <summary>Initializes a new instance of the <see cref='BirthDeathPath' /> class.</summary>
        /// <param name="info">The SerializationInfo object containing the data required to serialize the new SerializationInfo object.</param>
        /// <param name="context">The StreamingContext object containing the source and destination of the serialized steam associated with the new SerializationInfo object.</param>
        /// <remarks>This constructor is used during object deserialization.</remarks>
        /// <exclude/>
        protected BirthDeathPath(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Optional entries: anything missing keeps the field default shown above.
            StringCollection entryNames = new StringCollection();
            foreach (SerializationEntry entry in info)
            {
                entryNames.Add(entry.Name);
            }

            String entryName = null;

            entryName = "delayQuantization";
            if (entryNames.Contains(entryName))
            {
                this.delayQuantization = info.GetDouble(entryName);
            }

            entryName = "minimumDelay";
            if (entryNames.Contains(entryName))
            {
                this.minimumDelay = info.GetDouble(entryName);
            }

            entryName = "maximumDelay";
            if (entryNames.Contains(entryName))
            {
                this.maximumDelay = info.GetDouble(entryName);
            }

            entryName = "dwellTime";
            if (entryNames.Contains(entryName))
            {
                this.dwellTime = info.GetDouble(entryName);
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
            // These keys have no prefix. The base class keys use "Path+", so the two sets do not
            // collide.
            base.GetObjectData(info, context);

            info.AddValue("delayQuantization", this.delayQuantization);
            info.AddValue("minimumDelay",      this.minimumDelay);
            info.AddValue("maximumDelay",      this.maximumDelay);
            info.AddValue("dwellTime",         this.dwellTime);
        }

        #endregion

        /// <summary>
        ///  Gets or Sets the minimal delay for this path.
        /// </summary>
        /// <value>
        /// It's the minimum delay relative to the first tap (or sample).
        /// </value>
        /// <remarks>
        /// <para>
        /// The minimum value must be between -25 μs and -100 ns,
        /// and the default value is -5 μs.
        /// </para>
        /// </remarks>
        public double MinimumDelay
        {
            get
            {
                return this.minimumDelay;
            }
            set
            {
                // For example, -10e-6 is accepted. Both -30e-6 and -50e-9 throw.
                if (value < -25e-6 || value > -100e-9)
                {
                    String message = String.Format("MinimumDelay must be between {0} μs and {1}.", -25, @"-100 ns");
                    throw new ArgumentOutOfRangeException("MinimumDelay", value, message);
                }

                // The range applies to one value shared by every path in the channel. Siblings are
                // updated through the field, not the setter, so there is no recursion back into
                // this loop and the already-checked value is not checked again. Each path still
                // raises its own event and one ItemChanged.
                if (value != this.minimumDelay)
                {
                    this.minimumDelay = value;
                    this.RaiseMinimumDelayChanged();

                    if (this.Channel != null)
                    {
                        // The loop only writes fields and never changes the collection, so
                        // enumerating Paths here stays valid.
                        foreach (BirthDeathPath path in this.Channel.Paths)
                        {
                            if (path != this)
                            {
                                path.minimumDelay = this.minimumDelay;
                                path.RaiseMinimumDelayChanged();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  Gets or Sets the maximal delay for this path.
        /// </summary>
        /// <value>
        /// It's the maximum delay relative to the first tap (or sample).
        /// </value>
        /// <remarks>
        /// <para>
        /// The maximum value must be between 100 ns and 25 μs,
        /// and the default value is 5 μs.
        /// </para>
        /// </remarks>
        public double MaximumDelay
        {
            get
            {
                return this.maximumDelay;
            }
            set
            {
                // For example, 1e-6 is accepted. Both 50e-9 and 30e-6 throw.
                if (value < 100e-9 || value > 25e-6)
                {
                    String message = String.Format("MaximumDelay must be between {0} and {1} μs.", @"100 ns", 25);
                    throw new ArgumentOutOfRangeException("MaximumDelay", value, message);
                }

                if (value != this.maximumDelay)
                {
                    this.maximumDelay = value;
                    this.RaiseMaximumDelayChanged();

                    if (this.Channel != null)
                    {
                        // The maximum is shared with every other path in the channel, the same way
                        // as MinimumDelay.
                        foreach (BirthDeathPath path in this.Channel.Paths)
                        {
                            if (path != this)
                            {
                                path.maximumDelay = this.maximumDelay;
                                path.RaiseMaximumDelayChanged();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  Gets or Sets the DelayQuantization for this path.
        /// </summary>
        /// <value>
        /// It's the step size to which the delay is quantized.
        /// </value>
        /// <remarks>
        /// <para>
        /// The delay quantization must be between 100 ns and 5 μs,
        /// and the default value is 1 μs.
        /// </para>
        /// </remarks>
        public double DelayQuantization
        {
            get
            {
                return this.delayQuantization;
            }
            set
            {
                // For example, 2e-6 is accepted. Both 50e-9 and 6e-6 throw.
                if (value < 100e-9 || value > 5e-6)
                {
                    String message = String.Format("DelayQuantization must be between {0} and {1} μs.", @"100 ns", 5);
                    throw new ArgumentOutOfRangeException("DelayQuantization", value, message);
                }

                if (value != this.delayQuantization)
                {
                    this.delayQuantization = value;
                    this.RaiseDelayQuantizationChanged();
                    if (this.Channel != null)
                    {
                        // The step is shared with every other path in the channel.
                        foreach (BirthDeathPath path in this.Channel.Paths)
                        {
                            if (path != this)
                            {
                                path.delayQuantization = this.delayQuantization;
                                path.RaiseDelayQuantizationChanged();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  Gets or Sets the dwell time for this path.
        /// </summary>
        /// <value>
        ///  It's the dwell time of existing or non-existing.
        /// </value>
        /// <remarks>
        /// <para>
        /// The dwell time must be between 100 ms and 1 s,
        /// and the default value is 191 ms.
        /// </para>
        /// </remarks>
        public double DwellTime
        {
            get
            {
                return this.dwellTime;
            }
            set
            {
                // For example, 0.5 is accepted. Both 0.05 and 1.5 throw.
                if (value < 100e-3 || value > 1)
                {
                    String message = String.Format("DwellTime must be between {0} and {1} s.", @"100 ms", 1);
                    throw new ArgumentOutOfRangeException("DwellTime", value, message);
                }

                if (value != this.dwellTime)
                {
                    this.dwellTime = value;
                    this.RaiseDwellTimeChanged();
                    if (this.Channel != null)
                    {
                        // The dwell time is shared with every other path in the channel.
                        foreach (BirthDeathPath path in this.Channel.Paths)
                        {
                            if (path != this)
                            {
                                path.dwellTime = this.dwellTime;
                                path.RaiseDwellTimeChanged();
                            }
                        }
                    }
                }
            }
        }

        /// <exclude/>
        internal void CopyFrom(BirthDeathPath path)
        {
            // A null source leaves this path unchanged.
            if (path == null)
            {
                return;
            }

            // Values go through the setters, so each one is range-checked, raises an event only if
            // it differs, and spreads to the sibling paths when this path has a channel. The
            // values come from an existing path, so they are already in range.
            this.Enabled = path.Enabled;
            this.Loss = path.Loss;
            this.DelayQuantization = path.DelayQuantization;
            this.DwellTime = path.DwellTime;
            this.MaximumDelay = path.MaximumDelay;
            this.MinimumDelay = path.MinimumDelay;
        }

        /// <summary>
        ///  Gets or Sets a DelayQuantizationChangedEvent for notification of changes to this path.
        /// </summary>
        /// <value>
        ///  Gets or Sets a DelayQuantizationChangedEvent for notification of changes to this path.
        /// </value>
        /// <exclude/>
        public event EventHandler DelayQuantizationChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.delayQuantizationEventHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.delayQuantizationEventHandler -= value;
            }
        }

        private void RaiseDelayQuantizationChanged()
        {
            if (this.delayQuantizationEventHandler != null)
            {
                this.delayQuantizationEventHandler(this, EventArgs.Empty);
            }

            this.RaiseModified();
        }

        /// <summary>
        ///  Gets or Sets a MinimumDelayChangedEvent for notification of changes to this path.
        /// </summary>
        /// <value>
        ///  Gets or Sets a MinimumDelayChangedEvent for notification of changes to this path.
        /// </value>
        /// <exclude/>
        public event EventHandler MinimumDelayChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.minimumDelayEventHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.minimumDelayEventHandler -= value;
            }
        }

        private void RaiseMinimumDelayChanged()
        {
            if (this.minimumDelayEventHandler != null)
            {
                this.minimumDelayEventHandler(this, EventArgs.Empty);
            }

            this.RaiseModified();
        }

        /// <summary>
        ///  Gets or Sets a MaximumDelayChangedEvent for notification of changes to this path.
        /// </summary>
        /// <value>
        ///  Gets or Sets a MaximumDelayChangedEvent for notification of changes to this path.
        /// </value>
        /// <exclude/>
        public event EventHandler MaximumDelayChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.maximumDelayEventHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.maximumDelayEventHandler -= value;
            }
        }

        private void RaiseMaximumDelayChanged()
        {
            if (this.maximumDelayEventHandler != null)
            {
                this.maximumDelayEventHandler(this, EventArgs.Empty);
            }

            this.RaiseModified();
        }

        /// <summary>
        ///  Gets or Sets a DwellTimeChangedEvent for notification of changes to this path.
        /// </summary>
        /// <value>
        ///  Gets or Sets a DwellTimeChangedEvent for notification of changes to this path.
        /// </value>
        /// <exclude/>
        public event EventHandler DwellTimeChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.dwellTimeEventHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.dwellTimeEventHandler -= value;
            }
        }

        private void RaiseDwellTimeChanged()
        {
            if (this.dwellTimeEventHandler != null)
            {
                this.dwellTimeEventHandler(this, EventArgs.Empty);
            }

            this.RaiseModified();
        }

        /// <exclude/>
        protected internal override Path Copy()
        {
            // The new path has no channel, so copying into it never touches any other path's
            // shared values.
            BirthDeathPath newPath = new BirthDeathPath();
            newPath.CopyFrom(this);

            return newPath;
        }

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
        protected internal override double GetImpairmentsBackoff()
        {
            // An enabled path always returns the fixed value 1.41254. A disabled path returns 1.0.
            if (Enabled)
            {
                return 1.41254;
            }
            return 1.0;
        }
        private bool iEditableObjectTransactionActive = false;
        private Object iEditableObjectSavedState = null;
        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Implicit interface implementation approved by the other half of the control team.")]
        void IEditableObject.BeginEdit()
        {
            if (this.iEditableObjectTransactionActive == false)
            {
                this.iEditableObjectTransactionActive = true;
                // The snapshot is a shallow clone. Only the values that CopyFrom reads are
                // restored from it. A second BeginEdit during an open edit keeps the first
                // snapshot.
                this.iEditableObjectSavedState = this.MemberwiseClone();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Implicit interface implementation approved by the other half of the control team.")]
        void IEditableObject.CancelEdit()
        {
            if (this.iEditableObjectTransactionActive == true)
            {
                this.iEditableObjectTransactionActive = false;

                // The restore goes through the setters, so restored shared values also overwrite
                // the sibling path's values.
                this.CopyFrom((BirthDeathPath)this.iEditableObjectSavedState);
                this.iEditableObjectSavedState = null;

                if (this.Channel != null)
                {
                    // The collection only acts if this path is the item it is tracking as newly
                    // added.
                    this.Channel.Paths.EditCanceled(this);
                }
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1033:InterfaceMethodsShouldBeCallableByChildTypes", Justification = "Implicit interface implementation approved by the other half of the control team.")]
        void IEditableObject.EndEdit()
        {
            if (this.iEditableObjectTransactionActive == true)
            {
                this.iEditableObjectTransactionActive = false;
                this.iEditableObjectSavedState = null;
                if (this.Channel != null)
                {
                    this.Channel.Paths.EditEnded(this);
                }
            }
        }
    }
}
