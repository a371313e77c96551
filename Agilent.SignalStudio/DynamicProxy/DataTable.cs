/*
 * Bundles the state needed to emit one method into a dynamic type. Given a TypeBuilder and a
 * MethodInfo, the constructor immediately defines a method with the same name, return type and
 * parameter types, and exposes that method's ILGenerator. Callers emit the body through IL and can
 * record a LocalBuilder and an EntryMode in the two settable properties while they do so. Every
 * construction defines a new method on the type builder, so building two instances for the same
 * MethodInfo defines two methods.
 */
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Reflection.Emit;
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal sealed class DataTable
    {
        private ILGenerator il;
        private MethodInfo targetMethod;
        private MethodBuilder targetMethodBuilder;
        private ParameterInfo[] paramInfos;
        private Type[] paramTypes;
        /// <summary>
        /// Null until a caller assigns it, because the constructor declares no locals.
        /// </summary>
        private LocalBuilder local;
        private EntryMode entry;

        public ILGenerator IL
        {
            get { return il; }
        }

        public MethodInfo TargetMethod
        {
            get { return targetMethod; }
        }

        public MethodBuilder TargetMethodBuilder
        {
            get { return targetMethodBuilder; }
        }

        public ParameterInfo[] ParamInfos
        {
            get { return paramInfos; }
        }

        public Type[] ParamTypes
        {
            get { return paramTypes; }
        }

        public LocalBuilder Local
        {
            get { return local; }
            set { local = value; }
        }

        public EntryMode Entry
        {
            get { return entry; }
            set { entry = value; }
        }

        public DataTable(TypeBuilder typeBuilder, MethodInfo targetMethod)
        {
            this.targetMethod = targetMethod;

            // Get method signature.
            paramInfos = targetMethod.GetParameters();
            // The types are read from the ParameterInfo array so the defined method's signature
            // matches the target's, including by-ref parameter types.
            paramTypes = GetParameterTypes(paramInfos);

            // Define the method and create its IL generator.
            MethodAttributes attrs = GetMethodAttributes(targetMethod);
            targetMethodBuilder = typeBuilder.DefineMethod(targetMethod.Name,
                attrs, targetMethod.ReturnType, paramTypes);
            // This generator belongs to the builder just defined, so the method body is emitted
            // through it.
            il = targetMethodBuilder.GetILGenerator();
        }

        #region Utility functions

        private static Type[] GetParameterTypes(ParameterInfo[] paramInfo)
        {
            Type[] paramTypes = new Type[paramInfo.Length];
            for (int i = 0; i < paramInfo.Length; i++)
            {
                paramTypes[i] = paramInfo[i].ParameterType;
            }
            return paramTypes;
        }

        private static MethodAttributes GetMethodAttributes(MethodInfo method)
        {
            // Virtual is set for every method; the visibility and the other flags are copied from
            // the target.
            MethodAttributes attrs = MethodAttributes.Virtual;

            if (method.IsPublic)
            {
                attrs |= MethodAttributes.Public;
            }

            if (method.IsHideBySig)
            {
                attrs |= MethodAttributes.HideBySig;
            }

            // At most one family variant is added, and they are checked in this order. For
            // example, a protected internal target yields Virtual | FamORAssem, plus HideBySig if
            // the target has it.
            if (method.IsFamilyAndAssembly)
            {
                attrs |= MethodAttributes.FamANDAssem;
            }
            else if (method.IsFamilyOrAssembly)
            {
                attrs |= MethodAttributes.FamORAssem;
            }
            else if (method.IsFamily)
            {
                attrs |= MethodAttributes.Family;
            }

            // Accessor-style names get SpecialName, which matches how compilers mark property
            // getters and setters.
            if (method.Name.StartsWith("set_") || method.Name.StartsWith("get_"))
            {
                attrs |= MethodAttributes.SpecialName;
            }

            // For abstract targets, Final is added together with VtableLayoutMask, which has the
            // same value as NewSlot. The emitted method is therefore sealed and asks for a new
            // vtable slot.
            if (method.IsAbstract)
            {
                attrs |= MethodAttributes.Final | MethodAttributes.VtableLayoutMask;
            }

            return attrs;
        }
        #endregion
    }
}
