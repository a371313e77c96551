using System;
using System.Collections;
using System.Configuration;


namespace Agilent.BasebandStudio.Fading.Hardware {
    /// <summary>
    /// This class manages diagnostic settings such as environment variables that
    /// are managed by the fader hardware. This class provides a way
    /// to caller's to easily ingest new diagnostic switches, resident on the
    /// user's system, into the fader. It also provides a way for the user
    /// interface to generate warning when the default diagnostic setting
    /// have been overridden. This is also important for training users how 
    /// to use diagnostic settings.
    /// 
    /// This class should be thread-safe, because environment
    /// variables read by the Fader cannot be changed at run-time.
    /// </summary>
    internal sealed class DiagnosticSettings {

        #region Member variables

        // These may be null!  Make sure to check the value
        // of these strings before trying to use them.
        private static readonly string microBlazeApp;
        private static readonly bool slimerDevelopment = false;
        private static readonly string u2Config;
        private static readonly string u2AuxIOSlaveConfig;
        private static readonly string u2DsimInputConfig;
        private static readonly string u2DsimOutputConfig;
        private static readonly string u2DsimInputInterface;
        private static readonly string u2DsimOutputInterface;
        #endregion Member variables

        #region Properties

        // Read-only properties

        internal static string MicroBlazeApp {
            get {
                return microBlazeApp;
            }
        }


        internal static bool SlimerDevelopment {
            get {
                return slimerDevelopment;
            }
        }


        internal static string U2Config {
            get {
                return u2Config;
            }
        }


        internal static string U2AuxIOSlaveConfig {
            get {
                return u2AuxIOSlaveConfig;
            }
        }


        internal static string U2DsimInputConfig {
            get {
                return u2DsimInputConfig;
            }
        }


        internal static string U2DsimOutputConfig {
            get {
                return u2DsimOutputConfig;
            }
        }


        internal static string U2DsimInputInterface {
            get { return u2DsimInputInterface; }
        }


        internal static string U2DsimOutputInterface {
            get { return u2DsimOutputInterface; }
        }

        #endregion Properties

        #region Constructors

        // Config file entries override environment variables.
        static DiagnosticSettings() {

            // Initialize member variables
            microBlazeApp    = null;
            // Reset here explicitly so each try block below starts from the default if its read
            // fails.
            slimerDevelopment = false;
            u2Config         = null;
            u2AuxIOSlaveConfig = null;
            u2DsimInputConfig = null;
            u2DsimOutputConfig = null;
            u2DsimInputInterface = null;
            u2DsimOutputInterface = null;

            // Retrieve values from env. variables and overrite them by
            // config file entries 
            string result  = null;
            string result2 = null;

            // Retrieve Slimer development environment variable.
            try {
                result  = Environment.GetEnvironmentVariable("ETHER_SlimerDevelopment");
                result2 = ConfigurationSettings.AppSettings["SlimerDevelopment"];

                if (result2 != null) {
                    result = result2;
                }

                // "1" or any case of "true" turns the flag on; a null value makes bool.Parse
                // throw, and the catch leaves the flag false.
                if (result == "1" || bool.Parse(result)) {
                    slimerDevelopment = true;
                }
            } catch {
                // Ignoring this is OK; variable is set to false.
            }

            // Retrieve U2 configuration environment variable.
            try {
                result  = Environment.GetEnvironmentVariable("ETHER_U2_CONFIG");
                result2 = ConfigurationSettings.AppSettings["U2Config"];
                
                if (result2 != null) {
                    result = result2;
                }
                u2Config = result;
            } catch {
                // Ignoring this is OK; variable is set to null.
            }


            // Retrieve U2AuxIOSlaveConfig config file entry.
            try {
                // These Dsim and aux settings come only from the config file; no environment
                // variable is checked for them.
                u2AuxIOSlaveConfig = ConfigurationSettings.AppSettings["U2AuxIOSlaveConfig"];
            } catch {
                // Ignoring this is OK; variable is set to null.
            }

            // Retrieve U2DsimInputConfig config file entry.
            try {
                u2DsimInputConfig = ConfigurationSettings.AppSettings["U2DsimInputConfig"];
            } catch {
                // Ignoring this is OK; variable is set to null.
            }
            // Retrieve U2DsimOutputConfig config file entry.
            try {
                u2DsimOutputConfig = ConfigurationSettings.AppSettings["U2DsimOutputConfig"];
            } catch {
                // Ignoring this is OK; variable is set to null.
            }
            // Retrieve U2DsimInputInterface config file entry.
            try {
                u2DsimInputInterface = ConfigurationSettings.AppSettings["U2DsimInputInterface"];
            } catch {
                // Ignoring this is OK; variable is set to null.
            }
            // Retrieve U2DsimOutputInterface config file entry.
            try {
                u2DsimOutputInterface = ConfigurationSettings.AppSettings["U2DsimOutputInterface"];
            } catch {
                // Ignoring this is OK; variable is set to null.
            }


            // Retrieve MicroBlazeApp environment variable.
            try {
                result  = Environment.GetEnvironmentVariable("ETHER_APP");
                result2 = ConfigurationSettings.AppSettings["MicroBlazeApp"];


                if (result2 != null) {
                    result = result2;
                }

                microBlazeApp = result;
            } catch {
                // Ignoring this is OK; variable is set to null.
            }
        }

