/*
 * Serializable ArgumentException subtype that offers the standard set of exception constructors.
 */
using System;
using System.Runtime.Serialization;

namespace Agilent.SignalStudio.PropertySupport
{
    [Serializable]
    public class MemberNotFoundException : ArgumentException
    {
        public MemberNotFoundException(string message, string paramName)
            : base(message, paramName)
        {
        }

        /// <summary>
        /// The parameter name is set to an empty string here, and the parameterless form below also
        /// uses an empty message.
        /// </summary>
        public MemberNotFoundException(string message) : base(message, String.Empty) { }

        public MemberNotFoundException() : base(String.Empty) { }

        public MemberNotFoundException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The serializer needs this constructor to rebuild the exception, since the class is
        /// marked Serializable.
        /// </summary>
        protected MemberNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
