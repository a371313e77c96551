/*
 * Calls an interceptor method with only the target after the interceptor instance, passing none of
 * the proxy method's arguments. CreateEmitter chooses it for a single parameter that the target's
 * declaring type can be assigned to, other than object.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal class ProxyInterceptorWithOnlyTarget : ProxyInterceptor
	{
		public ProxyInterceptorWithOnlyTarget( DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField, FieldInfo targetField )
			: base( table, interceptorMethod, interceptorField, targetField )
		{
		}
		public override void Emit()
		{
			Table.IL.Emit(OpCodes.Ldarg_0);
			Table.IL.Emit(OpCodes.Ldfld, interceptorField);
			Table.IL.Emit(OpCodes.Ldarg_0);
			Table.IL.Emit(OpCodes.Ldfld, targetField);
			BaseEmitter.EmitCall(Table.IL, interceptorMethod, 1, 0);
		}
	}
}
