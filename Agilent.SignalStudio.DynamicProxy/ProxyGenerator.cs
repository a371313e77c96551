/*
 * Generates, at run time, a proxy type for a target type and an interceptor type, and creates
 * proxy instances that hold a target and an interceptor. CreateInstance checks both arguments and
 * gets a proxy type for their runtime types from the inherited GetType. It then calls the emitted
 * two-argument constructor. CreateType is the override that builds the type: it defines the
 * __target and __interceptor fields and passes them through MakeMethods, MakeProxyClosed and
 * MakeConstructor before baking the type. Inside MakeMethods, the MethodCreator chosen by Mark
 * emits the overriding methods. The property tables from MakeProperties then bind each generated
 * method to the property that owns its accessor name.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Serialization;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Builds a public subclass of the target type at run time that holds the target and
	/// interceptor in private fields and overrides the target's public virtual members; the methods
	/// chosen for interception depend on Mark.
	/// </summary>
	public class ProxyGenerator : Generator
	{
		/// <summary>
		/// Every emitted accessor and provider method adds Virtual to these flags. Because no
		/// explicit override is declared, the methods must be public and virtual to match interface
		/// and base members by name and signature.
		/// </summary>
		private const MethodAttributes methodFlags = MethodAttributes.Public | MethodAttributes.HideBySig;

		/// <summary>
		/// Mark.Target is also what GetMethodCreator falls back to for any unlisted Mark value.
		/// </summary>
		public ProxyGenerator() : this( Mark.Target )
		{
		}
		public ProxyGenerator( Mark mark )
			: base(mark)
		{
		}
		/// <summary>
		/// Create instance of typed proxy using given target and interceptor.
		/// </summary>
		/// <param name="target">target object</param>
		/// <param name="interceptor">interceptor object</param>
		/// <returns>instance of typed proxy</returns>
		public object CreateInstance( object target, object interceptor)
		{
			if( target == null)
			{
				throw new ArgumentNullException("target");
			}
			if( interceptor == null)
			{
				throw new ArgumentNullException("interceptor");
			}
			// This is the inherited two-argument GetType, not object.GetType. Using the runtime
			// types means a target of a derived class gets a proxy deriving from that class.
			Type proxyType = GetType(target.GetType(),interceptor.GetType());

			// The argument order (target, then interceptor) matches the parameter order of the
			// first constructor emitted in MakeConstructor.
			return Activator.CreateInstance( proxyType, new object[]{ target, interceptor } );
		}

		/// <summary>
		/// Create proxy type if proxy type for given type does not exist in cache.
		/// </summary>
		/// <param name="targetType">target type</param>
		/// <returns>proxy type</returns>
		protected override Type CreateType( Type targetType, Type interceptorType, string proxyName )
		{
			// the target type must be public
			if( targetType.IsNotPublic )
			{
				string message = string.Format(System.Globalization.CultureInfo.InvariantCulture,
												  "target is not a public class.");
				throw new InvalidOperationException(message);
			}

			string typeName = targetType.Name;
			// The postfix increment uses the counter and then advances it: target Foo with
			// TypeCount 3 gives "ProxyFoo3" and leaves TypeCount at 4. A caller-supplied name is
			// used unchanged.
			proxyName = string.IsNullOrEmpty( proxyName ) ? "Proxy" + typeName + TypeCount++ : proxyName;
	 		// The proxy derives from the target type, so it can be used wherever that type is
	 		// expected.
	 		TypeBuilder myTypeBuilder = Dynamic.GetModuleBuilder().DefineType( proxyName, TypeAttributes.Public, targetType );

			FieldBuilder targetField =
				myTypeBuilder.DefineField( "__target", targetType, FieldAttributes.Private );

			FieldBuilder interceptorField =
				myTypeBuilder.DefineField( "__interceptor", interceptorType, FieldAttributes.Private );

			// Every member must be defined before CreateType at the end, because a baked
			// TypeBuilder accepts no more definitions.
			MakeMethods( myTypeBuilder, targetField, interceptorField );
			MakeProxyClosed( myTypeBuilder );
			MakeConstructor( myTypeBuilder, targetField, interceptorField );
			return myTypeBuilder.CreateType();
		}

		/// <summary>
		/// Implements the IProxyTargetProvider property on the proxy as a read/write bool stored in
		/// a private __proxyClosed field, hidden from designers by Browsable(false).
		/// </summary>
		private static void MakeProxyClosed( TypeBuilder myTypeBuilder )
		{
			FieldBuilder proxyClosed = myTypeBuilder.DefineField(
				"__proxyClosed",
				typeof(bool), 
				FieldAttributes.Private);

			// Only the interface's first property is used. The accessors below are typed bool, so
			// that property must be a read/write bool for the interface to be satisfied.
			PropertyInfo propertyInfo = typeof(IProxyTargetProvider).GetProperties()[0];

			MethodInfo getmethod = propertyInfo.GetGetMethod();
			MethodInfo setmethod = propertyInfo.GetSetMethod();

			PropertyBuilder propertyBuilder = myTypeBuilder.DefineProperty( 
				propertyInfo.Name, 
				propertyInfo.Attributes,
				propertyInfo.PropertyType,
				new Type[0]);

			CustomAttributeBuilder builder = new CustomAttributeBuilder(
				typeof(BrowsableAttribute).GetConstructor(new Type[] { typeof( bool ) } ),
				new object[] { false } );
			propertyBuilder.SetCustomAttribute(builder);

			// getter
			MethodBuilder getBuilder = myTypeBuilder.DefineMethod(
				getmethod.Name,
				MethodAttributes.Virtual | methodFlags,
				typeof(bool),
				new Type[0] );

			ILGenerator getIL = getBuilder.GetILGenerator();

			// The getter returns the field, which stays false until the setter runs, because the
			// runtime zero-initialises fields.
			getIL.Emit(OpCodes.Ldarg_0);
			getIL.Emit(OpCodes.Ldfld, proxyClosed);
			getIL.Emit(OpCodes.Ret);

			// setter
			MethodBuilder setBuilder = myTypeBuilder.DefineMethod(
				setmethod.Name,
				MethodAttributes.Virtual | methodFlags,
				typeof( void ),
				new Type[] { typeof(bool) } );

			ILGenerator setIL = setBuilder.GetILGenerator();

			// The setter stores argument 1, the value, into the field of argument 0, this.
			setIL.Emit(OpCodes.Ldarg_0);
			setIL.Emit(OpCodes.Ldarg_1);
			setIL.Emit(OpCodes.Stfld, proxyClosed);
			setIL.Emit(OpCodes.Ret);

			// register to property
			propertyBuilder.SetGetMethod( getBuilder );
			propertyBuilder.SetSetMethod( setBuilder );
		}

		/// <summary>
		/// Defines on the proxy a property for each public instance property of the base type that
		/// has a virtual accessor. It records which PropertyBuilder owns each accessor name so
		/// MakeMethods can attach the generated accessors later.
		/// </summary>
		private static void MakeProperties( TypeBuilder myTypeBuilder, Hashtable hashBuilderGet, Hashtable hashBuilderSet)
		{
			// 継承しているpropertyを上書きする
			// 元プロパティがVirtualでないといけない
			PropertyInfo[] pi = myTypeBuilder.BaseType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
			foreach(PropertyInfo info in pi)
			{
				if ((info.GetGetMethod() != null && info.GetGetMethod().IsVirtual) ||
					 (info.GetSetMethod() != null && info.GetSetMethod().IsVirtual))
				{
					// ここで引数を取得する
					ParameterInfo[] piIndex = info.GetIndexParameters();
					// The index parameter types are copied so indexers get a property with the
					// same signature.
					Type[] typIndex = new Type[piIndex.Length];
					for (int i = 0; i < piIndex.Length; ++i)
						typIndex[i] = piIndex[i].ParameterType;

					MethodInfo methodinfoGet = info.GetGetMethod();
					MethodInfo methodinfoSet = info.GetSetMethod();

					// The tables are keyed by accessor name, so a name that has already been
					// recorded does not define a second property.
					if( ( methodinfoGet != null && !hashBuilderGet.ContainsKey(methodinfoGet.Name))  ||
						( methodinfoSet != null && !hashBuilderSet.ContainsKey(methodinfoSet.Name)) )
					{
						PropertyBuilder propertyBuilder = myTypeBuilder.DefineProperty( 
							info.Name, 
							info.Attributes,
							info.PropertyType,
							typIndex);

						// Copying XmlIgnore keeps XmlSerializer skipping the property on the proxy
						// as it does on the target.
						XmlIgnoreAttribute[] attrs = info.GetCustomAttributes( typeof(XmlIgnoreAttribute), true) as XmlIgnoreAttribute[];
						if(attrs != null && attrs.Length > 0)
						{
							Type xmlIgnoreAttrType = typeof(System.Xml.Serialization.XmlIgnoreAttribute);
							ConstructorInfo[] attrConstructors = xmlIgnoreAttrType.GetConstructors();
							foreach (ConstructorInfo attrConstructor in attrConstructors)
							{
								// no parameters ctor
								if (attrConstructor.GetParameters().Length == 0)
								{
									CustomAttributeBuilder attrBuilder = new CustomAttributeBuilder(attrConstructor, new object[] {});
									propertyBuilder.SetCustomAttribute(attrBuilder);
								}
							}
						}

						// When a property has both accessors, the get and set names map to the
						// same PropertyBuilder.
						if( methodinfoGet != null )
							hashBuilderGet[methodinfoGet.Name] = propertyBuilder;
						if( methodinfoSet != null )
							hashBuilderSet[methodinfoSet.Name] = propertyBuilder;
					}
				}
			}
		}

		private void MakeMethods( TypeBuilder myTypeBuilder, FieldBuilder targetField, FieldBuilder interceptorField)
		{
			// Don't create proxy for following methods, since they are used to generate proxy.
			MethodExcludeAttribute[] excludeAttrs = interceptorField.FieldType.GetCustomAttributes( typeof( MethodExcludeAttribute ), true ) as MethodExcludeAttribute[];
			// check attribute that specifies exclude methods
			ArrayList excludeMethodNames = new ArrayList();
			// Names from every MethodExcludeAttribute on the interceptor type are merged, and a
			// null Names list is skipped.
			foreach( MethodExcludeAttribute excludeAttr in excludeAttrs )
			{
				if( excludeAttr.Names != null )
				{
					foreach( string name in excludeAttr.Names )
					{
						excludeMethodNames.Add( name );
					}
				}
			}

			// Don't create proxy from IProxyTargetProvider.
			MethodInfo[] methodInfos  = typeof( IProxyTargetProvider ).GetMethods();
			// IProxyTargetProvider's methods include its property accessors. Excluding them keeps
			// them from being generated again next to the versions MakeProxyClosed emits.
			foreach( MethodInfo methodInfo in methodInfos )
			{
				excludeMethodNames.Add( methodInfo.Name );
			}

			// list of MethodInfo to be written

			ArrayList methods = new ArrayList();
			{
				// First, adds public methods of target object.
				MethodInfo[] methodInfoList = targetField.FieldType.GetMethods( BindingFlags.Instance | BindingFlags.Public );

				// Only methods that a subclass can override are kept: virtual, not sealed, not
				// private and not assembly-only.
				foreach( MethodInfo methodInfo in methodInfoList )
				{
					// Pick only public, non-final, virtual methods
					if( !methodInfo.IsPrivate &&
						 methodInfo.IsVirtual &&
						 !methodInfo.IsFinal &&
						 !methodInfo.IsAssembly )
					{
						// ----- ignore 'System.Object' methods -----
						if( methodInfo.DeclaringType.Equals(typeof(object)) && !methodInfo.IsVirtual )
							continue;
						// Don't redefine 'Finalize' in subtype
						if( methodInfo.DeclaringType.Equals( typeof(object) ) && "Finalize".Equals( methodInfo.Name ) )
							continue;

						// ignore inherited public methods from System.Object
						if( methodInfo.Name.Equals( "GetHashCode" ) )
							continue;
						if( methodInfo.Name.Equals( "Equals" ) )
							continue;
						if( methodInfo.Name.Equals( "GetInterceptor" ) )
							continue;

						// ----- don't overwite methods defined by Proxy class -----
						bool exclude = false;
						// The match is by name only, so excluding a name drops every overload with
						// that name.
						foreach( string excludeMethodName in excludeMethodNames )
						{
							if( methodInfo.Name.Equals(excludeMethodName) )
							{
								exclude = true;
								break;
							}
						}
						if( exclude )
						{
							continue;
						}

						// -------- If you pass all, Add to methods --------
						methods.Add( methodInfo ); 
					}
				}
			}

			// Interfaces of the target class are added here.

			Type[] targetInterfaces = targetField.FieldType.GetInterfaces();
			foreach( Type type in targetInterfaces )
			{
				// These two interfaces are skipped because the proxy implements them explicitly
				// below.
				if( type != typeof(IInterceptorProvider) && type != typeof( IProxyTargetProvider ) )
				{
					// Add methods
					MethodInfo[] methodInfoList = type.GetMethods();
					foreach( MethodInfo methodInfo in methodInfoList )
					{
						// Each interface method not already collected goes to the creator, and the
						// interface is then declared on the proxy.
						if( !methods.Contains( methodInfo ) )
						{
							// ----- don't overwite methods defined by Proxy class -----
							bool exclude = false;
							foreach( string excludeMethodName in excludeMethodNames )
							{
								if( methodInfo.Name.Equals(excludeMethodName) )
								{
									exclude = true;
									break;
								}
							}
							if( exclude )
							{
								continue;
							}
							methods.Add( methodInfo );
						}
					}
							
					// Add type
					myTypeBuilder.AddInterfaceImplementation( type );
				}
			}
			// Finally, Interceptorprovider is always added.
			myTypeBuilder.AddInterfaceImplementation( typeof(IInterceptorProvider) );

			{
				// ------ implement GetInterceptor Method -------
				MethodBuilder getInterceptorBuilder = myTypeBuilder.DefineMethod(
					"GetInterceptor",
					MethodAttributes.Virtual | methodFlags,
					typeof(object),
					new Type[0] );

				ILGenerator il = getInterceptorBuilder.GetILGenerator();

				// The interceptor field is returned as object.
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldfld,interceptorField );
				il.Emit(OpCodes.Ret);
			}

			// GetProxyTarget returns the __target field, so callers of the interface can reach the
			// wrapped instance.
			myTypeBuilder.AddInterfaceImplementation( typeof( IProxyTargetProvider ) );
			{
				// ------ implement GetProxyTarget Method -------
				MethodBuilder getProxyTargetBuilder = myTypeBuilder.DefineMethod(
					"GetProxyTarget",
					MethodAttributes.Virtual | methodFlags,
					typeof(object),
					new Type[0] );

				ILGenerator il = getProxyTargetBuilder.GetILGenerator();

				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldfld, targetField);
				il.Emit(OpCodes.Ret);
			}

			// --------- make methods ---------
			MethodCreator methodCreator = GetMethodCreator( myTypeBuilder, targetField, interceptorField );
			// property should be write after methods
			{
				// hash tables
				Hashtable hashBuilderGet = new Hashtable();
				Hashtable hashBuilderSet = new Hashtable();

				// The tables must be filled before the loop. For a target virtual property Gain,
				// get_Gain and set_Gain map to one builder, and when the loop creates get_Gain it
				// becomes that property's getter.
				MakeProperties( myTypeBuilder, hashBuilderGet, hashBuilderSet);

				foreach( MethodInfo methodInfo in methods )
				{
					MethodBuilder methodBuilder = methodCreator.Create( methodInfo );

					// Is the method an accessor of a property?
					if( hashBuilderGet.Contains(methodInfo.Name ) )
					{
						PropertyBuilder propertyBuilder = hashBuilderGet[ methodInfo.Name ] as PropertyBuilder;
						propertyBuilder.SetGetMethod( methodBuilder );
					}
					if( hashBuilderSet.Contains(methodInfo.Name ) )
					{
						PropertyBuilder propertyBuilder = hashBuilderSet[ methodInfo.Name ] as PropertyBuilder;
						propertyBuilder.SetSetMethod( methodBuilder );
					}
				}
			}
		}

		private MethodCreator GetMethodCreator( TypeBuilder typeBuilder, FieldBuilder targetField, FieldBuilder interceptorField )
		{
			MethodCreator methodCreator;

			// Mark.Target and any value not listed fall to ProxyMethodCreatorForTarget.
			switch( this.Mark )
			{
				case Mark.Target:
					methodCreator = new ProxyMethodCreatorForTarget( typeBuilder, targetField, interceptorField );
					break;
				case Mark.Name:
					methodCreator = new ProxyMethodCreatorForName( typeBuilder, targetField, interceptorField );
					break;
				case Mark.Attribute:
					methodCreator = new ProxyMethodCreatorForAttr( typeBuilder, targetField, interceptorField );
					break;
				default:
					methodCreator = new ProxyMethodCreatorForTarget( typeBuilder, targetField, interceptorField );
					break;
			}
			return methodCreator;
		}

		/// <summary>
		/// Emits a constructor that stores the target and interceptor. When the interceptor type
		/// has a public parameterless constructor, it also emits a parameterless proxy constructor.
		/// </summary>
		private static void MakeConstructor( TypeBuilder typeBuilder, FieldBuilder targetField, FieldBuilder interceptorField )
		{
			// constructor taking target and interceptor
			ConstructorBuilder conBuilder = typeBuilder.DefineConstructor(
				MethodAttributes.Public,
				CallingConventions.Standard,
				new Type[] {targetField.FieldType,interceptorField.FieldType});

			ILGenerator il = conBuilder.GetILGenerator();

			il.Emit(OpCodes.Ldarg_0);

			ConstructorInfo defaultConstructorInfo = typeof(object).GetConstructor( new Type[0] );
			// This calls object's parameterless constructor on the new instance.
			il.Emit(OpCodes.Call, defaultConstructorInfo );

			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldarg_1);
			il.Emit(OpCodes.Stfld, targetField );

			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldarg_2);
			il.Emit(OpCodes.Stfld, interceptorField );

			il.Emit(OpCodes.Ret);

			// default constructor
			Type interceptorType = interceptorField.FieldType;
			// In the parameterless constructor the interceptor is created fresh, and __target
			// keeps its default null.
			ConstructorInfo interceptorCtorInfo = interceptorType.GetConstructor( new Type[0] );
			if( interceptorCtorInfo != null )
			{
				conBuilder = typeBuilder.DefineConstructor(
					MethodAttributes.Public,
					CallingConventions.Standard,
					new Type[0]);

				il = conBuilder.GetILGenerator();

				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Call, defaultConstructorInfo );

				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Newobj, interceptorCtorInfo);
				il.Emit(OpCodes.Stfld, interceptorField );

				il.Emit(OpCodes.Ret);
			}
		}
	}
}
