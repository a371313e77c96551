using System.Reflection;

namespace Agilent.SignalStudio.DynamicProxy
{
    /// <summary>
    /// Identifies a method call and supports reinvocation of the method 
    /// </summary>
    public class MethodContext
    {
        #region Fields

        private object target;
        private MethodInfo method;
        /// <summary>
        /// The array is stored without copying, so changes made through Parameter are seen by
        /// whoever passed it in, and the other way round.
        /// </summary>
        private object[] parameter;

        private object returnValue;

        private object proxy;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the target obejct
        /// </summary>
        public object Target
        {
            get { return target; }
        }

        /// <summary>
        /// Gets the MethodInfo of the method
        /// </summary>
        public MethodInfo Method
        {
            get { return method; }
        }

        /// <summary>
        /// Gets the parameter given to the method
        /// </summary>
        public object[] Parameter
        {
            get { return parameter; }
        }

        /// <summary>
        /// Gets the return value after the method call
        /// </summary>
        public object ReturnValue
        {
            get { return returnValue; }
        }

        /// <summary>
        /// Gets the proxy that intercepts the call
        /// </summary>
        public object Proxy
        {
            get { return proxy; }
        }

        /// <summary>
        /// Gets or sets whether the call made by the interceptor requires a tree view update
        /// </summary>
        public bool UpdateTreeView { get; set; }

        /// <summary>
        /// Initializes a new instance of <see cref="MethodContext"/>
        /// </summary>
        public MethodContext()
        {
        }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of <see cref="MethodContext"/>
        /// </summary>
        /// <param name="target">The target object</param>
        /// <param name="method">The called method</param>
        /// <param name="parameter">The parameter of the method</param>
        /// <param name="returnValue">The return value of the method call</param>
        /// <param name="proxy">The proxy that intercepts the call</param>
        public MethodContext(
            object target,
            MethodInfo method,
            object[] parameter,
            object returnValue,
            object proxy)
        {
            this.target = target;
            this.method = method;
            this.parameter = parameter;
            // This is null when the context is built before the call completes, and also for void
            // methods.
            this.returnValue = returnValue;
            // Target holds the real object and Proxy the intercepting wrapper; calling Method on
            // Proxy goes through interception again.
            this.proxy = proxy;
        }

        
    }
}
