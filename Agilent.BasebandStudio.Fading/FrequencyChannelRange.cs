using System;

namespace Agilent.BasebandStudio.Fading
{
	/// <summary>Defines a range of frequency channels</summary>
	public sealed class FrequencyChannelRange
	{
		private int minValue;
		private int maxValue;

        /// <summary>Gets lower bound of range</summary>
        /// <value>Integer</value>
		public int MinValue
		{
			get { return minValue; }
		}

        /// <summary>Gets upper bound of range</summary>
        /// <value>Integer</value>
		public int MaxValue
		{
			get { return maxValue; }
		}


        /// <summary>Constructs a new instance of a FrequencyChannelRange</summary>
        /// <param name="minValue">Lower bound of range</param>
        /// <param name="maxValue">Upper bound of range</param>
		internal FrequencyChannelRange(int minValue, int maxValue)
		{
			// Both bounds are inclusive, so min equal to max is a valid range of one channel.
			if (maxValue < minValue)
				throw new ArgumentException("maxValue cannot be less than minValue");
			
			this.minValue = minValue;
			this.maxValue = maxValue;
		}


        /// <summary>Tests if frequency channel contained within range</summary>
        /// <param name="channel">Frequency channel to test</param>
        /// <returns>true if argument within inclusive range; else false.</returns>
		public bool Contains(Int32 channel)
		{
			return channel >= MinValue && channel <= MaxValue;
		}


        /// <summary>
        /// Either range's end lies in the other, or the other contains this range's minimum.
        /// Example: [10,20] against [5,25] has neither 5 nor 25 in [10,20], but 10 lies in [5,25].
        /// Ranges that share only an endpoint count as overlapping.
        /// </summary>
        internal bool OverlapsWith(FrequencyChannelRange range)
		{
            // By definition, a null range doesn't overlap with anything.
			if (range == null) return false;
			return Contains(range.MinValue) || Contains(range.maxValue) || range.Contains(MinValue);
		}

	}
}
