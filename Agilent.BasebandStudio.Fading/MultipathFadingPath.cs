using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace Agilent.BasebandStudio.Fading {

	/// <summary>
	/// Summary description for MultipathFadingPath.
	/// </summary>
	[Serializable]
	public class MultipathFadingPath : Path, IEditableObject, ISerializable
	{
        #region deserialization and construction

        /// <summary>
        ///  Initializes a new instance of the MultipathFadingPath class.
        /// </summary>
        public MultipathFadingPath() {
        }

        /// <summary>
        /// This constructor is used when deserializing; it is declared as protected to ensure that
        /// it is not called directly -- objects derived from MultipathFadingPath should not directly
        /// declare a public constructor that takes a SerializationInfo and StreamingContext object.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected MultipathFadingPath(SerializationInfo info, StreamingContext context)
            : base(info, context) {
            // Names present in the stream are gathered first so each field below is read only when
            // it was written. Missing names keep the field initializer default, which lets data
            // written before a field existed still load.
            StringCollection serializedProperties = new StringCollection();
            {
                IEnumerator enumerator = info.GetEnumerator();
                while (enumerator.MoveNext()) {
                    SerializationEntry element = (SerializationEntry)enumerator.Current;
                    serializedProperties.Add(element.Name);
                }
            }
            string key = null;

            // Stored as its integer value, so renumbering FadingType members changes what older
            // saved data restores to.
            key = "fadingType";
            if (serializedProperties.Contains(key)) {
                fadingType = (FadingType)info.GetInt32(key);
            }

            key = "rayleighFrequencyShift";
            if (serializedProperties.Contains(key)) {
                rayleighFrequencyShift = info.GetDouble(key);
            }

            key = "nakagamiMFactor";
            if (serializedProperties.Contains(key)) {
                nakagamiMFactor = info.GetDouble(key);
            }

            key = "ricianKFactor";
            if (serializedProperties.Contains(key)) {
                ricianKFactor = info.GetDouble(key);
            }

            key = "delay";
            if (serializedProperties.Contains(key)) {
                delay = info.GetDouble(key);
            }

            key = "vehicleSpeed";
            if (serializedProperties.Contains(key)) {
                vehicleSpeed = info.GetDouble(key);
            }

            key = "angleOfArrival";
            if (serializedProperties.Contains(key)) {
                angleOfArrival = info.GetDouble(key);
            }

            key = "phaseShift";
            if (serializedProperties.Contains(key)) {
                phaseShift = info.GetDouble(key);
            }

            key = "logNormal";
            if (serializedProperties.Contains(key)) {
                logNormal = info.GetBoolean(key);
            }

            key = "logNormalLengthConstant";
            if (serializedProperties.Contains(key)) {
                logNormalLengthConstant = info.GetDouble(key);
            }

            key = "logNormalStandardDeviation";
            if (serializedProperties.Contains(key)) {
                logNormalStandardDeviation = info.GetDouble(key);
            }

            // The speed-set counter and class-init time travel with the path so the
            // most-recent-speed ordering survives a round trip.
            key = "vehicleSpeedSetCounterValue";
            if (serializedProperties.Contains(key)) {
                vehicleSpeedSetCounterValue = info.GetInt64(key);
            }

            key = "vehicleSpeedSetClassInitTime";
            if (serializedProperties.Contains(key)) {
                vehicleSpeedSetClassInitTime = info.GetDateTime(key);
            }
        }

        /// <summary>
        /// This method is used by the system when serializing an object.
        /// This is used for custom serialization instead of the private
        /// variables.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Streaming context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // The base state is written first and the key names here must match the ones the
            // deserializing constructor looks for.
            base.GetObjectData(info, context);
            info.AddValue("fadingType", (int)fadingType);
            info.AddValue("rayleighFrequencyShift", rayleighFrequencyShift);
            info.AddValue("nakagamiMFactor", nakagamiMFactor);
            info.AddValue("ricianKFactor", ricianKFactor);
            info.AddValue("delay", delay);
            info.AddValue("vehicleSpeed", vehicleSpeed);
            info.AddValue("angleOfArrival", angleOfArrival);
            info.AddValue("phaseShift", phaseShift);
            info.AddValue("logNormal", logNormal);
            info.AddValue("logNormalLengthConstant", logNormalLengthConstant);
            info.AddValue("logNormalStandardDeviation", logNormalStandardDeviation);
            info.AddValue("vehicleSpeedSetCounterValue", vehicleSpeedSetCounterValue);
            info.AddValue("vehicleSpeedSetClassInitTime", vehicleSpeedSetClassInitTime);
        }

        #endregion

        /// <summary>
        /// This method is obsolete.
        /// </summary>
        [Obsolete("The MaximumFrequencyShift property is obsolete. Please use the "
            + " MultipathFadingChannel.GetMaxDopplerFrequency() method instead.")]
        public static double MaximumFrequencyShift {
            get { return 2400.0; }
        }

        /// <summary>
        /// This method copies the values of the members of the path into this.
        /// </summary>
        /// <param name="path">The path from which to copy values.</param>
        internal void CopyFrom(MultipathFadingPath path) {
            // A null source leaves this path unchanged; CancelEdit relies on this when the saved
            // state is not a MultipathFadingPath.
            if (path == null) {
                return;
            }

            // Values go through the public setters, so each one is validated again and raises its
            // change event only if it differs. The speed-set bookkeeping fields are not copied.
            this.Enabled = path.Enabled;
            this.Loss = path.Loss;
            this.FadingType = path.FadingType;
            this.RayleighFrequencyShift = path.RayleighFrequencyShift;
            this.NakagamiMFactor = path.NakagamiMFactor;
            this.RicianKFactor = path.RicianKFactor;
            this.Delay = path.Delay;
            // Inside an active edit on a path with a channel, this setter clips the value to the
            // channel's Doppler range, so a copied speed can come out different.
            this.VehicleSpeed = path.VehicleSpeed;
            this.AngleOfArrival = path.AngleOfArrival;
            this.PhaseShift = path.PhaseShift;
            this.LogNormal = path.LogNormal;
            this.LogNormalLengthConstant = path.LogNormalLengthConstant;
            this.LogNormalStandardDeviation = path.LogNormalStandardDeviation;
        }

        /// <summary>
        /// This method copies this and returns the copy.
        /// </summary>
        /// <returns>A copy of this.</returns>
        protected internal override Path Copy() {
            // The copy has no channel and no edit in progress, so no Doppler clipping applies
            // while it is filled.
            MultipathFadingPath copy = new MultipathFadingPath();
            copy.CopyFrom(this);
            return copy;
        }

        /// <summary>
        /// Delay is limited to the range [0, 0.01] inclusive.
        /// </summary>
        public static readonly double MinDelay = 0;
        public static readonly double MaxDelay = 0.01;

        /// <summary>
        /// Used as a double divisor in the Doppler conversions; the value fits in an int.
        /// </summary>
        private const int SpeedOfLight = 299792458;
        
        private FadingType fadingType = FadingType.Rayleigh;
		private double nakagamiMFactor = 2.0;
		private double rayleighFrequencyShift = 0.0;
		private double ricianKFactor = 0.0;
		private double delay = 0.0;
		private double vehicleSpeed = 0.0;
		private double angleOfArrival = 0.0;
		private double phaseShift = 0.0;

		private bool logNormal = false;
		private double logNormalLengthConstant = 20.0;
		private double logNormalStandardDeviation = 1.0;

        /// <summary>
        /// -1 marks a path whose speed has never been set. Any counter value from a real set is
        /// greater than this.
        /// </summary>
        private long vehicleSpeedSetCounterValue = -1;
        private DateTime vehicleSpeedSetClassInitTime = System.DateTime.MinValue;
        /// <summary>
        /// This counter is shared by all paths in the process. Together with ClassInitTime it
        /// orders speed sets across paths.
        /// </summary>
        private static long vehicleSpeedSetCounter = 0;
        private static readonly DateTime ClassInitTime = System.DateTime.Now;

        /// <summary>
        /// Gets or sets the type of fading to utilize on the path (Rayleigh, Rician, Nakagami).
		/// 
		/// Note: Nakagami fading is not currently supported and setting the FadingType to Nakagami DOES NOT
		/// set the fading type to Nakagami.
        /// </summary>
        public FadingType FadingType {
            get {
                return fadingType;
            }
            set {
                // An integer cast outside the enum is rejected before the Nakagami check. Nakagami
                // itself is rejected even though it is a defined member.
                if (!Enum.IsDefined(typeof(FadingType), value)) {
                    const string message = "Specified value is not defined in the FadingType enumeration";
                    throw new System.ComponentModel.InvalidEnumArgumentException(message);
                }
                if(value == FadingType.Nakagami) {
                    throw new System.NotSupportedException("Nakagami fading is not supported at this time");
                }
                if (value != this.fadingType) {
                    this.fadingType = value;

                    // This model no longer supports updates to VehicleSpeed as a result of changing 
                    // to/from the ConstantPhase model.  The user must handle this.
                    this.RaiseFadingTypeChanged();
				}
			}
		}

		/// <summary>
		/// This property specifies the rayleigh frequency shift for the path.
		/// </summary>
		public double RayleighFrequencyShift {
			get { 
				return this.rayleighFrequencyShift;
			}
			set {
                if (double.IsNaN(value)) {
					throw new ArgumentOutOfRangeException("RayleighFrequencyShift can't be NaN.");
				}
				if (value != this.rayleighFrequencyShift) {
					this.rayleighFrequencyShift = value;
					this.RaiseRayleighFrequencyShiftChanged();
				}
			}
		}

		/// <summary>
		/// This property specifies the nakagami m factor of the path.
		/// </summary>
		public double NakagamiMFactor {
			get {
				return this.nakagamiMFactor;
			}
			set {
				// The m-factor must be at least 0.5. A NaN value passes this check because NaN
				// compared with 0.5 is false.
				if(value < 0.5) {
					const string message = "The Nakagami m-factor must be greater than or equal to 1/2.";
					throw new System.ArgumentOutOfRangeException("NakagamiMFactor", value, message );
				}
				if(value != this.nakagamiMFactor) {
					this.nakagamiMFactor = value;
					this.RaiseNakagamiMFactorChanged();
				}
			}
		}

		/// <summary>
		/// This property specifies the rician K factor of the path.
		/// </summary>
		public double RicianKFactor {
			get {
				return this.ricianKFactor;
			}
			set {
				if(Double.IsNaN(value)) {
					const string message = "NaN not a valid value for Rician K factor.";
					throw new System.ArgumentOutOfRangeException("RicianKFactor", value, message);
				}

				if(value != ricianKFactor) {
					ricianKFactor = value;
					RaiseRicianKFactorChanged();
				}
			}
		}

        /// <summary>
        /// This property specifies the antenna RF path delay for multipath B. A 
        /// path compensation delay corresponding to one-half the longest delay in the 
        /// path configuration is added to the delays for all paths.
        /// </summary>
        public double Delay {
            get {
                return delay;
            }
            set {
                // NaN is tested explicitly because range comparisons against NaN are always false.
                if (Double.IsNaN(value) || value < MinDelay || value > MaxDelay) {
                    string message = String.Format("The delay value must be greater than or equal to {0} and less than or equal to {1}.", MinDelay, MaxDelay);
                    throw new System.ArgumentOutOfRangeException("Delay", value, message);
                }
                if (value != delay) {
                    delay = value;
                    RaiseDelayChanged();
                }
            }
        }

        /// <summary>
        /// This property specifies the vehicle speed for the path, from which the
        /// maximum Doppler frequency is derived.
        /// </summary>
        public double VehicleSpeed {
            get {
                return this.vehicleSpeed;
            }
            set {
                // Doppler frequency is the vehicle speed times the carrier frequency.
                // If the path is part of a channel and the edit is an interactive edit
                // then the doppler frequency is confined to its maximum allowed value.

                if (this.iEditableObjectTransactionActive && this.Channel != null) {
                    // The requested speed becomes a Doppler frequency, fd = v * fc / c, is
                    // clipped, then becomes a speed again. For example, 30 m/s at 1 GHz gives
                    // about 100 Hz. A zero carrier frequency produces non-finite values here.
                    double maxDopplerFrequency = value * this.Channel.CarrierFrequency / MultipathFadingPath.SpeedOfLight;
                    this.ClipMaxDoppler(ref maxDopplerFrequency);
                    value = maxDopplerFrequency * MultipathFadingPath.SpeedOfLight / this.Channel.CarrierFrequency;
                }

                // This check runs after clipping. ClipMaxDoppler turns a negative Doppler into its
                // absolute value, so a negative speed set during an edit is accepted as its
                // magnitude.
                if (value < 0 || Double.IsNaN(value)) {
                    const string message = "Vehicle speed must be greater than or equal to zero.";
                    throw new System.ArgumentOutOfRangeException("VehicleSpeed", value, message);   
                }
                if (value != vehicleSpeed) {
                    vehicleSpeed = value;
                    // Each effective speed change takes a new global counter value, which marks
                    // this path as the most recently set.
                    vehicleSpeedSetCounter++;
                    vehicleSpeedSetCounterValue = vehicleSpeedSetCounter;
                    vehicleSpeedSetClassInitTime = MultipathFadingPath.ClassInitTime;
                    this.RaiseVehicleSpeedChanged();

                    //if no fading simulation is set or its method is Filtered Noise.
                    MultipathFadingChannel mpfc = this.Channel as MultipathFadingChannel;
                    if (mpfc != null) {
                        FadingSimulation fSim = mpfc.FadingSimulation;
                        // With no simulation, or the filtered-noise method, all paths in the
                        // channel share one speed. The speed just set is then copied to every
                        // other path.
                        if (fSim == null || fSim.Method == SimulationMethod.FilteredNoise) {

                            //then set all paths Vspeed.
                            MultipathFadingPath.SetAllPathsToMostRecentlySetVehicleSpeed(mpfc.Paths);
                        }
                    }
                }
            }
        }
    
        /// <summary>
        /// Sets or gets the Doppler frequency in Hertz.  
        /// </summary>
        /// <remarks>
        /// When using these Doppler frequencies with N5101A and N5102A hardware,
        /// multiply by two and add TX and RX carrier frequency offsets before sending
        /// the frequency to the instrument. Inside FadingControl N5118 adds 2
        /// multiplies and adds 4 carrier frequency offsets and
        /// N5101/2 add 1 multiply and 4 carrier frequency offsets.  We don't use the frequency
        /// to method to communicate with the hardware.
        /// 
        /// When using these Doppler frequencies with N5106A hardware multiply by one
        /// and do not include the carrier frequency offsets.  N5106A's FadingControl 
        /// models only add 2 carrier frequency offsets.  We don't use the 
        /// frequency to method to communicate with the hardware.
		
		/// When using these Doppler frequencies with the RFControl set the MFControl's 
		/// enabled offsets property to True and add 2 carrier frequency offsets before
		/// sending the frequency to the instrument because this instrument doesn't have
		/// a Fading Control to handle those offsets.
        /// </remarks>
        /// <exception cref="System.InvalidOperationException">
        /// Invalid values may result depending on the SetDopplerFrequency method if this path
        /// is not assigned to a channel with a non-zero carrier frequency.
        /// </exception>
        public double DopplerFrequency {
            get {
                return GetDopplerFrequency();
            }
            set {
                SetDopplerFrequency(value);
            }
        }

        /// <summary>
        /// This method gets the Doppler frequency assuming the path is assigned to a channel
        /// with a non-zero carrier frequency.
        /// </summary>
        /// <returns></returns>
        public double GetDopplerFrequency() {
            // The carrier frequency comes from the channel, so a path with no channel has no
            // Doppler value.
            if (this.Channel == null) {
                const string message = "Path is not assigned to a channel."
                    + "  Cannot calculate doppler spread for unassigned paths.";
                throw new System.InvalidOperationException(message);
            }
            return this.VehicleSpeed * this.Channel.CarrierFrequency / MultipathFadingPath.SpeedOfLight;
        }

        /// <summary>
        /// This method sets the doppler frequency assuming the path is assigned to a channel
        /// with a non-zero carrier frequency.  No validation is performed to test if the given
        /// maxDoppler is greater than 2400 Hertz or less than zero.
        /// </summary>
        /// <param name="maxDoppler"></param>
        public void SetDopplerFrequency(double maxDoppler) {
            // Doppler frequency is the vehicle speed times the carrier frequency.
            
            // If the path is part of a channel and the edit is an interactive edit
            // then the doppler frequency is confined to its maximum allowed value.

            if (this.iEditableObjectTransactionActive && this.Channel != null) {
                // Inside an interactive edit the Doppler is clipped before the negative check. A
                // negative input therefore becomes its magnitude instead of throwing.
                this.ClipMaxDoppler(ref maxDoppler);
            }

            if (maxDoppler < 0) {
                const string message = "The max doppler must be greater than or equal to zero.";
                throw new System.ArgumentOutOfRangeException("maxDoppler", maxDoppler, message);
            }
            if (this.Channel == null) {
                const string message = "Path is not assigned to a channel."
                    + " Cannot calculate doppler spread for unassigned paths.";
                throw new System.InvalidOperationException(message);
            }
            // Goes through the VehicleSpeed setter. During an edit that setter clips again and may
            // apply the shared-speed rule.
            VehicleSpeed = maxDoppler * MultipathFadingPath.SpeedOfLight / this.Channel.CarrierFrequency;
        }

        /// <summary>
        /// Negative values are folded to their magnitude and are not range-clamped. Positive values
        /// are clamped to the channel's [min, max] Doppler range. Zero is left as it is. This
        /// assumes the channel is a MultipathFadingChannel; any other channel type fails with a
        /// null reference here.
        /// </summary>
        private void ClipMaxDoppler(ref double value) {
            MultipathFadingChannel channel;
            if (value < 0) {
                value = Math.Abs(value);
            } else if (value > 0) {
                channel = this.Channel as MultipathFadingChannel;
                double min = channel.GetMinDopplerFrequency();
                double max = channel.GetMaxDopplerFrequency();
                value = Math.Max(min, value);
                value = Math.Min(max, value);
            } else {
                // NaN compares false with 0 in both directions, so NaN reaches this branch. It is
                // replaced by the current Doppler frequency.
                if (double.IsNaN(value)) {
                    value = this.GetDopplerFrequency();;
                }
            }
        }

        /// <summary>
        /// This property specifies the AngleOfArrival for Rayleigh fading.  One can 
        /// use this parameter to set a specific Doppler value for testing with your 
        /// target device's receiver.  For example, choose a cluster of 154 rays and 
        /// a maximum Doppler offset of 25 Hz, which emulates a walking rate of speed at a 
        /// carrier of 1 GHz.  Use the Average Doppler adjust feature to generate a 
        /// range of average Doppler shifts {-25, 0, and +25} with a correlated 
        /// standard deviation of {13 to 17}.  This will normalize the Doppler error 
        /// across multiple channels and allow you to examine both positive and 
        /// negative Doppler offset sensitivity.
        /// </summary>
        /// <remarks>
		/// When using with N5101A and N5102A hardware, applying random angle
		/// of arrival creates a symmetrical distribution of Doppler shifts
		/// about the average Doppler rate.  To get the most out of this
		/// parameter, the open loop frequency correction must be displaced
		/// from the carrier frequency by two times the average Doppler rate
		/// so the peak Doppler error on one side of the of the center equals
		/// the peak Doppler error on the other side of the average doppler
		/// shift (hence the symmetric distribution).  Use the Average Doppler
		/// Shift feature to set the average Doppler to twice Doppler to be
		/// tested.  For example, choose a 16 ray cluster and a maximum Doppler
		/// offset of 25 Hz, which emulates a walking rate of speed at a carrier
		/// of 1 GHz.  Use the Average Doppler adjust feature to generate a range
		/// of average Doppler shifts {-50, 0, +50} with a correlated standard
		/// deviation of {13 to 17}.  This will shift the spectrum from -75 Hz
		/// to -25 Hz, -25 Hz to +25 Hz, and +25 Hz to +75 Hz which corresponds
		/// to twice the walking rate  which is a good worst case edge test.
		///
		/// When using with RFControl hardware, applying random angle of arrival
		/// creates a symmetrical distribution of Doppler rates about the average
		/// Doppler rate.  To get the most out of this parameter, displace the
		/// receive frequency carrier from the transmit frequency by two times the
		/// average Doppler rate so the peak Doppler error on one side of the
		/// carrier equals the peak Doppler error on the other side of the average
		/// Doppler rate.  Use the Average Doppler Shift feature and set the
		/// average Doppler to twice Doppler rate to be tested.  For example,
		/// choose a 16 ray cluster and a maximum Doppler offset of 25 Hz, which
		/// emulates a walking rate of speed at a carrier of 1 GHz.  Use the Average
		/// Doppler adjust feature to generate a range of average Doppler shifts
		/// {-50, 0, and +50} with a correlated standard deviation of
		/// {13 to 17}.  This will shift the spectrum from -75 Hz to -25 Hz,
		/// -25 Hz to +25 Hz, and +25 Hz to +75 Hz which corresponds to twice
		/// the walking rate  which is a good worst case edge test.
		/// </remarks>
		public double AngleOfArrival {	
			get {
				return this.angleOfArrival;
			}
			set {
				// Only finite angles are accepted; any finite value is stored unwrapped.
				if (Double.IsNaN(value) || Double.IsNegativeInfinity(value) || Double.IsPositiveInfinity(value)) {
					const string message = "Invalid value for angle of arrival.";
					throw new System.ArgumentOutOfRangeException("AngleOfArrival", value, message);
				}
                if (value != angleOfArrival) {
                    angleOfArrival = value;
                    RaiseAngleOfArrivalChanged();
                }
			}
		}

        /// <summary>
        /// This property specifies the random phase shift (radians) that is added each 
        /// time the fading values are pumped out for this path.
        /// </summary>
		public double PhaseShift {		
			get {
				return this.phaseShift;
			}
			set {
				if (Double.IsNaN(value) || Double.IsNegativeInfinity(value) || Double.IsPositiveInfinity(value)) {
					const string message = "Invalid value for phase shift.";
					throw new System.ArgumentOutOfRangeException("PhaseShift", value, message);
				}
				if (value != phaseShift) {
					phaseShift = value;
					RaisePhaseShiftChanged();
				}
			}
		}

        /// <summary>
        /// Specifies whether log-normal fading is enabled.
        /// </summary>
        public bool LogNormal {
            get {
                return logNormal;
            }
            set {
                if (value != logNormal) {
                    logNormal = value;
                    RaiseLogNormalChanged();
                }
            }
        }

        /// <summary>
        /// Sets the LogNormal Length Constant.
        /// </summary>
        public double LogNormalLengthConstant {
            get {
                return logNormalLengthConstant;
            }
            set {
                if (Double.IsNaN(value) || value < 1 || value > 1000) {
                    const string message = "The log-normal length constant must be greater than or equal to 1 and less than or equal to 1000.";
                    throw new System.ArgumentOutOfRangeException("LogNormalLengthConstant", value, message);
                }
                if (value != logNormalLengthConstant) {
                    logNormalLengthConstant = value;
                    RaiseLogNormalLengthConstantChanged();
                }
            }
        }

        /// <summary>
        /// Sets the LogNormal Standard Deviation.
        /// </summary>
        public double LogNormalStandardDeviation {
            get {
                return logNormalStandardDeviation;
            }
            set {
                if (Double.IsNaN(value) || value < 0 || value > 12) {
                    const string message = "The log-normal standard deviation must be greater than or equal to 0 and less than or equal to 12.";
                    throw new System.ArgumentOutOfRangeException("LogNormalStandardDeviation", value, message);
                }
                if (value != logNormalStandardDeviation) {
                    logNormalStandardDeviation = value;
                    RaiseLogNormalStandardDeviationChanged();
                }
            }
        }

		/// <summary>
		/// The Doppler frequency depends on the carrier frequency, so a carrier change is announced
		/// as a Doppler change. VehicleSpeedChanged and Modified are not raised.
		/// </summary>
		internal void ChannelFrequencyChanged() {
            if (this.DopplerFrequencyChanged != null) {
                this.DopplerFrequencyChanged(this, EventArgs.Empty);
            }
		}

        /// <summary>
        /// An event that clients can use to be notified whenever the angle of arrival changes.
        /// </summary>
		public event System.EventHandler AngleOfArrivalChanged;
        private void RaiseAngleOfArrivalChanged() {
            if (this.AngleOfArrivalChanged != null) {
                this.AngleOfArrivalChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// An event that clients can use to be notified whenever the delay changes.
        /// </summary>
		public event System.EventHandler DelayChanged;
        private void RaiseDelayChanged() {
            if (this.DelayChanged != null) {
                this.DelayChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// An event that clients can use to be notified whenever the fading type changes.
        /// </summary>
		public event System.EventHandler FadingTypeChanged;
        private void RaiseFadingTypeChanged() {
            if (this.FadingTypeChanged != null) {
                this.FadingTypeChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// An event that clients can use to be notified whenever the log normal changes.
        /// </summary>
        public event System.EventHandler LogNormalChanged;
        private void RaiseLogNormalChanged() {
            if (this.LogNormalChanged != null) {
                this.LogNormalChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// An event that clients can use to be notified whenever the log normal length constant changes.
        /// </summary>
        public event System.EventHandler LogNormalLengthConstantChanged;
        private void RaiseLogNormalLengthConstantChanged() {
            if (this.LogNormalLengthConstantChanged != null) {
                this.LogNormalLengthConstantChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// An event that clients can use to be notified whenever the log normal standard deviation changes.
        /// </summary>
        public event System.EventHandler LogNormalStandardDeviationChanged;
        private void RaiseLogNormalStandardDeviationChanged() {
            if (this.LogNormalStandardDeviationChanged != null) {
                this.LogNormalStandardDeviationChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// An event that clients can use to be notified whenever the nakagami m factor changes.
        /// </summary>
        public event System.EventHandler NakagamiMFactorChanged;
        private void RaiseNakagamiMFactorChanged() {
            if (this.NakagamiMFactorChanged != null) {
                this.NakagamiMFactorChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// An event that clients can use to be notified whenever the phase shift changes.
        /// </summary>
        public event System.EventHandler PhaseShiftChanged;
        private void RaisePhaseShiftChanged() {
            if (this.PhaseShiftChanged != null) {
                this.PhaseShiftChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// An event that clients can use to be notified whenever the rayleigh frequency shift changes.
        /// </summary>
        public event System.EventHandler RayleighFrequencyShiftChanged;
        private void RaiseRayleighFrequencyShiftChanged() {
            if (this.RayleighFrequencyShiftChanged != null) {
                this.RayleighFrequencyShiftChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// An event that clients can use to be notified whenever the rician k factor changes.
        /// </summary>
        public event System.EventHandler RicianKFactorChanged;
        private void RaiseRicianKFactorChanged() {
            if (this.RicianKFactorChanged != null) {
                this.RicianKFactorChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// An event that clients can use to be notified whenever the vehicle speed changes.
        /// </summary>
        public event System.EventHandler VehicleSpeedChanged;

        /// <summary>
        /// An event that clients can use to be notified whenever the doppler frequency changes.
        /// </summary>
        public event System.EventHandler DopplerFrequencyChanged;
        
        /// <summary>
        /// A speed change also changes the Doppler frequency, so both events fire before Modified.
        /// </summary>
        private void RaiseVehicleSpeedChanged() {
            if (this.VehicleSpeedChanged != null) {
                this.VehicleSpeedChanged(this, EventArgs.Empty);
            }
            if (this.DopplerFrequencyChanged != null) {
                this.DopplerFrequencyChanged(this, EventArgs.Empty);
            }
            this.RaiseModified();
        }

        /// <summary>
        /// This method sets the vehicle speed of all given paths to that of the most
        /// recently set path.
        /// </summary>
        /// <param name="paths">List of paths of MultipathFadingPath class.</param>
        internal static void SetAllPathsToMostRecentlySetVehicleSpeed(IList paths) {
            // Finds the path with the highest counter value at or after the latest class-init
            // time. Paths that were never set (-1) are never chosen.
            long mostRecentMpspCounterValue = -1;
            DateTime mostRecentMpspClassInitTime = DateTime.MinValue;
            double vehicleSpeed = -1;
            foreach (MultipathFadingPath mpp in paths) {
                if (mpp.vehicleSpeedSetClassInitTime > mostRecentMpspClassInitTime || (mpp.vehicleSpeedSetClassInitTime == mostRecentMpspClassInitTime && mpp.vehicleSpeedSetCounterValue > mostRecentMpspCounterValue)) { 
                    vehicleSpeed = mpp.vehicleSpeed;
                    mostRecentMpspCounterValue = mpp.vehicleSpeedSetCounterValue;;
                    mostRecentMpspClassInitTime = mpp.vehicleSpeedSetClassInitTime;
                }
            }
            // -1 means no path has ever had a speed set, so nothing is propagated.
            if (vehicleSpeed != -1) {
                foreach (MultipathFadingPath path in paths) {
                    if (vehicleSpeed != path.vehicleSpeed) {
                        // The field is written directly, not through the setter. This skips
                        // validation, clipping and recursion back into this method, while still
                        // taking a fresh counter value and raising the events.
                        path.vehicleSpeed = vehicleSpeed; 
                        vehicleSpeedSetCounter++;
                        path.vehicleSpeedSetCounterValue = vehicleSpeedSetCounter;
                        path.vehicleSpeedSetClassInitTime = ClassInitTime;
                        path.RaiseVehicleSpeedChanged();
                    }
                }
            }
        }

        #region IEditableObject Members

        void System.ComponentModel.IEditableObject.BeginEdit() {
            // A nested BeginEdit keeps the first snapshot, so CancelEdit returns the state from
            // before the outermost edit.
            if (!this.iEditableObjectTransactionActive) {
                this.iEditableObjectTransactionActive = true;
                // The shallow clone keeps the field values in effect before the edit for
                // CancelEdit to restore.
                this.iEditableObjectSavedState = base.MemberwiseClone();
            }
        }

        void System.ComponentModel.IEditableObject.CancelEdit() {
            if (this.iEditableObjectTransactionActive) {
                // The flag is cleared before CopyFrom, so restored speeds are not Doppler-clipped
                // as if they were interactive edits.
                this.iEditableObjectTransactionActive = false;
                this.CopyFrom(this.iEditableObjectSavedState as MultipathFadingPath);
                this.iEditableObjectSavedState = null;
                if (this.Channel != null) {
                    this.Channel.Paths.EditCanceled(this);
                }
            }
        }

        void System.ComponentModel.IEditableObject.EndEdit() {
            if (this.iEditableObjectTransactionActive) {
                this.iEditableObjectTransactionActive = false;
                this.iEditableObjectSavedState = null;
                if (this.Channel != null) {
                    this.Channel.Paths.EditEnded(this);
                }
            }
        }

        private bool iEditableObjectTransactionActive = false;
        private object iEditableObjectSavedState = null;

        #endregion

        #region iBackoffValue Members

        /// <summary>
        /// Gets the impairments backoff for this path.  Enabled property is also 
        /// accounted for (i.e. if the path is disabled, the backoff returned is 1)
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This method is not public because the disabled state of the path needs to
        /// be cached and passed to the backoff value without enumerating a collection
        /// of paths because this method is called for each and every path when this
        /// is part of a fading channel.  I would rather not make this method public
        /// unless I add a public method to get impairments backoff for all paths
        /// in a path collection.
        /// </remarks>
        protected internal override double GetImpairmentsBackoff() {
            // Total backoff is the fading factor times the log-normal factor. Either factor is 1
            // when the path is disabled.
            return this.GetImpairmentsBackoffExcludingLogNormal() * this.GetLogNormalBackoff();
        }

        /// <summary>
        /// Gets the impairments backoff excluding log normal fading for the given fading type, 
        /// Doppler speed and rician k factor.
        /// </summary>
        /// <param name="fadingType">The fading type.</param>
        /// <param name="isZeroDoppler">
        /// Indicates whether the the Doppler frequency is zero for all dynamic paths.
        /// </param>
        /// <param name="ricianKFactor"></param>
        /// <returns></returns>
        internal static double GetImpairmentsBackoffExcludingLogNormal(FadingType fadingType, bool isZeroDoppler, double ricianKFactor) {
            // Zero Doppler on all dynamic paths is treated as ConstantPhase, whatever the
            // configured type.
            switch (isZeroDoppler ? FadingType.ConstantPhase : fadingType) {
                case FadingType.PureDoppler:
                case FadingType.ConstantPhase:
                    return PureDopplerIBO;
                case FadingType.Rayleigh:
                case FadingType.Suzuki:
                case FadingType.RayleighWithFrequencyShift:
                    return RayleighIBO;
                case FadingType.Rician:
                    // The K factor is in dB and is converted with /20, as an amplitude ratio. At K
                    // = 0 dB, K = 1 and the result is (1.41254 + 4.46684) / sqrt(2), which is
                    // about 4.157.
                    double K = Math.Pow(10, (ricianKFactor / 20));
                    return (PureDopplerIBO * K + RayleighIBO) / (Math.Sqrt(K * K + 1));
                default:
                    string message = $"Unsupported fading type, \'{fadingType.ToString()}\'.";
                    throw new NotSupportedException(message);
            }
        }

        /// <summary>
        /// Gets the impairments backoff excluding log normal gain for this path.  Enabled property 
        /// is also accounted for (i.e. if the path is disabled, the backoff returned is 1).  Log 
        /// normal fading is not included.  The method is internal because we lack the ability to 
        /// provide a path collection variant of this method (for perf reasons).
        /// </summary>
        /// <returns>The impairments backoff excluding log normal gain.</returns>
        internal double GetImpairmentsBackoffExcludingLogNormal() {
            if (this.Enabled) {
                // Without a dynamic fading table, only the static speed decides whether the path
                // has zero Doppler.
                bool isZeroDoppler = this.vehicleSpeed == 0;
                MultipathFadingChannel mfc = this.Channel as MultipathFadingChannel;
                if (mfc != null && mfc.DynamicFadingEnabled) {
                    int n = mfc.Paths.IndexOf(this);
                    DynamicFadingTable dft = mfc.DynamicFading;
                    // Paths at or beyond the table's path limit, or an empty table, fall back to
                    // the static-speed test.
                    if (n < DynamicFadingTable.MaxPaths && dft.RowCount > 0) {
                        isZeroDoppler = true;
                        int numberOfBlocks = dft.RowCount;
                        double[,] internalPathVehicleSpeeds = dft.GetInternalPathVehicleSpeeds();
                        double pathVehicleSpeed = this.vehicleSpeed;
                        for (int i = 0; i < numberOfBlocks; i++) {
                            double blockVehicleSpeed = internalPathVehicleSpeeds[i, n];
                            // A NaN entry means the block keeps the previous speed, starting from
                            // the static speed. Any positive speed in any block makes the Doppler
                            // non-zero.
                            if (!double.IsNaN(blockVehicleSpeed)) {
                                pathVehicleSpeed = blockVehicleSpeed;
                            }
                            if (pathVehicleSpeed > 0) {
                                isZeroDoppler = false;
                                break;
                            }
                        }
                    }
                }
                return GetImpairmentsBackoffExcludingLogNormal(this.fadingType, isZeroDoppler, this.ricianKFactor);
            } else {
                return 1;
            }
        }
        


        /// <summary>
        /// This method gets the log normal backoff factor for this path.  Enabled property
        /// is accounted for (i.e. if the path is disabled, the backoff returned is 1).
        /// </summary>
        /// <returns></returns>
        internal double GetLogNormalBackoff() {
            if (this.Enabled) {
                // Suzuki always includes log-normal shadowing. The factor is 10^(sigma/10); for
                // example sigma = 1 dB gives about 1.259, and sigma = 12 gives about 15.85.
                if (this.logNormal || this.fadingType == FadingType.Suzuki) {
                    return Math.Pow(10, this.logNormalStandardDeviation / 10);
                }
            }
            return 1;
        }


        /// <summary>
        /// Backoff due to the Rayleigh and Rician fading algorithms
        /// </summary>
        /// <remarks>Gives a peak-to-average of the noise signal produced
        /// by the Rayleigh and Rician fading algorithms</remarks>
        private static readonly double RayleighIBO = 4.46684;
        
        /// <summary>
        /// The Impairments Backoff for Doppler;  The ratio if power density correlated noise to max power after applying PureDoppler
        /// </summary>
        /// <remarks>
        /// This was found by testing the PureDoppler fading types for ClipRatio and MaxI and comparing them to that of AWGN.
        /// </remarks>
        private static readonly double PureDopplerIBO = 1.41254;

        #endregion
    }
}
