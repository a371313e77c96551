/*
 * Coordinates one fading channel's source and sink hardware. The constructor takes both from a
 * ChannelResource and registers itself with each, and HardwareOrchestrator is the only type
 * allowed to change Channel and HardwareEnabled. EnsureValidSetupToEnableChannel needs Channel to
 * be set. The other lifecycle methods dereference Source and Sink, so they need a non-null
 * resource, and each forwards to the source first and then to the sink. Problems go to the
 * IFaderErrorListener in one of two ways: as reports that let the call continue (RaiseError,
 * RaiseWarning), or through ThrowNewFaderException as a report followed by a FaderException that
 * stops the call.
 */
using System;
using System.Diagnostics;

using Agilent.BasebandStudio.Fading.HwSystem;



namespace Agilent.BasebandStudio.Fading.Hardware {

    /// <summary>
    /// The <see cref="ChannelOrchestrator"/> performs top level orchestration
    /// of the fading hardware.
    /// </summary>
    /// <remarks>
    /// There is only one instance of this type for every fading channel
    /// instance created by the user interface.
    /// </remarks>
    internal class ChannelOrchestrator {

        #region Fields

        /// <summary>
        /// May be null; Source and Sink then stay null, and validation refuses to enable the
        /// channel.
        /// </summary>
        private readonly ChannelResource    resource;       //is a property
        private readonly IFaderErrorListener errorListener;
        private readonly ISourceOrchestrator source;
        private readonly ISinkOrchestrator sink;

        /// <summary>
        /// Formats frequencies in Hz with kilo, mega and giga prefixes for the bandwidth warning in
        /// ChannelEnabled.
        /// </summary>
        private readonly SIPrefixCollection frequencyPrefixCollection;

        /// <summary>
        /// True indicates hardware has been brought into the correct state
        /// to support a fading channel.
        /// </summary>
        private bool hardwareEnabled;   //is a property
        /// <summary>
        /// Changed only through the Channel property, and null until HardwareOrchestrator assigns
        /// it; EnsureValidSetupToEnableChannel rejects a null channel.
        /// </summary>
        private Channel channel;              //readwrite property


        #endregion Fields



        #region Properties
       
        internal IFaderErrorListener ErrorListener {
            get {
                return this.errorListener; 
            }
        }


        internal Channel Channel {
            get {
                return this.channel; 
            }
            set {

                // An unchanged value returns early, so the caller check below runs only when the
                // channel actually changes.
                if (value != this.channel)
                {

                    // Ensure that the orchestrator owns the Channel property
                    // for the ChannelOrchestrator.
                    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                    // Frame 0 is this setter, so frame 1 is its direct caller. The caller's
                    // declaring type must equal HardwareOrchestrator exactly, so a method of a
                    // derived type is rejected too.
                    System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(1);
                    Type type = stackFrame.GetMethod().DeclaringType;


                    if (type == typeof(HardwareOrchestrator)) {
                        this.channel = value;
                    } else {
                        // The message names the rejected caller's type. ApplicationException is
                        // thrown rather than FaderException, so nothing is sent to the error
                        // listener.
                        string message = String.Format("Caller not of type {0}.", type.FullName);
                        throw new System.ApplicationException(message);
                    }
                }
            }
        }


        /// <summary>
        /// Indicates hardware is energized.
        /// </summary>
        internal bool HardwareEnabled {
            get {
                return this.hardwareEnabled;
            }
            set {

                // Follows the same ownership rule as Channel: a change is accepted only when the
                // immediate caller's declaring type is HardwareOrchestrator, and setting the
                // current value is a no-op for any caller.
                if (value != this.hardwareEnabled)
                {

                    // Ensure that the orchestrator owns the HardwareEnabled property
                    // for the ChannelOrchestrator.
                    System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace();
                    System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(1);
                    Type type = stackFrame.GetMethod().DeclaringType;


                    if (type == typeof(HardwareOrchestrator)) {
                        this.hardwareEnabled = value;
                    }
                    else {
                        string message = String.Format("Caller not of type {0}.", type.FullName);
                        throw new System.ApplicationException(message);
                    }
                }
            }
        }


