/*
 * Presents a device driven by an N5101A black-box hardware system as both the source and the sink
 * of a fading channel, so a ChannelOrchestrator can drive it through the same interfaces as a real
 * instrument. Signal attributes such as format, symbol rate, occupied bandwidth, clock rate and
 * backoff are read from the injected hardware system instead of being queried from an instrument.
 * Every enable, disable, trigger and apply hook is empty. A static constructor reads two
 * environment variables once per process, and GetN5101AFaderU2Config parses one of them on first
 * request and caches the result.
 */
using System;

using Agilent.BasebandStudio.Fading.Hardware;
using Agilent.BasebandStudio.Fading.HwSystem;



namespace Agilent.BasebandStudio.Fading.Hardware {

    internal class BlackBox : InstrumentBase, ISourceOrchestrator, ISink, ISinkOrchestrator {

        #region Environment Variables

        // Environment variable to allow preview of new user kit 
        // capability.
        private const string CapabilityEnabledVar = "Agilent.BasebandStudio.Fading.BlackBox.CapabilityEnabled";

        // Environment variable to allow temporary changes of u2 
        // config file for characterizing virution with different
        // N5101A configurations.
        private const string N5101AConfigVar = "Agilent.BasebandStudio.Fading.BlackBox.N5101AConfig";

        #endregion Environment Variables



        #region Member Variables

        /// <summary>
        /// Set once by the static constructor, and true only when the capability environment
        /// variable holds exactly bool.TrueString.
        /// </summary>
        private static readonly bool capabilityEnabled;
        private static readonly string n5101AConfig;
        /// <summary>
        /// Holds the -1 sentinel until GetN5101AFaderU2Config parses the environment value. A
        /// failed parse leaves the sentinel in place, so every later call parses again and throws
        /// again.
        /// </summary>
        private static N5101AFaderU2Config faderU2Config = (N5101AFaderU2Config) (-1);

        private ChannelOrchestrator channelOrch;
        /// <summary>
        /// Only the constructor that takes a hardware system sets this field; the property getters,
        /// GetModulationBackoff and UploadChannelSettings all dereference it.
        /// </summary>
        private readonly N5101A_BlackBox_HwSystem hwSystem;
        
        #endregion Member Variables



        #region Properties

        /// <summary>
        /// Indicates whether the capability environment variable is set to true.
        /// </summary>
        internal static bool CapabilityEnabled {
            get {
                return capabilityEnabled;
            }
        }

        #endregion Properties



        #region Constructors

        /// <summary>
        /// Reads environment variables.
        /// </summary>
        static BlackBox() {
            // Returns null when the variable is absent, and null never equals TrueString, so the
            // capability stays false.
            string s = Environment.GetEnvironmentVariable(CapabilityEnabledVar);
            // The comparison is ordinal and case-sensitive, so "True" enables the capability while
            // "true" or "1" leave it false.
            if (bool.TrueString.Equals(s)) {
                capabilityEnabled = true;
            }
            // Stored raw and possibly null; parsing waits for GetN5101AFaderU2Config, so a bad
            // value fails only when the configuration is requested.
            n5101AConfig = Environment.GetEnvironmentVariable(N5101AConfigVar);
        }

        /// <summary>
        /// Returns the N5101A fader U2 configuration parsed from the environment
        /// variable. Throws a <see cref="FaderException"/> if the value cannot be parsed.
        /// </summary>
        internal static N5101AFaderU2Config GetN5101AFaderU2Config() {
            //check environment variable here
            if (faderU2Config == (N5101AFaderU2Config)(-1)) {
                // Check environment variable
                try {
                    // Case is ignored when matching enum names. A null variable or an unmatched
                    // name makes Enum.Parse throw, and the catch below reports it.
                    faderU2Config = (N5101AFaderU2Config) Enum.Parse(typeof(N5101AFaderU2Config), n5101AConfig, true);
                } catch {
                    string message = string.Format("Error parsing environment variable " +
                                                   "'{0}'. " +
                                                   "Value must be one of the following:  ",
                                                   N5101AConfigVar);
                    // Appends every enum name separated by commas, so with names A and B the
                    // message ends "following:  A, B.".
                    string[] names = Enum.GetNames(typeof(N5101AFaderU2Config));
                    for (int i = 0; i < names.Length; i++) {
                        if (i > 0) {
                            message += ", ";
                        }
                        message += names[i];
                    }
                    message += ".";
                    throw new FaderException(message);
                }
            }
            return faderU2Config;
        }

        #endregion Constructors



        #region InstrumentBase

        public override string BasebandFormat
        {
            get {
                // Format and rates come from the hardware system's fixed settings, not from
                // querying a device.
                return hwSystem.BasebandFormat;
            }
        }

        public override double SymbolRate {
            get {
                return hwSystem.SymbolRate;
            }
        }

        public override double OccupiedBandwidth {
            get {
                return hwSystem.OccupiedBandwidth;
            }
        }

        public override double CarrierFrequency {
            get {
                // There is no RF stage, in line with RFOutputSupported returning false, so carrier
                // frequency and RF power are rejected for both reading and writing.
                throw new NotSupportedException("Can't get CarrierFrequency for BlackBox.");
            }
            set {
                throw new NotSupportedException("Can't set CarrierFrequency for BlackBox.");
            }
        }

