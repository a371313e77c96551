using System;
using System.Xml.Serialization;


namespace Agilent.BasebandStudio.Fading.Hardware {
    /// <summary>
    /// This class represents the attributes of the digital input signal of a
    /// fading channel: the baseband format, the symbol rate, the occupied
    /// bandwidth and the modulation backoff.
    /// </summary>
    public class DigitalInputSignalAttributes { //Model

        #region Constants

        /// <summary>
        /// Represents the minimum symbol rate allowed by the fader hardware and
        /// this Aperture type.
        /// </summary>
        /// <remarks>
        /// Obtained from the IBSProject2\FaderMfgTestUtil software.
        /// </remarks>
        internal static readonly double MinSymbolRate = Channel.MinSymbolRate;

        /// <summary>
        /// Represents the maximum symbol rate allowed by the fader hardware and
        /// this Aperture type.
        /// </summary>
        /// <remarks>  
        /// Obtained from the IBSProject2\FaderMfgTestUtil software.
        /// </remarks>
        internal static readonly double MaxSymbolRate = Channel.MaxSymbolRate;

        internal static readonly double MinOccupiedBandwidth = Channel.MinOccupiedBandwidth;

        internal static readonly double MaxOccupiedBandwidth = Channel.MaxOccupiedBandwidth;

        
        /// <summary>
        /// Decibel bounds for ModulationBackoffDecibels; they must match the -3 to 60 range given
        /// in the setter's error message.
        /// </summary>
        internal static readonly double MinModulationBackoffDecibels = -3.0;

        internal static readonly double MaxModulationBackoffDecibels = 60.0;

        #endregion Constants



        #region Member Variables

        private string basebandFormat = "Unspecified";
        /// <summary>
        /// Defaults of 1 MHz symbol rate and 1.5 MHz occupied bandwidth apply until the values are
        /// set or deserialized.
        /// </summary>
        private double symbolRate = 1.0e+6;
        private double occupiedBandwidth = 1.5e+6;
        private double modulationBackoffDecibels = 0.0;
        #endregion Member Variables
      
        #region Events

        // Thread safe event
        internal event EventHandler SettingsChanged;

        #endregion Events


        #region Properties

        #region Set / Get  Properties


        /// <summary>
        /// Specifies the modulation infomation for the current radio communication
        /// standard.
        /// </summary>
        public string BasebandFormat {
            get {
                return this.basebandFormat;
            }
            set {
                if (value != this.basebandFormat) {
                    this.basebandFormat = value;
                    this.RaiseSettingsChangedEvent();
                }
            }
        }


        /// <summary>
        /// Symbol rate in Hertz.
        /// </summary>
        public double SymbolRate {
            get {
                return this.symbolRate; 
            }
            set {

                // The NaN test is needed because a NaN value fails both range comparisons and
                // would otherwise be accepted.
                if ((value < MinSymbolRate) || 
                    (value > MaxSymbolRate) || 
                    Double.IsNaN(value)) {
                    string message = "Symbol rate must be between 1 Hz and 100 MHz.";
                    throw new ArgumentOutOfRangeException("SymbolRate", value, message);
                }



                // Setting the current value again raises no SettingsChanged event.
                if (value != this.symbolRate) {
                    this.symbolRate = value;
                    this.RaiseSettingsChangedEvent();
                }
            }
        }


        /// <summary>
        /// Occupied bandwidth in Hertz.
        /// </summary>
        public double OccupiedBandwidth {
            get {
                return this.occupiedBandwidth; 
            }
            set {

                if ((value < MinOccupiedBandwidth) || 
                    (value > MaxOccupiedBandwidth) || 
                    Double.IsNaN(value)) {
                    string message = "Occupied bandwidth must be between 1 Hz and 100 MHz.";
                    throw new ArgumentOutOfRangeException("OccupiedBandwidth", value, message);
                }

                if (value != this.occupiedBandwidth) {
                    this.occupiedBandwidth = value;
                    this.RaiseSettingsChangedEvent();
                }
            }
        }




        /// <summary>
        /// The decibels the input baseband signal needs to be
        /// scaled by to fill in the range [-1.0, 1.0) for both
        /// the I and Q components of the signal.
        /// </summary>
        [XmlElement("ModulationBackoff")]
        public double ModulationBackoffDecibels {
            get {
                return this.modulationBackoffDecibels;
            }
            set {

                // Unlike the other setters there is no NaN test, so a NaN value passes validation
                // and is stored.
                if ((value < MinModulationBackoffDecibels) || 
                    (value > MaxModulationBackoffDecibels)) {
                    string message =  "The ModulationBackoffDecibels must be greater than or " +
                        " equal to -3 and less than or equal to 60.";
                    throw new ArgumentOutOfRangeException("ModulationBackoffDecibels", value, message);
                }

                if (value != this.modulationBackoffDecibels) {
                    this.modulationBackoffDecibels = value;
                    this.RaiseSettingsChangedEvent();
                }
            }
        }
        #endregion Set/Get Properties

        #endregion Properties

        #region Constructors
        /// <summary>
        /// Constructs a DigitalInputSignalAttributes instance.
        /// </summary>
        public DigitalInputSignalAttributes() { //Constructor
        }
        #endregion Constructors



        #region Beginning of internal methods   
        /// <summary>
        /// Copy the settings from another DigitalInputSignalAttributes instance to this instance.
        /// </summary>
        /// <param name="settings">
        /// The settings to copy from.
        /// </param>
        internal void CopyFrom(DigitalInputSignalAttributes settings) {
            // Writes the fields directly, so no range check runs and SettingsChanged is not
            // raised.
            this.basebandFormat           = settings.basebandFormat;
            this.symbolRate               = settings.symbolRate;
            this.occupiedBandwidth        = settings.occupiedBandwidth;
            this.modulationBackoffDecibels = settings.modulationBackoffDecibels;
        }

        #endregion End of internal methods


        #region Event Notification

        private void RaiseSettingsChangedEvent() {

            // The handler is checked and invoked without copying it first, so a handler removed on
            // another thread between the two steps can cause a null reference.
            if (this.SettingsChanged != null) {
                this.SettingsChanged(this, EventArgs.Empty);
            }
        }

        #endregion Event notification

    } //class DigitalInputSignalAttributes
} //namespace Agilent.BasebandStudio.Fading.Hardware
