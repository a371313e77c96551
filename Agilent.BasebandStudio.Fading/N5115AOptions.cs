/*
 * Checks an attached fading instrument's hardware options against licenses before a channel is
 * used, and reports the fader bandwidth its licenses allow. A static constructor builds a table
 * from option codes to the Description text on the Option constants. It then creates one private
 * option object per licensed feature, and each object reads its code and version from its
 * LicensedFeatureAttribute and its description from that table. Callers first copy the
 * instrument's bar code into the shared N5101ALicenseProvider.Barcode through a short session.
 * ValidateLicense then checks one feature against that bar code and throws a LicenseException on
 * failure, while EnsureHasLicenses picks which features to check from the channel's source,
 * bandwidth and noise settings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Agilent.BasebandStudio.IOConfig.Runtime;
using Agilent.BasebandStudio.Fading;
using Agilent.BasebandStudio.Fading.Hardware;
using Agilent.BasebandStudio.Framework;
using Agilent.BasebandStudio.Licensing;
using Agilent.BasebandStudio.N5101A;

namespace Agilent.BasebandStudio.Fading
{
    /// <summary>
    /// Placeholder class for description information for N5115A hardware
    /// options. The attached descriptions can be pulled out at run-time using
    /// the Attribute.IsDefined( Type, Type ) and Attribute.GetCustomAttributes( Type, Type )
    /// methods.
    /// </summary>
    [ObsoleteAttribute]
    public sealed class N5115AOptions
    {
        // List of features that are supported in this object.
        private static readonly BasebandStudioLicenseManager licenseManager = new BasebandStudioLicenseManager();
        /// <summary>
        /// Upper limit in hertz for any licensed fader bandwidth; bandwidths above 17 MHz and up to
        /// this value need both the 160 and 161 options.
        /// </summary>
        public const  double                   MaxLicensableFaderBandwidth = 30e6;
        /// <summary>
        /// Maps option codes such as "N5115A-160" to their Description text. It is filled once in
        /// the static constructor and read by each N5115AOption constructor; keys must be unique,
        /// as SortedList.Add throws on a duplicate.
        /// </summary>
        private static readonly SortedList     featuresToDescriptions      = new SortedList( 5 );
        
        [Description( "One fading channel with up to 17 MHz RF bandwidth." )]
        public const string Option160 = "N5115A-160";
        [Description( "Extend one fading channel from 17 up to 30 MHz RF bandwidth." )]
        public const string Option161 = "N5115A-161";
        [Description( "Add AWGN to one fading channel." )]
        public const string Option168 = "N5115A-168";
        [Description( "ESG signal generator connectivity for one fading channel." )]
        public const string Option170 = "N5115A-170";
        [Description( "PSG signal generator connectivity for one fading channel." )]
        internal const string Option171 = "N5115A-171";
        [Description( "E5515C connectivity for one fading channel." )]
        public const string Option172 = "N5115A-172";
        
        /// <summary>
        /// One shared instance per licensed feature; ValidateLicense is always handed one of these,
        /// and their constructors read the attributes on their own classes.
        /// </summary>
        private static readonly FaderBandwidth17MHz faderBandwidth17MHz;
        private static readonly FaderBandwidth30MHz faderBandwidth30MHz;
        private static readonly Awgn awgn;
        private static readonly EsgConnectivity esgConnectivity;
        private static readonly PsgConnectivity psgConnectivity;
        private static readonly E5515CConnectivity e5515CConnectivity;

        /// <summary>
        /// The LicensedFeatureAttribute instances shown by ShowLicenseBrowser, wrapped read-only
        /// once the static constructor has built the list.
        /// </summary>
        private static readonly ArrayList licenseBrowserFeatureAttributes;
        
        static N5115AOptions()
        {
            // The instance only serves as the reflection target; the Option fields are constants,
            // so GetValue ignores it.
            N5115AOptions options = new N5115AOptions();
            
            // Add our features and descriptions to our internal list.
            foreach ( System.Reflection.FieldInfo member in options.GetType().GetFields() )
            {
                if ( member.Name.StartsWith( "Option" ) )
                {
                    object[] descriptionAttributes;
                    descriptionAttributes = member.GetCustomAttributes( typeof( DescriptionAttribute ), false );
                    
                    if ( 1 == descriptionAttributes.Length )
                    {
                        DescriptionAttribute descriptionAttribute;
                        descriptionAttribute = (DescriptionAttribute)descriptionAttributes[0];
                        
                        string feature     = (string)member.GetValue( options );
                        string description = descriptionAttribute.Description;
                        
                        featuresToDescriptions.Add( feature, description );
                    }
                }
            }

            // These are created after the table is filled because each option's constructor looks
            // up its description there; created earlier, every description would be null.
            faderBandwidth17MHz = new FaderBandwidth17MHz();
            faderBandwidth30MHz = new FaderBandwidth30MHz();
            awgn                = new Awgn();
            esgConnectivity     = new EsgConnectivity();
            psgConnectivity     = new PsgConnectivity();
            e5515CConnectivity  = new E5515CConnectivity();

            // Five of the six option objects are listed for the license browser, and each
            // contributes its single LicensedFeatureAttribute.
            ArrayList licensedObjects = new ArrayList();
            licensedObjects.Add( faderBandwidth17MHz );
            licensedObjects.Add( faderBandwidth30MHz );
            licensedObjects.Add( awgn                );
            licensedObjects.Add( esgConnectivity     );
            licensedObjects.Add( e5515CConnectivity  );

            licenseBrowserFeatureAttributes = new ArrayList();
            foreach (object obj in licensedObjects)
            {
                Type licenseFeatureAttributeType    = typeof(LicensedFeatureAttribute);
                object[] licenseFeatureAttributes   = obj.GetType().GetCustomAttributes(licenseFeatureAttributeType, false);

                if (licenseFeatureAttributes.Length == 1)
                {
                    licenseBrowserFeatureAttributes.Add(licenseFeatureAttributes[0]);
                }
            }
            licenseBrowserFeatureAttributes = ArrayList.ReadOnly(licenseBrowserFeatureAttributes);
        }

         /// <summary>
         /// Returns the fader bandwidth in hertz allowed by the licenses of the instrument behind
         /// channelResource, after first storing its bar code in the shared provider state the
         /// checks read. Both 160 and 161 licensed gives 30e6, only 160 gives 17e6, and anything
         /// else, including 161 alone, gives 0.
         /// </summary>
         public static double GetMaxLicensedFaderBandwidth(ChannelResource channelResource)
        {
            double maxLicensedFaderBandwidth = 0;
            if (channelResource == null)
            {
                throw new ArgumentNullException("channelResource");
            }

            // The session stays open only long enough to read the bar code from flash; the static
            // Barcode then remains set for later checks.
            N5101ASession session = channelResource.N5101AResource.CreateSession();
            session.Open();
            N5101ALicenseProvider.Barcode = session.Flash.UtilityArea.BarCode;
            session.Close();

            bool bw17MHzEnabled = LicenseManager.IsValid(typeof(FaderBandwidth17MHz));
            bool bw30MHzEnabled = LicenseManager.IsValid(typeof(FaderBandwidth30MHz));

            if (bw17MHzEnabled && (bw30MHzEnabled == true))
            {
                maxLicensedFaderBandwidth = MaxLicensableFaderBandwidth;
            }
            else
            {
                if (bw17MHzEnabled)
                {
                    maxLicensedFaderBandwidth = 17e6;
                }
            }

            return maxLicensedFaderBandwidth;
        }


        internal static void ShowLicenseBrowser(IWin32Window owner)
        {
            Type licensedFeatureAttributeType = typeof(LicensedFeatureAttribute);
            // ToArray with the element type yields a typed array that casts to
            // LicensedFeatureAttribute[]; every element came from GetCustomAttributes for that
            // same type.
            Array licensedFeatureAttributesArray = licenseBrowserFeatureAttributes.ToArray(licensedFeatureAttributeType);
            LicensedFeatureAttribute[] licensedFeatureAttributes = (LicensedFeatureAttribute[])licensedFeatureAttributesArray;

            LicenseBrowser.Show(owner, licensedFeatureAttributes);
        }




        /// <summary>
        /// Throws a LicenseException if the N5101A instrument being used
        /// does not have the requested option.
        /// </summary>
        /// <param name="option">The option license to validate.</param>
        private static void ValidateLicense( N5115AOption option )
        {
            // Uses whichever bar code a caller last stored, so a session must have read it before
            // this runs.
            string barcode     = N5101ALicenseProvider.Barcode;
            string feature     = option.Feature;
            string version     = option.Version;

            // Zero means licensed; any other value is an error code, which get_error_string turns
            // into extra text for the exception message.
            int result = licenseManager.is_feature_licensed(barcode, feature, version);

            if (result != 0)
            {
                string errorMessage = string.Format("The requested option is not licensed.\r\nBar Code:  {0}\r\nOption:  {1}",
                                                    barcode , 
                                                    option.ToString() );
                string licenseErrorMessage = licenseManager.get_error_string(result);
                if ((licenseErrorMessage != null) && (licenseErrorMessage.Length > 0))
                {
                    errorMessage = errorMessage + "\r\n\r\nAdditional information:  " + licenseErrorMessage;
                }
                throw new System.ComponentModel.LicenseException( option.GetType(), option, errorMessage );
            }

        }

        /// <summary>
        /// Throws unless every option the channel needs is licensed on its instrument; a disabled
        /// channel needs no checks. Checks run as connectivity, then bandwidth, then noise, and the
        /// first missing license stops everything with a LicenseException.
        /// </summary>
        internal static void EnsureHasLicenses(Channel channel, ChannelResource resource)
        {
            if (channel == null)
            {
                throw new ArgumentNullException("channel");
            }
            if (resource == null)
            {
                throw new ArgumentNullException("resource");
            }
            
            if( channel.Enabled )
            {
                N5101ASession session = resource.N5101AResource.CreateSession();
                session.Open();
                // This must happen before any ValidateLicense call below, because those calls read
                // this static bar code.
                N5101ALicenseProvider.Barcode = session.Flash.UtilityArea.BarCode;
                session.Close();

                if (resource.Source is SignalGenerator)
                {
                    // An *IDN? reply has comma-separated fields with the model second. E4438C
                    // needs option 170, and any other signal generator needs option 171.
                    string[] idnComponents = resource.Source.Query("*IDN?").Split(',');
                    string model = idnComponents[1].Trim();
                    if (model == "E4438C")
                    {
                        ValidateLicense(esgConnectivity);
                    }
                    else
                    {
                        ValidateLicense(psgConnectivity);
                    }
                }
                else if (resource.Source is E5515C)
                {
                    ValidateLicense(e5515CConnectivity);
                }
                
                // Example: 25e6 Hz is above 17e6 but within 30e6, so both 160 and 161 must be
                // licensed; 40e6 Hz throws InvalidOperationException before any AWGN check.
                if (channel.FaderBandwidth <= 17e6)
                {
                    ValidateLicense(faderBandwidth17MHz);
                }
                else if (channel.FaderBandwidth <= MaxLicensableFaderBandwidth)
                {
                    ValidateLicense(faderBandwidth17MHz);
                    ValidateLicense(faderBandwidth30MHz);
                }
                else
                {
                    string message = string.Format("FaderBandwidth exceeds the max licensable fader bandwidth of {0} Hz.",
                        MaxLicensableFaderBandwidth);
                    throw new InvalidOperationException(message);
                }
                
                if ( channel.AwgnEnabled )
                {
                    ValidateLicense( awgn );
                }
            }
        }

        /// <summary>
        /// This class represents an N5115A option for the purposes of the
        /// new LicenseProvider compact licensing format.
        /// </summary>
        private abstract class N5115AOption
        {

            private readonly string feature;
            private readonly string version;

            /// <summary>
            /// GetType() returns the concrete subclass, so each option reads the
            /// LicensedFeatureAttribute on its own nested class; without one, feature, version and
            /// description stay null. A code absent from the description table also leaves
            /// description null, since the SortedList indexer returns null for a missing key.
            /// </summary>
            internal N5115AOption()
            {
                Type t = typeof(LicensedFeatureAttribute);
                object[] attrs = GetType().GetCustomAttributes(t, false);



                if (attrs.Length > 0)
                {
                    LicensedFeatureAttribute attr = (LicensedFeatureAttribute)attrs[0];
                    feature = attr.featureValue;
                    version = attr.version;
                    description = (string)N5115AOptions.featuresToDescriptions[feature];
                }
            }

            private readonly string description;
            
            public string Feature
            {
                get
                {
                    return feature;
                }
            }

            public string Version
            {
                get
                {
                    return version;
                }
            }

            public string Description
            {
                get
                {
                    return description;
                }
            }

            /// <summary>
            /// Used in the LicenseException message, giving for example "N5115A-168, Add AWGN to
            /// one fading channel.".
            /// </summary>
            public override string ToString()
            {
                return string.Format("{0}, {1}",
                    feature,
                    description);
            }
        }


        
        #region Licensed features
        /// <summary>
        /// Each class's LicensedFeatureAttribute code matches one Option constant, which links it
        /// to that constant's description; LicenseProviderAttribute names the provider used when
        /// these types are checked through LicenseManager.IsValid.
        /// </summary>
        [LicenseProviderAttribute(typeof(N5101ALicenseProvider))]
        [LicensedFeatureAttribute("N5115A-160", "1.0")]
        private class FaderBandwidth17MHz : N5115AOption {}

        [LicenseProviderAttribute(typeof(N5101ALicenseProvider))]
        [LicensedFeatureAttribute("N5115A-161", "1.0")]
        private class FaderBandwidth30MHz : N5115AOption {}

        [LicenseProviderAttribute(typeof(N5101ALicenseProvider))]
        [LicensedFeatureAttribute("N5115A-168", "1.0")]
        private class Awgn : N5115AOption {}

        [LicenseProviderAttribute(typeof(N5101ALicenseProvider))]
        [LicensedFeatureAttribute("N5115A-170", "1.0")]
        private class EsgConnectivity : N5115AOption {}

        [LicenseProviderAttribute(typeof(N5101ALicenseProvider))]
        [LicensedFeatureAttribute("N5115A-171", "1.0")]
        private class PsgConnectivity : N5115AOption {}

        [LicenseProviderAttribute(typeof(N5101ALicenseProvider))]
        [LicensedFeatureAttribute("N5115A-172", "1.0")]
        private class E5515CConnectivity : N5115AOption {}
        #endregion

    }
}
