/*
 * Carries one status report of the N5102 control to event handlers as a kind and a text. The
 * constants are the fixed messages the control raises. N5102_DigBus_Device.pollStatusRegisters
 * sends N5102CableDisconnected when a status read fails, and otherwise builds its own text from
 * the new status bits.
 */
using System;

namespace Agilent.BasebandStudio.N5102
{
    /// <summary>
    /// Status report of the N5102 control: a status kind and its message text. The constants are
    /// the messages the control raises.
    /// </summary>
    public class N5102StatusEventArgs : EventArgs
    {
        /// <summary>
        /// ERROR is the only kind, so every report carries it.
        /// </summary>
        public enum AppStatusEnum
        {
            ERROR
        }

        public const string N5102CableDisconnected = "The N5102A is not connected. Check the cable to the N5101A card.";
        public const string N5102ClippedToUpper = "The value was clipped to its upper limit.";
        public const string N5102ClippedToLower = "The value was clipped to its lower limit.";
        public const string N5102FpgaNotUpgraded = "The N5102A FPGA images do not support the hardware trigger.";
        public const string N5102FreqConlictWithPhaseSetting = "Clock phases of 90 and 270 degrees need a clock rate from 10 MHz to 200 MHz; the phase was stepped back by 90 degrees.";
        public const string N5102SkewClippedToLimit = "The clock skew was set to the nearest step within its limit.";

        private AppStatusEnum m_status;
        private string m_message;

        /// <summary>
        /// Both values are stored as given and are read-only afterwards. A null message is not
        /// rejected.
        /// </summary>
        public N5102StatusEventArgs(AppStatusEnum status, string message)
        {
            m_status = status;
            m_message = message;
        }

        public AppStatusEnum Status
        {
            get { return m_status; }
        }

        public string Message
        {
            get { return m_message; }
        }
    }
}
