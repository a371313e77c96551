using System;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Globalization;
using System.Xml.Serialization;
 

namespace Agilent.SignalStudio.Hardware.Implementation
{
    /// <summary>
    /// Numeric setting metadata kept as decimal so that clamping and step snapping are exact; the
    /// int and double views convert through Value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class NumValueAttribute : Attribute, ICloneable
    {
        #region Private Fields
        protected decimal m_value; //Real Value
        protected decimal m_default; //Default value
        private bool m_rangeCheck;
        private bool m_stepCheck;
        protected decimal m_minLimit; //min limit
        protected decimal m_maxLimit; //max limit
        protected decimal m_step; //step length for decimal data
        protected int m_fraction; //decimal fraction digits
        /// <summary>
        /// Starts true so a freshly built attribute counts as modified; the Value setter only ever
        /// sets this to true, and callers clear it.
        /// </summary>
        private bool m_valueChanged = true;  //flag to indicate that whether value  is modified
        #endregion

        #region Constructors
        /// <summary>
        /// Default values
        /// </summary>
        public NumValueAttribute()
        {
            m_step = 1;
            m_rangeCheck = false;
            m_stepCheck = false;
            m_value = 0;
            m_default = m_value;
        }

        /// <param name="Value">Value</param>
        /// <param name="max">Max value</param>
        /// <param name="min">Min value</param>
        /// <param name="step">Step</param>
        /// <param name="fraction">Fractions digits</param>
        /// <param name="rangeCheck">Range check</param>
        /// <param name="stepCheck">Step check</param>
        public NumValueAttribute(decimal Value, decimal max, decimal min, decimal step, int fraction, bool rangeCheck, bool stepCheck)
        {
            // Limits, step and flags are all set before Value, because the Value setter clamps and
            // snaps against whatever is already stored.
            this.Max = max;
            this.Min = min;
            this.Step = step;
            this.Fraction = fraction;
            this.RangeCheck = rangeCheck;
            this.StepCheck = stepCheck;
            this.Value = Value;
            // The default tracks the value after clamping, not the raw argument, and the Value
            // setter keeps the two equal on every change.
            m_default = m_value;
        }

        /// <summary>
        /// The int and double overloads take the same path through the Int and Double views, so
        /// each value ends up as a decimal and is clamped the same way.
        /// </summary>
        public NumValueAttribute(int Value, int max, int min, int step, int fraction, bool rangeCheck, bool stepCheck)
        {
            IntMax = max;
            IntMin = min;
            IntStep = step;
            this.Fraction = fraction;
            this.RangeCheck = rangeCheck;
            this.StepCheck = stepCheck;
            this.IntValue = Value;
            m_default = m_value;
        }

        public NumValueAttribute(double Value, double max, double min, double step, int fraction, bool rangeCheck, bool stepCheck)
        {
            DoubleMax = max;
            DoubleMin = min;
            DoubleStep = step;
            this.Fraction = fraction;
            this.RangeCheck = rangeCheck;
            this.StepCheck = stepCheck;
            this.DoubleValue = Value;
            m_default = m_value;
        }

        /// <summary>
        /// Range and step checks on.
        /// </summary>
        public NumValueAttribute(double Value, double max, double min, double step, int fraction)
            : this(Value, max, min, step, fraction, true, true)
        {
        }
        #endregion 

        #region Public methods

        /// <summary>
        /// Get or set flag to indicate that whether value  is modified
        /// </summary>
        public bool ValueChanged
        {
            get { return m_valueChanged; }
            set { m_valueChanged = value; }
        }
         
        /// <summary>
        /// Check or uncheck range check
        /// </summary>       
        public bool RangeCheck
        {
            get { return m_rangeCheck; }
            set { m_rangeCheck = value; }
        }
        /// <summary>
        /// Check or uncheck step check
        /// </summary>
        public bool StepCheck
        {
            get { return m_stepCheck; }
            set
            {
                m_stepCheck = value;
                // Step snapping is measured from Min and is only done inside the range check, so
                // turning step check on also turns range check on. Turning step check off leaves
                // range check on.
                if (m_stepCheck) m_rangeCheck = true;
            }
        }
        #region Value
        public decimal Value
        {
            get
            {
                return m_value;
            }
            set
            {

                decimal newValue = value;
                // The value is clamped first and snapped second. The snap can move it above Max:
                // with Min 0, Max 10 and Step 3, an input of 10 gives 10/3 = 3.33, which rounds to
                // 3 steps, giving 9; an input of 11 would also give 9.
                if (m_rangeCheck)
                {

                    if (newValue > m_maxLimit)
                    {
                        newValue = m_maxLimit;
                    }
                    if (newValue < m_minLimit)
                    {
                        newValue = m_minLimit;
                    }
                    if (m_stepCheck)
                    {
                        // decimal.ToInt64 truncates toward zero. Because newValue is already at
                        // least Min, this rounds down to the step below: with Min 1, Step 0.5 and
                        // input 2.7, (2.7-1)/0.5 = 3.4, so 3 steps and 2.5. A Step of zero throws
                        // DivideByZeroException.
                        decimal stepNumber = decimal.ToInt64((newValue - m_minLimit) / m_step);
                        newValue = stepNumber * m_step + m_minLimit;
                    }
                }
                // An equal value leaves ValueChanged and the default untouched. A different one
                // sets the flag and also moves the default.
                if (m_value != newValue)
                {
                    ValueChanged = true;
                    m_value = newValue;
                    m_default = m_value;
                }
            }
        }

        /// <summary>
        /// Get or set value as integer type
        /// </summary>
        public int IntValue
        {
            get
            {
                // The cast truncates the fraction: 2.9 reads as 2.
                return (int)Value;
            }
            set
            {
                Value = System.Convert.ToDecimal(value);

            }
        }

        /// <summary>
        /// Get or set value as long integer type
        /// </summary>
        public long LongValue
        {
            get
            {
                return (long)Value;
            }
            set
            {
                Value = System.Convert.ToDecimal(value);

            }
        }

        /// <summary>
        /// Get or set value as double type
        /// </summary>
        public double DoubleValue
        {
            get
            {
                return System.Convert.ToDouble(Value);
            }
            set
            {
                Value = System.Convert.ToDecimal(value);
            }
        }
        #endregion

        #region Max

        public decimal Max
        {
            get
            {
                return m_maxLimit;
            }
            set
            {
                m_maxLimit = value;
            }
        }


        /// <summary>
        /// Get or set max value as integer type
        /// </summary>
        public int IntMax
        {
            get
            {
                return (int)Max;
            }
            set
            {
                Max = System.Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Get or set max value as double type
        /// </summary>
        public double DoubleMax
        {
            get
            {

                return System.Convert.ToDouble(Max);
            }
            set
            {
                Max = System.Convert.ToDecimal(value);
            }
        }
        #endregion

        #region Min
        public decimal Min
        {
            get
            {
                return m_minLimit;
            }
            set
            {
                m_minLimit = value;

            }
        }


        /// <summary>
        /// Get or set min value as integer type
        /// </summary>
        public int IntMin
        {
            get
            {
                return (int)Min;
            }
            set
            {
                Min = System.Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Get or set min value as double type
        /// </summary>
        public double DoubleMin
        {
            get
            {
                return System.Convert.ToDouble(Min);
            }
            set
            {
                Min = System.Convert.ToDecimal(value);
            }
        }

        #endregion

        #region step

        public decimal Step
        {
            get
            {
                return m_step;
            }
            set
            {
                m_step = value;
            }
        }



        /// <summary>
        /// Get or set step as integer type
        /// </summary>
        public int IntStep
        {
            get
            {
                return (int)Step;
            }
            set
            {
                Step = System.Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Get or set step as double type
        /// </summary>
        public double DoubleStep
        {
            get
            {
                return System.Convert.ToDouble(Step);
            }
            set
            {
                Step = System.Convert.ToDecimal(value);
            }
        }
        #endregion
        /// <summary>
        /// Get or set decimal fraction digits
        /// </summary>
        public int Fraction
        {
            get
            {
                return m_fraction;
            }
            set
            {
                m_fraction = value;
            }
        }

        #endregion
        #region Overridden methods

        public override string ToString()
        {

            // A fresh NumberFormatInfo uses invariant separators, so the text is culture
            // independent; "F" with NumberDecimalDigits = Fraction gives, for example, 3.14159
            // with Fraction 2 as "3.14".
            NumberFormatInfo numFormat = new NumberFormatInfo();
            numFormat.NumberDecimalDigits = m_fraction;
            return m_value.ToString("F", numFormat);
        }

        /// <summary>
        /// Gets Value of double type
        /// </summary>
        public double ToDouble()
        {
            return System.Convert.ToDouble(m_value);
        }

        /// <summary>
        /// Gets Value of integer type
        /// </summary>
        public int ToInt()
        {
            // Convert.ToInt32 rounds to nearest with ties to even (2.5 gives 2), unlike IntValue,
            // which truncates.
            return System.Convert.ToInt32(m_value);
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // The clone passes through the decimal constructor, so Value is clamped again under
            // the copied limits; the clone's ValueChanged starts as true and its default equals
            // its value.
            return new NumValueAttribute(this.Value, this.Max, this.Min, this.Step, this.Fraction, this.RangeCheck, this.StepCheck);
        }

        #endregion
    }
}
