using System;

namespace Agilent.SignalStudio.Hardware
{
    /// <summary>
    /// Exception that is thrown when an instrument driver encounters an error.
    /// </summary>
    public class InstrumentException : ApplicationException
    {
        /// <summary>
        /// Creates an exception object.
        /// </summary>
        public InstrumentException()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Creates an exception object with the specified message.
        /// </summary>
        /// <param name="message">
        /// Text to be prepended to the exception message when it is rendered as a string.
        /// </param>
        public InstrumentException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates an exception object with the specified message, and another exception that was the underlying
        /// cause of this exception.
        /// </summary>
        /// <param name="message">Text to be prepended to the message in this exception.</param>
        /// <param name="innerException">Exception that was the underlying cause of this exception.</param>
        public InstrumentException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Exception that is thrown when an <strong>InstrumentManager</strong> for an instrument driver cannot connect to the instrument
    /// specified in its current configuration.
    /// </summary>
    public class InstrumentNotConnectedException : ApplicationException
    {
        /// <summary>
        /// Creates an exception object.
        /// </summary>
        public InstrumentNotConnectedException()
            : this(string.Empty)
        {
        }

        /// <summary>
        /// Creates an exception object with the specified message.
        /// </summary>
        /// <param name="message">
        /// Text to be prepended to the exception message when it is rendered as a string.
        /// </param>
        public InstrumentNotConnectedException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates an exception object with the specified message, and another exception that was the underlying
        /// cause of this exception.
        /// </summary>
        /// <param name="message">Text to be prepended to the message in this exception.</param>
        /// <param name="innerException">Exception that was the underlying cause of this exception.</param>
        public InstrumentNotConnectedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