        internal ChannelResource Resource {
            get {
                return this.resource;
            }
        }

        /// <summary>
        /// The source hardware. 
        /// </summary>
        internal ISourceOrchestrator Source {
            get {
                return this.source;
            }
        }


        /// <summary>
        /// The sink hardware. 
        /// </summary>
        internal ISinkOrchestrator Sink {
            get {
                return this.sink;
            }
        }

        #endregion Properties



        #region Constructors

        internal ChannelOrchestrator(
            ChannelResource resource, IFaderErrorListener errorListener) {

            // A listener is required because every error path in this type reports to it, either
            // before throwing or instead of throwing.
            if (errorListener == null) {
                throw new ArgumentNullException("errorListener");
            }

            this.frequencyPrefixCollection = new SIPrefixCollection();
            this.frequencyPrefixCollection.Unit = "Hz";
            this.frequencyPrefixCollection.Add(SIPrefix.Zero);
            this.frequencyPrefixCollection.Add(SIPrefix.Kilo);
            this.frequencyPrefixCollection.Add(SIPrefix.Mega);
            this.frequencyPrefixCollection.Add(SIPrefix.Giga);

            this.errorListener = errorListener;
            this.resource      = resource;

            // Resource may be null.
            if (this.resource != null) {
                // The cast throws InvalidCastException if the source does not implement
                // ISourceOrchestrator.
                this.source  = (ISourceOrchestrator) resource.Source;
                // Gives the source a reference back to this orchestrator.
                this.source.ChannelOrchestrator = this;

                // The sink cast fails the same way as the source cast, and the sink also gets a
                // reference back to this orchestrator.
                this.sink      = (ISinkOrchestrator) resource.Sink;
                this.sink.ChannelOrchestrator = this;
            }
        }

        #endregion Constructors



        #region ChannelOrchestrator Methods


