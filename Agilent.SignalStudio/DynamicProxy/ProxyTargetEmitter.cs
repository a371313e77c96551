/*
 * Generates IL that loads the wrapped target object from a field of the proxy instance and
 * forwards the call to Table.TargetMethod through BaseEmitter.EmitCall.
 */
using System.Data;
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal class ProxyTargetEmitter : ProxyEmitter
	{
		private FieldInfo targetField;
		public ProxyTargetEmitter(DataTable table, FieldInfo targetField) : base(table)
		{
			this.targetField = targetField;
		}

		public override void Emit()
		{
			Table.IL.Emit(OpCodes.Ldarg_0);
			Table.IL.Emit(OpCodes.Ldfld, targetField);
			BaseEmitter.EmitCall(Table.IL, Table.TargetMethod, 1, Table.ParamInfos.Length);
		}

	}
}
