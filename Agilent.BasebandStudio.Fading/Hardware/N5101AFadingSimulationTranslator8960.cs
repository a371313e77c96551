namespace Agilent.BasebandStudio.Fading.Hardware
{
    using System.Collections;
    using Agilent.BasebandStudio.N5101A;

    /// <summary>
    /// This class will do all the hardware specific run time control for the N5101A
    /// when used with the 8960 test set.
    /// </summary>
    internal class N5101AFadingSimulationTranslator8960 : N5101AFadingSimulationTranslator
    {
        /// <summary>
        /// Mode codes sent in the first word of a userReq: 5 and 6 switch impairments, 7 queries
        /// whether the last mode change has settled.
        /// </summary>
        internal const int RTMODE_IMPAIRMENTS_OFF = 5;
        internal const int RTMODE_IMPAIRMENTS_ON = 6;
        internal const int RTMODE_ISSETTLED = 7;
        
        /// <summary>
        /// This enum lists the possible operating modes of a fading
        /// channel.  They can be disabled, active with fade with
        /// extra delay or active without delay for the copy of the
        /// signal input to the fading channel.
        /// </summary>
        private enum ChannelOperatingMode
        {
            /// <summary>
            /// Numeric values are not sent to the device; setChannelMode maps them to RTMODE codes.
            /// </summary>
            MODE_OFF = 0,
            MODE_B9 = 1,
            MODE_ON = 2
        };

        /// <summary>
        /// These strings are used to load uBlaze and u2 image
        /// when the U-2 port is initialized.
        /// </summary>
        protected override string U2ResourceName
        {
            get
            {
                return "Agilent.BasebandStudio.Fading.Hardware.U2Image8960.bit";
            }
        }

        protected override string MicroBlazeResourceName
        {
            get
            {
                return "Agilent.BasebandStudio.Fading.Hardware.uBlaze8960App.bin";
            }
        }

        private Hashtable n5101AHardwareEnabledTable = new Hashtable();

        /// <summary>
        /// This class will do all the run-time driver control for the N5101A.
        /// It will call programming routines for the 8960C TSA.
        /// </summary>
        /// <param name="project"></param>
        internal N5101AFadingSimulationTranslator8960(FadingSimulationProject project) :
            base(project)
        {
        }

        internal override void EnableChannels()
        {
            // Coefficients are fetched once and shared by every channel in the loop.
            double[] firCoefficients = GetFirCoefficients();
            foreach (Channel channel in this.FadingSimulation.Channels)
            {
                ChannelResource resource = project.GetResource(channel);
                N5101AResource n5101AResource = resource.N5101AResource;
                if (!channel.Enabled)
                {
                    DisableChannel(n5101AResource);
                    continue;
                }

                // Checked for enabled channels only; a disabled channel is switched off even if
                // its hardware did not initialize.
                if (!IsInitialized(n5101AResource))
                {
                    string errorMessage = "Hardware initialization failed.";
                    throw new FaderException(errorMessage, channel);
                }

                // Dynamic fading is stopped before the paths are reprogrammed.
                StopDynamicFading(n5101AResource);

                etherCommunications ether = new etherCommunications(n5101AResource);
                ether.open();
                setupPaths(channel, ether, firCoefficients);
            }
        }

        internal override void DisableChannel(N5101AResource n5101AResource)
        {
            // Record status area indicates that the N5101A hardware for the RU
            // is not enabled.  Record that here as well so that we will know if
            // we can change the fading mode instead of reset the hardware.
            n5101AHardwareEnabledTable[n5101AResource.Address] = false;
            base.DisableChannel(n5101AResource);
        }

        internal override void setupPaths(Channel channel, etherCommunications ether, 
            double[] firCoefficients)
        {
            if (!channel.Enabled)
            {
                return;
            }

            // The channel should be in an off state
            // if this is the first Enable being done.  Otherwise
            // it will be in Mode ON.  Change that mode to be MODE_B9
            // so that it is active, but just passes the T0 signal through
            bool wasEnabledBefore = false;
            // A missing entry gives null rather than a bool, so an address never seen before
            // counts as not enabled.
            if (n5101AHardwareEnabledTable[ether.N5101AAddress] is bool)
            {
                wasEnabledBefore = (bool)n5101AHardwareEnabledTable[ether.N5101AAddress]; 
            }
            // Hardware already running is put in MODE_B9 (impairments off, signal passed through)
            // while its paths are rewritten, instead of being reset.
            if (wasEnabledBefore)
            {
                setChannelMode(ether, ChannelOperatingMode.MODE_B9, 0, 0);
            }
            // Only a first-time enable passes true here; reprogramming a running channel passes
            // false.
            bool useBetweenWrites = !wasEnabledBefore;
            if (channel.PassThru)
            {
                ConfigureChannelForPowerSearch(channel, ether, 0,
                    useBetweenWrites);
            }
            else if (!channel.ImpairmentsEnabled)
            {
                ConfigureChannelForPowerSearch(channel, ether, 
                    channel.GetImpairmentsBackoffDecibels(), useBetweenWrites);
            }
            else if (channel is MultipathFadingChannel)
            {
                setupPathsForMultipath((MultipathFadingChannel)channel, 
                    ether, firCoefficients, useBetweenWrites);
            }
            else if (channel is BirthDeathChannel)
            {
                setupPathsForBirthDeath((BirthDeathChannel)channel,
                    ether, firCoefficients);
            }
            else if (channel is MovingPropagationChannel)
            {
                setupPathsForMovingPropagation((MovingPropagationChannel)channel,
                    ether, firCoefficients);
            }

            // Record status area indicates that the instrument is in the enabled
            // state (open session completed).
            n5101AHardwareEnabledTable[ether.N5101AAddress] = true;
        }

        protected override void resetEther(etherCommunications ether, 
            uint gpio3val, uint gpio4val, bool doReset)
        {
            bool wasEnabledBefore = false;
            if (n5101AHardwareEnabledTable[ether.N5101AAddress] is bool)
            {
                wasEnabledBefore = (bool)n5101AHardwareEnabledTable[ether.N5101AAddress];
            }           

            // A full reset is done on the first enable or on request; otherwise the channel only
            // switches back to impairments on, keeping the loaded hardware state.
            if (doReset || !wasEnabledBefore)
            {
                base.resetEther(ether, gpio3val, gpio4val, true);
            }
            else
            {
                setChannelMode(ether, ChannelOperatingMode.MODE_ON, 
                    gpio3val, gpio4val);                
            }
        }

        private void setChannelMode(etherCommunications ether, 
            ChannelOperatingMode newMode, uint gpio3, uint gpio4)
        {
            uint rtMode;
            if (newMode == ChannelOperatingMode.MODE_B9)
            {
                rtMode = RTMODE_IMPAIRMENTS_OFF;
            }
            else
            {
                rtMode = RTMODE_IMPAIRMENTS_ON;
            }
            uint[] userData;
            if (rtMode == RTMODE_IMPAIRMENTS_ON)
            {
                // Slot 0 carries the mode and slots 1-2 the GPIO values; the remaining 48 slots (4
                // * 12) hold the coefficient words, so 3 + 48 = 51.
                userData = new uint[51];
                userData[0] = rtMode;
                userData[1] = gpio3;
                userData[2] = gpio4;
                for (int evenCoefIndex = 0; evenCoefIndex < 4 * 12; evenCoefIndex++)
                {
                    // Coefficient registers are 8 bytes apart from 0xfff14a04: index 0 reads
                    // 0xfff14a04, index 1 reads 0xfff14a0c, index 47 reads 0xfff14b7c. Only the
                    // upper 16 bits of each register are sent.
                    uint evenCoefAddress = 0xfff14a04 + (uint)(evenCoefIndex * 8);
                    uint evenCoef = getEtherRegister(evenCoefAddress);
                    userData[evenCoefIndex + 3] = evenCoef >> 16;
                }
            }
            else
            {
                userData = new uint[2];
                userData[0] = rtMode;
                userData[1] = 0;
            }
            ether.userReq(0, userData, userData.Length, 0);
            // Sleeps at least once before polling and waits with no timeout until the device
            // reports a settled status of 1.
            do
            {
                System.Threading.Thread.Sleep(50);
            } while (getChannelModeCompletionStatus(ether) != 1);
        } 

        internal uint getChannelModeCompletionStatus(etherCommunications ether)
        {
            uint[] userData = new uint[2];
            // Defaults to 1 so that an empty or null reply counts as settled and the wait in
            // setChannelMode ends.
            uint completeStatusValue = 1;
            userData[0] = RTMODE_ISSETTLED;
            userData[1] = 0;
            uint[] completeStatusData = ether.userReq(0, userData, userData.Length, 0);
            if (completeStatusData != null && completeStatusData.Length > 0)
            {
                completeStatusValue = completeStatusData[0];
            }
            return completeStatusValue;
        }
    }
}
