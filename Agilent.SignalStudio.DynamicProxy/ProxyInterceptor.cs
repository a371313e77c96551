/*
 * Emits a call to the interceptor method inside a proxy method. It loads the interceptor field
 * and, when a target field was given, the target. BaseEmitter.EmitCall then passes the proxy
 * method's arguments, starting at argument 1, for as many parameters as Table lists.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal class ProxyInterceptor : ProxyEmitter
	{
		protected MethodInfo interceptorMethod;
		protected FieldInfo interceptorField;
		protected FieldInfo targetField;

		public ProxyInterceptor( DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField, FieldInfo targetField )
			: base( table )
		{
			this.interceptorMethod = interceptorMethod;
			this.interceptorField = interceptorField;
			this.targetField = targetField;
		}

		public ProxyInterceptor( DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField )
			: this(table, interceptorMethod, interceptorField, null )
		{
		}

		public override void Emit()
		{
			Table.IL.Emit(OpCodes.Ldarg_0);
			Table.IL.Emit(OpCodes.Ldfld, interceptorField);
			// A null targetField is the constructor path without a target, for interceptors whose
			// parameters mirror the target method exactly.
			if( targetField != null )
			{
				Table.IL.Emit(OpCodes.Ldarg_0);
				Table.IL.Emit(OpCodes.Ldfld, targetField);
			}
			BaseEmitter.EmitCall(Table.IL, interceptorMethod, 1, Table.ParamInfos.Length);
		}
	}
}
