/*
 * Calls an interceptor method with no parameters on the interceptor field and forwards no
 * arguments. CreateEmitter picks this class whenever the interceptor method takes no parameters.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal class ProxyInterceptorWithoutArg : ProxyInterceptor
	{
		public ProxyInterceptorWithoutArg( DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField )
			: base( table, interceptorMethod, interceptorField )
		{
		}

		public override void Emit()
		{
			Table.IL.Emit(OpCodes.Ldarg_0);
			Table.IL.Emit(OpCodes.Ldfld, interceptorField);
			BaseEmitter.EmitCall(Table.IL, interceptorMethod, 1, 0);
		}
	}
}