        public override double DigitalBusClockRate {
            get {
                // The digital bus clock is the hardware system's sample rate; the explicit
                // ISourceOrchestrator.DigitalBusClockRate returns the same value.
                return hwSystem.SampleRate;
            }
        }

        public override bool RFOutputSupported {
            get {
                return false;
            }
        }

        public override double RFPower {
            get {
                throw new NotSupportedException("Cannot get RFPower the BlackBox");
            }
            set {
                throw new NotSupportedException("Cannot set RFPower the BlackBox");
            }
        }

        #endregion InstrumentBase

        #region Constructors

        internal BlackBox() : base() {
        }

        internal BlackBox(N5101A_BlackBox_HwSystem hwSystem) : base() {
            this.hwSystem = hwSystem;
        }

        #endregion Constructors



        public override Instrument.Error[] GetErrors() {
            // There is no instrument to query, so the error list is always empty.
            return new Instrument.Error[0];
        }

        public override string GetIdentification() {
            return "Unknown, Black Box";
        }

        protected internal override double GetModulationBackoff() {
            // Converts the backoff from decibels to a linear amplitude ratio: 20 dB gives
            // 10^(20/20) = 10, 6 dB gives about 1.995, and 0 dB gives 1.
            return Math.Pow(10, hwSystem.ModulationBackoffDecibels / 20);
        }

        public override bool IsValidBasebandFormat(out string errorMessage) {
            // Accepts any baseband format and leaves the error message empty.
            errorMessage = "";
            return true;
        }

        #region ISourceOrchestrator Members

        #region Set/Get Properties


        int ISourceOrchestrator.DigitalBusSyncTriggerCount {
            get {
                return 0; // coherent channel not supported
            }
        }

        
        double ISourceOrchestrator.DigitalBusClockRate {
            get {
                return hwSystem.SampleRate;
            }
        }

        /// <summary>
        /// Set/Get the ChannelOrchestrator controlling this instrument
        /// </summary>
        ChannelOrchestrator ISourceOrchestrator.ChannelOrchestrator {
            // The same field backs the ISinkOrchestrator property, so assigning through either
            // interface replaces the orchestrator for both roles.
            get {
                return this.channelOrch;
            }
            set {
                this.channelOrch = value;
            }
        }

        #endregion Set/Get Properties


        /// <summary>
        /// The channel lifecycle and digital bus hooks do nothing, because there is no instrument
        /// state to change when the fading channel is enabled or disabled.
        /// </summary>
        void ISourceOrchestrator.HandleChannelEnabling() {
        }


        void ISourceOrchestrator.HandleChannelEnabled() {
        }


        void ISourceOrchestrator.HandleChannelDisabling() {
        }


        void ISourceOrchestrator.HandleChannelDisabled() {
        }

        void ISourceOrchestrator.EnsureFaderCapable() {
        }


        void ISourceOrchestrator.EnableDigitalBus() {
        }

        void ISourceOrchestrator.DigitalBusSyncTriggering(int triggerIndex) {
        }

        void ISourceOrchestrator.DigitalBusSyncTriggered(int triggerIndex) {
        }


        void ISourceOrchestrator.DisableDigitalBus() {
        }


        /// <summary>
        /// Fills the channel settings from the hardware system: the data rate from the sample rate,
        /// and the backoff as the linear ratio from GetModulationBackoff rather than in decibels.
        /// </summary>
        void ISourceOrchestrator.UploadChannelSettings(ChannelSettings settings) {
            settings.DataRate = hwSystem.SampleRate;
            settings.ModulationBackoff = GetModulationBackoff();
            settings.OccupiedBandwidth = hwSystem.OccupiedBandwidth;
            settings.SymbolRate = hwSystem.SymbolRate;
        }

        #endregion ISourceOrchestrator Members



        #region ISinkOrchestrator Members

        #region Set/Get Properties

        /// <summary>
        /// Set/Get the ChannelOrchestrator controlling this instrument.
        /// </summary>
        ChannelOrchestrator ISinkOrchestrator.ChannelOrchestrator {
            get {
                return this.channelOrch;
            }
            set {
                this.channelOrch = value;
            }
        }


        #endregion



        /// <summary>
        /// Sink hooks are empty as well, so enabling, applying or restoring settings changes
        /// nothing on the device.
        /// </summary>
        void ISinkOrchestrator.HandleChannelEnabling() {
        }


        void ISinkOrchestrator.HandleChannelEnabled() {
        }


        void ISinkOrchestrator.HandleChannelDisabling() {
        }


        void ISinkOrchestrator.HandleChannelDisabled() {
        }


        void ISinkOrchestrator.EnsureFaderCapable() {
        }

        void ISinkOrchestrator.EnableDigitalBus() {
        }

        void ISinkOrchestrator.Apply() {
        }

        /// <summary>
        /// This method is called after the fading channel has been disabled.
        /// Allows the source instrument to restore whatever settings is needs
        /// to reenable impairments by reference to its local copy of the 
        /// impairments.
        /// </summary>
        void ISinkOrchestrator.RestoreSettings() {
        }
        
        
        void ISinkOrchestrator.DisableDigitalBus() {
        }

        #endregion ISinkOrchestrator Members

    } //class BlackBox

} //namespace Agilent.BasebandStudio.Fading.Hardware
