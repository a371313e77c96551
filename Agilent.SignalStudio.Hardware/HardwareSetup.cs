using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Agilent.SignalStudio.Hardware.Implementation;
using Agilent.SignalStudio.DynamicProxy;
using Agilent.SignalStudio.Hardware;

namespace Agilent.SignalStudio
{
    #region Implement Option

    namespace Hardware.Implementation
    {
        public class Option
        {
            /// <summary>
            /// All flags start as plain field defaults; only IsConnected, IsMXG and IsHEC start
            /// false, while Is403 and IsUNB start true.
            /// </summary>
            public bool IsConnected = false;
            public bool IsMXG = false;
            public bool IsHEC = false;
            public bool Is403 = true;
            public bool IsUNB = true;
        }
    }
    #endregion Option

    #region BitRateControl

    namespace Hardware.Implementation
    {
        public class BitRateControl : NumericControlBase
        {
            #region Ctor
            public BitRateControl()
            {
                // Multipliers are decimal powers of 1000, unlike the file size control, which
                // steps by 1024.
                m_suffixes = new Suffix[]
                {
                    new Suffix("bit/s", 1),
                    new Suffix("Kbit/s", 1000),
                    new Suffix("Mbit/s", 1000 * 1000)
                };
            }
            #endregion

            #region ValueChanging

            /// <summary>
            /// Values below 1000 are whole bits per second and show no decimals; from 1000 up a
            /// larger suffix can apply, so three decimals keep the scaled part, e.g. 1234 shown in
            /// Kbit/s as 1.234.
            /// </summary>
            override protected void ValueChanging(decimal val)
            {
                if (val < 1000)
                {
                    m_precision = 0;
                    return;
                }
                else
                {
                    m_precision = 3;
                    return;
                }
            }
            #endregion
        }
    }

    #endregion BitRateControl

    #region FileSizeControl

    namespace Hardware.Implementation
    {
        public class FileSizeControl : NumericControlBase
        {
            public FileSizeControl()
            {
                // Each suffix is 1024 times the previous one: 1024, 1024*1024 = 1048576,
                // 1024*1024*1024 = 1073741824.
                m_suffixes = new Suffix[]
                {
                    new Suffix("Byte", 1),
                    new Suffix("KByte", 1024),
                    new Suffix("MByte", 1048576),
                    new Suffix("GByte", 1073741824)
                };
            }

            /// <summary>
            /// Same rule as the bit rate control but with the binary step of 1024, so 1536 bytes
            /// shown in KByte reads 1.500 with three decimals.
            /// </summary>
            override protected void ValueChanging(decimal val)
            {
                if (val < 1024)
                {
                    m_precision = 0;
                    return;
                }
                else
                {
                    m_precision = 3;
                    return;
                }
            }
        }
    }

    #endregion FileSizeControl

    #region BitRateConverter

    namespace Hardware.Implementation
    {
        public class BitRateConverter : BaseDoubleConverter
        {
            public BitRateConverter()
            {
                numeric = new BitRateControl();
                // This sets the precision once at construction; ValueChanging on the control can
                // reset it to 0 or 3 whenever the value changes.
                numeric.Precision = 3;
            }
        }
    }
    #endregion BitRateConvert

    #region FileSizeConverter

    namespace Hardware.Implementation
    {
        public class FileSizeConverter : BaseInt32Converter
        {
            public FileSizeConverter()
            {
                numeric = new FileSizeControl();
                // This sets the precision once at construction; ValueChanging on the control can
                // reset it to 0 or 3 whenever the value changes.
                numeric.Precision = 6;
            }
        }
    }
    #endregion FileSizeConvert

}

#if OLDER_HARDWARE_INTERFACES
#region Implement IHardware Interface

namespace Agilent.SignalStudio.Hardware
{
    public delegate void DirtyValueChangedEventHandler();

    public interface IHardwareSetup
    {
        event DirtyValueChangedEventHandler DirtyValueChanged;
        bool IsDirty
        {
            get;
            set;
        }
        SignalGenerator SignalGenerator
        {
            get;
        }
        void ClearDirtyValueChanged();
        void Init(string address);
        void UpdateToInstrument();
        void UpdateFromInstrument();
        IInstrumentOptions InstrumentOptions
        {
            get;
            set;
            
        }
    }
    #region interface
    public interface IInstrumentOptions
    {
        #region ??
        string IdnString { get; set; }
        string OptString { get; set; }
        string FwVersionString { get; set; }
        #endregion

        #region
        int FwVersion { get; }
        bool IsFwVersionValid { get; }
        bool IsNewLiceseSupport { get; }

        string SerialNumber { get; }
        bool IsE4438C { get; }
        bool IsE8267D { get; }
        bool IsN5182A { get; }

        bool HasRealtimeNoise { get; }

        bool HasModFilter { get; }

        bool HasOutputFilter { get; }

