#region Using directives

using System;
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Globalization;
using System.ComponentModel;
using Agilent.SignalStudio;
using Agilent.SignalStudio.PropertySupport;
using Agilent.SignalStudio.Hardware.Implementation;

#endregion

namespace Agilent.SignalStudio.Hardware
{
    #region Suffix

    namespace Implementation
    {
        /// <summary>
        /// Pairs a unit text with the factor that turns a value in that unit into the base unit,
        /// for example "kHz" with 1e3.
        /// </summary>
        public class Suffix
        {
            private string text;
            private decimal multiplier;
            public Suffix(string text, decimal multiplier)
            {
                this.text = text;
                this.multiplier = multiplier;
            }
            public override string ToString()
            {
                return Text;
            }
            public string Text
            {
                get { return text; }
            }
            public decimal Multiplier
            {
                get { return multiplier; }
            }
        }
    }

    #endregion

    #region NumericControl

    namespace Implementation
    {
        public class NumericControl : NumericControlBase
        {
            /// <summary>
            /// units and multipliers are parallel arrays: each units[i] is scaled by
            /// multipliers[i], so both must be non-null and the same length, and units must not be
            /// empty.
            /// </summary>
            public NumericControl(string[] units, decimal[] multipliers)
            {
                if ((units == null) || (units.Length == 0))
                {
                    throw new ArgumentOutOfRangeException("units");
                }
                if ((multipliers == null) || (multipliers.Length != units.Length))
                {
                    throw new ArgumentOutOfRangeException("multipliers");
                }

                m_suffixes = new Suffix[units.Length];
                for (int i = 0; i < m_suffixes.Length; i++)
                {
                    m_suffixes[i] = new Suffix(units[i], multipliers[i]);
                }
            }

            public NumericControl()
            {
            }

            /// <summary>
            /// Adds number-seperator-space symbols in string 's' at 3-decidmal
            /// point devisions using the default format information settings.
            /// </summary>
            /// <param name="s">string representing a double</param>
            /// <returns>string of type double with the space delimiters added</returns>
            public static string AddSpaces(string s)
            {
                return AddSpaces(s, null);
            }

            /// <summary>
            /// Adds number-seperator-space symbols to value in 's'
            /// at 3-decidmal point devisions. Defined by passed provider
            /// if given, otherwise uses default format information settings.
            /// </summary>
            /// <param name="s">string representing a double</param>
            /// <param name="provider">instance of IFormatProvider</param>
            /// <returns>string of type double with the space delimiters added</returns>
            public static string AddSpaces(string s, IFormatProvider provider)
            {
                if (s == null)
                {
                    throw new ArgumentNullException("s");
                }

                if (s == String.Empty)
                {
                    throw new FormatException("Empty String");
                }

                if (provider == null)
                {
                    provider = NumberFormatInfo.CurrentInfo;
                }

                NumberFormatInfo format = NumberFormatInfo.GetInstance(provider);
                
                // Only the first decimal separator is found; a string without one, or one that
                // begins with it (dot of 0), is returned as it was given.
                int dot = s.IndexOf(format.NumberDecimalSeparator);
                if (dot > 0)
                {
                    StringBuilder ret = new StringBuilder();

                    for (int i = 0; i < dot; i++)
                    {
                        // Integer digits are grouped by their distance from the separator, so
                        // "1234567.891" becomes "1 234 567.891"; no space is put before the
                        // first digit or right after a sign, as in "123.4".
                        if ((dot - i) % 3 == 0 && i > 0 && Char.IsDigit(s[i - 1]))
                        {
                            ret.Append(' ');
                        }
                        ret.Append(s[i]);
                    }
                    ret.Append(s[dot]);
                    for (int i = dot + 1; i < s.Length; i++)
                    {
                        // Fraction digits are grouped from the separator onward, and each group of
                        // three after the first is preceded by a space, so ".1234" becomes ".123
                        // 4"; a space comes before digits 3, 6 and so on, never right after the
                        // separator.
                        if ((i - dot - 1) % 3 == 0 && i > dot + 1)
                        {
                            ret.Append(' ');
                        }
                        ret.Append(s[i]);
                    }
                    return ret.ToString();
                }
                return s;
            }
        }
    }

