namespace Agilent.BasebandStudio.Fading.Hardware
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Reflection;
    using Agilent.BasebandStudio.N5101A;

    /// <summary>
    /// This class does the run time control of the N5101A fader cards for the ESG/PSG signal
    /// generators: it loads the U2 image and the MicroBlaze application, writes each channel's
    /// paths, gains and output filter through the comServer, sets the real-time mode and runs
    /// dynamic fading.
    /// </summary>
    /// <remarks>
    /// Words written through <see cref="etherCommunications"/> (MicroBlaze memory map):
    /// <list type="bullet">
    /// <item>0xFFF10000 GPIO0: FPGA revision (read only).</item>
    /// <item>0xFFF10300 GPIO3: fader control. Bit 0 run (clear holds the fader in reset), bit 1
    /// faded signal on, bit 2 noise on, bit 3 digital bus sync trigger, bit 4 sum-of-sinusoids
    /// (Jakes) generator, bit 5 input from the digital interface card, bit 6 AuxIO slave (second
    /// card of a dual-card channel).</item>
    /// <item>0xFFF10400 GPIO4: output filter decimation and interpolation.</item>
    /// <item>0xFFF14000: number of paths, signal gain, noise gain (<see cref="toDuaineFloat"/>),
    /// dual-channel correlation on.</item>
    /// <item>0xFFF14100: Doppler filter of the filtered noise method, 32 taps, signed Q1.15.</item>
    /// <item>0xFFF14200: oscillator frequencies of the sum-of-sinusoids method, relative to the
    /// path's Doppler frequency (<see cref="toDuaineFloat"/>).</item>
    /// <item>0xFFF14A00 + 8p: path p delay in fading samples, 24.8 fixed point; 0xFFF14A04 + 8p:
    /// path p gain, Q1.15 in the upper 16 bits, fading type in the lower 16 bits.</item>
    /// <item>0xFFF14C00 + 16p: path p Doppler frequency relative to the fading sample rate
    /// (<see cref="toDuaineFloat"/>); line-of-sight share of a Rician path (Q1.15) or frequency
    /// shift (signed Q0.31 of the fading sample rate); phase shift in turns (Q0.32);
    /// dual-channel correlation coefficient (Q1.15).</item>
    /// <item>0xFFF15000: parameters of the real-time mode: row length in words of the dynamic
    /// fading queue, dynamic fading flags (bit 0 ignores the phase shift implied by a path delay
    /// change); from 0xFFF15010 four words per path: birth-death minimum delay, maximum delay
    /// and delay step (signed 24.8 fading samples) and dwell time (µs); moving propagation
    /// offset and variation (24.8 fading samples) and period (ms); log-normal standard
    /// deviation (dB, Q8.8) and rate (speed over length constant, relative to the fading sample
    /// rate, <see cref="toDuaineFloat"/>).</item>
    /// <item>0xFFF154F4 to 0xFFF15E14: output filter (<see cref="N5101AFadingSimulationOutputFilter"/>).</item>
    /// </list>
    /// The MicroBlaze application is written from 0x00010000 and started by a transfer request.
    /// User request 0 sets the real-time mode (<see cref="DynamicFadingController"/> RTMODE_*).
    /// </remarks>
    internal class N5101AFadingSimulationTranslator
    {
        private const uint GPIO3_ADDR = 0xFFF10300;
        private const uint GPIO4_ADDR = 0xFFF10400;
        private const uint GPIO3_RUN = 0x01;
        private const uint GPIO3_SIGNAL = 0x02;
        private const uint GPIO3_NOISE = 0x04;
        private const uint GPIO3_SYNC_TRIGGER = 0x08;
        private const uint GPIO3_JAKES = 0x10;
        private const uint GPIO3_DSIM_INPUT = 0x20;
        private const uint GPIO3_AUXIO_SLAVE = 0x40;
        private const uint FADER_ADDR = 0xFFF14000;
        private const uint DOPPLER_FILTER_ADDR = 0xFFF14100;
        private const uint OSCILLATOR_ADDR = 0xFFF14200;
        private const uint PATH_ADDR = 0xFFF14A00;
        private const uint PATH_PARAM_ADDR = 0xFFF14C00;
        private const uint RT_PARAM_ADDR = 0xFFF15000;
        private const uint APP_ADDR = 0x00010000;

        /// <summary>
        /// Paths one card fades; a dual-card channel puts the paths above this on its second card.
        /// </summary>
        private const int PathsPerCard = 48;
        private const int DopplerFilterTaps = 32;
        private const int Oscillators = 14;
        private const double SpeedOfLight = 299792458;

        protected readonly FadingSimulationProject project;
        private bool dsimInput = false;
        /// <summary>
        /// Cards whose U2 image and MicroBlaze application are loaded, by address.
        /// </summary>
        private readonly Hashtable initializationTable = new Hashtable();
        private readonly Hashtable dynamicFadingControllers = new Hashtable();
        /// <summary>
        /// The words written to each card (by address), so values can be read back without a
        /// transaction.
        /// </summary>
        private readonly Hashtable registerCaches = new Hashtable();
        private Hashtable etherRegisters = new Hashtable();
        private etherCommunications currentEther;
        /// <summary>
        /// First path handled by the card being set up: 0, or PathsPerCard on a second card.
        /// </summary>
        private int pathOffset = 0;

        internal N5101AFadingSimulationTranslator(FadingSimulationProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            this.project = project;
        }

        protected FadingSimulation FadingSimulation
        {
            get { return project.Simulation; }
        }

        /// <summary>
        /// True when a channel takes its input from an N5102A digital interface.
        /// </summary>
        internal bool DsimInput
        {
            get { return dsimInput; }
            set { dsimInput = value; }
        }

        protected virtual string U2ResourceName
        {
            get { return "Agilent.BasebandStudio.Fading.Hardware.U2Image.bit"; }
        }

        protected virtual string MicroBlazeResourceName
        {
            get { return "Agilent.BasebandStudio.Fading.Hardware.uBlazeApp.bin"; }
        }

        #region Initialization

        internal void ClearInitializationTable()
        {
            initializationTable.Clear();
        }

        internal bool IsInitialized(N5101AResource n5101AResource)
        {
            return n5101AResource != null && initializationTable.ContainsKey(n5101AResource.Address);
        }

        /// <summary>
        /// Loads the cards of the enabled channels that are not initialized yet. A card that fails
        /// is reported and stays uninitialized, so enabling its channel stops later.
        /// </summary>
        internal void InitializeChannels()
        {
            foreach (Channel channel in FadingSimulation.Channels)
            {
                ChannelResource resource = project.GetResource(channel);
                if (!channel.Enabled || resource == null || resource.N5101AResource == null)
                {
                    continue;
                }
                try
                {
                    string u2Config = DiagnosticSettings.U2Config;
                    if (DsimInput && DiagnosticSettings.U2DsimInputConfig != null)
                    {
                        u2Config = DiagnosticSettings.U2DsimInputConfig;
                    }
                    else if (resource.Sink is N5102A && DiagnosticSettings.U2DsimOutputConfig != null)
                    {
                        u2Config = DiagnosticSettings.U2DsimOutputConfig;
                    }
                    InitializeCard(resource.N5101AResource, u2Config);
                    if (IsDualCard(channel, resource))
                    {
                        InitializeCard(resource.SecondN5101AResource, DiagnosticSettings.U2AuxIOSlaveConfig);
                    }
                }
                catch (Exception ex)
                {
                    project.RaiseError(new FaderError(ErrorLevel.Error, ex.Message, channel));
                }
            }
        }

        private void InitializeCard(N5101AResource n5101AResource, string u2ConfigFile)
        {
            if (IsInitialized(n5101AResource))
            {
                return;
            }
            StopDynamicFading(n5101AResource);
            registerCaches.Remove(n5101AResource.Address);

            N5101ASession session = n5101AResource.CreateSession();
            session.Open();
            try
            {
                if (u2ConfigFile != null)
                {
                    session.ConfigureU2(u2ConfigFile);
                }
                else
                {
                    using (Stream image = OpenResource(U2ResourceName))
                    {
                        session.ConfigureU2(image, (int)image.Length);
                    }
                }
            }
            finally
            {
                session.Close();
            }

            etherCommunications ether = new etherCommunications(n5101AResource);
            ether.open();
            ether.resetMicroBlaze();
            int result;
            if (DiagnosticSettings.MicroBlazeApp != null)
            {
                result = ether.downloadFile(DiagnosticSettings.MicroBlazeApp, APP_ADDR);
            }
            else
            {
                using (Stream app = OpenResource(MicroBlazeResourceName))
                {
                    result = ether.downloadStream(app, APP_ADDR);
                }
            }
            if (result != 0 || ether.uBlazeTXFR(APP_ADDR) != 0)
            {
                throw new FaderException("The MicroBlaze application could not be loaded on N5101A \"" + ether.CardName + "\".");
            }
            initializationTable[n5101AResource.Address] = true;
        }

        private static Stream OpenResource(string name)
        {
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
            if (stream == null)
            {
                throw new FaderException("Resource \"" + name + "\" is missing. Rebuild Solution.");
            }
            return stream;
        }

        #endregion Initialization

        #region Enable and disable

        internal virtual void EnableChannels()
        {
            double[] firCoefficients = GetFirCoefficients();
            foreach (Channel channel in this.FadingSimulation.Channels)
            {
                ChannelResource resource = project.GetResource(channel);
                N5101AResource n5101AResource = resource == null ? null : resource.N5101AResource;
                if (!channel.Enabled)
                {
                    DisableChannel(n5101AResource);
                    continue;
                }
                if (!IsInitialized(n5101AResource))
                {
                    throw new FaderException("Hardware initialization failed.", channel);
                }
                StopDynamicFading(n5101AResource);

                etherCommunications ether = new etherCommunications(n5101AResource);
                ether.open();
                setupPaths(channel, ether, firCoefficients);
                if (IsDualCard(channel, resource))
                {
                    etherCommunications secondEther = new etherCommunications(resource.SecondN5101AResource);
                    secondEther.open();
                    pathOffset = PathsPerCard;
                    try
                    {
                        setupPaths(channel, secondEther, firCoefficients);
                    }
                    finally
                    {
                        pathOffset = 0;
                    }
                }
            }
        }

        internal virtual void setupPaths(Channel channel, etherCommunications ether, double[] firCoefficients)
        {
            if (channel.PassThru)
            {
                ConfigureChannelForPowerSearch(channel, ether, 0, true);
            }
            else if (!channel.ImpairmentsEnabled)
            {
                ConfigureChannelForPowerSearch(channel, ether, channel.GetImpairmentsBackoffDecibels(), true);
            }
            else if (channel is MultipathFadingChannel)
            {
                setupPathsForMultipath((MultipathFadingChannel)channel, ether, firCoefficients, true);
            }
            else if (channel is BirthDeathChannel)
            {
                setupPathsForBirthDeath((BirthDeathChannel)channel, ether, firCoefficients);
            }
            else if (channel is MovingPropagationChannel)
            {
                setupPathsForMovingPropagation((MovingPropagationChannel)channel, ether, firCoefficients);
            }
        }

        /// <summary>
        /// Stops the card's fading and holds it in reset with its outputs off; the second card of a
        /// dual-card channel follows.
        /// </summary>
        internal virtual void DisableChannel(N5101AResource n5101AResource)
        {
            if (!IsInitialized(n5101AResource))
            {
                return;
            }
            StopDynamicFading(n5101AResource);
            etherCommunications ether = new etherCommunications(n5101AResource);
            ether.open();
            beginSetup(ether);
            setRtMode(ether, DynamicFadingController.RTMODE_NONE);
            setEtherRegister(GPIO3_ADDR, 0);
            foreach (ChannelResource resource in project.Resources)
            {
                if (resource != null && resource.N5101AResource == n5101AResource && resource.SecondN5101AResource != null)
                {
                    DisableChannel(resource.SecondN5101AResource);
                }
            }
        }

        internal void StopDynamicFading(N5101AResource n5101AResource)
        {
            if (n5101AResource == null)
            {
                return;
            }
            DynamicFadingController controller = (DynamicFadingController)dynamicFadingControllers[n5101AResource.Address];
            if (controller != null)
            {
                controller.stopDynamicFading();
            }
        }

        internal void SetOutputMode(N5101AResource n5101AResource, OutputMode outputMode)
        {
            if (!IsInitialized(n5101AResource))
            {
                return;
            }
            etherCommunications ether = new etherCommunications(n5101AResource);
            ether.open();
            beginSetup(ether);
            uint gpio3 = getEtherRegister(GPIO3_ADDR) & ~(GPIO3_SIGNAL | GPIO3_NOISE);
            setEtherRegister(GPIO3_ADDR, gpio3 | outputBits(outputMode));
        }

        /// <summary>
        /// Pulses the sync trigger bit, which the card sends on the digital bus to its source.
        /// </summary>
        internal void SendDigitalBusSyncTrigger(N5101AResource n5101AResource)
        {
            if (!IsInitialized(n5101AResource))
            {
                return;
            }
            etherCommunications ether = new etherCommunications(n5101AResource);
            ether.open();
            beginSetup(ether);
            uint gpio3 = getEtherRegister(GPIO3_ADDR);
            setEtherRegister(GPIO3_ADDR, gpio3 | GPIO3_SYNC_TRIGGER);
            setEtherRegister(GPIO3_ADDR, gpio3);
        }

        #endregion Enable and disable

        #region Channel set-up

        /// <summary>
        /// Sets the card of a non-E5515C channel to pass its input through at the level of the
        /// coming faded signal, so the source's power search sees the final output power.
        /// </summary>
        internal void ConfigureChannelForPowerSearchEther689(Channel channel)
        {
            ChannelResource resource = project.GetResource(channel);
            if (resource == null || !IsInitialized(resource.N5101AResource))
            {
                return;
            }
            etherCommunications ether = new etherCommunications(resource.N5101AResource);
            ether.open();
            double backoffDb = channel.PassThru ? 0 : channel.GetImpairmentsBackoffDecibels();
            ConfigureChannelForPowerSearch(channel, ether, backoffDb, true);
        }

        /// <summary>
        /// One static path with no delay, attenuated by backoffDb, and no noise.
        /// </summary>
        internal void ConfigureChannelForPowerSearch(Channel channel, etherCommunications ether,
            double backoffDb, bool useBetweenWrites)
        {
            beginSetup(ether);
            uint[] pathWords = new uint[2 * PathsPerCard];
            uint[] paramWords = new uint[4 * PathsPerCard];
            pathWords[1] = pathGainWord(Math.Pow(10, -backoffDb / 20), FadingType.ConstantPhase);
            setEtherRegisters(FADER_ADDR, new uint[] { 1, toDuaineFloat(1, 0), 0, 0 });
            finishSetup(ether, channel, pathWords, paramWords, null,
                DynamicFadingController.RTMODE_NONE, 0, useBetweenWrites);
        }

        internal void setupPathsForMultipath(MultipathFadingChannel channel, etherCommunications ether,
            double[] firCoefficients, bool useBetweenWrites)
        {
            beginSetup(ether);
            double fs = fadingSampleRate(channel);
            double backoff = channel.GetImpairmentsBackoffFader();
            DualChannelCorrelation correlation = channel.FadingSimulation.DualChannelCorrelation;
            bool jakes = channel.FadingSimulation.Method == SimulationMethod.Jakes;
            uint[] pathWords = new uint[2 * PathsPerCard];
            uint[] paramWords = new uint[4 * PathsPerCard];
            uint[] rtParams = new uint[4 + 4 * PathsPerCard];
            int rtMode = DynamicFadingController.RTMODE_NONE;
            int count = 0;
            for (int i = pathOffset; i < channel.Paths.Count && count < PathsPerCard; i++, count++)
            {
                MultipathFadingPath path = channel.Paths[i];
                if (!path.Enabled)
                {
                    continue;
                }
                double doppler = path.GetDopplerFrequency();
                double shift = 0;
                if (path.FadingType == FadingType.PureDoppler)
                {
                    shift = doppler * Math.Cos(path.AngleOfArrival * Math.PI / 180);
                }
                else if (path.FadingType == FadingType.RayleighWithFrequencyShift)
                {
                    shift = path.RayleighFrequencyShift;
                }
                pathWords[2 * count] = delayWord(path.Delay, fs);
                pathWords[2 * count + 1] = pathGainWord(Math.Pow(10, -path.Loss / 20) / backoff, path.FadingType);
                paramWords[4 * count] = toDuaineFloat(doppler / fs, 0);
                if (path.FadingType == FadingType.Rician)
                {
                    double k = Math.Pow(10, path.RicianKFactor / 20);
                    paramWords[4 * count + 1] = toQ15(k / Math.Sqrt(k * k + 1));
                }
                else
                {
                    paramWords[4 * count + 1] = (uint)(int)Math.Round(shift / fs * 2147483648.0);
                }
                double turns = path.PhaseShift / (2 * Math.PI);
                paramWords[4 * count + 2] = (uint)Math.Round((turns - Math.Floor(turns)) * 4294967295.0);
                if (correlation.Enabled && correlation.IsCoefficientApplicable(i))
                {
                    paramWords[4 * count + 3] = toQ15(correlation[i]);
                }
                if (path.LogNormal || path.FadingType == FadingType.Suzuki)
                {
                    rtMode = DynamicFadingController.RTMODE_LOG_NORMAL;
                    rtParams[4 + 4 * count] = (uint)Math.Round(path.LogNormalStandardDeviation * 256);
                    rtParams[5 + 4 * count] = toDuaineFloat(path.VehicleSpeed / path.LogNormalLengthConstant / fs, 0);
                }
            }
            bool dynamicFading = channel.DynamicFadingEnabled && channel.DynamicFading.RowCount > 0 && pathOffset == 0;
            uint[,] dynamicFadingTable = null;
            if (dynamicFading)
            {
                dynamicFadingTable = getDynamicFadingTable(channel, fs, backoff);
                rtParams[0] = (uint)dynamicFadingTable.GetLength(1);
                rtParams[1] = channel.FadingSimulation.IgnoreImplicitPhaseShiftDueToPathDelayWhenDynamicFading ? 1u : 0u;
            }

            setEtherRegisters(FADER_ADDR, new uint[] {
                (uint)count, toDuaineFloat(channel.GetSignalGain(), 0), toDuaineFloat(channel.GetAwgnGain(), 0),
                correlation.Enabled ? 1u : 0u });
            if (jakes)
            {
                double[] frequencies = oscillatorFrequencies(channel.FadingSimulation.JakesSpectralShape);
                uint[] words = new uint[frequencies.Length];
                for (int i = 0; i < words.Length; i++)
                {
                    words[i] = toDuaineFloat(frequencies[i], 0);
                }
                setEtherRegisters(OSCILLATOR_ADDR, words);
            }
            else
            {
                uint[] taps = new uint[firCoefficients.Length];
                for (int i = 0; i < taps.Length; i++)
                {
                    taps[i] = toQ15(firCoefficients[i]);
                }
                setEtherRegisters(DOPPLER_FILTER_ADDR, taps);
            }
            finishSetup(ether, channel, pathWords, paramWords, rtParams, rtMode,
                jakes ? GPIO3_JAKES : 0, useBetweenWrites);

            if (dynamicFading)
            {
                N5101AResource n5101AResource = project.GetResource(channel).N5101AResource;
                DynamicFadingController controller = (DynamicFadingController)dynamicFadingControllers[n5101AResource.Address];
                if (controller == null)
                {
                    controller = new DynamicFadingController(n5101AResource);
                    dynamicFadingControllers[n5101AResource.Address] = controller;
                }
                controller.SetErrorListener(project, channel);
                controller.setFadingData(dynamicFadingTable);
                controller.startDynamicFading();
            }
        }

        internal void setupPathsForBirthDeath(BirthDeathChannel channel, etherCommunications ether,
            double[] firCoefficients)
        {
            beginSetup(ether);
            double fs = fadingSampleRate(channel);
            double backoff = channel.GetImpairmentsBackoffFader();
            uint[] pathWords = new uint[2 * PathsPerCard];
            uint[] rtParams = new uint[4 + 4 * PathsPerCard];
            int count = 0;
            foreach (BirthDeathPath path in channel.Paths)
            {
                if (path.Enabled)
                {
                    pathWords[2 * count + 1] = pathGainWord(Math.Pow(10, -path.Loss / 20) / backoff, FadingType.ConstantPhase);
                    rtParams[4 + 4 * count] = delayWord(path.MinimumDelay, fs);
                    rtParams[5 + 4 * count] = delayWord(path.MaximumDelay, fs);
                    rtParams[6 + 4 * count] = delayWord(path.DelayQuantization, fs);
                    rtParams[7 + 4 * count] = (uint)Math.Round(path.DwellTime * 1e6);
                }
                count++;
            }
            finishRealTimeSetup(ether, channel, count, pathWords, rtParams,
                DynamicFadingController.RTMODE_BIRTH_DEATH);
        }

        internal void setupPathsForMovingPropagation(MovingPropagationChannel channel, etherCommunications ether,
            double[] firCoefficients)
        {
            beginSetup(ether);
            double fs = fadingSampleRate(channel);
            double backoff = channel.GetImpairmentsBackoffFader();
            uint[] pathWords = new uint[2 * PathsPerCard];
            uint[] rtParams = new uint[4 + 4 * PathsPerCard];
            int count = 0;
            foreach (MovingPropagationPath path in channel.Paths)
            {
                if (path.Enabled)
                {
                    pathWords[2 * count] = delayWord(path.Offset, fs);
                    pathWords[2 * count + 1] = pathGainWord(Math.Pow(10, -path.Loss / 20) / backoff, FadingType.ConstantPhase);
                    rtParams[4 + 4 * count] = delayWord(path.Offset, fs);
                    rtParams[5 + 4 * count] = delayWord(path.Variation, fs);
                    rtParams[6 + 4 * count] = (uint)Math.Round(path.Period * 1e3);
                }
                count++;
            }
            finishRealTimeSetup(ether, channel, count, pathWords, rtParams,
                DynamicFadingController.RTMODE_MOVING_PROP);
        }

        /// <summary>
        /// Writes the path count and the signal and noise gains of a birth-death or moving
        /// propagation channel, then finishes the setup in the given real-time mode.
        /// </summary>
        private void finishRealTimeSetup(etherCommunications ether, Channel channel, int count, uint[] pathWords,
            uint[] rtParams, int rtMode)
        {
            setEtherRegisters(FADER_ADDR, new uint[] {
                (uint)count, toDuaineFloat(channel.GetSignalGain(), 0), toDuaineFloat(channel.GetAwgnGain(), 0), 0 });
            finishSetup(ether, channel, pathWords, new uint[4 * PathsPerCard], rtParams, rtMode, 0, true);
        }

        /// <summary>
        /// Writes the path words, the real-time parameters and the output filter, sets the
        /// real-time mode and starts the fader.
        /// </summary>
        private void finishSetup(etherCommunications ether, Channel channel, uint[] pathWords, uint[] paramWords,
            uint[] rtParams, int rtMode, uint generatorBits, bool doReset)
        {
            setEtherRegisters(PATH_ADDR, pathWords);
            setEtherRegisters(PATH_PARAM_ADDR, paramWords);
            if (rtParams != null)
            {
                setEtherRegisters(RT_PARAM_ADDR, rtParams);
            }
            N5101AFadingSimulationOutputFilter.SetFilter(ether, channel, new SetEtherRegsDelegate(setEtherRegister));
            setRtMode(ether, rtMode);
            uint gpio3 = GPIO3_RUN | outputBits(OutputMode.Normal) | generatorBits;
            if (DsimInput)
            {
                gpio3 |= GPIO3_DSIM_INPUT;
            }
            if (pathOffset > 0)
            {
                gpio3 |= GPIO3_AUXIO_SLAVE;
            }
            resetEther(ether, gpio3, N5101AFadingSimulationOutputFilter.GPIO4_Val, doReset);
        }

        /// <summary>
        /// Starts the fader with the control and filter words; a reset holds it stopped while the
        /// filter word changes.
        /// </summary>
        protected virtual void resetEther(etherCommunications ether, uint gpio3val, uint gpio4val, bool doReset)
        {
            if (doReset)
            {
                setEtherRegister(GPIO3_ADDR, gpio3val & ~GPIO3_RUN);
            }
            setEtherRegister(GPIO4_ADDR, gpio4val);
            setEtherRegister(GPIO3_ADDR, gpio3val);
        }

        /// <summary>
        /// Rows of [gain, delay, Doppler] words for each of the dynamic fading table's paths,
        /// then the dwell time in 10 µs ticks. Empty cells keep the value of the row before, and
        /// the first row starts from the channel's paths.
        /// </summary>
        private uint[,] getDynamicFadingTable(MultipathFadingChannel channel, double fs, double backoff)
        {
            DynamicFadingTable table = channel.DynamicFading;
            int paths = DynamicFadingTable.MaxPaths;
            int columns = 3 * paths + 1;
            double[] dwellTimes = table.GetInternalDwellTimes();
            double[,] delays = table.GetInternalPathDelays();
            double[,] losses = table.GetInternalPathLosses();
            double[,] speeds = table.GetInternalPathVehicleSpeeds();
            double[] delay = new double[paths];
            double[] loss = new double[paths];
            double[] speed = new double[paths];
            bool[] enabled = new bool[paths];
            for (int p = 0; p < paths && p < channel.Paths.Count; p++)
            {
                delay[p] = channel.Paths[p].Delay;
                loss[p] = channel.Paths[p].Loss;
                speed[p] = channel.Paths[p].VehicleSpeed;
                enabled[p] = channel.Paths[p].Enabled;
            }
            double dwellTime = DynamicFadingTable.MinDwellTime;
            uint[,] rows = new uint[table.RowCount, columns];
            for (int r = 0; r < table.RowCount; r++)
            {
                for (int p = 0; p < paths; p++)
                {
                    if (!double.IsNaN(delays[r, p])) delay[p] = delays[r, p];
                    if (!double.IsNaN(losses[r, p])) loss[p] = losses[r, p];
                    if (!double.IsNaN(speeds[r, p])) speed[p] = speeds[r, p];
                    double gain = enabled[p] ? Math.Pow(10, -loss[p] / 20) / backoff : 0;
                    rows[r, 3 * p] = toQ15(gain) << 16;
                    rows[r, 3 * p + 1] = delayWord(delay[p], fs);
                    rows[r, 3 * p + 2] = toDuaineFloat(speed[p] * channel.CarrierFrequency / SpeedOfLight / fs, 0);
                }
                if (!double.IsNaN(dwellTimes[r]))
                {
                    dwellTime = dwellTimes[r];
                }
                rows[r, columns - 1] = (uint)Math.Round(dwellTime * 100);
            }
            return rows;
        }

        #endregion Channel set-up

        #region Generator data

        /// <summary>
        /// The Doppler filter that shapes the noise of the filtered noise method: its passband
        /// ends at a quarter of its sample rate, with the edge of the spectral shape of the
        /// simulation; the taps have unit power.
        /// </summary>
        internal double[] GetFirCoefficients()
        {
            SpectralShape shape = FadingSimulation.SpectralShape;
            const int bins = 64;
            double[] response = new double[bins + 1];
            for (int k = 0; k <= bins; k++)
            {
                double x = k / (bins * 0.5);    // frequency relative to the passband edge
                if (x >= 1)
                {
                    continue;
                }
                double jakes = Math.Pow(1 - x * x, -0.25);
                switch (shape)
                {
                    case SpectralShape.DB3: response[k] = Math.Min(jakes, Math.Pow(10, 3.0 / 20)); break;
                    case SpectralShape.DB6: response[k] = Math.Min(jakes, Math.Pow(10, 6.0 / 20)); break;
                    case SpectralShape.Rounded: response[k] = Math.Sqrt(Math.Cos(x * Math.PI / 2)); break;
                    default: response[k] = 1; break;
                }
            }
            double[] taps = new double[DopplerFilterTaps];
            double power = 0;
            for (int n = 0; n < taps.Length; n++)
            {
                double t = n - (taps.Length - 1) / 2.0;
                double sum = response[0];
                for (int k = 1; k <= bins; k++)
                {
                    sum += 2 * response[k] * Math.Cos(Math.PI * k * t / bins);
                }
                taps[n] = sum * (0.5 - 0.5 * Math.Cos(2 * Math.PI * (n + 0.5) / taps.Length));
                power += taps[n] * taps[n];
            }
            for (int n = 0; n < taps.Length; n++)
            {
                taps[n] /= Math.Sqrt(power);
            }
            return taps;
        }

        private static double[] oscillatorFrequencies(JakesSpectralShape shape)
        {
            if (shape == JakesSpectralShape.Rounded)
            {
                return JakesRounded.GetOscillatorFrequencies(Oscillators);
            }
            double[] frequencies = new double[Oscillators];
            for (int i = 0; i < Oscillators; i++)
            {
                frequencies[i] = Math.Cos(Math.PI * (Oscillators - 1 - i) / (2 * Oscillators));
            }
            return frequencies;
        }

        #endregion Generator data

        #region Registers and conversions

        private void beginSetup(etherCommunications ether)
        {
            currentEther = ether;
            etherRegisters = (Hashtable)registerCaches[ether.N5101AAddress];
            if (etherRegisters == null)
            {
                etherRegisters = new Hashtable();
                registerCaches[ether.N5101AAddress] = etherRegisters;
            }
        }

        /// <summary>
        /// The last word written to addr on the card being set up, or 0.
        /// </summary>
        internal uint getEtherRegister(uint addr)
        {
            object value = etherRegisters[addr];
            return value == null ? 0 : (uint)value;
        }

        private void setEtherRegister(uint addr, uint val)
        {
            setEtherRegisters(addr, new uint[] { val });
        }

        private void setEtherRegisters(uint addr, uint[] vals)
        {
            for (int i = 0; i < vals.Length; i++)
            {
                etherRegisters[(uint)(addr + 4 * i)] = vals[i];
            }
            if (currentEther.writeWords(addr, vals, vals.Length, 0) != 0)
            {
                string message = String.Format("Writing 0x{0:X8} on N5101A \"{1}\" failed.", addr, currentEther.CardName);
                throw new FaderException(message);
            }
        }

        private static void setRtMode(etherCommunications ether, int rtMode)
        {
            if (ether.userReq(0, new uint[] { (uint)rtMode }, 1, 0) == null)
            {
                throw new FaderException("N5101A \"" + ether.CardName + "\" did not accept the real-time mode.");
            }
        }

        private static uint outputBits(OutputMode outputMode)
        {
            switch (outputMode)
            {
                case OutputMode.Normal: return GPIO3_SIGNAL | GPIO3_NOISE;
                case OutputMode.CarrierOnly: return GPIO3_SIGNAL;
                case OutputMode.NoiseOnly: return GPIO3_NOISE;
                default: return 0;
            }
        }

        private bool IsDualCard(Channel channel, ChannelResource resource)
        {
            return channel.FaderBandwidthTable.DualN5101AModeEnabled && resource.SecondN5101AResource != null;
        }

        private static double fadingSampleRate(Channel channel)
        {
            FaderBandwidthTable table = channel.FaderBandwidthTable;
            return channel.DataRate / table[table.CurrentRow].DecimationFactor;
        }

        private static uint delayWord(double delay, double fs)
        {
            return (uint)(int)Math.Round(delay * fs * 256);
        }

        private static uint pathGainWord(double gain, FadingType fadingType)
        {
            return (toQ15(gain) << 16) | (uint)fadingType;
        }

        private static uint toQ15(double value)
        {
            double clipped = Math.Max(-1.0, Math.Min(value, 32767.0 / 32768));
            return (ushort)(short)Math.Round(clipped * 32768);
        }

        /// <summary>
        /// Converts a value to the fader's float word: bits 31-24 hold a shift s and bits 23-0 a
        /// mantissa m from 2^23 to 2^24 - 1, so value * 2^offset = m * 2^-s. The offset gives the
        /// bits the hardware has already taken off the signal (the CIC pads 3 bits, 2^-3).
        /// Zero and negative values give 0.
        /// </summary>
        internal static uint toDuaineFloat(double value, byte offset)
        {
            double scaled = value * Math.Pow(2, offset);
            if (!(scaled > 0))
            {
                return 0;
            }
            int shift = Math.Max(0, Math.Min(255, 23 - (int)Math.Floor(Math.Log(scaled, 2))));
            double mantissa = Math.Min(Math.Round(scaled * Math.Pow(2, shift)), 0xFFFFFF);
            return ((uint)shift << 24) | (uint)mantissa;
        }

        #endregion Registers and conversions

        /// <summary>
        /// Developer access to the words last written to the card set up last: action 0 returns
        /// the word at each address given.
        /// </summary>
        internal object[] SecretSauce(int action, object[] args)
        {
            if (action != 0)
            {
                throw new ArgumentOutOfRangeException("action", action, "Only action 0 is supported.");
            }
            object[] result = new object[args.Length];
            for (int i = 0; i < args.Length; i++)
            {
                result[i] = getEtherRegister(Convert.ToUInt32(args[i]));
            }
            return result;
        }

        internal string getFpgaVersion()
        {
            string result = "";
            foreach (ChannelResource resource in project.Resources)
            {
                if (resource == null || resource.N5101AResource == null)
                {
                    continue;
                }
                etherCommunications ether = new etherCommunications(resource.N5101AResource);
                ether.open();
                int revision = ether.getRevisionNo();
                result += ether.CardName + ": " + (revision < 0 ? "no answer" : String.Format("0x{0:x}", revision)) + "\r\n";
            }
            return result.Length == 0 ? "No N5101A." : result;
        }
    }
}
