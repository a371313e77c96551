using System;
using System.Collections;
using System.Reflection.Emit;
using System.Threading;
using System.Reflection;


namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Defines a dynamic assembly that be used for constructing instances by proxy types.
	/// </summary>
	public sealed class Dynamic
	{
		#region Constructor

		internal Dynamic()
		{

			this.hashName = new Hashtable();

			// The default assembly is created at once, so the builders are never null after
			// construction.
			InternalChangeAssembly(defaultAsmName,string.Empty);
		}

		#endregion Constructor




		#region	Static Method

		private static Dynamic GetLoader()
		{
			// Locking the type object serializes first creation so only one loader is made per
			// application domain.
			lock(typeof(Dynamic))
			{
				if(loader == null)
				{
					loader = new Dynamic();
				}
			}
			return loader;
		}

		/// <summary>
		/// Gets the proxy generator.
		/// </summary>
		public static ProxyGenerator GetProxyGenerator()
		{
			return GetLoader().proxyGenerator;
		}
		/// <summary>
		/// Gets the assembly builder.
		/// </summary>
		public static AssemblyBuilder GetAssemblyBuilder()
		{
			return GetLoader().asmBuilder;
		}

		/// <summary>
		/// Gets the module builder.
		/// </summary>
		public static ModuleBuilder GetModuleBuilder()
		{
			return GetLoader().moduleBuilder;
		}


		/// <summary>
		/// Sets the name of the assembly to default value, that be "Generated".
		/// </summary>
		public static void PresetAssmblyName()
		{
			ChangeAssembly(defaultAsmName);
		}

		/// <summary>
		/// Changes the name of the new loader assembly.
		/// </summary>
		/// <param name="assemblyName">Specifies new name of the assembly.</param>
		public static void ChangeAssembly(string assemblyName)
		{
			ChangeAssembly(assemblyName,string.Empty);
		}
		/// <summary>
		/// Changes the name of new loader assembly.
		/// </summary>
		/// <param name="assemblyName">Specifies new name of the assembly.</param>
		/// <param name="dir">
		/// The directory into which the assembly is saved during a call to the Save method.
		/// </param>
		public static void ChangeAssembly(string assemblyName, string dir)
		{
			if(assemblyName == null)
			{
				throw new System.ArgumentNullException("assemblyName");
			}
			// An empty name is refused separately from null; an empty dir is allowed and means no
			// save directory.
			if(assemblyName == string.Empty)
			{
				throw new System.ArgumentOutOfRangeException("assemblyName");
			}
			if(dir == null)
			{
				throw new System.ArgumentNullException("dir");
			}

			GetLoader().InternalChangeAssembly(assemblyName,dir);
		}

		#region Member of Class

		private void InternalChangeAssembly(string name, string dir)
		{
			// Names already used switch back to their existing builders, because defining a second
			// dynamic assembly of the same name would give a separate assembly.
			if(hashName.Contains(name))
			{
				BuilderData data = hashName[name] as BuilderData;
				
				this.asmBuilder = data.AsmBuilder;
				this.moduleBuilder = data.ModBuilder;
			}
			else
			{
				AssemblyName asmName = new AssemblyName();
				asmName.Name = name;

				if(dir != null && dir != string.Empty)
				{
					this.asmBuilder = Thread.GetDomain().DefineDynamicAssembly(asmName, AssemblyBuilderAccess.RunAndSave, dir);
				}
				else
				{
					this.asmBuilder = Thread.GetDomain().DefineDynamicAssembly(asmName, AssemblyBuilderAccess.RunAndSave);
				}
				
				// E.g. "Generated" gives the module and file name "Generated.dll", which Save uses
				// as the file name.
				string strModuleName = name + ".dll";
				this.moduleBuilder = asmBuilder.DefineDynamicModule(strModuleName, strModuleName);

				hashName.Add(name, new BuilderData(asmBuilder, moduleBuilder));
			}



		}

		#endregion Member of Class


		/// <summary>
		/// Saves the assembly into local file.
		/// </summary>
		public static void Save()
		{
			// Saves only the current assembly, under the module's file name.
			GetLoader().asmBuilder.Save(GetLoader().moduleBuilder.ScopeName);
		}
		#endregion Static Method



        private class BuilderData
        {
            public AssemblyBuilder AsmBuilder;
            public ModuleBuilder ModBuilder;
            public BuilderData(AssemblyBuilder asmBuilder, ModuleBuilder modBuilder)
            {
                AsmBuilder = asmBuilder;
                ModBuilder = modBuilder;
            }

        }
		// Some necessary information
        private Hashtable hashName;
        private const string defaultAsmName = "Generated";
        // Singleton instance for internal usage
        private static Dynamic loader;

		// Assembly
		private AssemblyBuilder asmBuilder;
		private ModuleBuilder moduleBuilder;
	
		/// <summary>
		/// The factory of proxy
		/// </summary>
		private ProxyGenerator proxyGenerator = new ProxyGenerator(Mark.Name);
    }
}