    #endregion

    #region DoubleConverters

    namespace Implementation
    {
        #region FrequencyNumericControl

        public class FrequencyNumericControl : NumericControlBase
        {
            public FrequencyNumericControl()
            {
                m_suffixes = new Suffix[]
                            {
                                new Suffix("Hz"    , 1             ),
                                new Suffix("kHz"   , 1e3m          ),
                                new Suffix("MHz"   , 1e6m          ),
                                new Suffix("GHz"   , 1e9m          )
                            };
            }
        }

        #endregion

        #region SGFrequencyNumericControl

        public class SGFrequencyNumericControl : FrequencyNumericControl
        {
            public SGFrequencyNumericControl()
            {
                m_preserveSuffix = false;
            }

            protected override void ValueChanging(decimal val)
            {
                // Zero is skipped because Log10(0) is negative infinity; a zero value keeps
                // whatever precision was set before.
                if (val != 0)
                {
                    // Math.Log10 of a value below 1 is negative and the int cast truncates toward
                    // zero, so values between 0.1 and 1 give an exponent of 0, the same as values
                    // from 1 to 9.99.
                    int roundedExp = (int)Math.Log10((double)val);
                    // Integer division snaps the exponent down to a multiple of three, which moves
                    // precision in step with the kHz, MHz and GHz suffixes; for example 2.5e9
                    // gives exponent 9 and precision 3 + 9 = 12.
                    int newprec = 3 + (roundedExp / 3) * 3;

                    m_precision = newprec;
                }
            }

            protected override string FormatValue(decimal val, string format)
            {
                string s = val.ToString(format);

                //add spaces between 3-digit groups
                for (int i = (s.Length - 3); i > 4; i -= 3)
                {
                    s = s.Insert(i, " ");
                }
                return s;
            }
        }

        #endregion

        #region SGFrequencyFixMinNumericControl

        /// <summary>
        /// A numeric control for the STG frequency, isntead of defauting to 3
        /// signifingant digit after the decimal, this one alows one to define
        /// the minimum precision.
        /// </summary>
        public class SGFrequencyFixMinNumericControl : FrequencyNumericControl
        {
            public int MinimumPreceisionPos = 9;

            public SGFrequencyFixMinNumericControl()
            {
                m_preserveSuffix = false;
            }

            protected override void ValueChanging(decimal val)
            {
                if (val != 0)
                {
                    // Math.Floor is used here so values below 1 round toward negative infinity,
                    // unlike the plain int cast in SGFrequencyNumericControl; for 0.5 the exponent
                    // is -1, not 0.
                    int roundedExp = (int)Math.Floor(Math.Log10((double)val));
                    // C# integer division truncates toward zero, so a negative exponent such as -1
                    // gives (-1 / 3) * 3 = 0 and the precision stays at MinimumPreceisionPos; with
                    // the default 9 and a value of 2.5e9 the precision is 9 + 9 = 18.
                    int newprec = MinimumPreceisionPos + (roundedExp / 3) * 3;

                    m_precision = newprec;

                }
                else
                {
                    // A zero value has no logarithm, so the exponent is taken as
                    // -MinimumPreceisionPos; with the default 9 this gives 9 + ((-9 + 2) / 3) * 3
                    // = 9 + (-2) * 3 = 3.
                    int roundedExp = -MinimumPreceisionPos;
                    int newprec = MinimumPreceisionPos + ((roundedExp + 2) / 3) * 3;

                    m_precision = newprec;
                }
            }
        }

        #endregion

        #region ShortTimeNumericControl

        public class ShortTimeNumericControl : NumericControlBase
        {
            public ShortTimeNumericControl()
            {
                m_suffixes = new Suffix[]
                            {
                                new Suffix("ps"  , 1e-12m       ),
                                new Suffix("ns"  , 1e-9m        ),
                                new Suffix("us"  , 1e-6m        ),
                                new Suffix("ms"  , 1e-3m        ),
                                new Suffix("s"   , 1            )
                            };
            }
        }

        #endregion

        #region SGShortTimeNumericControl

        public class SGShortTimeNumericControl : ShortTimeNumericControl
        {
            public int MinimumPreceisionPos = 12;  // in ps

