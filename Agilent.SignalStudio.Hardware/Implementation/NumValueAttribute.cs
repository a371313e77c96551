using System;
using System.Globalization;

namespace Agilent.SignalStudio.Hardware.Implementation
{
	/// <summary>
	/// Summary description for NumValueAttribute.
	/// </summary>
	[AttributeUsage(
		AttributeTargets.Property)]
	public class NumValueAttribute : Attribute, ICloneable
	{
		#region Internal Varibale

		protected decimal m_value;
		protected decimal m_default;
		private bool m_rangeCheck;
		private bool m_stepCheck;

		/// <summary>
		/// Min limit.
		/// </summary>
		protected decimal m_minLimit;
		/// <summary>
		/// Max limit.
		/// </summary>
		protected decimal m_maxLimit;
		/// <summary>
		/// Step length.
		/// </summary>
		protected decimal m_step;
		/// <summary>
		/// Number of fraction digits.
		/// </summary>
		protected int m_fraction;
		/// <summary>
		/// Starts true, and Value sets it again on every change; nothing in this class resets it to
		/// false.
		/// </summary>
		private bool m_valueChanged = true;
		#endregion

		#region Construct
		/// <summary>
		/// Empty construtor.
		/// </summary>
		public NumValueAttribute()
		{
			// A step of 1 keeps the step division valid if StepCheck is turned on later; range
			// checking stays off, so values pass through unchanged.
			m_step = 1;
			m_rangeCheck = false;
			m_stepCheck = false;
			m_value = 0.0M;
			m_default = m_value;
		}
		
		/// <summary>
		/// Default construtor.
		/// </summary>
		/// <param name="Value">
		///     Default value.
		/// </param>
		/// <param name="max">
		///     Max limit.
		/// </param>
		/// <param name="min">
		///     Min limit.
		/// </param>
		/// <param name="step">
		///     Step length.
		/// </param>
		/// <param name="fraction">
		///     Number of fraction digits.
		/// </param>
		/// <param name="rangeCheck">
		///     If limiting is need.
		/// </param>
		/// <param name="stepCheck">
		///     If should value be an int multiple of step.
		/// </param>
		public NumValueAttribute(decimal Value, decimal max, decimal min, decimal step, int fraction, bool rangeCheck, bool stepCheck)
		{
			// Limits and flags are assigned before Value so the default value itself is clamped
			// and snapped.
			Max = max;
			Min = min;
			Step = step;
			Fraction = fraction;
			RangeCheck = rangeCheck;
			// Turning StepCheck on also forces RangeCheck on; turning it off leaves RangeCheck as
			// it was.
			StepCheck = stepCheck;
			this.Value = Value;
			m_default = m_value;
		}

		/// <summary>
		/// Default construtor.
		/// </summary>
		/// <param name="Value">
		///     Default value.
		/// </param>
		/// <param name="max">
		///     Max limit.
		/// </param>
		/// <param name="min">
		///     Min limit.
		/// </param>
		/// <param name="step">
		///     Step length.
		/// </param>
		/// <param name="fraction">
		///     Number of fraction digits.
		/// </param>
		/// <param name="rangeCheck">
		///     If limiting is need.
		/// </param>
		/// <param name="stepCheck">
		///     If should value be an int multiple of step.
		/// </param>
		public NumValueAttribute(Int32 Value, Int32 max, Int32 min, Int32 step, int fraction, bool rangeCheck, bool stepCheck)
		{
			IntMax = max;
			IntMin = min;
			IntStep = step;
			Fraction = fraction;
			RangeCheck = rangeCheck;
			StepCheck = stepCheck;
			IntValue = Value;
			m_default = m_value;
		}

		/// <summary>
		/// Default construtor.
		/// </summary>
		/// <param name="Value">
		///     Default value.
		/// </param>
		/// <param name="max">
		///     Max limit.
		/// </param>
		/// <param name="min">
		///     Min limit.
		/// </param>
		/// <param name="step">
		///     Step length.
		/// </param>
		/// <param name="fraction">
		///     Number of fraction digits.
		/// </param>
		/// <param name="rangeCheck">
		///     If limiting is need.
		/// </param>
		/// <param name="stepCheck">
		///     If should value be an int multiple of step.
		/// </param>
		public NumValueAttribute(double Value, double max, double min, double step, int fraction, bool rangeCheck, bool stepCheck)
		{
			DoubleMax = max;
			DoubleMin = min;
			DoubleStep = step;
			Fraction = fraction;
			RangeCheck = rangeCheck;
			StepCheck = stepCheck;
			DoubleValue = Value;
			m_default = m_value;
		}

		#endregion

		/// <summary>
		/// If the value has been changed.
		/// </summary>
		public bool ValueChanged
		{
			get{return m_valueChanged;}
			set{m_valueChanged = value;}
		}

		/// <summary>
		/// If limiting is need.
		/// </summary>
		public bool RangeCheck
		{
			get{return m_rangeCheck;}
			set{m_rangeCheck = value;}
		}

