using System;
using System.Reflection;
using System.Reflection.Emit;
using Agilent.SignalStudio.DynamicProxy;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// The ProxyGenerator is used to create a proxied version of a class, 
	/// automatically implementing the interfaces IInterceptorProvider and 
	/// IProxyTargetProvider on the proxy.
	/// </summary>
	public class ProxyGenerator : Generator
	{
		/// <summary>
		/// Initializes a new instance of the ProxyGenerator class.
		/// </summary>
		public ProxyGenerator()
			: this(Mark.Name)
		{
		}

		/// <summary>
		/// Initializes a new instance of Agilent.SignalStudio.DynamicProxy.ProxyGenerator class.
		/// </summary>
		/// <param name="mark"></param>
		public ProxyGenerator(Mark mark)
			: base(mark)
		{

		}

		/// <summary>
		/// Creates an instance of a proxied type.
		/// </summary>
		/// <param name="target"></param>
		/// <param name="interceptor"></param>
		/// <returns></returns>
		public override object CreateInstance(object target, object interceptor)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			if (interceptor == null)
			{
				throw new ArgumentNullException("interceptor");
			}

			// Proxy types are looked up by the pair of target and interceptor runtime types, so
			// each distinct pair gets its own type.
			Type type = GetType(target.GetType(),
				interceptor.GetType());

			// The generated constructor takes the target first and the interceptor second; this
			// order must match MakeConstructor.
			return Activator.CreateInstance(type,
				new object[] {target,
								 interceptor});
		}

		/// <summary>
		///  Defines a class of proxied type.
		/// </summary>
		/// <param name="targetType"></param>
		/// <param name="interceptorType"></param>
		/// <param name="proxyName"></param>
		/// <returns></returns>
		protected override Type CreateType(Type targetType, Type interceptorType, string proxyName)
		{
			// Throw exception because we only can proxy a public class.    
			if (targetType.IsNotPublic)
			{
				string error = String.Format(CultureInfo.InvariantCulture, "target is not a public class.");
				throw new InvalidOperationException(error);
			}

			// Generate the name of type.
			string mainTypeName = targetType.Name;
			// Both null and empty names fall back to a generated name such as "ProxyWidget3" for
			// the third type built.
			if (proxyName == null || proxyName == string.Empty)
			{
				// The counter is bumped under a lock so concurrent generators never hand out the
				// same number; the read for the name happens after the lock is released.
				lock (this)
				{
					TypeCount++;
				}
				proxyName = "Proxy" + mainTypeName + TypeCount.ToString();
			}

			// Create a type builder.
			TypeBuilder myTypeBuilder = Dynamic.GetModuleBuilder().DefineType(
				proxyName,
				TypeAttributes.Public,
				targetType);

			// Add a member to save the original class.
			FieldBuilder targetField = myTypeBuilder.DefineField(
				"__target", targetType, FieldAttributes.Private);

			// Add a member to point at interceptor object which is invoked within the proxy class.
			FieldBuilder interceptorField = myTypeBuilder.DefineField(
				"__interceptor", interceptorType, FieldAttributes.Private);

			// Create methods, constructor and interface implementation in proxy class.
			MakeMethods(myTypeBuilder, targetField, interceptorField);
			// These properties must exist on IProxyTargetProvider, because their accessors are
			// looked up there by name.
			MakeProxyProperty(myTypeBuilder, typeof(bool), "ProxyClosed");
			MakeProxyProperty(myTypeBuilder, typeof(object), "ProxyContext");
			// Constructors are defined after methods and properties, but before CreateType, which
			// seals the builder.
			MakeConstructor(myTypeBuilder, targetField, interceptorField);

			// Create proxy type.
			return myTypeBuilder.CreateType();
		}

		/// <summary>
		/// Adds a private backing field "__Name" and a plain get/set pair, hidden from property
		/// grids through Browsable(false).
		/// </summary>
		private static void MakeProxyProperty(TypeBuilder myTypeBuilder, Type fieldType, string propertyName)
		{
			FieldBuilder pcFieldBuilder = myTypeBuilder.DefineField(
							@"__" + propertyName,
							fieldType,
							FieldAttributes.Private);

			PropertyInfo prop = typeof(IProxyTargetProvider).GetProperty(propertyName);
			MethodInfo getMethod = prop.GetGetMethod();
			MethodInfo setMethod = prop.GetSetMethod();
			PropertyBuilder propBuilder = myTypeBuilder.DefineProperty(
				prop.Name, prop.Attributes, prop.PropertyType, new Type[0]);
			ConstructorInfo ci = typeof(BrowsableAttribute).GetConstructor(
				new Type[] { typeof(bool) });
			CustomAttributeBuilder cab = new CustomAttributeBuilder(
				ci, new object[] { false });
			propBuilder.SetCustomAttribute(cab);
			MethodBuilder methodBuilder = myTypeBuilder.DefineMethod(
				getMethod.Name,
				MethodAttributes.Public |
				MethodAttributes.HideBySig |
				MethodAttributes.Virtual,
				fieldType, new Type[0]);
			ILGenerator ilGenerator = methodBuilder.GetILGenerator();
			ilGenerator.Emit(OpCodes.Ldarg_0);
			ilGenerator.Emit(OpCodes.Ldfld, pcFieldBuilder);
			ilGenerator.Emit(OpCodes.Ret);
			MethodBuilder setterBuilder = myTypeBuilder.DefineMethod(
				setMethod.Name,
				MethodAttributes.Public |
				MethodAttributes.Virtual |
				MethodAttributes.HideBySig,
				typeof(void), new Type[] { fieldType });
			ilGenerator = setterBuilder.GetILGenerator();
			ilGenerator.Emit(OpCodes.Ldarg_0);
			ilGenerator.Emit(OpCodes.Ldarg_1);
			ilGenerator.Emit(OpCodes.Stfld, pcFieldBuilder);
			ilGenerator.Emit(OpCodes.Ret);
			propBuilder.SetGetMethod(methodBuilder);
			propBuilder.SetSetMethod(setterBuilder);

		}


		/// <summary>
		/// Maps accessor method names to the property builders that will receive the proxied
		/// accessors later in MakeMethods.
		/// </summary>
		private static void MakeProperties(TypeBuilder myTypeBuilder, Hashtable hashBuilderGet, Hashtable hashBuilderSet)
		{
			PropertyInfo[] propInfos = myTypeBuilder.BaseType.GetProperties(
				BindingFlags.Public | BindingFlags.Instance);

			foreach (PropertyInfo propInfo in propInfos)
			{
				// Properties qualify when at least one accessor is virtual; the other accessor may
				// still be non-virtual.
				if ((propInfo.GetGetMethod() != null &&
					propInfo.GetGetMethod().IsVirtual) ||
					(propInfo.GetSetMethod() != null &&
					propInfo.GetSetMethod().IsVirtual))
				{
					// Get the property's index parameters
					ParameterInfo[] indexParams = propInfo.GetIndexParameters();

					// Build the type array for the property's index parameters.
					Type[] indexParamTypes = new Type[indexParams.Length];
					for (int i = 0; i < indexParams.Length; i++)
					{
						indexParamTypes[i] = indexParams[i].ParameterType;
					}

					MethodInfo getter = propInfo.GetGetMethod();
					MethodInfo setter = propInfo.GetSetMethod();

					// A name already in a table is skipped, so an overload or hiding property with
					// the same accessor name gets only one builder.
					if ((getter != null && !hashBuilderGet.ContainsKey(getter.Name)) ||
						(setter != null && !hashBuilderSet.ContainsKey(setter.Name)))
					{
						// Create a proxy property.
						PropertyBuilder propertyBuilder = myTypeBuilder.DefineProperty(
							propInfo.Name,
							propInfo.Attributes,
							propInfo.PropertyType,
							indexParamTypes);

						// Add XmlIgnoreAttribute to proxy property.
						object[] customAttrs = propInfo.GetCustomAttributes(
							typeof(System.Xml.Serialization.XmlIgnoreAttribute), true)
							as System.Xml.Serialization.XmlIgnoreAttribute[];
						// XmlIgnore is copied to the proxy property so serializers skip it just as
						// they skip the base property.
						if ((customAttrs != null) && (customAttrs.Length != 0))
						{
							// Add the type for the attribute.
							Type attrType = typeof(System.Xml.Serialization.XmlIgnoreAttribute);

							// Retrieves the public constructors for XmlIgnoreAttribute.
							ConstructorInfo[] constructors = attrType.GetConstructors();

							// Add the attribute to the property.
							foreach (ConstructorInfo constructor in constructors)
							{
								if (constructor.GetParameters().Length == 0)
								{
									CustomAttributeBuilder attrBuilder = new CustomAttributeBuilder(
										constructor, new object[] { });
									propertyBuilder.SetCustomAttribute(attrBuilder);
								}
							}
						}

						if (getter != null)
						{
							hashBuilderGet[propInfo.GetGetMethod().Name] = propertyBuilder;
						}

						if (setter != null)
						{
							hashBuilderSet[propInfo.GetSetMethod().Name] = propertyBuilder;
						}
					}
				}
			}
		}

		/// <summary>
		/// Collects the virtual base methods and interface methods to proxy, then implements
		/// IInterceptorProvider and IProxyTargetProvider directly.
		/// </summary>
		private void MakeMethods(TypeBuilder myTypeBuilder, FieldBuilder targetField, FieldBuilder interceptorField)
		{
			MethodInfo[] methodInfos;
			bool found;

			// Get the MethodExcludeAttribute of interceptor type.
			MethodExcludeAttribute[] customAttrs = interceptorField.FieldType.GetCustomAttributes(
				typeof(MethodExcludeAttribute), true) as MethodExcludeAttribute[];

            // Names are compared only, so one excluded name drops every overload of that name.
            ArrayList excludeList = new ArrayList();

			// Add the methods which will not be proxied into exclude list.
			foreach (MethodExcludeAttribute methodExclude in customAttrs)
			{
				if (methodExclude.Names != null)
				{
					foreach (string methodName in methodExclude.Names)
					{
                        excludeList.Add(methodName);
					}
				}
			}

			// Get method infos of interface IProxyTargetProvider.
			MethodInfo[] providerInfos = typeof(IProxyTargetProvider).GetMethods();
			
			foreach (MethodInfo methodInfo in providerInfos)
			{
                // The IProxyTargetProvider members are implemented separately and must not also be
                // proxied.
                excludeList.Add(methodInfo.Name);
			}

			// Get all methods of base class.
			ArrayList proxyList = new ArrayList();
			methodInfos = targetField.FieldType.GetMethods(BindingFlags.Public | BindingFlags.Instance);
			foreach (MethodInfo methodInfo in methodInfos)
			{    // The virtual methods can be proxied only.
				// Only overridable members can be replaced in a subclass, so sealed, private and
				// internal methods are left out.
				if (!methodInfo.IsPrivate && methodInfo.IsVirtual &&
					!methodInfo.IsFinal && !methodInfo.IsAssembly)
				{
					// Exclude some specific methods.
					if (!methodInfo.DeclaringType.Equals(typeof(object)) || methodInfo.IsVirtual)
					{
						if (!(methodInfo.DeclaringType.Equals(typeof(object)) && "Finalize".Equals(methodInfo.Name)))
						{
							// GetHashCode, Equals and GetInterceptor keep their own behaviour and
							// are never routed through the interceptor.
							if (!methodInfo.Name.Equals("GetHashCode") &&
								!methodInfo.Name.Equals("Equals") &&
								!methodInfo.Name.Equals("GetInterceptor"))
							{
								// Add the methods which can be proxies into the proxy list.
								found = false;
								foreach (string methodName in excludeList)
								{
									if (methodInfo.Name.Equals(methodName))
									{
										found = true;
										break;
									}
								}
								if (!found)
									proxyList.Add(methodInfo);
							}
						}
					}
				}
			}

			bool existed;

			// Get all methods of base interface and add them to the list.
			Type[] interfaceTypes = targetField.FieldType.GetInterfaces();
			foreach (Type type in interfaceTypes)
			{   // Exclude the IInterceptorProvider and IProxyTargetProvider because they are implemented
				// by proxy.
				if (type == typeof(IInterceptorProvider) || type == typeof(IProxyTargetProvider))
					continue;
				methodInfos = type.GetMethods();
				foreach (MethodInfo methodInfo in methodInfos)
				{
					// Interface methods are MethodInfo objects of the interface, so they rarely
					// match base methods and are usually added again.
					if (!proxyList.Contains(methodInfo))
					{
						// Add the methods which can be proxies into the proxy list.
						existed = false;
						foreach (string methodName in excludeList)
						{
							if (methodInfo.Name.Equals(methodName))
							{
								existed = true;
								break;
							}
						}
						if (!existed)
							proxyList.Add(methodInfo);
					}
				}
				// Each other interface of the target is redeclared on the proxy so the proxied
				// methods can implement it.
				myTypeBuilder.AddInterfaceImplementation(type);
			}

			//Makes implement IInterceptorProvider
			myTypeBuilder.AddInterfaceImplementation(typeof(IInterceptorProvider));

			//Implement the only method of the interface IInterceptorProvider
			MethodBuilder implementBuilder = myTypeBuilder.DefineMethod(
				"GetInterceptor",
				MethodAttributes.Public |
				MethodAttributes.HideBySig |
				MethodAttributes.Virtual,
				typeof(object),
				new Type[] { });
			ILGenerator ilGenerator = implementBuilder.GetILGenerator();
			ilGenerator.Emit(OpCodes.Ldarg_0);
			ilGenerator.Emit(OpCodes.Ldfld, interceptorField);
			ilGenerator.Emit(OpCodes.Ret);


			//Makes implement IProxyTargetProvider
			myTypeBuilder.AddInterfaceImplementation(typeof(IProxyTargetProvider));

			//Implement the method GetProxyTarget of the interface IProxyTargetProvider
			implementBuilder = myTypeBuilder.DefineMethod(
				"GetProxyTarget",
				MethodAttributes.Public |
				MethodAttributes.HideBySig |
				MethodAttributes.Virtual,
				typeof(object),
				new Type[] { });
			ilGenerator = implementBuilder.GetILGenerator();
			ilGenerator.Emit(OpCodes.Ldarg_0);
			ilGenerator.Emit(OpCodes.Ldfld, targetField);
			ilGenerator.Emit(OpCodes.Ret);

			// Create method creator.
			MethodCreator methodCreator = GetMethodCreator(myTypeBuilder, targetField, interceptorField);

			Hashtable hashMethodInfoToBuilderGet = new Hashtable();
			Hashtable hashMethodInfoToBuilderSet = new Hashtable();
			// Property builders must exist before the loop below attaches the created accessor
			// methods to them.
			MakeProperties(myTypeBuilder, hashMethodInfoToBuilderGet, hashMethodInfoToBuilderSet);

			// Proxy the virtual methods of base class.
			foreach (MethodInfo methodInfo in proxyList)
			{
				MethodBuilder methodBuilder = methodCreator.Create(methodInfo);
				// An accessor method is linked to its property by name, for example "get_Value"
				// for the property Value.
				if (hashMethodInfoToBuilderGet.Contains(methodInfo.Name))
				{
					PropertyBuilder builder = hashMethodInfoToBuilderGet[methodInfo.Name] as PropertyBuilder;
					builder.SetGetMethod(methodBuilder);
				}
				if (hashMethodInfoToBuilderSet.Contains(methodInfo.Name))
				{
					PropertyBuilder builder = hashMethodInfoToBuilderSet[methodInfo.Name] as PropertyBuilder;
					builder.SetSetMethod(methodBuilder);
				}
			}
		}

		private MethodCreator GetMethodCreator(TypeBuilder typeBuilder, FieldBuilder targetField, FieldBuilder interceptorField)
		{
			MethodCreator methodCreator = new ProxyMethodCreator(typeBuilder, targetField, interceptorField);
			methodCreator.Mark = Mark;
			return methodCreator;
		}

		/// <summary>
		/// Defines a constructor taking (target, interceptor) and, when the interceptor has a
		/// public parameterless constructor, a second one that creates the interceptor itself.
		/// </summary>
		private static void MakeConstructor(TypeBuilder typeBuilder, FieldBuilder targetField, FieldBuilder interceptorField)
		{
			ConstructorBuilder constructorBuilder = typeBuilder.DefineConstructor(
				MethodAttributes.Public, CallingConventions.Standard,
				new Type[] { targetField.FieldType, interceptorField.FieldType });

			ILGenerator ilGenerator = constructorBuilder.GetILGenerator();
			ilGenerator.Emit(OpCodes.Ldarg_0);
			// Object's constructor is called, so the base class constructor never runs on the
			// proxy.
			ConstructorInfo conInfo = typeof(object).GetConstructor(new Type[] { });
			ilGenerator.Emit(OpCodes.Call, conInfo);
			ilGenerator.Emit(OpCodes.Ldarg_0);
			ilGenerator.Emit(OpCodes.Ldarg_1);
			ilGenerator.Emit(OpCodes.Stfld, targetField);
			ilGenerator.Emit(OpCodes.Ldarg_0);
			ilGenerator.Emit(OpCodes.Ldarg_2);
			ilGenerator.Emit(OpCodes.Stfld, interceptorField);
			ilGenerator.Emit(OpCodes.Ret);

			Type type = interceptorField.FieldType;
			ConstructorInfo info = type.GetConstructor(new Type[0]);
			if (info != null)
			{
				constructorBuilder = typeBuilder.DefineConstructor(
				MethodAttributes.Public, CallingConventions.Standard,
				new Type[] { });
				ilGenerator = constructorBuilder.GetILGenerator();
				ilGenerator.Emit(OpCodes.Ldarg_0);
				ilGenerator.Emit(OpCodes.Call, conInfo);
				ilGenerator.Emit(OpCodes.Ldarg_0);
				// The parameterless constructor leaves "__target" null.
				ilGenerator.Emit(OpCodes.Newobj, info);
				ilGenerator.Emit(OpCodes.Stfld, interceptorField);
				ilGenerator.Emit(OpCodes.Ret);
			}
		}
	}
}
