/*
 * Emits IL into the shared Table's generator that loads this proxy's interceptor field, and its
 * target field when one is given, and then hands the interceptor method and the parameter count to
 * the inherited EmitCallWithOptionalRef helper.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal class ProxyInterceptorWithRef : ProxyInterceptor
    {
        public ProxyInterceptorWithRef(DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField, FieldInfo targetField)
            : base(table, interceptorMethod, interceptorField, targetField) { }

        /// <summary>
        /// Passes null as the target field, so Emit pushes only the interceptor.
        /// </summary>
        public ProxyInterceptorWithRef(DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField)
            : this(table, interceptorMethod, interceptorField, null) { }

        public override void Emit()
        {
            Table.IL.Emit(OpCodes.Ldarg_0);
            Table.IL.Emit(OpCodes.Ldfld, interceptorField);
            if (targetField != null)
            {
                Table.IL.Emit(OpCodes.Ldarg_0);
                Table.IL.Emit(OpCodes.Ldfld, targetField);
            }
            // The values loaded above stay on the evaluation stack ahead of whatever this helper
            // emits, so their order must not change.
            EmitCallWithOptionalRef(Table.IL, interceptorMethod, 1, Table.ParamInfos.Length);
        }
    }
}
