using System;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    /// <summary>
    /// The call request inside an interceptor is to be done, 
    /// and this attribute is assigned to the method defined.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property,
        AllowMultiple = true)]
    public abstract class CallAttribute : Attribute
    {

        #region Fields

        /// <summary>
        /// This is the name of the interceptor method to call. It is stored exactly as passed, null
        /// included.
        /// </summary>
        private string methodName;

        #endregion

        #region Properties

        /// <summary>
        /// Get a method name.
        /// </summary>
        public string MethodName
        {
            get { return methodName; }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="methodName">Name defined in an interception class.</param>
        public CallAttribute(string methodName)
        {
            // AllowMultiple on the attribute lets one member carry several call requests, each
            // naming a different interceptor method.
            this.methodName = methodName;
        }

        #endregion
    }

    /// <summary>
    /// The call request inside an interceptor is to be done, 
    /// and this attribute is assigned to the method defined.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property,
        AllowMultiple = true)]
    public class PreCallAttribute : CallAttribute
    {
        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="methodName">Name defined in an interception class.</param>
        public PreCallAttribute(string methodName)
            : base(methodName)
        {
        }

        #endregion
    }
}