            public SGShortTimeNumericControl()
            {
                m_preserveSuffix = false;
            }

            protected override void ValueChanging(decimal val)
            {
                if (val != 0)
                {
                    int roundedExp = (int)Math.Floor(Math.Log10((double)val));
                    // Subtracting 2 before the division shifts the step points, so the precision
                    // changes at 1e-10, 1e-7, 1e-4 and so on, rather than at exact powers of a
                    // thousand; with the default 12 and a value of 5e-9 (exponent -9) this gives
                    // 12 + (-11 / 3) * 3 = 12 - 9 = 3.
                    int newprec = MinimumPreceisionPos + ((roundedExp - 2) / 3) * 3;

                    m_precision = newprec;

                }
                else
                {
                    // For zero the exponent is taken as -12 with the default, giving 12 + (-14 /
                    // 3) * 3 = 12 - 12 = 0.
                    int roundedExp = -MinimumPreceisionPos;
                    int newprec = MinimumPreceisionPos + ((roundedExp - 2) / 3) * 3;

                    m_precision = newprec;
                }
            }
        }

        #endregion

        #region BaseDoubleConverter

        public abstract class BaseDoubleConverter : DoubleConverter
        {
            protected NumericControlBase numeric;

            protected BaseDoubleConverter()
            {
            }

            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                // Every source type is accepted here; anything that is not a string goes to
                // DoubleConverter.ConvertFrom.
                return true;
            }

            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                string s = value as string;
                if (s != null)
                {
                    // The one NumericControlBase instance is shared by every conversion this
                    // converter makes, so Text and Value are overwritten on each call and
                    // concurrent use would interfere.
                    numeric.Text = s;
                    numeric.ValidateText();
                    // The parsed decimal from the numeric control is returned as a double because
                    // this type converter serves double properties.
                    return (double)numeric.Value;
                }
                return base.ConvertFrom(context, culture, value);
            }

