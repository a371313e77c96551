/*
 * Loads the interceptor and, optionally, the target, then forwards the arguments through
 * EmitCallWithOptionalRef instead of BaseEmitter.EmitCall. CreateEmitter picks this class when an
 * interceptor parameter is the by-ref form of the target parameter's type.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal class ProxyInterceptorWithRef : ProxyInterceptor
	{
		public ProxyInterceptorWithRef( DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField, FieldInfo targetField )
			: base( table, interceptorMethod, interceptorField, targetField )
		{
		}

		public ProxyInterceptorWithRef( DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField )
			: this(table, interceptorMethod, interceptorField, null )
		{
		}
		public override void Emit()
		{
			Table.IL.Emit(OpCodes.Ldarg_0);
			Table.IL.Emit(OpCodes.Ldfld, interceptorField);
			if( targetField != null )
			{
				Table.IL.Emit(OpCodes.Ldarg_0);
				Table.IL.Emit(OpCodes.Ldfld, targetField);
			}
			EmitCallWithOptionalRef(Table.IL, interceptorMethod, 1, Table.ParamInfos.Length);
		}
	}
}
