/*
 * Emits a call to the interceptor method on the interceptor field, passing the proxy instance
 * followed by every argument of the proxied method. Unlike the other variants, it derives from
 * DerivedEmitter directly and keeps its own private copies of the method and field.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal sealed class DerivedInterceptorWithTarget : DerivedEmitter
    {
        private MethodInfo interceptorMethod;
        private FieldInfo interceptorField;
        public DerivedInterceptorWithTarget(
            DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField)
            : base(table)
        {
            this.interceptorMethod = interceptorMethod;
            this.interceptorField = interceptorField;
        }
        public override void Emit()
        {
            Table.IL.Emit(OpCodes.Ldarg_0);
            Table.IL.Emit(OpCodes.Ldfld, interceptorField);
            Table.IL.Emit(OpCodes.Ldarg_0);
            EmitCall(Table.IL, interceptorMethod, 1, Table.ParamInfos.Length);
        }
    }
}