        /// <summary>
        /// Validates the setup and locks the required hardware resources to enable the fading channel.
        /// </summary>
        internal void EnsureValidSetupToEnableChannel() {

            // Checks run in order, and the fatal ones throw through ThrowNewFaderException, so
            // later checks can assume the earlier ones passed. Non-fatal problems are only
            // reported, and validation continues.
            string errorMessage;

            // Ensure channel is valid.
            if (this.Channel == null) {
                errorMessage = "Channel reference is null, cannot enable fading channel.";
                this.ThrowNewFaderException(errorMessage);
            }

            // Validate hardware
            if (this.resource == null) {
                // ThrowNewFaderException always throws, so a null resource never reaches the
                // N5101A checks below that dereference it.
                errorMessage = "Invalid fading channel resource. Please select a valid resource or disable the channel.";
                this.ThrowNewFaderException(errorMessage);
            }
            else if (this.resource.IsSimulatedHardware) {
                errorMessage = "Invalid fading channel resource. Fader cannot be enabled when using simulated hardware. " +
                               "Please select a valid resource or disable the channel.";
                this.ThrowNewFaderException(errorMessage);
            }

            if (this.resource.N5101AResource == null) {
                errorMessage = "N5101A resource is not valid.\r\n" +
                               "Open Tools System Configuration and verify your hardware configuration.";
                this.ThrowNewFaderException(errorMessage);
            }

            // Only a DualN5101A hardware system needs the second N5101A resource.
            if (this.resource.HwSystem is DualN5101A_HwSystem && this.resource.SecondN5101AResource == null) {
                errorMessage = "Second N5101A resource is not valid.\r\n" +
                               "Open Tools System Configuration and verify your hardware configuration.";
                this.ThrowNewFaderException(errorMessage);
            }

            // Lock instruments VISA resource.
            try {
                const bool raiseError = true;
                // Any failure to lock is raised again as a FaderException with the original
                // message, so the listener also sees it.
                resource.EnsureLocked(TimeSpan.Zero, raiseError);
            } catch (Exception ex) {
                // Exception message includes the VISA resource string.
                this.ThrowNewFaderException(ex.Message);
            }

            // Make sure source is properly configured
            Instrument visaSource = resource.Source;
            try {
                // Connects a VISA-backed source only if it is not yet connected. If the connect or
                // the capability check fails with an IOException, the source is disconnected and
                // the original exception propagates unchanged, not as a FaderException.
                if (visaSource != null && visaSource.VisaResourceName != null && (!visaSource.IsConnected)) {
                    visaSource.Connect();
                }
                this.source.EnsureFaderCapable();            
            } catch (System.IO.IOException) {
                if (visaSource != null && visaSource.IsConnected) {
                    visaSource.Disconnect();
                }
                throw;
            }

            // Make sure sink is properly configured.            
            Instrument visaSink = resource.Sink as Instrument;
            // Unlike the source, the sink may not be an Instrument. The as cast then yields null
            // and only EnsureFaderCapable runs, with the same disconnect-and-rethrow on
            // IOException.
            try {
                if (visaSink != null && visaSink.VisaResourceName != null && (!visaSink.IsConnected) ) {
                    visaSink.Connect();
                }
                this.sink.EnsureFaderCapable();            
            } catch (System.IO.IOException) {
                if (visaSink != null && visaSink.IsConnected) {
                    visaSink.Disconnect();
                }
                throw;
            }

            // Check data rate
            double dataRate = this.source.DigitalBusClockRate;
            // The comparison is exact, so any difference overwrites the channel rate. For example,
            // a channel at 100e6 with a source clock of 50e6 is set to 50e6, and an error is
            // reported without stopping validation.
            if (dataRate != this.Channel.DataRate) {
                this.channel.DataRate = dataRate;
                errorMessage = "The data rate has been automatically updated to the source " +
                               "instrument's digital bus clock rate. The fader bandwidth has changed as " +
                               "a result. In the future, please upload settings from the source " +
                               "instrument before setting up and/or enabling the fader.";
                this.RaiseError(errorMessage);
            }


            // Verify prerequisites for impairments, particularly
            // licenses, are met.
            try {
                // License failures of any exception type become a FaderException with the same
                // message.
                N5115BOptions.EnsureHasLicenses(this.Channel, this.resource);
            } catch (Exception ex) {
                this.ThrowNewFaderException(ex.Message);
            }


            // Check Doppler frequency and vehicle speed.
            if ((this.Channel is MultipathFadingChannel) && (this.Channel.ImpairmentsEnabled))
            {
                // The Doppler and vehicle speed checks apply only to multipath channels with
                // impairments enabled, and they only report errors.
                MultipathFadingChannel multiChan = (MultipathFadingChannel) this.Channel;

                double minDopplerBound = multiChan.GetMinDopplerFrequency();
                double maxDopplerBound = multiChan.GetMaxDopplerFrequency();
                foreach (MultipathFadingPath path in this.Channel.Paths) {
                    double dopplerFrequency = path.GetDopplerFrequency();
                    if (dopplerFrequency != 0.0) {
                        // A path Doppler of zero is always allowed. Nonzero values may fall up to
                        // 0.001 Hz outside [min, max] before an error is raised; with a minimum of
                        // 0.5 Hz, 0.4995 passes but 0.498 is reported.
                        if (dopplerFrequency - minDopplerBound < -0.001) {
                            errorMessage = "The Doppler frequency must be zero or be greater than or equal to " + minDopplerBound + " Hz.";
                            this.RaiseError(errorMessage);
                        } else if (dopplerFrequency - maxDopplerBound > 0.001) {
                            errorMessage = "The Doppler frequency must be less than or equal to " + maxDopplerBound + " Hz.";
                            this.RaiseError(errorMessage);
                        }
                    }
                }

                // With the Jakes method every path must share the first path's vehicle speed. The
                // first flag records that the reference speed has been taken, and each later
                // mismatch raises its own error.
                if (this.Channel.FadingSimulation.Method == SimulationMethod.Jakes){
                    bool first = false;
                    double vehicleSpeed = -1;
                    foreach (MultipathFadingPath path in this.Channel.Paths) {
                        if (first) {
                            if (vehicleSpeed != path.VehicleSpeed) {
                                errorMessage = "The vehicle speed must be the same for all paths when using filtered noise method.";
                                this.RaiseError(errorMessage);
                            }
                        } else {
                            vehicleSpeed = path.VehicleSpeed;
                            first = true;
                        }
                    }
                }

                // send a status message for dynamic fading special case
                if (multiChan.DynamicFadingEnabled &&
                    (multiChan.DynamicFading.RowCount == 0)) {
                    // An empty dynamic fading table is only a warning, not an error.
                    this.RaiseWarning("Dynamic Fading Table contains zero rows.");
                }
            }


            // Check max paths per channel...
            if (this.Channel.FaderBandwidthTable.MaxPathsPerChannel < this.Channel.Paths.Count) {
                // Too many paths for the bandwidth table is fatal; with a maximum of 12 and 13
                // paths, a FaderException is thrown.
                errorMessage = String.Format("The number of paths exceeds the maximum of {0} for " +
                                             "the current Paths - Bandwidth configuration.",this.Channel.FaderBandwidthTable.MaxPathsPerChannel);
                this.ThrowNewFaderException(errorMessage);
            }
        }

        
        /// <summary>
        /// Forwards to the source first and then to the sink, so an exception from the source skips
        /// the sink.
        /// </summary>
        internal void ChannelEnabling() {
            this.Source.HandleChannelEnabling();
            this.Sink.HandleChannelEnabling();
        }


