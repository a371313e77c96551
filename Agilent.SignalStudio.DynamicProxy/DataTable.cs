using System;
using System.Reflection;
using System.Reflection.Emit;


namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// For exchange data within class that MethodCreator contains.
	/// </summary>
	internal sealed class DataTable
	{
		#region Constructor
		/// <summary>
		/// Constructs a new instance.
		/// </summary>
		/// <param name="typeBuilder">Specifies the proxy type which will declare the dynamic method.</param>
		/// <param name="targetMethod">Specifies the method information of the target</param>
		public DataTable(TypeBuilder typeBuilder, MethodInfo targetMethod)
		{
			this.targetMethod = targetMethod;


			//--------------------------------
			// setup Dynamic method
			//--------------------------------
			paramInfos = targetMethod.GetParameters();
			paramTypes = GetParameterTypes(paramInfos);


			// Get method attribute
			MethodAttributes attrs = GetMethodAttributes(targetMethod);

			// The proxy method keeps the target's name, return type and parameter types so it
			// overrides the target's virtual method.
			targetMethodBuilder = typeBuilder.DefineMethod(
				targetMethod.Name, 
				attrs, 
				targetMethod.ReturnType, 
				paramTypes);
			// Get ILGenerator
			il = targetMethodBuilder.GetILGenerator();
		}
		#endregion Constructor


		#region Internal Attribute
		/// <summary>
		/// Gets the ILGenerator that returned by MethodBuilder.GetILGenerator.
		/// </summary>
		public ILGenerator IL
		{
			get
			{
				return this.il;
			}
		}
		/// <summary>
		/// Gets the target method defined in some type.
		/// </summary>
		public MethodInfo TargetMethod
		{
			get
			{
				return this.targetMethod;
			}
		}
		/// <summary>
		/// Gets the method builder.
		/// </summary>
		public MethodBuilder TargetMethodBuilder
		{
			get
			{
				return this.targetMethodBuilder;
			}
		}

		public ParameterInfo[] ParamInfos
		{
			get
			{
				return paramInfos;
			}
		}

		public System.Type[] ParamTypes
		{
			get
			{
				return this.paramTypes;
			}
		}

		public LocalBuilder Local
		{
			get
			{
				return local;
			}
			set
			{
				local = value;
			}
		}


		public EntryMode Entry
		{
			get
			{
				return entry;
			}
			set
			{
				entry = value;
			}
		}


		#endregion Internal Attribute


		#region Static Method
		/// <summary>
		/// Gets types array of all parameters of the specified MethodInfo.
		/// </summary>
		/// <returns>An array of all parameters` types.</returns>
		private static Type[] GetParameterTypes(ParameterInfo[] paramInfo)
		{
			Type[] types = new Type[paramInfo.Length];
			
			for(int i = 0;i < paramInfo.Length;i++)
			{
				types[i] = paramInfo[i].ParameterType;
			}
			return types;
		}

		private static MethodAttributes GetMethodAttributes(MethodInfo method)
		{
			MethodAttributes attrs;
									
			attrs = 
				MethodAttributes.Virtual;

			// Set Access of method
			if(method.IsPublic)
			{
				attrs |= MethodAttributes.Public;
			}
			if(method.IsHideBySig)
			{
				attrs |= MethodAttributes.HideBySig;
			}
			
			if(method.IsFamilyAndAssembly)
			{
				attrs |= MethodAttributes.FamANDAssem;
			}
			else if(method.IsFamilyOrAssembly)
			{
				attrs |= MethodAttributes.FamORAssem;
			}
			else if(method.IsFamily)
			{
				attrs |= MethodAttributes.Family;
			}
				
			// Special name for the method set_XXXX and get_XXXX will be considered as the right one
			if(method.Name.StartsWith("set_") || method.Name.StartsWith("get_"))
			{
				attrs |= MethodAttributes.SpecialName;
			}

			// Note that it`s necessary to set new slot and final flags for an abstract method. Or the new type
			// cannot not be constructed.
			if(method.IsAbstract)
			{
				// Abstract methods need NewSlot and Final, or creating the type fails.
				attrs |= MethodAttributes.NewSlot | MethodAttributes.Final;
			}

			return attrs;
		}
		#endregion Static Method

		#region Private Field
		// Target in MethodCreator
		private ILGenerator il;
		private MethodInfo targetMethod;
		private MethodBuilder targetMethodBuilder;
		private ParameterInfo[] paramInfos;
		private System.Type[] paramTypes;

		// Create a local variable for the return value
		private LocalBuilder local;

		private EntryMode entry = EntryMode.Pre;
		#endregion Private Field
	}
}
