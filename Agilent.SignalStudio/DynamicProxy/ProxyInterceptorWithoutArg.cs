/*
 * Emits IL that loads the proxy's interceptor field from the proxy instance and calls the
 * interceptor method on it through BaseEmitter.EmitCall, with no further arguments.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal class ProxyInterceptorWithoutArg : ProxyInterceptor
    {
        public ProxyInterceptorWithoutArg(
            DataTable   table,
            MethodInfo  interceptorMethod,
            FieldInfo   interceptorField)
            : base(table, interceptorMethod, interceptorField)
        {
        }

        public override void Emit()
        {
            // Ldarg_0 pushes the proxy itself, which Ldfld needs to read the interceptor.
            Table.IL.Emit(OpCodes.Ldarg_0);
            Table.IL.Emit(OpCodes.Ldfld, interceptorField);
            BaseEmitter.EmitCall(Table.IL, interceptorMethod, 1, 0);
        }
    }
}
