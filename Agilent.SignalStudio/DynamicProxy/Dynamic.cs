/*
 * Keeps one process-wide holder of a dynamic assembly builder, a module builder and a proxy
 * generator, reached through static accessors. The shared instance is created lazily under a lock
 * on the type, and its constructor selects the default assembly. ChangeAssembly switches the
 * current builder pair. It reuses builders cached by name, or else defines a new run-and-save
 * assembly with one module file named after it. Save writes whichever assembly was selected last,
 * using its module's file name.
 */
using System;
using System.Threading;
using System.Reflection;
using System.Reflection.Emit;
using System.Collections;

namespace Agilent.SignalStudio.DynamicProxy
{
    /// <summary>
    /// Description of Dynamic.
    /// </summary>
    /// <remarks>
    /// Singleton and multithread supported.
    /// </remarks>
    public sealed class Dynamic
    {
        // Dynamic module class
        // It's singleton class.
        // It can manage one or many dynamic assemblies.
        // It will automatic generate an assembly name if you don't specify any.

        #region Constants

        private const string defaultAsmName = "Generated";

        #endregion
		
        #region Internal Constructor

        internal Dynamic()
        {
            // The name cache must exist before the default assembly is selected, because
            // InternalChangeAssembly reads it and adds to it.
            this.hashName = new Hashtable();
            InternalChangeAssembly(defaultAsmName, string.Empty);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The null check and the creation both happen inside the lock, so two threads cannot each
        /// build an instance; later calls find the field set and return it.
        /// </summary>
        private static Dynamic GetLoader()
        {
            lock (typeof(Dynamic))
            {
                if (loader == null)
                {
                    loader = new Dynamic();
                }
            }
            return loader;
        }

        public static ProxyGenerator GetProxyGenerator()
        {
            // proxyGenerator is an instance field initialised with Mark.Name when the shared
            // instance is built, so every call returns the same generator.
            return GetLoader().proxyGenerator;
        }

        public static AssemblyBuilder GetAssemblyBuilder()
        {
            return GetLoader().asmBuilder;
        }

        public static ModuleBuilder GetModuleBuilder()
        {
            return GetLoader().moduleBuilder;
        }
        
        #endregion

        #region Static Methods

        public static void PresetAssmblyName()
        {
            ChangeAssembly(defaultAsmName);
        }

        public static void ChangeAssembly(string assemblyName)
        {
            ChangeAssembly(assemblyName, string.Empty);
        }

        public static void ChangeAssembly(string assemblyName, string dir)
        {
            // A null or empty name and a null directory are rejected; an empty directory is
            // allowed and means the assembly is defined without a save directory.
            if (assemblyName == null)
            {
                throw new ArgumentNullException("assemblyName");
            }
            else if (assemblyName == string.Empty)
            {
                throw new ArgumentOutOfRangeException("assemblyName");
            }
            else if (dir == null)
            {
                throw new ArgumentNullException("dir");
            }
            GetLoader().InternalChangeAssembly(assemblyName, dir);
        }

        #endregion

        #region Internal Methods

        private void InternalChangeAssembly(string name, string dir)
        {
            // A cached name makes its stored builders current again without defining anything, and
            // the dir argument is then ignored. For example, ChangeAssembly("A"), then ("B"), then
            // ("A") returns to the first pair of builders.
            if (hashName.Contains(name))
            {
                BuilderData data = (hashName[name] as BuilderData);
                asmBuilder = data.AsmBuilder;
                moduleBuilder = data.ModBuilder;
                return;
            }

            AssemblyName asmName = new AssemblyName();    
            asmName.Name = name; 
            // Change assmbly name before use Save().

            //Refelction.Emit namespace support saving assembly avtivities.
            if (dir != null && dir != string.Empty)
            {
                asmBuilder = Thread.GetDomain().DefineDynamicAssembly(asmName, AssemblyBuilderAccess.RunAndSave, dir);
            }
            else
            {
                asmBuilder = Thread.GetDomain().DefineDynamicAssembly(asmName, AssemblyBuilderAccess.RunAndSave);
            }
            
            
            // The module file is the assembly name plus .dll, such as Generated.dll for the
            // default, and the same string is used as the module name that Save later passes on as
            // ScopeName.
            string fileName = name + ".dll";
            moduleBuilder = asmBuilder.DefineDynamicModule(fileName, fileName);
            // Caching the pair under its name lets a later switch back to this name reuse these
            // builders.
            hashName.Add(name, new BuilderData(asmBuilder, moduleBuilder));
        }

        #endregion

        #region Save Methods

        public static void Save()
        {
            // Only the currently selected assembly is saved; other cached assemblies are written
            // only if they are selected again and saved.
            GetLoader().asmBuilder.Save(GetLoader().moduleBuilder.ScopeName);
        }

        #endregion

        #region Static and Instance Field Members

        /// <summary>
        /// Pairs an assembly builder with its one module builder, so both can be restored together
        /// when a name is reselected.
        /// </summary>
        private class BuilderData
        {
            public AssemblyBuilder AsmBuilder;

            public ModuleBuilder ModBuilder;

            public BuilderData(AssemblyBuilder asmBuilder, ModuleBuilder modBuilder)
            {
                this.AsmBuilder = asmBuilder;
                this.ModBuilder = modBuilder;

            }
        }

        private ProxyGenerator proxyGenerator = new ProxyGenerator(Mark.Name);

        /// <summary>
        /// Maps an assembly name string to its BuilderData.
        /// </summary>
        private Hashtable hashName;

        private static Dynamic loader;

        private AssemblyBuilder asmBuilder;

        private ModuleBuilder moduleBuilder;
 
        #endregion
    }
}
