using System;
using System.Collections;
using System.Reflection;
using System.ComponentModel;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    /// <summary>
    /// Method implementation creator.
    /// </summary>
    internal abstract class MethodCreator
    {
        #region Fields

        /// <summary>
        /// Hash collections of AttributeCollection.
        /// </summary>
        protected Hashtable hashCollection = new Hashtable();

        /// <summary>
        /// Proxies use the Name interception point until a caller or a derived class sets Mark.
        /// </summary>
        private Mark mark = Mark.Name;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the interception point.
        /// </summary>
        public Mark Mark
        {
            get { return mark; }
            set { mark = value; }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public MethodCreator()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a method.
        /// </summary>
        /// <param name="item">
        ///		Method information.
        /// </param>
        /// <returns>
        /// An instance of <see cref="MethodBuilder"/> 
        /// that created the proxy method.
        /// </returns>
        public abstract MethodBuilder Create(MethodInfo item);

        #region Protected Methods

        /// <summary>
        /// Creates the hashtable the collection is cached.
        /// This needs to be called from the constructor of a derived class.
        /// </summary>
        /// <param name="targetMethods">
        ///		<see cref="MethodInfo"/> array of the target.
        /// </param>
        /// <param name="interceptorMethods">
        ///		<see cref="MethodInfo"/> array of the interceptor.
        /// </param>
        protected void MakeHashCollection(
            MethodInfo[] targetMethods,
            MethodInfo[] interceptorMethods)
        {
            // Each target method's attributes are cached under its MethodInfo key, so later
            // lookups read the table instead of reflecting again.
            foreach (MethodInfo mi in targetMethods)
            {
                // Passing true also returns attributes inherited from overridden base methods.
                Attribute[] atts = 
                    mi.GetCustomAttributes(typeof(Attribute), true) as Attribute[];
                // The indexer overwrites instead of throwing, so a method listed twice keeps a
                // single entry.
                hashCollection[mi] = new AttributeCollection(atts);
            }

            // Interceptor methods go into the same table as target methods. A MethodInfo present
            // in both arrays ends up with one entry holding the same attributes.
            foreach (MethodInfo mi in interceptorMethods)
            {
                Attribute[] atts = 
                    mi.GetCustomAttributes(typeof(Attribute), true) as Attribute[];
                hashCollection[mi] = new AttributeCollection(atts);
            }
        }

        /// <summary>
        /// Searches for the method to be used in the proxy or null
        /// from the specified method information of the specified interceptor
        /// before target method invocation.
        /// </summary>
        /// <param name="target">
        ///		Target method information.
        /// </param>
        /// <param name="interceptors">
        ///		Method information array of the interceptor.
        /// </param>
        /// <param name="table">
        ///		<see cref="DataTable"/> to be used at the time of proxy creation.
        /// </param>
        /// <returns>
        ///		An instance of <see cref="IEmitter"/>.
        /// </returns>
        protected IEmitter GetBestMatchPre(
            MethodInfo target,
            ArrayList interceptors, 
            DataTable table)
        {
            // A null list throws, while an empty list falls through and returns null.
            if (interceptors == null)
            {
                throw new ArgumentNullException("interceptors");
            }

            // The first interceptor that yields an emitter wins, so list order decides which one
            // is used. Each item must be a MethodInfo, or the cast throws InvalidCastException.
            foreach (MethodInfo interceptor in interceptors)
            {
                IEmitter emitter = GetEmitterPre(target, interceptor, table);
                if (emitter != null)
                {
                    return emitter;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches for the method to be used in the proxy or null
        /// from the specified method information of the specified interceptor
        /// when the target method is replaced.
        /// </summary>
        /// <param name="target">
        ///		Target method information.
        /// </param>
        /// <param name="interceptors">
        ///		Method information array of the interceptor.
        /// </param>
        /// <param name="table">
        ///		<see cref="DataTable"/> to be used at the time of proxy creation.
        /// </param>
        /// <returns>
        ///		An instance of <see cref="IEmitter"/>.
        /// </returns>
        protected IEmitter GetBestMatchReplace(
            MethodInfo target,
            ArrayList interceptors,
            DataTable table)
        {
            if (interceptors == null)
            {
                throw new ArgumentNullException("interceptors");
            }

            // The first match in list order wins here too.
            foreach (MethodInfo interceptor in interceptors)
            {
                IEmitter emitter = GetEmitterReplace(target, interceptor, table);
                if (emitter != null)
                {
                    return emitter;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches for the method to be used in the proxy or null
        /// from the specified method information of the specified interceptor
        /// after target method invocation.
        /// </summary>
        /// <param name="target">
        ///		Target method information.
        /// </param>
        /// <param name="interceptors">
        ///		Method information array of the interceptor.
        /// </param>
        /// <param name="table">
        ///		<see cref="DataTable"/> to be used at the time of proxy creation.
        /// </param>
        /// <returns>
        ///		An instance of <see cref="IEmitter"/>.
        /// </returns>
        protected IEmitter GetBestMatchPost(
            MethodInfo target,
            ArrayList interceptors, 
            DataTable table)
        {
            if (interceptors == null)
            {
                throw new ArgumentNullException("interceptors");
            }

            // The first match in list order wins here too.
            foreach (MethodInfo interceptor in interceptors)
            {
                IEmitter emitter = GetEmitterPost(target, interceptor, table);
                if (emitter != null)
                {
                    return emitter;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches the matching method from the specified method information 
        /// and the argument of the specified interceptor
        /// before target method invocation, 
        /// and creates an instance of <see cref="IEmitter"/>.
        /// </summary>
        /// <param name="target">
        ///		<see cref="MethodInfo"/> of the target
        /// </param>
        /// <param name="interceptor">
        ///		<see cref="MethodInfo"/> of the interceptor
        /// </param>
        /// <param name="table">
        ///		<see cref="DataTable"/> to be used at the time of proxy creation.
        /// </param>
        /// <returns>
        ///		An instance of <see cref="IEmitter"/>, or 
        ///		null if no matching methods are found.
        /// </returns>
        protected IEmitter GetEmitterPre(
            MethodInfo target,
            MethodInfo interceptor,
            DataTable table)
        {
            IEmitter emitter = null;

            // Before the call, only void interceptors qualify, and the target's return type is not
            // consulted.
            if (interceptor.ReturnType == typeof(void))
            {
                emitter = CreateEmitter(target, interceptor, table);
            }

            return emitter;
        }

        /// <summary>
        /// Searches the matching method from the specified method information 
        /// and the argument of the specified interceptor
        /// when the target method is replaced,
        /// and creates an instance of <see cref="IEmitter"/>.
        /// </summary>
        /// <param name="target">
        ///		<see cref="MethodInfo"/> of the target
        /// </param>
        /// <param name="interceptor">
        ///		<see cref="MethodInfo"/> of the interceptor
        /// </param>
        /// <param name="table">
        ///		<see cref="DataTable"/> to be used at the time of proxy creation.
        /// </param>
        /// <returns>
        ///		An instance of <see cref="IEmitter"/>, or 
        ///		null if no matching methods are found.
        /// </returns>
        protected IEmitter GetEmitterReplace(
            MethodInfo target,
            MethodInfo interceptor,
            DataTable table)
        {
            IEmitter emitter = null;

            // A void target can only be replaced by a void interceptor.
            if (target.ReturnType == typeof(void))
            {
                if (interceptor.ReturnType == typeof(void))
                {
                    emitter = CreateEmitter(target, interceptor, table);
                }
            }
            else if (
                target.ReturnType != typeof(object) &&
                target.ReturnType.IsAssignableFrom(interceptor.ReturnType))
            {
                // A typed target accepts an interceptor whose return type is assignable to it. For
                // example, a target returning Stream accepts an interceptor returning
                // MemoryStream.
                emitter = CreateEmitter(target, interceptor, table);
            }
            else if (interceptor.ReturnType == typeof(object))
            {
                // This branch is reached for object targets and for typed targets without an
                // assignable interceptor. An interceptor returning object matches any non-void
                // target here, but a void interceptor never does.
                emitter = CreateEmitter(target, interceptor, table);
            }

            return emitter;
        }

        /// <summary>
        /// Searches the matching method from the specified method information 
        /// and the argument of the specified interceptor
        /// after target method invocation,
        /// and creates an instance of <see cref="IEmitter"/>.
        /// </summary>
        /// <param name="target">
        ///		<see cref="MethodInfo"/> of the target
        /// </param>
        /// <param name="interceptor">
        ///		<see cref="MethodInfo"/> of the interceptor
        /// </param>
        /// <param name="table">
        ///		<see cref="DataTable"/> to be used at the time of proxy creation.
        /// </param>
        /// <returns>
        ///		An instance of <see cref="IEmitter"/>, or 
        ///		null if no matching methods are found.
        /// </returns>
        protected IEmitter GetEmitterPost(
            MethodInfo target,
            MethodInfo interceptor,
            DataTable table)
        {
            IEmitter emitter = null;

            // After the call, a void target again needs a void interceptor.
            if (target.ReturnType == typeof(void))
            {
                if (interceptor.ReturnType == typeof(void))
                {
                    emitter = CreateEmitter(target, interceptor, table);
                }
            }
            else if (target.ReturnType == typeof(object))
            {
                // An object target accepts only an interceptor that returns object. No narrower
                // type qualifies, unlike in the replace case.
                if (interceptor.ReturnType == typeof(object))
                {
                    emitter = CreateEmitter(target, interceptor, table);
                }
            }
            else if (
                target.ReturnType.IsAssignableFrom(interceptor.ReturnType) ||
                interceptor.ReturnType == typeof(object) ||
                interceptor.ReturnType == typeof(void))
            {
                // A typed target accepts an assignable interceptor, one returning object, or one
                // returning void. Void is allowed here but not in the replace case.
                emitter = CreateEmitter(target, interceptor, table);
            }

            return emitter;
        }

        /// <summary>
        /// Creates an instance of <see cref="IEmitter"/> 
        /// from the specified method of the target and interceptor.
        /// </summary>
        /// <param name="target">
        ///		<see cref="MethodInfo"/> of the target
        /// </param>
        /// <param name="interceptor">
        ///		<see cref="MethodInfo"/> of the interceptor
        /// </param>
        /// <param name="table">
        ///		<see cref="DataTable"/> to be used at the time of proxy creation.
        /// </param>
        /// <returns>
        ///		An instance of <see cref="IEmitter"/>.
        /// </returns>
        protected abstract IEmitter CreateEmitter(
            MethodInfo target,
            MethodInfo interceptor,
            DataTable table);

        #endregion

        #endregion

        #region MethodHash

        /// <summary>
        /// Hash table of <see cref="MethodInfo"/>.
        /// </summary>
        protected class MethodHash
        {
            #region Fields

            /// <summary>
            /// Shared instance; this class is a singleton.
            /// </summary>
            private static MethodHash loader;

            /// <summary>
            /// Key is a <see cref="Type"/>; value is the hashtable of its method names.
            /// </summary>
            private Hashtable hashType;
            #endregion

            #region Properties

            /// <summary>
            /// Getting Loader singleton.
            /// </summary>
            /// <returns>
            /// An instance of <see cref="MethodHash"/>.
            /// </returns>
            private static MethodHash GetLoader()
            {
                // Locking on the type object means only one instance is ever created, even when
                // threads race on first use.
                lock (typeof(MethodHash))
                {
                    if (loader == null)
                    {
                        loader = new MethodHash();
                    }
                }

                // The field is read outside the lock. It is assigned only once and never cleared.
                return loader;
            }
            #endregion

            #region constructor

            /// <summary>
            /// Constructor.
            /// </summary>
            internal MethodHash()
            {
                hashType = new Hashtable();
            }
            #endregion

            #region Methods

            /// <summary>
            /// Gets the <see cref="Hashtable"/> of the method name of the specified type.
            /// </summary>
            /// <param name="type">
            ///     Type.
            /// </param>
            /// <returns>
            ///     <see cref="Hashtable"/> of the method name.
            /// </returns>
            public static Hashtable GetMethodHash(Type type)
            {
                // All callers share a single cache for the whole process, keyed by Type.
                Hashtable hashAlready = GetLoader().hashType;

                // The lock covers both the check and the fill, so two threads never build the same
                // entry at once. Because it is taken on typeof(Hashtable), it is shared with any
                // other code that locks that type.
                lock (typeof(Hashtable))
                {
                    // Each type is reflected over once. Later calls only read the stored table.
                    if (!hashAlready.ContainsKey(type))
                    {
                        //Gets the public instance methods of the type.
                        MethodInfo[] methods = 
                            type.GetMethods(BindingFlags.Instance | BindingFlags.Public);

                        Hashtable hashMethod = new Hashtable();
                        // Overloads share a name, so each name maps to an ArrayList of all its
                        // overloads, in the order GetMethods returns them.
                        foreach (MethodInfo each in methods)
                        {
                            if (!hashMethod.Contains(each.Name))
                            {
                                ArrayList array = new ArrayList();
                                array.Add(each);
                                hashMethod.Add(each.Name, array);
                            }
                            else
                            {
                                ((ArrayList)(hashMethod[each.Name])).Add(each);
                            }
                        }

                        //Save a method name array.
                        hashAlready[type] = hashMethod;
                    }
                }

                //If there is a type already, you return the value.
                return hashAlready[type] as Hashtable;
            }
            #endregion
        }

        #endregion
    }
}
