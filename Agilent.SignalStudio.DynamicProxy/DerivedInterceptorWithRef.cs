/*
 * Emits a call to the interceptor method with all arguments of the proxied method. Wherever the
 * interceptor declares that parameter by-ref, the argument's address is passed, so the interceptor
 * can change the argument.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal sealed class DerivedInterceptorWithRef : DerivedInterceptor
    {
        public DerivedInterceptorWithRef(
            DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField)
            : base(table, interceptorMethod, interceptorField)
        {
        }
        public override void Emit()
        {
            Table.IL.Emit(OpCodes.Ldarg_0);
            Table.IL.Emit(OpCodes.Ldfld, interceptorField);
            EmitCallWithOptionalRef(Table.IL, interceptorMethod, 1, Table.ParamInfos.Length);
        }
    }
}