        internal void ChannelEnabled() {

            // Check Fader Bandwidth...
            if (this.Channel.OccupiedBandwidth > this.Channel.FaderBandwidth) {
                
                // This is only a warning, so the channel still enables. Both bandwidths are
                // formatted through the frequency prefix collection.
                string message = String.Format(
                    "The Occupied Bandwidth of the unfaded modulated carrier " +
                    "is {0}. This is greater than the current Fader Bandwidth of {1}. Some of the signal " +
                    "energy will be lost.",
                    this.frequencyPrefixCollection.Format(this.Channel.OccupiedBandwidth),
                    this.frequencyPrefixCollection.Format(this.Channel.FaderBandwidth));

                this.RaiseWarning(message);
            }

            this.Source.HandleChannelEnabled();
            this.Sink.HandleChannelEnabled();
        }


        internal void ChannelDisabling() {

            // If using a VISA instrument, and the instrument is disconnected,
            // reconnect,

            Instrument visaSource = resource.Source;
            // A VISA source or sink that has been disconnected, for example by the IOException
            // handling during validation, is reconnected before its disabling hook runs.
            if (visaSource != null && visaSource.VisaResourceName != null && (!visaSource.IsConnected)) {
                visaSource.Connect();
            }
            this.Source.HandleChannelDisabling();

            Instrument visaSink = resource.Sink as Instrument;
            if (visaSink != null && visaSink.VisaResourceName != null && (!visaSink.IsConnected)) {
                visaSink.Connect();
            }
            this.Sink.HandleChannelDisabling();
        }


        internal void ChannelDisabled() {
            // Unlike ChannelDisabling, this does not reconnect; it calls the source and then the
            // sink.
            this.Source.HandleChannelDisabled();
            this.Sink.HandleChannelDisabled();
        }


        /// <summary>
        /// Reports without throwing, so the caller continues. The error is tied to the current
        /// Channel, which may be null.
        /// </summary>
        internal void RaiseError(string message) {
            FaderError error = new FaderError(ErrorLevel.Error, message, this.Channel);
            this.errorListener.ErrorOccurred(error);
        }


        internal void RaiseWarning(string message) {
            FaderError warning = new FaderError(ErrorLevel.Warning, message, this.Channel);
            this.errorListener.ErrorOccurred(warning);
        }


        /// <summary>
        /// Reports first and then throws a FaderException that wraps the same FaderError, so the
        /// listener sees the error even if a caller catches the exception. This method never
        /// returns normally.
        /// </summary>
        internal void ThrowNewFaderException(string message) {
            FaderError error = new FaderError(ErrorLevel.Error, message, this.Channel);
            this.errorListener.ErrorOccurred(error);
            throw new FaderException(error);
        }

        #endregion ChannelOrchestrator Methods
        
    } // class ChannelOrchestrator
} //namespace Agilent.BasebandStudio.Fading.Hardware
