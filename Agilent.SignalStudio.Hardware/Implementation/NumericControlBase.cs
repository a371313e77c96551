using System;
using System.Globalization;
using System.Windows.Forms;

namespace Agilent.SignalStudio.Hardware.Implementation
{
    /// <summary>
    /// Text box that holds a decimal in base units and shows it divided by the best suffix's
    /// multiplier, as in "2.500 MHz". ValidateText reads the typed text back into Value.
    /// </summary>
    public abstract class NumericControlBase : TextBox
    {
        protected Suffix[] m_suffixes = null;
        protected int m_precision = 2;
        protected bool m_preserveSuffix = true;
        private Suffix m_suffix = null;
        private decimal m_value = 0;

        /// <summary>
        /// Number of decimal places shown; -1 shows the general format.
        /// </summary>
        public int Precision
        {
            get { return m_precision; }
            set
            {
                m_precision = value;
                DisplayNumberAndSuffix();
            }
        }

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
        /// Reads "number[suffix]" from Text. A bare number is in base units; a suffix may be
        /// abbreviated ("2.5m" is 2.5 MHz). Text that cannot be read keeps the previous value.
        /// </summary>
        public void ValidateText()
        {
            string text = Text.Replace(" ", "");
            for (int length = text.Length; length > 0; length--)
            {
                double number;
                if (Double.TryParse(text.Substring(0, length), NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                {
                    string unit = text.Substring(length);
                    Suffix suffix = null;
                    foreach (Suffix s in m_suffixes ?? new Suffix[0])
                    {
                        if (unit.Length > 0 && s.Text.StartsWith(unit, StringComparison.OrdinalIgnoreCase) &&
                            (suffix == null || string.Compare(s.Text, unit, StringComparison.OrdinalIgnoreCase) == 0))
                        {
                            suffix = s;
                        }
                    }
                    if (unit.Length == 0)
                    {
                        FindBestSuffix((decimal)number);
                    }
                    else if (suffix != null)
                    {
                        m_value = (decimal)number * suffix.Multiplier;
                        if (m_preserveSuffix)
                        {
                            m_suffix = suffix;
                        }
                        else
                        {
                            FindBestSuffix(m_value);
                        }
                    }
                    break;
                }
            }
            DisplayNumberAndSuffix();
        }

        protected virtual void ValueChanging(decimal val)
        {
        }

        protected virtual string FormatValue(decimal val, string format)
        {
            return val.ToString(format);
        }

        /// <summary>
        /// Picks the suffix with the largest multiplier not above |x|, else the first one.
        /// </summary>
        private void FindBestSuffix(decimal x)
        {
            if (m_suffixes != null && m_suffixes.Length > 0)
            {
                m_suffix = m_suffixes[0];
                foreach (Suffix s in m_suffixes)
                {
                    if (s.Multiplier <= Math.Abs(x) && s.Multiplier > m_suffix.Multiplier)
                    {
                        m_suffix = s;
                    }
                }
            }
            m_value = x;
        }

        private void DisplayNumberAndSuffix()
        {
            // Called first, so an override can change m_precision for this display.
            ValueChanging(m_value);
            string format = m_precision >= 0 ? "F" + m_precision.ToString(CultureInfo.InvariantCulture) : "G";
            if (m_suffix != null)
            {
                Text = FormatValue(m_value / m_suffix.Multiplier, format) + " " + m_suffix.Text;
            }
            else
            {
                Text = m_value.ToString(format);
            }
        }
    }
}
