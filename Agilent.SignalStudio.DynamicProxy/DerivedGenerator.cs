/*
 * Builds a proxy type at runtime that subclasses a public target class and holds an interceptor
 * instance in a private field. CreateType defines the type in the module from Dynamic.
 * MakeConstructor then mirrors the target's accessible constructors, and MakeMethods overrides the
 * selected virtual and interface methods and rebuilds property metadata for the generated
 * accessors. Which MethodCreator writes the method bodies depends on the Mark given at
 * construction. The base Generator caches each created type per target and interceptor pair, so
 * within one generator CreateType runs once per pair.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;
using System.Globalization;
using System.Collections;

namespace Agilent.SignalStudio.DynamicProxy
{
    public class DerivedGenerator : Generator
    {
        /// <summary>
        /// Defaults to Mark.Target, which is also the creator used for any unknown mark.
        /// </summary>
        public DerivedGenerator()
            : this(Mark.Target)
        {
        }
        public DerivedGenerator(Mark mark)
            : base(mark)
        {
        }

        protected override Type CreateType(Type targetType, Type interceptorType, string proxyName)
        {
            // The proxy derives from the target, so non-public targets are refused before anything
            // is defined.
            if (targetType.IsNotPublic)
            {
                string message = string.Format(CultureInfo.InvariantCulture, "target is not a public class");
                throw new InvalidOperationException(message);
            }
            // An empty name yields a generated one: target Foo with TypeCount 3 gives DerivedFoo3
            // and moves the static counter to 4, a counter shared by all generators.
            if (proxyName == null || proxyName == string.Empty)
            {
                proxyName = "Derived" + targetType.Name + (TypeCount++);
            }
            TypeBuilder typeBuilder = Dynamic.GetModuleBuilder().DefineType(
                proxyName, TypeAttributes.Public, targetType);
            // The interceptor lives in this private field. Every mirrored constructor fills it,
            // and GetInterceptor and the emitted method bodies read it.
            FieldBuilder interceptorField = typeBuilder.DefineField(
                "__interceptor", interceptorType, FieldAttributes.Private);
            MakeConstructor(typeBuilder, targetType, interceptorField);
            MakeMethods(typeBuilder, targetType, interceptorField);
            // CreateType comes last because no members can be added to the builder after it.
            return typeBuilder.CreateType();
        }
        /// <summary>
        /// Picks the body writer by Mark (Target, Name or Attribute) and falls back to the Target
        /// creator for any other value.
        /// </summary>
        private MethodCreator GetMethodCreator(TypeBuilder typeBuilder, FieldBuilder interceptorField)
        {
            MethodCreator creator;
            switch (Mark)
            {
                case Mark.Target:
                    creator = new DerivedMethodCreatorForTarget(typeBuilder, interceptorField);
                    break;
                case Mark.Name:
                    creator = new DerivedMethodCreatorForName(typeBuilder, interceptorField);
                    break;
                case Mark.Attribute:
                    creator = new DerivedMethodCreatorForAttr(typeBuilder, interceptorField);
                    break;
                default:
                    creator = new DerivedMethodCreatorForTarget(typeBuilder, interceptorField);
                    break;
            }
            return creator;
        }

        /// <summary>
        /// For each target constructor that is not private, internal or abstract, defines a public
        /// constructor with the same parameter types. That constructor calls the base constructor
        /// with all its arguments, then creates the interceptor through its parameterless
        /// constructor and stores it in the field. Protected target constructors therefore become
        /// public on the proxy.
        /// </summary>
        private static void MakeConstructor(TypeBuilder typeBuilder, Type targetType, FieldBuilder interceptorField)
        {
            ConstructorInfo[] constructors = targetType.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            foreach (ConstructorInfo constructor in constructors)
            {
                if (!constructor.IsPrivate && !constructor.IsAssembly && !constructor.IsAbstract)
                {
                    ParameterInfo[] constructorParams = constructor.GetParameters();
                    Type[] parameterTypes = new Type[constructorParams.Length];
                    for (int i = 0; i < constructorParams.Length; i++)
                    {
                        parameterTypes[i] = constructorParams[i].ParameterType;
                    }
                    ConstructorBuilder constBuilder = typeBuilder.DefineConstructor(
                        MethodAttributes.Public, CallingConventions.Standard, parameterTypes);
                    ILGenerator constIL = constBuilder.GetILGenerator();
                    // Loads this followed by every argument, so the base constructor receives them
                    // unchanged.
                    constIL.Emit(OpCodes.Ldarg_0);
                    for (int i = 0; i < constructorParams.Length; i++)
                    {
                        constIL.Emit(OpCodes.Ldarg, i + 1);
                    }
                    constIL.Emit(OpCodes.Call, constructor);
                    // The interceptor type needs a public parameterless constructor; without one,
                    // type creation stops here with InvalidOperationException.
                    ConstructorInfo interceptorConstructor = interceptorField.FieldType.GetConstructor(new Type[0]);
                    if (interceptorConstructor == null)
                    {
                        throw new InvalidOperationException("No proper constructor.");
                    }
                    constIL.Emit(OpCodes.Ldarg_0);
                    constIL.Emit(OpCodes.Newobj, interceptorConstructor);
                    constIL.Emit(OpCodes.Stfld, interceptorField);

                    constIL.Emit(OpCodes.Ret);
                }
            }
        }
        /// <summary>
        /// Collects public instance methods that can be overridden, leaving out Finalize and any
        /// method named GetHashCode, Equals, ToString or GetInterceptor. It then adds every method
        /// of each implemented interface other than IInterceptorProvider.
        /// </summary>
        private void MakeMethods(TypeBuilder myTypeBuilder, Type targetType, FieldBuilder interceptorField)
        {
            ArrayList methList = new ArrayList();
            MethodInfo[] methods = targetType.GetMethods(BindingFlags.Public | BindingFlags.Instance);

            foreach (MethodInfo meth in methods)
            {
                if (!meth.IsPrivate && meth.IsVirtual && !meth.IsFinal && !meth.IsAssembly)
                {
                    if (!meth.DeclaringType.Equals(typeof(object)) || meth.IsVirtual)
                    {
                        if (!meth.DeclaringType.Equals(typeof(object)) || !"Finalize".Equals(meth.Name))
                        {
                            // These are excluded by name whatever their declaring type or
                            // overload, so a target's own Equals or ToString override is not
                            // intercepted either.
                            if (!meth.Name.Equals("GetHashCode") &&
                                !meth.Name.Equals("Equals") &&
                                !meth.Name.Equals("ToString") &&
                                !meth.Name.Equals("GetInterceptor"))
                            {
                                methList.Add(meth);
                            }
                        }
                    }
                }
            }
            bool interfaceFilter = true;
            if (interfaceFilter)
            {
                // Each interface is redeclared on the proxy and its methods are queued for the
                // creator. IInterceptorProvider is skipped here because it is implemented
                // separately below.
                Type[] interfaceTypes = targetType.GetInterfaces();
                foreach (Type iType in interfaceTypes)
                {
                    if (iType != typeof(IInterceptorProvider))
                    {
                        MethodInfo[] meths = iType.GetMethods();
                        foreach (MethodInfo meth in meths)
                        {
                            if (!methList.Contains(meth))
                            {
                                methList.Add(meth);
                            }
                        }
                        myTypeBuilder.AddInterfaceImplementation(iType);
                    }
                }
            }

            // GetInterceptor implements IInterceptorProvider by returning the private interceptor
            // field as object.
            myTypeBuilder.AddInterfaceImplementation(typeof(IInterceptorProvider));
            MethodBuilder infMethBuilder = myTypeBuilder.DefineMethod(
                "GetInterceptor",
                MethodAttributes.Public | MethodAttributes.Virtual | MethodAttributes.HideBySig,
                typeof(object), new Type[0]);
            ILGenerator infIL = infMethBuilder.GetILGenerator();
            infIL.Emit(OpCodes.Ldarg_0);
            infIL.Emit(OpCodes.Ldfld, interceptorField);
            infIL.Emit(OpCodes.Ret);

            MethodCreator methodCreator = GetMethodCreator(myTypeBuilder, interceptorField);

            // Holds the virtual getters and setters of public properties, keyed by property name,
            // so generated accessors can be joined back to their property metadata. With
            // overloaded indexers, only the last one per name is kept.
            Hashtable getters = new Hashtable();
            Hashtable setters = new Hashtable();
            PropertyInfo[] pi = targetType.GetProperties(BindingFlags.Public | BindingFlags.Instance);
            foreach (PropertyInfo p in pi)
            {
                if (p.CanRead && p.GetGetMethod() != null && p.GetGetMethod().IsVirtual)
                {
                    getters[p.Name] = p;
                }
                if (p.CanWrite && p.GetSetMethod() != null && p.GetSetMethod().IsVirtual)
                {
                    setters[p.Name] = p;
                }
            }
            Hashtable createdProperties = new Hashtable();
            foreach (MethodInfo meth in methList)
            {
                // A null result from the creator is skipped.
                MethodBuilder methodBuilder = methodCreator.Create(meth);
                if (methodBuilder != null)
                {
                    PropertyBuilder propertyBuilder = null;
                    // Accessors are recognised by their get_ or set_ prefix, so get_Count gives
                    // property name Count. Properties already defined are checked first, so a
                    // getter and setter share one PropertyBuilder.
                    if (methodBuilder.Name.StartsWith("get_"))
                    {
                        string propName = methodBuilder.Name.Remove(0, 4);

                        propertyBuilder = createdProperties[propName] as PropertyBuilder;

                        if (propertyBuilder == null)
                        {
                            // Only names found among the virtual getters get a property. Index
                            // parameter types are copied so indexers keep their signature.
                            PropertyInfo pri = getters[propName] as PropertyInfo;
                            if (pri != null)
                            {
                                ParameterInfo[] parameters = pri.GetIndexParameters();
                                Type[] parameterTypes = new Type[parameters.Length];

                                for (int ix = 0; ix < parameters.Length; ix++)
                                {
                                    parameterTypes[ix] = parameters[ix].ParameterType;
                                }

                                propertyBuilder = myTypeBuilder.DefineProperty(
                                    propName, pri.Attributes, pri.PropertyType, parameterTypes);
                                createdProperties[propName] = propertyBuilder;
                            }
                        }
                        // If no property was found, the method stays a plain method without
                        // property metadata.
                        if (propertyBuilder != null)
                        {
                            propertyBuilder.SetGetMethod(methodBuilder);
                        }
                    }
                    else if (methodBuilder.Name.StartsWith("set_"))
                    {
                        string propName = methodBuilder.Name.Remove(0, 4);

                        // Setters follow the same path: they reuse a property created by the
                        // matching getter or create one from the setter's PropertyInfo.
                        propertyBuilder = createdProperties[propName] as PropertyBuilder;

                        if (propertyBuilder == null)
                        {
                            PropertyInfo pri = setters[propName] as PropertyInfo;
                            if (pri != null)
                            {
                                ParameterInfo[] parameters = pri.GetIndexParameters();
                                Type[] parameterTypes = new Type[parameters.Length];

                                for (int ix = 0; ix < parameters.Length; ix++)
                                {
                                    parameterTypes[ix] = parameters[ix].ParameterType;
                                }

                                propertyBuilder = myTypeBuilder.DefineProperty(
                                    propName, pri.Attributes, pri.PropertyType, parameterTypes);
                                createdProperties[propName] = propertyBuilder;
                            }
                        }

                        if (propertyBuilder != null)
                        {
                            propertyBuilder.SetSetMethod(methodBuilder);
                        }
                    }
                }
            }

        }
    }
}
