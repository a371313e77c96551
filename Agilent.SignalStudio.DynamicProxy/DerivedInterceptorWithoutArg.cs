/*
 * Emits a call to the interceptor method on the interceptor field with no arguments; a length of
 * zero makes EmitCall emit only the callvirt.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal sealed class DerivedInterceptorWithoutArg : DerivedInterceptor
    {
        public DerivedInterceptorWithoutArg(
            DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField)
            : base(table, interceptorMethod, interceptorField)
        {
        }
        public override void Emit()
        {
            Table.IL.Emit(OpCodes.Ldarg_0);
            Table.IL.Emit(OpCodes.Ldfld, interceptorField);
            EmitCall(Table.IL, interceptorMethod, 1, 0);
        }
    }
}
