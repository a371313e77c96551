/*
 * Passes a single on/off flag with an event. The flag starts true unless the constructor is given
 * a value, and any handler can change it afterward through the public setter.
 */
using System;

namespace Agilent.SignalStudio.PropertySupport
{
    /// <summary>
    ///     Event arguments for hint enabled value changed.
    /// </summary>
    public class EnabledValueChangedEventArgs : EventArgs
    {
        private bool enabled;

        public bool Enabled
        {
            set
            {
                enabled = value;
            }
            get
            {
                return enabled;
            }
        }

        /// <summary>
        /// Chains to the bool constructor with true, so the flag starts enabled.
        /// </summary>
        public EnabledValueChangedEventArgs() : this(true)
        {
        }
        public EnabledValueChangedEventArgs(bool defaultEnabledValue)
        {
            enabled = defaultEnabledValue;
        }

    }
}
