/*
 * Emits the default middle step of a proxy method by loading the proxy's target field and calling
 * the target method on it.
 */
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal class ProxyTargetEmitter : ProxyEmitter
	{
		private FieldInfo targetField;

		public ProxyTargetEmitter(DataTable table, FieldInfo targetField) : base(table)
		{
			this.targetField  = targetField;
		}


		public override void Emit()
		{
			//=============================================
			// return _target.XXX() or
			// _target.XXX(params); 
			//=============================================


			Table.IL.Emit(OpCodes.Ldarg_0);
			// EmitCall gets 1 and the parameter count; argument 0 is the proxy, so declared
			// parameters start at argument 1.
			Table.IL.Emit(OpCodes.Ldfld, this.targetField);

			//--------------------------------------
			// Push parameters on stack.
			//--------------------------------------
			BaseEmitter.EmitCall(Table.IL, Table.TargetMethod, 1, Table.ParamInfos.Length);
		}
	}
}
