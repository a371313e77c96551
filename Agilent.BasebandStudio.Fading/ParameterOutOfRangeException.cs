using System;

namespace Agilent.BasebandStudio.Fading
{
    /// <summary>
    /// The exception that is thrown when the value of an argument is outside
    /// the allowable range of values as defined by the invoked method.
    /// </summary>
    public class ParameterOutOfRangeException : ArgumentOutOfRangeException
    {
        /// <summary>
        /// The suggested value is set only through the constructors. Both constructors mark it as
        /// present, even when the value passed is null.
        /// </summary>
        private object _suggestedValue = 0;
        private bool _hasSuggestedValue = false;

        /// <overloads>
        /// Initializes a new instance of the
        /// <see cref="Agilent.BasebandStudio.Fading.ParameterOutOfRangeException"/>
        /// class.
        /// </overloads>
        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Agilent.BasebandStudio.Fading.ParameterOutOfRangeException"/>
        /// class.
        /// </summary>
        /// <param name="parameterName">The name of the parameter that caused
        /// this exception.</param>
        /// <param name="suggestedValue">A valid value for the parameter.</param>
        /// <param name="actualValue">The value found not to be within the valid
        /// range of values for the given parameter.</param>
        public ParameterOutOfRangeException(string parameterName,
            object suggestedValue, object actualValue)
            : base(parameterName, actualValue, String.Format("{0} is out of range", parameterName))
        {
            _suggestedValue = suggestedValue;
            _hasSuggestedValue = true;
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="Agilent.BasebandStudio.Fading.ParameterOutOfRangeException"/>
        /// class.
        /// </summary>
        /// <param name="parameterName">The name of the parameter that caused
        /// this exception.</param>
        /// <param name="suggestedValue">A valid value for the parameter.</param>
        /// <param name="actualValue">The value found not to be within the valid
        /// range of values for the given parameter.</param>
        /// <param name="message">The message that describes the error.</param>
        public ParameterOutOfRangeException(string parameterName,
            object suggestedValue, object actualValue, string message)
            : base(parameterName, actualValue, message)
        {
            _suggestedValue = suggestedValue;
            _hasSuggestedValue = true;
        }

        /// <summary>
        /// Query whether a suggested value is available for the parameter
        /// that caused this exception.
        /// </summary>
        public bool HasSuggestedValue
        {
            get
            {
                return _hasSuggestedValue;
            }
        }

        /// <summary>
        /// A valid value for the parameter that caused this exception.
        /// </summary>
        public object SuggestedValue
        {
            // Throws ApplicationException when no suggested value is present. Check
            // HasSuggestedValue before reading this.
            get
            {
                if (!HasSuggestedValue)
                {
                    throw new ApplicationException(
                        "ParameterOutOfRangeException does not"
                        + " have a suggested value");
                }
                return _suggestedValue;
            }
        }
    }
}
