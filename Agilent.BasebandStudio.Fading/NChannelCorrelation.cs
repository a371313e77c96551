/*
 * Holds an 8-by-8 symmetric matrix of channel correlation coefficients, with the diagonal fixed at
 * 1.0, plus an enable flag. Changes to a coefficient or to the flag notify the owning
 * FadingSimulation through RaiseModified. Turning this correlation on turns off the owner's
 * DualChannelCorrelation.
 */
using System;

namespace Agilent.BasebandStudio.Fading
{
    /// <summary>
    /// An NxN matrix of correlation coefficients for <see cref="FadingSimulation"/> containing
    /// more than 2 <see cref="Channel">Channels</see> which represent a correlated
    /// fading simulation.
    /// </summary>
    [Serializable]
    public sealed class NChannelCorrelation
    {
        readonly private FadingSimulation fadingSimulation;

        /// <summary>
        /// Indices run 0 to 7; any other index throws IndexOutOfRangeException from the array
        /// itself.
        /// </summary>
        private double[,] coefficients = new double[8, 8];
        private bool enabled = false;

        /// <summary>
        /// true if NChannelCorrelation is enabled, else false.
        /// </summary>
        public bool Enabled
        {
            get 
            {
                return enabled;
            }
            set
            {
                // Only a real change raises the modified notification, so setting the same value
                // again does nothing.
                if (value != enabled)
                {
                    enabled = value; 
                    RaiseModified();

                    // Only enabling touches dual-channel correlation; disabling leaves it as it
                    // is.
                    if (enabled)
                    {
                        fadingSimulation.DualChannelCorrelation.Enabled = false;
                    }
                }
            }
        }

        #region Construction

        internal NChannelCorrelation(FadingSimulation owner)
        {
            if (owner == null)
            {
                string message = "Cannot create NChannelCorrelation object for null FadingSimulation";
                throw new ArgumentNullException("owner", message);
            }

            fadingSimulation = owner;

            // Diagonal cells start at 1.0, and off-diagonal cells stay at their default of 0.0.
            for (int i = 0; i < coefficients.GetLength(0); i++)
            {
                coefficients[i,i] = 1.0;
            }
        }
        
        internal NChannelCorrelation(FadingSimulation owner, NChannelCorrelation original)
        {
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }

            if (original == null)
            {
                throw new ArgumentNullException("original");
            }

            fadingSimulation = owner;

            // Cloning gives this copy its own array of doubles, so later edits do not reach the
            // original.
            coefficients = (double[,])original.coefficients.Clone();

            // The field is set directly rather than through Enabled, so copying raises no
            // notification and leaves dual-channel correlation untouched.
            this.enabled = original.enabled;
        }
        
        #endregion
        
        #region Properties

        /// <summary>
        /// Safe to just index NChannelCorrelationCoefficients
        /// </summary>
        public double this[int channelA, int channelB]
        {
            get
            {
                return coefficients[channelA, channelB];
            }
            set
            {
                // The range check comes first, so 1.5 is rejected even on the diagonal.
                if (value < 0.0 || value > 1.0)
                {
                    string message = "Correlation coefficient value must be greater than " +
                        "or equal to zero and less than or equal to one.";
                    throw new ArgumentOutOfRangeException("value", message);
                }

                if (channelA == channelB && value != 1.0)
                {
                    throw new ArgumentException("Correlation of a channel to itself is " +
                        "always 1.");
                }
                // Both mirror cells are written to keep the matrix symmetric: setting [1,3] to 0.4
                // also sets [3,1] to 0.4.
                coefficients[channelA, channelB] = value;
                coefficients[channelB, channelA] = value;

                RaiseModified();
            }
        }
        
        #endregion

        #region Utility Methods

        private void RaiseModified()
        {
            if (fadingSimulation != null)
            {
                fadingSimulation.RaiseModified();
            }
        }

        #endregion 
    }
}