            public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
            {
                return true;
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (value is double)
                {
                    double d = (double)value;
                    // Casting a double to decimal throws OverflowException for NaN, infinity or a
                    // magnitude beyond the decimal range.
                    decimal n = (decimal)d;
                    numeric.Value = n;
                    return numeric.Text;
                }

                return base.ConvertTo(context, culture, value, destinationType);
            }
        }

        #endregion

        #region SGFrequencyConverter

        public class SGFrequencyConverter : BaseDoubleConverter
        {
            public SGFrequencyConverter()
            {
                numeric = new SGFrequencyNumericControl();
                numeric.Precision = 12;
            }
        }

        #endregion

        #region SGArbReferenceFrequencyConverter

        public class SGArbReferenceFrequencyConverter : BaseDoubleConverter
        {
            public SGArbReferenceFrequencyConverter()
            {
                numeric = new ArbReferenceNumericControl();
                numeric.Precision =1;
            }

            /// <summary>
            /// Numeric control for ARB reference
            /// </summary>
            private class ArbReferenceNumericControl : FrequencyNumericControl
            {
                private int minPrecision = 1;
                
                public ArbReferenceNumericControl()
                {
                    m_preserveSuffix = false;
                }

                protected override void ValueChanging(decimal val)
                {
                    if (val != 0)
                    {
                        int roundedExp = (int)Math.Log10((double)val);
                        // For 10 MHz the exponent is 7 and 7 / 3 * 3 = 6, so with minPrecision of
                        // 1 the precision is 7.
                        int newprec = roundedExp / 3 * 3;

                        m_precision = newprec + minPrecision;
                    }
                }
            }
        }

        #endregion

        #region DBmConverter

        public class DBmConverter : BaseDoubleConverter
        {
            public DBmConverter()
            {
                numeric = new NumericControl(new string[] { "dBm" }, new decimal[] { (decimal)1.0 });
            }
        }

        #endregion

        #region DBConverter

        public class DBConverter : BaseDoubleConverter
        {
            public DBConverter()
            {
                numeric = new NumericControl(new string[] { "dB" }, new decimal[] { (decimal)1.0 });
            }
        }

        #endregion

        #region SampleRateConverter

        public class SampleRateConverter : BaseDoubleConverter
        {
            public SampleRateConverter()
            {
                numeric = new FrequencyNumericControl();
                numeric.Precision = 2;
            }
        }

        #endregion

        #region PercentConverter

        public class PercentConverter : BaseDoubleConverter
        {
            public PercentConverter()
            {
                numeric = new NumericControl(new string[] { "%" }, new decimal[] { (decimal)1.0 });
                numeric.Precision = 3;
            }
        }

        #endregion

        #region DegreeConverter

        public class DegreeConverter : BaseDoubleConverter
        {
            public DegreeConverter()
            {
                numeric = new NumericControl(new string[] { "deg" }, new decimal[] { (decimal)1.0 });
            }
        }

        #endregion

        #region SGShortTimeConverter

        public class SGShortTimeConverter : BaseDoubleConverter
        {
            public SGShortTimeConverter()
            {
                numeric = new SGShortTimeNumericControl();
            }
        }

        #endregion

    }


    #endregion

    #region ArbWaveform

    /// <summary>
    /// Encapsulates all ARB (waveform file related) information related to an instrument.
    /// </summary>
    public class ArbWaveform
    {
        private string address;
        private WaveformSegmentCollection wfm1Segments = new Wfm1SegmentCollection();
        private WaveformSegmentCollection nvwfmSegments = new NvwfmSegmentCollection();
        private WaveformSequenceCollection sequences = new WaveformSequenceCollection();

        // Use these are the main entry point to all waveform related functions

        /// <summary>
        /// Access a list of Segments defined in WFM1: file format
        /// </summary>
        public virtual WaveformSegmentCollection Wfm1Segments
        {
            get { return wfm1Segments; }
            set { wfm1Segments = value; }
        }

        /// <summary>
        /// Access a list of Segments defined in NVWFM: file format
        /// </summary>
        public virtual WaveformSegmentCollection NvwfmSegments
        {
            get { return nvwfmSegments; }
            set { nvwfmSegments = value; }
        }

        /// <summary>
        /// Access a list of waveform sequences
        /// </summary>
        public virtual WaveformSequenceCollection Sequences
        {
            get { return sequences; }
            set { sequences = value; }
        }

        /// <summary>
        /// Address of the instrument this object belongs to i.e 'TCPIP0::127.0.0.1::INSTR'
        /// </summary>
        public string Address
        {
            get { return address; }
            set
            {
                address = value;

                // The setter forwards the address to the current collections, so collections
                // assigned through the setters later only get the address when it is next set.
                Wfm1Segments.Address = value;
                NvwfmSegments.Address = value;
                Sequences.Address = value;
            }
        }

        /// <summary>
        /// Default constructor
        /// </summary>
		public ArbWaveform() : this( string.Empty )
		{
		}
		
		/// <summary>
		/// Inialized member variables
		/// </summary>
		/// <param name="address">Address of the instrument t.e 'TCPIP0::127.0.0.1::INSTR'</param>
        public ArbWaveform(string address)
        {
            // This goes through the property so that all three collections receive the address as
            // well.
            Address = address;
		}
    }

    #endregion

    #region Exceptions

    /// <summary>
    /// General instrument related exception
    /// </summary>
    /// 
    public class InstrumentException : ApplicationException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public InstrumentException() : this(string.Empty)
        {

        }

        /// <summary>
        /// Sets the message member viable
        /// </summary>
        /// <param name="message">Exception message text</param>
        public InstrumentException(string message) : base(message)
        {

        }

        /// <summary>
        /// Sets the message and innerException member viables
        /// </summary>
        /// <param name="message">Exception message text</param>
        /// <param name="innerException">An inner Exception</param>
        public InstrumentException(string message, Exception innerException) : base(message, innerException)
        {

        }
    }

    /// <summary>
    /// General instrument related exception
    /// </summary>
    /// 
    public class InstrumentNotConnectedException : ApplicationException
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public InstrumentNotConnectedException()
            : this(string.Empty)
        {

        }

        /// <summary>
        /// Sets the message member viable
        /// </summary>
        /// <param name="message">Exception message text</param>
        public InstrumentNotConnectedException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Sets both the message and innerException member viables
        /// </summary>
        /// <param name="message">Exception message text</param>
        /// <param name="innerException">The exception that lead to this exception, or null</param>
        public InstrumentNotConnectedException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }

    #endregion

    #region Instrument Abstract Classes

    public abstract class WaveformFile : CollectionBase
    {
        private string address = string.Empty;

        /// <summary>
        ///  Called to update the content of this list of waveform segment with
        ///  the current content of the instrument's file system
        /// </summary>
        public abstract void Update();

        /// <summary>
        /// Called to delete a collection of waveform segments or sequence
        /// from the intstrument's file system.
        /// </summary>
		/// <param name="name">The warveform, segment or sequence to be delete</param>
        public abstract void Delete(params string[] name);

        public string Address
        {
            get { return address; }
            set { address = value; }
        }

		public WaveformFile()
		{
		}

        /// <summary>
        /// Deletes the specified resource files.
        /// </summary>
        /// <param name="mus">Name of the museum that desribes the resource i.e 'wfm1'</param>
        /// <param name="name">An array of segment or sequence names to be deleted</param>
        protected virtual void DoDelete(string mus, string[] name)
        {
            // An address that is missing or empty, or an empty list of names, makes this do
            // nothing; Update is not called either.
            if ( (Address != null) && (Address != string.Empty) && 
                 (name != null) && (name.Length > 0))
            {
                ScpiInstrument inst = new ScpiInstrument(Address);
                foreach (string filename in name)
                {
                    // Null or empty names are skipped, so the other names in the same call are
                    // still deleted.
                    if (filename != null && filename != string.Empty)
                    {
                        // Each file name is prefixed with the catalog name, as in "wfm1:name".
                        string cmd =  mus + ":" + filename;
                        inst.Delete(cmd);
                    }
                }
                // The list is refreshed once after all the deletes, so it matches what is left on
                // the instrument.
                Update();
            }
        }

    }



    public class WaveformSegmentCollection : WaveformFile
    {
        public WaveformSegmentCollection()
		{
		}

		/// <summary>
		/// Add a segment
		/// </summary>
		/// <param name="segment">WaveformSegment instanace</param>
		public void Add(WaveformSegment segment)
        {
            if (segment == null)
            {
                throw new ArgumentNullException("segment");
            }

            this.List.Add(segment);
        }

		/// <summary>
		/// Access individual segments by index
		/// </summary>
        public WaveformSegment this[int index]
        {
            get
            {
                if (index < 0 || index >= List.Count)
                {
                    throw new ArgumentOutOfRangeException ("index");
                }
                
                return List[index] as WaveformSegment;
            }
        }

        /// <summary>
        /// No implementation provided for generic instruments
        /// </summary>
        public override void Update()
        {
            // No action in base
        }

        /// <summary>
        /// No implementation provided for generic instruments
        /// </summary>
        public override void Delete(params string[] name)
        {
        }
    }


    #endregion


    #region ESG Instrument Classes


    public class NvwfmSegmentCollection : WaveformSegmentCollection
    {
        public NvwfmSegmentCollection()
		{
		}

        /// <summary> 
        /// Called to update the content of this list of waveform segment with
        /// the current content of the instrument's file system
        /// </summary>
        public override void Update()
        {
            // Create a list of waveform segments,  for each element added
            // (i.e.  filename/datasize pair) create a waveform segment

            if ( (Address != null) && (Address != string.Empty) )
            {
                ScpiInstrument inst = new ScpiInstrument(Address);
                ListDictionary waveforms = inst.GetCatalog("nvwfm");

                // The list is only cleared after the catalog has been read, so a failure in
                // GetCatalog leaves the earlier contents in place.
                base.Clear();
                foreach (string filename in waveforms.Keys)
                {
					// The catalog values are expected to be boxed uint; any other boxed type makes
					// this unboxing throw InvalidCastException.
					uint datasize = (uint)waveforms[filename];
					// Each point takes four bytes, so a data size of 4000 gives 1000 points; any
					// leftover bytes are dropped.
					int pts = (int)(datasize >> 2);

					WaveformSegment ws = 
						new WaveformSegment(filename, pts );

					this.Add(ws);
                }
            }

        }

        /// <summary>
        /// Called to delete a collection of waveform segments
        /// named from the intstrument's file system.
        /// </summary>
        public override void Delete(params string[] name)
        {
            if (name != null)
            {
                DoDelete("nvwfm", name);
            }
        }

    }


	/// <summary>
	/// Summary description for SignalWaveformSegment
	/// </summary>
	public class WaveformSegment
	{
		private  string name;
		private int points;

        /// <summary>
        /// Default constructor
        /// </summary>
		public WaveformSegment() : this (string.Empty, 0)
		{
		}

		public WaveformSegment(string name, int points)
		{
            this.name = name;
            this.points = points;
		}

		/// <summary>
		/// Name of segment, unique to a file format evel
		/// </summary>
		[Position(10)]
		public virtual string Name
        {
            get { return name; }
            set { name = value; }
        }

		[Position(20)]
		public virtual int Points
        {
            get { return points; }
            set { points = value; }
        }
	}

    /// <summary>
    /// A segment with properties for creating sequences
    /// </summary>
    public class WaveformSegmentInSequence : WaveformSegment
    {
        public WaveformSegmentInSequence()
            : this(string.Empty, 0)
        {
        }

        /// <summary>
        /// Markers all start enabled and repetitions start at 1, so a new segment joins a sequence
        /// once with every marker on.
        /// </summary>
        private int repetitions = 1;
        private bool marker1 = true;
        private bool marker2 = true;
        private bool marker3 = true;
        private bool marker4 = true;


        public WaveformSegmentInSequence(string name, int points)
            : base(name, points)
        {
        }

        /// <summary>
        /// Number of times this segment is repeated
        /// </summary>
        public virtual int Repetitions
        {
            get { return repetitions; }
            set { repetitions = value; }
        }

        public virtual bool Marker1
        {
            get { return marker1; }
            set { marker1 = value; }
        }

        public virtual bool Marker2
        {
            get { return marker2; }
            set { marker2 = value; }
        }

        public virtual bool Marker3
        {
            get { return marker3; }
            set { marker3 = value; }
        }

        public virtual bool Marker4
        {
            get { return marker4; }
            set { marker4 = value; }
        }

    }

    /// <summary>
    /// Summary description for WaveformSequence.
    /// </summary>
    public class WaveformSequence
    {
        private string name;
        private int size;
        private WaveformSegmentCollection segments = new WaveformSegmentCollection();

        public WaveformSequence() : this(string.Empty, 0)
        {
        }

        public WaveformSequence(string name, int size)
        {
            this.name = name;
            this.size = size;
        }

        /// <summary>
        /// Nmae of the sequence, unique to a waveform file level
        /// </summary>
        [Position(10)]
        public virtual string Name
        {
            get { return name; }
            set { name = value; }
        }

        [Position(20)]
        public virtual int Size
        {
            get { return size; }
            set { size = value; }
        }

        [Browsable(false)]
        public virtual WaveformSegmentCollection Segments
        {
            get { return segments; }
            set { segments = value; }
        }
    }

    public class WaveformSequenceCollection : WaveformFile
    {

        public WaveformSequenceCollection()
		{
		}

        /// <summary>
        /// Add a sequence
        /// </summary>
        /// <param name="sequence">WaveformSequence instanace</param>
        public void Add(WaveformSequence sequence)
        {
            if (sequence == null)
            {
                throw new ArgumentNullException("sequence");
            }

            List.Add(sequence);
        }

        /// <summary>
        /// Access individual sequences by index
        /// </summary>
        public WaveformSequence this[int index]
        {
            get
            {
                if (index < 0 || index >= List.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                
				return List[index] as WaveformSequence;
            }
        }

        /// <summary>
        /// Called to update the content of this list of waveform sequences with
        /// the current content of the instrument's file system
        /// </summary>
        public override void Update()
        {
            // Create a list of waveform sequences,  for each element added
            // (i.e.  filename/size pair) create a waveform sequence

            if ((Address != null) && (Address != string.Empty))
            {
                ScpiInstrument inst = new ScpiInstrument(Address);

                ListDictionary waveforms = inst.GetCatalog("seq");

                base.Clear();
                foreach (string filename in waveforms.Keys)
                {
                    uint size = (uint)waveforms[filename];
                    
                    WaveformSequence ws =
                        new WaveformSequence( filename, (int)size );

                    Add(ws);
                }
            }

        }

        /// <summary>
        /// Called to delete a collection of waveform sequences
        /// named from the intstrument's file system.
        /// </summary>
        public override void Delete(params string[] name)
        {
            if (name != null)
            {
                DoDelete("seq", name);
            }
        }

        #region Public Wfm1 API

        /// <summary>
        /// Creates the given sequence in the instrument from its segments.
        /// </summary>
        public virtual void BuildSequenceInInstrument(WaveformSequence seq)
        {
            if (seq == null)
            {
                throw new ArgumentNullException("seq");
            }

            if ( (seq.Name == null) || ((seq.Name == string.Empty)) )
            {
                throw new ArgumentOutOfRangeException("seq", "Invalid sequence name");
            }

            if (seq.Segments.Count == 0)
            {
                throw new ArgumentOutOfRangeException("seq", "No segments included in sequence");
            }

            // Create a big command
            string cmd = ":SOURce:RADio:ARB:SEQuence '" + QuoteName(seq.Name) + "'";

            bool add = false;

            foreach (WaveformSegment item in seq.Segments)
            {
                // Segments with no name are left out of the command; if every segment is left out,
                // nothing is sent.
                if (item.Name != null && item.Name != string.Empty)
                {
                    add = true;
                    int rep = 1;
                    string mrk = string.Empty;

                    WaveformSegmentInSequence wsis = item as WaveformSegmentInSequence;

                    if (wsis != null)
                    {
                        // Repetition counts below 1 are sent as 1.
                        rep = Math.Max(1, wsis.Repetitions);

                        // Enabled markers are joined with no separator, as in "M1M3"; plain
                        // WaveformSegment items and segments with no marker set get "NONE".
                        mrk =
                            string.Empty +
                            (wsis.Marker1 ? "M1" : "") +
                            (wsis.Marker2 ? "M2" : "") +
                            (wsis.Marker3 ? "M3" : "") +
                            (wsis.Marker4 ? "M4" : "");
                    }


                    if (mrk == string.Empty)
                    {
                        mrk = "NONE";
                    }

                    // Each entry is added as ,'name',reps,markers after the quoted sequence name.
                    cmd += ",'" + QuoteName(item.Name) + "'," + rep.ToString() + "," + mrk;
                }
            }
            if (add)
            {
                ScpiInstrument inst = new ScpiInstrument(Address);
                inst.Send(cmd);
            }
        }

        /// <summary>
        /// Doubles embedded single quotes so the name stays one quoted SCPI string.
        /// </summary>
        private static string QuoteName(string name)
        {
            return name.Replace("'", "''");
        }

        #endregion

    }

    public class Wfm1SegmentCollection : WaveformSegmentCollection
	{
		public Wfm1SegmentCollection()
		{
		}

        /// <summary>
        /// Called to update the content of this list of waveform segment with
        /// the current content of the instrument's file system
        /// </summary>
        public override void Update()
        {
            // Create a list of waveform segments,  for each element added
            // (i.e.  filename/datasize pair) create a waveform segment

            if ((Address != null) && (Address != string.Empty))
            {
                ScpiInstrument inst = new ScpiInstrument(Address);
                ListDictionary waveforms = inst.GetCatalog("wfm1");

                base.Clear();
                foreach (string filename in waveforms.Keys)
                {
                    uint datasize = (uint)waveforms[filename];
                    // Same four-bytes-per-point conversion as the NVWFM catalog: a data size of
                    // 4000 gives 1000 points.
                    int pts = (int)(datasize >> 2);
     
                    WaveformSegment ws = 
                        new WaveformSegment(filename, pts );

                    this.Add(ws);
                }
            }

        }

        /// <summary>
        /// Called to delete a collection of waveform segments
        /// named from the intstrument's file system.
        /// </summary>
        public override void Delete(params string[] name)
        {
            if (name != null)
            {
                DoDelete("wfm1", name);
            }
        }
	}

    #endregion

}
