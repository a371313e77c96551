/*
 * Text boxes that edit a decimal value shown with a unit suffix such as kHz or ms. Setting Value
 * picks the largest suffix whose multiplier fits the magnitude, then writes the scaled number and
 * the suffix into Text. Typed text is parsed back into a number and an optional suffix when the
 * box loses focus or Enter is pressed; the result is then redisplayed and reported through
 * ValueChanged. Subclasses fill m_suffixes in their constructors. SGFrequencyNumericControl also
 * hooks the two virtual formatting steps, to grow the precision with the value and to group
 * decimals in threes.
 */
namespace Agilent.BasebandStudio.SigGen.GUI.Component
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;

    [DefaultEvent("ValueChanged")]
    public abstract class NumericControlBase : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// Text captured on focus entry; ProcessText compares against it, so leaving an unedited
        /// box neither reparses nor raises ValueChanged.
        /// </summary>
        private string originalText;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Unit choices; null means plain numbers. The first entry is the fallback when no
        /// multiplier fits, so the lists are written smallest first.
        /// </summary>
        internal Suffix[] m_suffixes = null;
        protected int m_precision = 2;
        /// <summary>
        /// Suffix currently displayed. m_value is kept in base units and is divided by this
        /// multiplier only for display.
        /// </summary>
        internal Suffix m_suffix = null;
        protected decimal m_value = 0;
        /// <summary>
        /// When true, a suffix the user types is kept for display; when false, the best suffix is
        /// chosen again from the scaled value.
        /// </summary>
        protected bool m_preserveSuffix = true;

        public NumericControlBase()
        {
            InitializeComponent();
            // Runs before a subclass constructor sets m_suffixes, so a new control shows "0.00"
            // with no suffix until Value is set or text is processed.
            DisplayNumberAndSuffix();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        [Category("Data"), DefaultValue(2), Description("Indicates the number of decimal places to display.  A -1 precision displays value in general format.")]
        public int Precision
        {
            get { return m_precision; }
            // Values from -1 to 10 are stored and redisplayed at once. Values above 10 store 10
            // and values below -1 store 0, both without a redisplay.
            set
            {
                if (value >= -1 && value <= 10)
                {
                    m_precision = value;
                    DisplayNumberAndSuffix();
                }
                if (value > 10)
                {
                    m_precision = 10;
                }
                if (value < -1)
                {
                    m_precision = 0;
                }
            }
        }

        [Category("Data"), DefaultValue(0), Description("The current decimal value of the numeric entry control")]
        public decimal Value
        {
            get { return m_value; }
            set
            {
                FindBestSuffix(value);
                DisplayNumberAndSuffix();
            }
        }

        /// <summary>
        /// Only the getter is overridden; assignments still go to the TextBox setter, as both
        /// display and parse do.
        /// </summary>
        public override string Text
        {
            get { return base.Text; }
        }

        /// <summary>
        /// Picks the largest multiplier not above |x|. With the frequency list and x = 2 500 000,
        /// Hz, kHz and MHz qualify and GHz does not, so MHz is chosen. With x = 0.5 none qualify,
        /// and the first entry, Hz, stays.
        /// </summary>
        private void FindBestSuffix(decimal x)
        {
            if (m_suffixes != null)
            {
                m_suffix = (m_suffixes.Length == 0) ? null : m_suffixes[0];
                foreach (Suffix s in m_suffixes)
                {
                    if (s.Multiplier <= Math.Abs(x))
                    {
                        if (m_suffix == null || s.Multiplier > m_suffix.Multiplier)
                        {
                            m_suffix = s;
                        }
                    }
                }
            }

            // The value is stored even when there are no suffixes.
            m_value = x;
        }

        private void DisplayNumberAndSuffix()
        {
            // Called first, so an override can change m_precision before the format string is
            // built from it.
            ValueChanging(m_value);

            string format;
            if (m_precision >= 0)
            {
                format = "F" + m_precision.ToString();
            }
            else
            {
                // A precision of -1 selects general format.
                format = "G";
            }

            string s;
            if (m_suffix != null)
            {
                // Example: 2 500 000 with MHz and precision 2 gives 2.5, shown as "2.50 MHz".
                decimal val = m_value / m_suffix.Multiplier;
                s = FormatValue(val, format);
                s += " " + m_suffix.Text;
            }
            else
            {
                s = m_value.ToString(format);
            }

            Text = s;
        }

        protected virtual void ValueChanging(decimal val)
        {
        }

        protected virtual string FormatValue(decimal val, string format)
        {
            return val.ToString(format);
        }

        protected override void OnEnter(EventArgs e)
        {
            originalText = Text;
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            ProcessText();

            base.OnLeave(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            // Enter commits the entry without leaving the box.
            if (e.KeyChar == '\r')
            {
                ProcessText();
            }
        }
        public void ValidateText()
        {
            // Forces parsing and a ValueChanged event even when the text is unchanged since focus
            // entry.
            m_processText();
        }

        public void ProcessText() 
        {
            if (originalText != Text)    // process text when user changes contents
            {
                m_processText();
            }
        }

        private void m_processText()
        {
            originalText = Text;
            ParseNumberAndSuffix();
            DisplayNumberAndSuffix();
            // Call user's event handler
            if (ValueChanged != null)
            {
                // Raised after every processing pass, including one whose text could not be parsed
                // and left the value unchanged.
                ValueChanged(this, new EventArgs());
            }
        }
        private void ParseNumberAndSuffix()
        {
            Suffix suffix = null;
            // Spaces are removed first, which also lets grouped output such as "2.500 000 MHz"
            // parse back.
            Text = Text.Replace(" ", "");
            int length = Text.Length;
            bool convertible = true;
            // Scanning starts at index 1, so a leading character such as a sign is never taken as
            // the start of a suffix.
            for (int i = 1; i < Text.Length; i++)
            {
                char c = Text[i];
                // The first character that is not a digit, '.', 'e' or 'E' starts the suffix. A
                // suffix is chosen by its first letter, ignoring case, and the first match in
                // m_suffixes wins.
                if (!Char.IsNumber(c) && Char.ToUpper(c) != '.' && Char.ToUpper(c) != 'E')
                {
                    foreach (Suffix s in m_suffixes ?? new Suffix[0])
                    {
                        if (Char.ToUpper(c) == Char.ToUpper(s.Text[0]))
                        {
                            // The rest of the text may be any leading part of the suffix text, so
                            // "k", "kH" and "kHz" all select kHz. A longer or different tail marks
                            // the entry as not convertible.
                            if (Text.Length - i > s.Text.Length)
                            {
                                convertible = false;
                                break;
                            }
                            for (int j = 0; j < Text.Length - i; j++)
                            {
                                if (Char.ToUpper(Text[j + i]) != Char.ToUpper(s.Text[j]))
                                {
                                    convertible = false;
                                    break;
                                }
                            }
                            length = i;
                            suffix = s;
                            break;
                        }
                    }
                    if (suffix != null)
                    {
                        break;
                    }
                }
            }

            // When the entry is not convertible, m_value and m_suffix stay as they were and the
            // old value is redisplayed.
            if (convertible)
            {
                try
                {
                    // Parsed as a double in the current culture, then cast to decimal. A format
                    // error, or a result outside decimal's range, is caught below before m_value
                    // is assigned.
                    m_value = (decimal)Double.Parse(Text.Substring(0, length));
                    m_suffix = suffix;
                    if (m_suffix == null)
                    {
                        // With no suffix typed, the number is taken in base units, so "2500000" in
                        // a frequency box shows as "2.50 MHz".
                        FindBestSuffix(m_value);
                    }
                    else if (!m_preserveSuffix)
                    {
                        // Example: "2500k" becomes 2 500 000 and is redisplayed as "2.50 MHz".
                        m_value *= m_suffix.Multiplier;
                        FindBestSuffix(m_value);
                    }
                    else
                    {
                        // Example: "2500k" becomes 2 500 000 but stays shown as "2500.00 kHz".
                        m_value *= m_suffix.Multiplier;
                    }

                }
                catch (Exception)
                {
                }
            }
        }

        [Category("Action"), Description("Occurs when the value in the numeric entry control changes.")]
        public event EventHandler ValueChanged;
    }

    public class NumericControl : NumericControlBase
    {
        public NumericControl() {}
    }

    public class AbsolutePowerNumericControl : NumericControlBase
    {
        public AbsolutePowerNumericControl()
		{
			m_suffixes = new Suffix[] 
					 {new Suffix("dBm", 1)};
        }
    }

    public class ChipsNumericControl : NumericControlBase
    {
        public ChipsNumericControl()
        {
            m_suffixes = new Suffix[] 
					 {new Suffix("chips", 1)};
        }
    }

    public class BpsNumericControl : NumericControlBase
    {
        public BpsNumericControl()
        {
            m_suffixes = new Suffix[]
					 {new Suffix("bps", 1),
					  new Suffix("kbps", 1e3M),
					  new Suffix("Mbps", 1e6M),
					  new Suffix("Gbps", 1e9M)};
        }
    }

    public class DegreeNumericControl : NumericControlBase
    {
        public DegreeNumericControl()
		{
			m_suffixes = new Suffix[] 
					 {new Suffix("Deg", 1)};
        }
    }

    public class PercentNumericControl : NumericControlBase
    {
        public PercentNumericControl()
		{
			m_suffixes = new Suffix[] 
					 {new Suffix("%", 1)};
        }
    }

    public class RelativePowerNumericControl : NumericControlBase
    {
        public RelativePowerNumericControl()
		{
			m_suffixes = new Suffix[] 
					 {new Suffix("dB", 1)};
        }
    }

    public class ShortTimeNumericControl : NumericControlBase
    {
        public ShortTimeNumericControl()
        {
            // The first letters p, n, u, m and s are all distinct, so typing 'm' selects ms and
            // 's' selects s. Values under one picosecond fall back to ps.
            m_suffixes = new Suffix[]
					 {new Suffix("ps", 1e-12M),
					  new Suffix("ns", 1e-9M),
                      new Suffix("us", 1e-6M),
                      new Suffix("ms", 1e-3M),
					  new Suffix("s", 1)};
        }
    }

    public class FrequencyNumericControl : NumericControlBase
    {
        public FrequencyNumericControl()
        {
            // First letters are compared without case, so both "1m" and "1M" select MHz here.
            m_suffixes = new Suffix[]
					 {new Suffix("Hz", 1),
					  new Suffix("kHz", 1e3M),
					  new Suffix("MHz", 1e6M),
					  new Suffix("GHz", 1e9M)};
        }
    }

    public class FrequencyMHzNumericControl : NumericControlBase
    {
        public FrequencyMHzNumericControl()
        {
            // With a single entry, the fallback rule keeps every value in MHz; for example, 500
            // 000 shows as "0.50 MHz".
            m_suffixes = new Suffix[]
					 {new Suffix("MHz", 1e6M)};
        }
    }

    public class SamplingMspsNumericControl : NumericControlBase
    {
        public SamplingMspsNumericControl()
        {
            m_suffixes = new Suffix[]
					 {new Suffix("Msps", 1e6M)};
        }
    }

    public class SGFrequencyNumericControl : FrequencyNumericControl
    {
        public SGFrequencyNumericControl()
        {
            // Typed suffixes are rescaled to the best suffix instead of being kept.
            m_preserveSuffix = false;
        }
        protected override void ValueChanging(decimal val)
        {
            if (val != 0)
            {
                // Works from the value in Hz. 2.5e9 gives exponent 9 and 12 decimals, 2.5e6 gives
                // 9, and 250 gives 3, so the suffix FindBestSuffix picks always resolves to 0.001
                // Hz. The field is written directly, so Precision's limit of 10 does not apply.
                // Zero leaves the precision as it is.
                int exp = (int)Math.Log10((double)val);
                int prec = 3 + (exp / 3) * 3;    // three more decimals for every three decades
                m_precision = prec;
            }
        }

        protected override string FormatValue(decimal val, string format)
        {
            string s = val.ToString(format);
            // Inserts a space every three characters back from the end, using only positions above
            // 4 so the integer part stays whole: "2.500000000" becomes "2.500 000 000".
            for (int i = s.Length - 3; i > 4;  i-=3)
            {
                s = s.Insert(i, " ");
            }
            return s;
        }
    }

    /// <summary>
    /// Immutable pair of display text and the factor that converts a value in this unit to base
    /// units; ToString returns the text.
    /// </summary>
    class Suffix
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
