/*
 * Like the by-ref variant, but pushes the proxy instance before the arguments. Because
 * EmitCallWithOptionalRef aligns parameters from the end, the interceptor's first parameter takes
 * the proxy and the rest match the arguments, by value or by reference.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal sealed class DerivedInterceptorWithRefWithTarget : DerivedInterceptor
    {
        public DerivedInterceptorWithRefWithTarget(
            DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField)
            : base(table, interceptorMethod, interceptorField)
        {
        }
        public override void Emit()
        {
            Table.IL.Emit(OpCodes.Ldarg_0);
            Table.IL.Emit(OpCodes.Ldfld, interceptorField);
            Table.IL.Emit(OpCodes.Ldarg_0);
            EmitCallWithOptionalRef(Table.IL, interceptorMethod, 1, Table.ParamInfos.Length);
        }
    }
}
