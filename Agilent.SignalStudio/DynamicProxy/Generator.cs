using System;

namespace Agilent.SignalStudio.DynamicProxy
{
    #region generator class

    /// <summary>
	/// generator is <c>abstract</c> class.
	/// </summary>
	public abstract class Generator
	{
		/// <summary>
		/// The counter is static, so proxy numbering is shared across all generators.
		/// </summary>
		private	Mark mark;
		private	static int typeCount = 1;
        private HashtableTwo hashTwo = new HashtableTwo();

        protected static int TypeCount
        {
            get { return typeCount; }
            set { typeCount = value; }
        }

        protected Mark  Mark { get { return mark; } }

        protected Generator(Mark mark)
		{
			this.mark = mark;
        }

        /// <summary>
        /// Passing an empty name makes CreateType generate one.
        /// </summary>
        public Type GetType(Type targetType, Type interceptorType)
        {
            return GetType(targetType, interceptorType, String.Empty);
        }

        /// <summary>
        /// Create a proxy class type that inherits from another class.
        /// </summary>
        public Type GetType(Type targetType, Type interceptorType, string proxyName)
        {
            if (targetType == null) throw new ArgumentNullException("targetType");
            if (interceptorType == null) throw new ArgumentNullException("interceptorType");
            if (proxyName == null) throw new ArgumentNullException("proxyName");

            // The type is cached for each (target, interceptor) type pair. Later calls return the
            // cached type and ignore proxyName.
            Type    type = hashTwo[targetType, interceptorType] as Type;
            if (type == null)
            {
                type = CreateType(targetType, interceptorType, proxyName);
                hashTwo[targetType, interceptorType] = type;
            }

            return type;
        }

		/// <summary>
		/// abstract method, which is child class implements.
		/// </summary>
		protected abstract Type CreateType(Type targetType, Type interceptorType, string proxyName);

		/// <summary>
		/// Create a new instance of proxy;
		/// </summary>
		/// <param name="target">target object.</param>
		/// <param name="interceptor">instance of interceptor.</param>
        public abstract object CreateInstance(object target, object interceptor);
	}
    #endregion

    #region code generator

    /// <summary>
    /// Builds a CodeDom declaration of a proxy class.
    /// </summary>
    public class CodeGenerator : Generator
    {
        /// <summary>
        /// Namespace used in C# file
        /// </summary>
        private System.CodeDom.CodeNamespace codeNamespace;

        /// <summary>
        /// Constructor
        /// </summary>
        public CodeGenerator() : this(Mark.Name)
        {
        }

        /// <summary>
        /// Constructor of CodeGenerator. 
        /// </summary>
        public CodeGenerator(Mark mark) : base(mark)
        {
            this.codeNamespace = new System.CodeDom.CodeNamespace("Agilent.SignalStudio.DynamicProxy");
            this.codeNamespace.Imports.Add(new System.CodeDom.CodeNamespaceImport("Agilent.SignalStudio"));
            this.codeNamespace.Imports.Add(new System.CodeDom.CodeNamespaceImport("System"));
            this.codeNamespace.Imports.Add(new System.CodeDom.CodeNamespaceImport("System.Reflection"));
            this.codeNamespace.Imports.Add(new System.CodeDom.CodeNamespaceImport("System.ComponentModel"));
        }

        public override object CreateInstance(object target, object interceptor)
        {
            if (target == null) throw new ArgumentNullException("target");
            if (interceptor == null) throw new ArgumentNullException("interceptor");
            
            // The proxy type must have a constructor that takes (target, interceptor) in that
            // order.
            Type type = GetType(target.GetType(), interceptor.GetType());

            return Activator.CreateInstance(type, new object[] {target, interceptor});
        }

        /// <summary>
        /// Create a proxy class type that inherits from another class.
        /// </summary>
        protected override Type CreateType(Type targetType, Type interceptorType, string proxyName)
        {
            //
            // Verify target type.
            //
            if (targetType.IsNotPublic)
            {
                string instring = String.Format(System.Globalization.CultureInfo.InvariantCulture, "target is not a public class.");
                throw new InvalidOperationException(instring);
            }
    
            string name = targetType.Name;
            //
            // Creates an instance of the CodeTypeDeclaration class using the specified name.
            //
            if (proxyName == null || proxyName == String.Empty)
            {
                // The lock is taken on this instance, but the counter is static, so two generators
                // can still update it at the same time. The read on the next line also happens
                // outside the lock.
                lock (this) TypeCount++;
                proxyName = "Proxy" + name + TypeCount.ToString();
            }

            System.CodeDom.CodeTypeDeclaration codeType = new System.CodeDom.CodeTypeDeclaration(proxyName);
            codeType.BaseTypes.Add(targetType);

            return null;
        }
    }
    #endregion
}
