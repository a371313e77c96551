/*
 * Emits IL in a generated proxy method that calls the interceptor method stored in the proxy's
 * interceptor field, passing only the proxy's target field.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
    internal class ProxyInterceptorWithOnlyTarget : ProxyInterceptor
    {
        public ProxyInterceptorWithOnlyTarget(
            DataTable table,
            MethodInfo interceptorMethod,
            FieldInfo interceptorField,
            FieldInfo targetField)
            : base(table, interceptorMethod, interceptorField, targetField)
        {
        }

        #region Emit

        /// <summary>
        /// The stack order matters here. The interceptor instance is pushed first so it becomes the
        /// receiver of the call, and the target follows as the call's single argument.
        /// </summary>
        public override void Emit()
        {
            // load interceptor
            // load this
            Table.IL.Emit(OpCodes.Ldarg_0);

            // load interceptor field
            Table.IL.Emit(OpCodes.Ldfld, interceptorField);

            // load target (argument 1)
            // load this
            Table.IL.Emit(OpCodes.Ldarg_0);

            // load target field
            Table.IL.Emit(OpCodes.Ldfld, targetField);

            // call interceptor method
            BaseEmitter.EmitCall(Table.IL, interceptorMethod, 1, 0);
        }

        #endregion Emit
    }
}
