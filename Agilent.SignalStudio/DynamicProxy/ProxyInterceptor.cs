/*
 * Generates IL that loads an interceptor object from a field of the proxy instance (argument 0),
 * optionally followed by a target object from a second field. It then emits a call to the
 * interceptor method through BaseEmitter.EmitCall, together with the method's parameters.
 */
using System.Data;
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal class ProxyInterceptor : ProxyEmitter
	{
		protected MethodInfo interceptorMethod;
		protected FieldInfo interceptorField;
		protected FieldInfo targetField;
		
		public ProxyInterceptor(DataTable table, MethodInfo interceptorMethod,
			FieldInfo interceptorField, FieldInfo targetField) : base(table)
		{
			this.interceptorMethod = interceptorMethod;
			this.interceptorField = interceptorField;
			this.targetField = targetField;
		}

		public ProxyInterceptor(DataTable table,
			MethodInfo interceptorMethod, FieldInfo interceptorField)
			: this(table, interceptorMethod, interceptorField, null)
		{
		}

		public override void Emit()
		{
			Table.IL.Emit(OpCodes.Ldarg_0);
			Table.IL.Emit(OpCodes.Ldfld, interceptorField);
			// The three-argument constructor passes a null target field, so in that case only the
			// interceptor is loaded before the call.
			if (targetField != null)
			{
				Table.IL.Emit(OpCodes.Ldarg_0);
				Table.IL.Emit(OpCodes.Ldfld, targetField);
			}
			BaseEmitter.EmitCall(Table.IL, interceptorMethod, 1, Table.ParamInfos.Length);
		}
	}
}