        bool HasAltPower { get; }

        bool HasHighCrestMode { get; }

        bool HasHEC { get; }

        bool IsGateActiveCommand { get; }
        #endregion

        bool IsOptionInstalled(string OptionNumber);

        string InstrumentName { get; }

        string GetOptionInstalledInfoString(string OptionNumber);
        string GetOptionInfo(string OptionNumber);

        decimal MaxMemorySizeInMBytes { get; }

        string MaxMemorySizeString { get; }

        decimal MaxFrequencyInGHz { get; }

        decimal MinFrequencyInGHz { get; }

        decimal MaxAmilitudeIndBm { get; }

        decimal MinAmilitudeIndBm { get; }

        decimal MaxBbgClockInMHz { get; }

    }
    #endregion interface

}

#endregion Iplemenet IHardware Interface
#endif

namespace Agilent.SignalStudio.Hardware
{
    internal sealed class RtfSR
    {
        private System.Resources.ResourceManager resources;
        private static object s_InternalSyncObject;
        private static RtfSR loader;

        /// <summary>
        /// Double-checked creation: the second null test inside the lock stops two threads that
        /// both saw null from each building a loader.
        /// </summary>
        private static RtfSR GetLoader()
        {
            if (loader == null)
            {
                lock (InternalSyncObject)
                {
                    if (loader == null)
                    {
                        loader = new RtfSR();
                    }
                }
            }
            return loader;
        }

        /// <summary>
        /// The resources load from the assembly that defines this class, under the base name given
        /// here.
        /// </summary>
        internal RtfSR()
        {
            // base.GetType() still returns the runtime type RtfSR, so the lookup uses this class's
            // own assembly.
            resources = new System.Resources.ResourceManager("Agilent.SignalStudio.Hardware.RtfResource", base.GetType().Assembly);
        }

        public static object GetObject(string name)
        {
            RtfSR loader = GetLoader();
            if (loader == null)
            {
                return null;
            }
            return loader.resources.GetObject(name, Culture);
        }

        public static string GetString(string name)
        {
            RtfSR loader = GetLoader();
            if (loader == null)
            {
                return null;
            }
            return loader.resources.GetString(name, Culture);
        }

        public static string GetString(string name, params object[] args)
        {
            RtfSR loader = GetLoader();
            if (loader == null)
            {
                return null;
            }
            // Missing arguments or an empty array return the raw resource text unformatted, so
            // braces in it are never read as placeholders.
            string format = loader.resources.GetString(name, Culture);
            if ((args == null) || (args.Length <= 0))
            {
                return format;
            }
            // String arguments longer than 1024 (0x400) characters are cut to 1021 (0x3fd)
            // characters plus "...", giving 1024 in total. The caller's array is changed in place.
            for (int i = 0; i < args.Length; i++)
            {
                string s = args[i] as string;
                if ((s != null) && (s.Length > 0x400))
                {
                    args[i] = s.Substring(0, 0x3fd) + "...";
                }
            }
            // Formatting uses the current culture, while the lookup above passes the Culture
            // property.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Returning null makes ResourceManager use the current UI culture for every lookup.
        /// </summary>
        private static System.Globalization.CultureInfo Culture
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// CompareExchange publishes only the first object created; a thread that loses the race
        /// drops its own and reads the stored one.
        /// </summary>
        private static object InternalSyncObject
        {
            get
            {
                if (s_InternalSyncObject == null)
                {
                    object obj = new object();
                    System.Threading.Interlocked.CompareExchange(ref s_InternalSyncObject, obj, null);
                }
                return s_InternalSyncObject;
            }
        }

        public static System.Resources.ResourceManager Resources
        {
            get
            {
                return GetLoader().resources;
            }
        }
    }

}

#region WaveformSegments
namespace Agilent.SignalStudio.Hardware
{
    public class WaveformSegments : WaveformFile
    {
        public WaveformSegments()
        {

        }


        /// <summary>
        /// Null entries are refused, so every stored item is at least non-null when added.
        /// </summary>
        public void Add(WaveformSegmentInSequence segment)
        {
            if (segment == null) 
            {
                throw new ArgumentNullException("segment");
            }
            this.List.Add(segment); 

              
        }

        /// <summary>
        /// The range check comes before the cast; the "as" cast gives null rather than throwing if
        /// a stored item is not a WaveformSegmentInSequence.
        /// </summary>
        public WaveformSegmentInSequence this[int index]
        {
            get
            {
                if (index < 0 || index >= this.List.Count) //Count
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                return this.List[index] as WaveformSegmentInSequence;
            }
        }

        /// <summary>
        /// Update and Delete are overridden with empty bodies, so calling them on this collection
        /// has no effect.
        /// </summary>
        public override void Update()
        {
        }

        public override void Delete(params string[] name)
        {
        }
    }
}
#endregion 	
