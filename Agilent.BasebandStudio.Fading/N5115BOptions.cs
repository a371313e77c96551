using System;
using System.Collections;
using System.ComponentModel;
using Agilent.BasebandStudio.Licensing;
using Agilent.BasebandStudio.Fading.Hardware;
using Agilent.BasebandStudio.Fading.HwSystem;
using Agilent.BasebandStudio.N5101A;
using Agilent.BasebandStudio.IOConfig.Runtime;
using Agilent.BasebandStudio;
using System.Windows.Forms;
using System.IO;

namespace Agilent.BasebandStudio.Fading
{
    /// <summary>
    /// Decides which N5115B and N5115A option licences allow a fading channel to run, and lists the
    /// N5115B features for the licence browser. All state is static; the bar code fields are
    /// overwritten by each call to GetMaxLicensedFaderBandwidth or EnsureHasLicenses.
    /// </summary>
    internal sealed class N5115BOptions
    {
        #region N5115B feature licenses

        /// <summary>
        /// Each empty nested class only carries a feature name for LicenseManager.IsLicensed and
        /// for the licence browser list built in the static constructor.
        /// </summary>
        [LicensedFeature("N5115B-101", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115B_101 {}
        [LicensedFeature("N5115B-102", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115B_102 { }
        [LicensedFeature("N5115B-110", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115B_110 { }
        [LicensedFeature("N5115B-111", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115B_111 { }
        [LicensedFeature("N5115B-125", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115B_125 { } // E5515C
        [LicensedFeature("N5115B-162", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115B_162 { } // 17 MHz fader bandwidth
        [LicensedFeature("N5115B-163", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115B_163 { } // 80 MHz fader bandwidth
        [LicensedFeature("N5115B-168", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115B_168 { } // Add AWGN

        /// <summary>
        /// The BK classes use the same feature strings as the B classes above. Each is still a
        /// separate type, so it gets its own IsLicensed check and its own licence browser entry.
        /// </summary>
        [LicensedFeature("N5115B-101", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115BK_101 { }
        [LicensedFeature("N5115B-102", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115BK_102 { }
        [LicensedFeature("N5115B-110", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115BK_110 { }
        [LicensedFeature("N5115B-111", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115BK_111 { }
        [LicensedFeature("N5115B-125", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115BK_125 { } // E5515C
        [LicensedFeature("N5115B-167", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115BK_167 { } // 80 MHz fader bandwidth option (to be added to 162)
        [LicensedFeature("N5115B-168", "1.0")]
        [LicenseProvider(typeof(N5101ALicenseProvider))]
        private class N5115BK_168 { } // Add AWGN

        /// <summary>
        /// Asks the Baseband Studio licence manager about N5115A features. This is kept apart from
        /// the LicenseManager and LicenseProvider path used for the N5115B types.
        /// </summary>
        private class N5115ALicenseManager
        {
            private readonly BasebandStudioLicenseManager licenseManager;
            bool checkForN5115ALicenses = false;

            public N5115ALicenseManager()
            {
                licenseManager = new BasebandStudioLicenseManager();
            }

            /// <summary>
            /// Must be called before IsLicensed on every check, so that licence files added or
            /// removed while running are noticed. Without at least one .lic file in the folder,
            /// every N5115A feature reports unlicensed.
            /// </summary>
            public void DetermineWhetherToCheckForN5115ALicenses()
            {
                checkForN5115ALicenses = false;

                string licenseFilePath = @"C:\Program Files\Agilent\Baseband Studio\LicenseFiles";

                if (Directory.Exists(licenseFilePath))
                {
                    string[] licenseFileArray = Directory.GetFiles(licenseFilePath, "*.lic");
                    checkForN5115ALicenses = licenseFileArray.Length > 0;
                }
            }

            /// <summary>
            /// Checks the feature against N5101ALicenseProvider.Barcode as it is at the moment of
            /// the call. Callers must set the bar code of the card they mean before reading any A
            /// property.
            /// </summary>
            public bool IsLicensed(string feature)
            {
                bool licensed = false;

                if (checkForN5115ALicenses)
                {
                    string barCode = N5101ALicenseProvider.Barcode;
                    licensed = licenseManager.is_feature_licensed(barCode, feature, "1.0") == (int)lm_status.license_valid_for_use;
                }
                
                return licensed;
            }
        }
        #endregion

        /// <summary>
        /// 80 MHz in Hz. Both the bandwidth tiers and the range check in EnsureHasLicenses use this
        /// upper limit.
        /// </summary>
        internal const double MaxLicensableFaderBandwidth = 80.0e+6;

        #region Constructors

        // Static Constructor
        static N5115BOptions()
        {
            n5115ALicenseManager = new N5115ALicenseManager();

            // A type that does not carry exactly one LicensedFeatureAttribute is left out of the
            // browser list without any error.
            ArrayList types = new ArrayList();
            types.Add(typeof(N5115B_101));
            types.Add(typeof(N5115B_102));
            types.Add(typeof(N5115B_110));
            types.Add(typeof(N5115B_111));
            types.Add(typeof(N5115B_125));
            types.Add(typeof(N5115B_162));
            types.Add(typeof(N5115B_163));
            types.Add(typeof(N5115B_168));
            types.Add(typeof(N5115BK_101));
            types.Add(typeof(N5115BK_102));
            types.Add(typeof(N5115BK_110));
            types.Add(typeof(N5115BK_111));
            types.Add(typeof(N5115BK_125));
            types.Add(typeof(N5115BK_167));
            types.Add(typeof(N5115BK_168));

            licenseBrowserFeatureAttributes = new ArrayList();

            foreach (Type type in types)
            {
                object[] attributeArray = type.GetCustomAttributes(typeof(LicensedFeatureAttribute), false);

                if (attributeArray.Length == 1)
                {
                    licenseBrowserFeatureAttributes.Add(attributeArray[0]);
                }
            }
            // The lists are wrapped read-only because they are shared through static fields by all
            // callers.
            licenseBrowserFeatureAttributes = ArrayList.ReadOnly(licenseBrowserFeatureAttributes);

            // These lists match the exact runtime type of resource.HwSystem. A subclass of one of
            // these types will not match and gets no connectivity check.
            sigGenHwSystemTypes = new ArrayList();
            sigGenHwSystemTypes.Add(typeof(N5101A_SigGen_HwSystem));
            sigGenHwSystemTypes.Add(typeof(DigitalOutput_SigGen_HwSystem));
            sigGenHwSystemTypes.Add(typeof(DigitalInput_SigGen_HwSystem));
            // DigitalOutput and DigitalInput also appear in the N5102A lists. A channel on those
            // systems must therefore pass both the ESG/PSG check and the N5102A check.
            sigGenHwSystemTypes.Add(typeof(DualN5101A_SigGen_HwSystem));
            sigGenHwSystemTypes = ArrayList.ReadOnly(sigGenHwSystemTypes);

            n5102AOutputHwSystemTypes = new ArrayList();
            n5102AOutputHwSystemTypes.Add(typeof(DigitalOutput_SigGen_HwSystem));
            n5102AOutputHwSystemTypes = ArrayList.ReadOnly(n5102AOutputHwSystemTypes);

            n5102AInputHwSystemTypes = new ArrayList();
            n5102AInputHwSystemTypes.Add(typeof(DigitalInput_SigGen_HwSystem));
            n5102AInputHwSystemTypes = ArrayList.ReadOnly(n5102AInputHwSystemTypes);

            e5515CHwSystemTypes = new ArrayList();
            e5515CHwSystemTypes.Add(typeof(N5101A_E5515C_HwSystem));
            e5515CHwSystemTypes = ArrayList.ReadOnly(e5515CHwSystemTypes);
        }

        #endregion

        // internal static methods
        internal static double GetMaxLicensedFaderBandwidth(ChannelResource channelResource)
        {
            // This runs before the null check, so the licence folder is probed even when the call
            // then throws.
            n5115ALicenseManager.DetermineWhetherToCheckForN5115ALicenses();
            double maxLicensedFaderBandwidth = 0.0;

            if (channelResource == null)
            {
                throw new ArgumentNullException("channelResource");
            }

            // Retrieve the bar codes for use when invoking Simple License Manager
            // methods.
            N5101ASession session = null;
            primaryBarCode = null;
            secondaryBarCode = null;

            // A session is opened only to read the card bar code. The bar code fields are static,
            // so the most recent caller's cards decide every later Validate call.
            if (channelResource.N5101AResource != null)
            {
                session = channelResource.N5101AResource.CreateSession();
                session.Open();
                primaryBarCode = session.Flash.UtilityArea.BarCode;
                session.Close();
            }

            if (channelResource.SecondN5101AResource != null)
            {
                session = channelResource.SecondN5101AResource.CreateSession();
                session.Open();
                secondaryBarCode = session.Flash.UtilityArea.BarCode;
                session.Close();
            }

            // A LicenseException, or any other failure, leaves the previous tier in place instead
            // of reaching the caller.
            try
            {
                ValidateFaderBandwidth17MHz();
                maxLicensedFaderBandwidth = 17.0e+6;
            }
            catch { }

            try
            {
                ValidateFaderBandwidth80MHz();
                maxLicensedFaderBandwidth = MaxLicensableFaderBandwidth;
            }
            catch{}

            return maxLicensedFaderBandwidth;
        }

        /// <summary>
        /// Shows every N5115B and BK feature gathered in the static constructor, whether or not it
        /// is installed.
        /// </summary>
        internal static void ShowLicenseBrowser(IWin32Window owner)
        {
            Type type = typeof(LicensedFeatureAttribute);
            Array array = licenseBrowserFeatureAttributes.ToArray(type);
            LicensedFeatureAttribute[] arrayLicensedFeaturesAttribute = (LicensedFeatureAttribute[])array;

            LicenseBrowser.Show(owner, arrayLicensedFeaturesAttribute);
        }

        /// <summary>
        /// Throws LicenseException unless either card has the licence. The secondary card is tried
        /// only when the primary fails and a second card exists. The message reports only the
        /// primary bar code. The same pattern is used by every Validate method below.
        /// </summary>
        private static void ValidateEsgConnectivity()
        {
            // First check the primary N5101A PCI card.
            N5101ALicenseProvider.Barcode = primaryBarCode;
            // Setting the static provider bar code before reading the property decides which
            // card's licences are tested. It also stays set after the method returns.
            bool isValid = N5115BOptions.EsgConnectivityIsLicensed;

            // Second check the secondary N5101A PCI card, if any and if
            // needed.
            if ((isValid == false) && (secondaryBarCode != null))
            {
                N5101ALicenseProvider.Barcode = secondaryBarCode;
                isValid = N5115BOptions.EsgConnectivityIsLicensed;
            }

            if (isValid == false)
            {
                // No valid license for ESG connectivity in any
                // fading hardware resource.
                string message = String.Format("No valid license found for the following feature:  " +
                    "N5115B-101, ESG connectivity for one fading channel.  " +
                    "N5101A PCI card bar code:  \"{0}\".",
                    primaryBarCode);
                throw new LicenseException(message);
            }
        }
        
        private static void ValidatePsgConnectivity()
        {
            // First check the primary N5101A PCI card.
            N5101ALicenseProvider.Barcode = primaryBarCode;
            bool isValid = N5115BOptions.PsgConnectivityIsLicensed;

            // Second check the secondary N5101A PCI card, if any and if
            // needed.
            if ((isValid == false) && (secondaryBarCode != null))
            {
                N5101ALicenseProvider.Barcode = secondaryBarCode;
                isValid = N5115BOptions.PsgConnectivityIsLicensed;
            }

            if (isValid == false)
            {
                // No valid license for PSG connectivity in any
                // fading hardware resource.
                string message = String.Format("No valid license found for the following feature:  " +
                	"N5115B-102, PSG connectivity for one fading channel.  " +
                	"N5101A PCI card bar code:  \"{0}\".",
                    primaryBarCode);
                throw new LicenseException(message);
            }
        }

        private static void ValidateN5102ADigitalOutputConnectivity()
        {
            // First check the primary N5101A PCI card.
            N5101ALicenseProvider.Barcode = primaryBarCode;
            bool isValid = N5115BOptions.N5102ADigitalOutputConnectivityIsLicensed;

            // Second check the secondary N5101A PCI card, if any and if
            // needed.
            if ((isValid == false) && (secondaryBarCode != null))
            {
                N5101ALicenseProvider.Barcode = secondaryBarCode;
                isValid = N5115BOptions.N5102ADigitalOutputConnectivityIsLicensed;
            }

            if (isValid == false)
            {
                // No valid license for N5102A digital I/Q output connectivity
                // in any fading hardware resource.
                string message = String.Format("No valid license found for the following feature:  " +
                	"N5115B-110, N5102A digital I/Q output for one fading channel.  " +
                	"N5101A PCI card bar code:  \"{0}\".",
                    primaryBarCode);
                throw new LicenseException(message);
            }
        }

        private static void ValidateN5102ADigitalInputConnectivity()
        {
            // First check the primary N5101A PCI card.
            N5101ALicenseProvider.Barcode = primaryBarCode;
            bool isValid = N5115BOptions.N5102ADigitalInputConnectivityIsLicensed;

            // Second check the secondary N5101A PCI card, if any and if
            // needed.
            if ((isValid == false) && (secondaryBarCode != null))
            {
                N5101ALicenseProvider.Barcode = secondaryBarCode;
                isValid = N5115BOptions.N5102ADigitalInputConnectivityIsLicensed;
            }

            if (isValid == false)
            {
                // No valid license for N5102A digital I/Q input connectivity
                // in any fading hardware resource.
                string message = String.Format("No valid license found for the following feature:  " +
                	"N5115B-111, N5102A digital I/Q input for one fading channel.  " +
                	"N5101A PCI card bar code:  \"{0}\".",
                    primaryBarCode);
                throw new LicenseException(message);
            }
        }

        private static void ValidateE5515CConnectivity()
        {
            // First check the primary N5101A PCI card.
            N5101ALicenseProvider.Barcode = primaryBarCode;
            bool isValid = N5115BOptions.E5515CConnectivityIsLicensed;

            // Second check the secondary N5101A PCI card, if any and if
            // needed.
            if ((isValid == false) && (secondaryBarCode != null))
            {
                N5101ALicenseProvider.Barcode = secondaryBarCode;
                isValid = N5115BOptions.E5515CConnectivityIsLicensed;
            }

            if (isValid == false)
            {
                // No valid license for E5515C connectivity in any
                // fading hardware resource.
                string message = String.Format("No valid license found for the following feature:  " +
                    "N5115B-125, E5515C connectivity for one fading channel.  " +
                    "N5101A PCI card bar code:  \"{0}\".",
                    primaryBarCode);
                throw new LicenseException(message);
            }
        }

        /// <summary>
        /// Every N5115B_162 or N5115B_163 licence also satisfies this tier, because
        /// FaderBandwidth17MHzIsLicensed accepts either one.
        /// </summary>
        private static void ValidateFaderBandwidth17MHz()
        {
            // First check the primary N5101A PCI card.
            N5101ALicenseProvider.Barcode = primaryBarCode;
            bool isValid = N5115BOptions.FaderBandwidth17MHzIsLicensed;

            // Second check the secondary N5101A PCI card, if any and if
            // needed.
            if ((isValid == false) && (secondaryBarCode != null))
            {
                N5101ALicenseProvider.Barcode = secondaryBarCode;
                isValid = N5115BOptions.FaderBandwidth17MHzIsLicensed;
            }

            if (isValid == false)
            {
                // No valid license for a fader bandwidth greater than 1 MHz
                // in any fading hardware resource.
                string message = String.Format("No valid license found for the following feature:  " +
                    "N5115B-162, One fading channel up to 17 MHz bandwidth.  " +
                    "N5101A PCI card bar code:  \"{0}\".",
                    primaryBarCode);
                throw new LicenseException(message);
            }
        }

        private static void ValidateFaderBandwidth80MHz()
        {
            // First check the primary N5101A PCI card.
            N5101ALicenseProvider.Barcode = primaryBarCode;
            bool isValid = N5115BOptions.FaderBandwidth80MHzIsLicensed;

            // Second check the secondary N5101A PCI card, if any and if
            // needed.
            if ((isValid == false) && (secondaryBarCode != null))
            {
                N5101ALicenseProvider.Barcode = secondaryBarCode;
                isValid = N5115BOptions.FaderBandwidth80MHzIsLicensed;
            }

            if (isValid == false)
            {
                // No valid license for a fader bandwidth greater than 17 MHz
                // in any fading hardware resource.
                string message = String.Format("No valid license found for the following feature:  " +
                	"N5115B-163, One fading channel up to 80 MHz bandwidth.  " +
                	"N5101A PCI card bar code:  \"{0}\".",
                    primaryBarCode);
                throw new LicenseException(message);
            }
        }

        private static void ValidateAwgnLicensed()
        {
            // First check the primary N5101A PCI card.
            N5101ALicenseProvider.Barcode = primaryBarCode;
            bool isValid = N5115BOptions.AwgnIsLicensed;

            // Second check the secondary N5101A PCI card, if any and if
            // needed.
            if ((isValid == false) && (secondaryBarCode != null))
            {
                N5101ALicenseProvider.Barcode = secondaryBarCode;
                isValid = N5115BOptions.AwgnIsLicensed;
            }

            if (isValid == false)
            {
                // No valid license for a enabling Add AWGN in any
                // fading hardware resource.
                string message = String.Format("No valid license found for the following feature:  " +
                	"N5115B-168, Add AWGN to one fading channel.  " +
                	"N5101A PCI card bar code:  \"{0}\".",
                    primaryBarCode);
                throw new LicenseException(message);
            }
        }

        /// <summary>
        /// Throws LicenseException for the first required feature that is missing. A disabled
        /// channel is never checked. The checks run in this order: ESG/PSG, N5102A output, N5102A
        /// input, E5515C, bandwidth, AWGN.
        /// </summary>
        internal static void EnsureHasLicenses(Channel channel, ChannelResource resource)
        {
            n5115ALicenseManager.DetermineWhetherToCheckForN5115ALicenses();

            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }

            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }

            // Returns before any session is opened, so a disabled channel never touches the
            // hardware or needs a licence.
            if (channel.Enabled == false)
            {
                return;
            }

            // Retrieve the bar codes for use when invoking Simple License Manager
            // methods.
            primaryBarCode = null;

            if (resource.N5101AResource != null)
            {
                N5101ASession session = resource.N5101AResource.CreateSession();
                session.Open();
                primaryBarCode = session.Flash.UtilityArea.BarCode;
                session.Close();
            }

            secondaryBarCode = null;

            if (resource.SecondN5101AResource != null)
            {
                N5101ASession session = resource.SecondN5101AResource.CreateSession();
                session.Open();
                secondaryBarCode = session.Flash.UtilityArea.BarCode;
                session.Close();
            }

            // HwSystem is dereferenced without a check, so the resource must have a hardware
            // system.
            Type t = resource.HwSystem.GetType();

            if (sigGenHwSystemTypes.Contains(t))
            {
                // The fading simulation channel has a signal generator (currently either
                // an N5101A or a pair of N5101As).  Determine what type of signal generator.

                SignalGenerator signalGenerator = resource.Source as SignalGenerator;

                // The signal generator may sit on either the source or the sink side, depending on
                // the direction of the hardware system.
                if (signalGenerator == null)
                {
                    signalGenerator = resource.Sink as SignalGenerator;
                }

                // *IDN? replies with comma-separated fields. The second field is the model, for
                // example "E4438C" in a reply of the form "maker,E4438C,serial,firmware". If the
                // reply has fewer than two fields, this throws IndexOutOfRangeException.
                string idn = signalGenerator.Query("*IDN?");
                string[] pate = idn.Split(',');
                string modelNumber = pate[1].Trim();

                // Only an exact E4438C match needs the ESG licence. Every other model is checked
                // against the PSG licence.
                if (modelNumber == "E4438C")
                {
                    // The RF instrument attached to the fading simulation
                    // channel is an ESG.
                    ValidateEsgConnectivity();
                }
                else
                {
                    // Assume an RF instrument attached to the fading simulation
                    // channel is a PSG (ESG or PSG).
                    ValidatePsgConnectivity();
                }
            }
            
            if (n5102AOutputHwSystemTypes.Contains(t))
            {
                // The fading simulation channel is driving a N5102A
                // vector modulation source in the digital I/Q output
                // connectivity mode.
                ValidateN5102ADigitalOutputConnectivity();
            }
            
            if (n5102AInputHwSystemTypes.Contains(t))
            {
                // The fading simulation channel is driving a N5102A
                // vector modulation source in the digital I/Q input
                // connectivity mode.
                ValidateN5102ADigitalInputConnectivity();
            }

            if (e5515CHwSystemTypes.Contains(t))
            {
                // The fading simulation channel has an E5515C HPA.
                ValidateE5515CConnectivity();
            }

            // Even a bandwidth of zero needs the 17 MHz tier, because no bandwidth escapes this
            // check. Example: 20e6 Hz needs the 80 MHz tier, and 90e6 Hz throws FaderException.
            if (channel.FaderBandwidth <= 17.0e+6)
            {
                // 17 MHz is the largest fader bandwidth that does not
                // require an additional license.
                ValidateFaderBandwidth17MHz();
            }
            else if (channel.FaderBandwidth <= MaxLicensableFaderBandwidth)
            {
                ValidateFaderBandwidth80MHz();
            }
            else
            {                
                string message = String.Format("Fader Bandwidth exceeds the max licensable fader bandwidth of {0} Hz.", MaxLicensableFaderBandwidth);
                throw new FaderException(message, channel);
            }

            if (channel.AwgnEnabled)
            {
                ValidateAwgnLicensed();
            }
        }

        #region properties

        // ESG connectivity one fading channel (  N5115B-101 or (N5115A-170 or N5115BK-101) ).
        private static bool EsgConnectivityIsLicensed
        {
            get
            {
                return (B101 || A170 || BK101);
            }
        }

        // PSG connectivity one fading channel (  N5115B-102 or N5115BK-102 ).
        private static bool PsgConnectivityIsLicensed
        {
            get
            {
                return (B102 || BK102);
            }
        }

        // N5102A digital I/Q output connectivity one fading channel (  N5115B-110 or N5115BK-110 ).
        private static bool N5102ADigitalOutputConnectivityIsLicensed
        {
            get
            {
                return (B110 || BK110);
            }
        }

        // N5102A digital I/Q input connectivity one fading channel (  N5115B-111 or N5115BK-111 ).
        private static bool N5102ADigitalInputConnectivityIsLicensed
        {
            get
            {
                return (B111 || BK111);
            }
        }

        // E5515C connectivity one fading channel ( N5115B-125 (or N5115A-172 or N5115BK-125) ).
        private static bool E5515CConnectivityIsLicensed
        {
            get
            {
                return (B125 || A172 || BK125);
            }
        }

        // Greater than 1 MHz and less than or equal to 17 MHz fading
        // channel bandwidth  ( N5115B-162 or N5115B-163 or N5115A-160 ).
        private static bool FaderBandwidth17MHzIsLicensed
        {
            get
            {
                return (B162 || B163 || A160);
            }
        }
        // Greater than 17 MHz and less than or equal to 80 MHz fading
        // channel bandwidth  (  N5115B-163 or (N5115B-162 and N5115B-167) or
        // (N5115A-160 and N5115A-161) or (N5115A-160 and N5115B-167) ).
        private static bool FaderBandwidth80MHzIsLicensed
        {
            get
            {
                bool is80MHz = false;

                if (B163)
                {
                    is80MHz = true;
                }
                else if (B162 && BK167)
                {
                    is80MHz = true;
                }
                else if (A160 && A161)
                {
                    is80MHz = true;
                }
                else if (A160 && BK167)
                {
                    is80MHz = true;
                }

                return is80MHz;
            }
        }
        // Add AWGN enabled (N5115B-168 or (N5115A-168 or N5115BK-168) ).
        private static bool AwgnIsLicensed
        {
            get
            {
                return (B168 || A168 || BK168);
            }
        }
        /// <summary>
        /// The A properties go through N5115ALicenseManager. They use the bar code currently set in
        /// N5101ALicenseProvider.
        /// </summary>
        private static bool A160
        {
            get
            {
                return n5115ALicenseManager.IsLicensed("N5115A-160");
            }
        }
        private static bool A161
        {
            get
            {
                return n5115ALicenseManager.IsLicensed("N5115A-161");
            }
        }
        private static bool A168
        {
            get
            {
                return n5115ALicenseManager.IsLicensed("N5115A-168");
            }
        }
        private static bool A170
        {
            get
            {
                return n5115ALicenseManager.IsLicensed("N5115A-170");
            }
        }
        private static bool A172
        {
            get
            {
                return n5115ALicenseManager.IsLicensed("N5115A-172");
            }
        }
        /// <summary>
        /// The B and BK properties go through LicenseManager with the provider named on each nested
        /// type. The result depends on N5101ALicenseProvider.Barcode at the time of the call.
        /// </summary>
        private static bool B101
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115B_101));
            }
        }
        private static bool B102
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115B_102));
            }
        }
        private static bool B110
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115B_110));
            }
        }
        private static bool B111
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115B_111));
            }
        }
        private static bool B125
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115B_125));
            }
        }
        private static bool B162
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115B_162));
            }
        }
        private static bool B163
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115B_163));
            }
        }
        private static bool B168
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115B_168));
            }
        }
        private static bool BK101
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115BK_101));
            }
        }
        private static bool BK102
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115BK_102));
            }
        }
        private static bool BK110
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115BK_110));
            }
        }
        private static bool BK111
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115BK_111));
            }
        }
        private static bool BK125
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115BK_125));
            }
        }
        private static bool BK167
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115BK_167));
            }
        }
        private static bool BK168
        {
            get
            {
                return LicenseManager.IsLicensed(typeof(N5115BK_168));
            }
        }
        #endregion

        // Private Constructor
        private N5115BOptions() { }

        #region Fields

        static private readonly N5115ALicenseManager n5115ALicenseManager;
        static private readonly ArrayList licenseBrowserFeatureAttributes;
        /// <summary>
        /// Set by GetMaxLicensedFaderBandwidth and EnsureHasLicenses, then read by the Validate
        /// methods. Calls from more than one thread would overwrite each other's values.
        /// </summary>
        static private string primaryBarCode = null;
        static private string secondaryBarCode = null;
        static private readonly ArrayList sigGenHwSystemTypes;
        static private readonly ArrayList n5102AOutputHwSystemTypes;
        static private readonly ArrayList n5102AInputHwSystemTypes;
        static private readonly ArrayList e5515CHwSystemTypes;

        #endregion
    }
}
