using System;

namespace Agilent.BasebandStudio.N5102
{
    public partial class N5102Control
    {
        /// <summary>
        /// Clips the clock rate to the limits of the current port, logic type, mapping and
        /// resampler state; a clip raises a ClippedTo status.
        /// </summary>
        /// <returns>
        /// Returns true if the value is clipped.
        /// </returns>
        unsafe bool limitClockRate()
        {
            double min_rate, max_rate;
            getClockRateLimits(&min_rate, &max_rate);

            double rate = limit(max_rate, min_rate, m_param.m_clockRate);
            bool clipped = (rate != m_param.m_clockRate);
            m_param.m_clockRate = rate;
            return clipped;
        }

        /// <summary>
        /// With the resampler on, the host rate is clipped to the resampler's 1 kHz..100 MHz;
        /// with it off the host rate follows the (already limited) breakout rate.
        /// </summary>
        /// <returns>
        /// Returns true if the value is clipped.
        /// </returns>
        bool limitHostRate()
        {
            if (N5102State.On != Resampler)
            {
                return false;
            }

            double rate = limit(100e6, 1e3, m_param.m_hostClockRate);
            bool clipped = (rate != m_param.m_hostClockRate);
            m_param.m_hostClockRate = rate;
            return clipped;
        }

        /// <summary>
        /// Makes the host (sample) rate follow a new clock rate or clocks per sample. Derived
        /// controls whose host rate is set elsewhere override this to keep it.
        /// </summary>
        protected virtual void CoupleHostClockRate(double clockRate, double clocksPerSample)
        {
            m_param.m_hostClockRate = clockRate / clocksPerSample;
        }
    }
}
