/*
 * Emits a call to the interceptor method with the proxy instance as its only argument, after
 * loading the interceptor field as receiver. The proxied method's own arguments are not passed.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal sealed class DerivedInterceptorWithOnlyTarget : DerivedInterceptor
    {
        public DerivedInterceptorWithOnlyTarget(
            DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField)
            : base(table, interceptorMethod, interceptorField)
        {
        }
        public override void Emit()
        {
            Table.IL.Emit(OpCodes.Ldarg_0);
            Table.IL.Emit(OpCodes.Ldfld, interceptorField);
            Table.IL.Emit(OpCodes.Ldarg_0);
            EmitCall(Table.IL, interceptorMethod, 1, 0);
        }
    }
}
