/*
 * Emits a call to the interceptor method on the proxy's interceptor field, passing every argument
 * of the proxied method in order; subclasses reuse the two protected fields.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal class DerivedInterceptor : DerivedEmitter
    {
        protected MethodInfo interceptorMethod;
        protected FieldInfo interceptorField;
        public DerivedInterceptor(
            DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField)
            : base(table)
        {
            this.interceptorMethod = interceptorMethod;
            this.interceptorField = interceptorField;
        }
        /// <summary>
        /// For a two-argument method the stack holds interceptor, arg1, arg2 before the callvirt.
        /// </summary>
        public override void Emit()
        {
            Table.IL.Emit(OpCodes.Ldarg_0);
            Table.IL.Emit(OpCodes.Ldfld, interceptorField);
            EmitCall(Table.IL, interceptorMethod, 1, Table.ParamInfos.Length);
        }
    }
}