        #endregion Constructors



        #region Methods

        /// <summary>
        /// Returns a list of warnings that indicates what
        /// diagnostic settings have been modified from their defaults.
        /// If all settings are default conditions, no warnings are
        /// indicated.
        /// </summary>
        /// <returns>
        /// An array of the warnings that indicates what settings
        /// have been overridden by environment variables and config
        /// file entries.
        /// </returns>
        internal static FaderError[] GetDiagnosticOverrideWarnings() {
            ArrayList warnings = new ArrayList();

            const string format = "Diagnostic Override: {0} = \"{1}\"";
            if (microBlazeApp != null) {
                string warning = String.Format(format, 
                                               "MicroBlazeApp",
                                               microBlazeApp);
                warnings.Add(new FaderError(ErrorLevel.Warning, warning));
            }

            if (slimerDevelopment) {
                string warning = String.Format(format, 
                                               "SlimerDevelopment",
                                               slimerDevelopment);
                warnings.Add(new FaderError(ErrorLevel.Warning, warning));
            }

            if (u2Config != null) {
                string warning = String.Format(format, 
                                               "U2Config",
                                               u2Config);
                warnings.Add(new FaderError(ErrorLevel.Warning, warning));

            }

            if (u2AuxIOSlaveConfig != null) {
                string warning = String.Format(format, 
                                               "U2AuxIOSlaveConfig",
                                               u2AuxIOSlaveConfig);
                warnings.Add(new FaderError(ErrorLevel.Warning, warning));

            }


            if (u2DsimInputConfig != null) {
                string warning = String.Format(format,
                                               "U2DsimInputConfig",
                                               u2DsimInputConfig);
                warnings.Add(new FaderError(ErrorLevel.Warning, warning));
            }


            if (u2DsimOutputConfig != null) {
                string warning = String.Format(format,
                                               "U2DsimOutputConfig",
                                               u2DsimOutputConfig);
                warnings.Add(new FaderError(ErrorLevel.Warning, warning));
            }


            if (u2DsimInputInterface != null) {
                string warning = String.Format(format,
                                               "U2DsimInputInterface",
                                               u2DsimInputInterface);
                warnings.Add(new FaderError(ErrorLevel.Warning, warning));
            }


            if (u2DsimOutputInterface != null) {
                string warning = String.Format(format,
                                               "U2DsimOutputInterface",
                                               u2DsimOutputInterface);
                warnings.Add(new FaderError(ErrorLevel.Warning, warning));
            }


            return (FaderError[]) warnings.ToArray(typeof(FaderError));
        }

        #endregion Methods

        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        private DiagnosticSettings() {
        }

    }  // DiagnosticSettings
} //namespace Agilent.BasebandStudio.Fading.Hardware