		/// <summary>
		/// If should value be an int multiple of step.
		/// </summary>
		public bool StepCheck
		{
			get{return m_stepCheck;}
			set
			{
				m_stepCheck = value;
				// Snapping measures steps from the minimum, so it only makes sense with range
				// checking on.
				if (m_stepCheck) m_rangeCheck = true;
			}
		}

		/// <summary>
		///		Decimal value.
		/// </summary>
		public decimal Value
		{
			get
			{
				return m_value;
			}
			set
			{
				decimal val = value;
				if (m_rangeCheck)
				{
					// When Min is above Max, the Min clamp runs second and wins.
					if(val > m_maxLimit)
					{
						val = m_maxLimit;
					}
					if(val < m_minLimit)
					{
						val = m_minLimit;
					}
					if(m_stepCheck)
					{
						// ToInt64 truncates toward zero, so the value rounds down to a step above
						// Min. Example: Min -144, step 0.01, value -30.005 gives 11399 steps and
						// -30.01. A zero step throws DivideByZeroException.
						decimal largerStepNum = Decimal.ToInt64((val - m_minLimit) / m_step);
						val = largerStepNum * m_step + m_minLimit;
					}
				}
				if(m_value != val)
				{
					ValueChanged = true;
					m_value = val;
					// Every accepted change becomes the new default as well.
					m_default = m_value;
				}
			}
		}
		
		/// <summary>
		///		Int32 value.
		/// </summary>
		public Int32 IntValue
		{
			get
			{
				// The cast truncates the fraction and throws OverflowException outside the Int32
				// range.
				return (Int32)Value;
			}
			set
			{
				Value = Convert.ToDecimal(value);
			}
		}

		/// <summary>
		///		Int64 value.
		/// </summary>
		public Int64 LongValue
		{
			get
			{
				return (Int64)Value;
			}
			set
			{
				Value = Convert.ToDecimal(value);
			}
		}

		/// <summary>
		///		Double value.
		/// </summary>
		public Double DoubleValue
		{
			get
			{
				return Convert.ToDouble(Value);
			}
			set
			{
				// Converting a double to decimal throws OverflowException for NaN, infinity or
				// magnitudes beyond decimal range.
				Value = Convert.ToDecimal(value);
			}
		}

		/// <summary>
		/// Max limit.
		/// </summary>
		public decimal Max
		{
			get{return m_maxLimit;}
			set{m_maxLimit = value;}
		}

		/// <summary>
		/// Int32 Max limit.
		/// </summary>
		public Int32 IntMax
		{
			get{return (Int32)Max;}
			set{Max = Convert.ToDecimal(value);}
		}

		/// <summary>
		/// Double Max limit.
		/// </summary>
		public Double DoubleMax
		{
			get{return Convert.ToDouble(Max);}
			set{Max = Convert.ToDecimal(value);}
		}

		/// <summary>
		/// Min limit.
		/// </summary>
		public decimal Min
		{
			get{return m_minLimit;}
			set{m_minLimit = value;}
		}

		/// <summary>
		/// Int32 Min limit.
		/// </summary>
		public Int32 IntMin
		{
			get{return (Int32)Min;}
			set{Min = Convert.ToDecimal(value);}
		}

		/// <summary>
		/// Double Min limit.
		/// </summary>
		public Double DoubleMin
		{
			get{return Convert.ToDouble(Min);}
			set{Min = Convert.ToDecimal(value);}
		}

		/// <summary>
		/// Step length.
		/// </summary>
		public decimal Step
		{
			get{return m_step;}
			set{m_step = value;}
		}

		/// <summary>
		/// Int32 Step length.
		/// </summary>
		public Int32 IntStep
		{
			get{return (Int32)Step;}
			set{Step = Convert.ToDecimal(value);}
		}

		/// <summary>
		/// Double Step length.
		/// </summary>
		public Double DoubleStep
		{
			get{return Convert.ToDouble(Step);}
			set{Step = Convert.ToDecimal(value);}
		}

		/// <summary>
		/// Number of fraction digits.
		/// </summary>
		public int Fraction
		{
			get{return m_fraction;}
			set{m_fraction = value;}
		}
		
		#region Override method

		/// <summary>
		/// Convert to string.
		/// </summary>
		public override string ToString()
		{
			NumberFormatInfo nfi = new NumberFormatInfo();
			nfi.NumberDecimalDigits = m_fraction;
			// "F" with these digits rounds for display only; the stored value keeps its precision.
			// Example: 0.0125 with Fraction 2 shows "0.01".
			return m_value.ToString("F", nfi);
		}

		#endregion

		#region To-Double-From-Double functions

		/// <summary>
		/// To Double.
		/// </summary>
		public double ToDouble()
		{
			return Convert.ToDouble(m_value);
		}

		/// <summary>
		/// To Int32.
		/// </summary>
		public int ToInt()
		{
			return Convert.ToInt32(m_value);
		}

		#endregion

		#region ICloneable Members

		/// <summary>
		/// Clone oneself.
		/// </summary>
		public object Clone()
		{
			// The clone's default becomes the current value, not the original default.
			return new NumValueAttribute(this.Value, this.Max, this.Min, this.Step, this.Fraction, this.RangeCheck, this.StepCheck);
		}

		#endregion
	}
}
