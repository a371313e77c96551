/*
 * Emits a direct call to the base method, passing this and every argument unchanged.
 */
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	internal sealed class DerivedTargetEmitter : DerivedEmitter
	{
		public DerivedTargetEmitter( DataTable table ) : base( table )
		{
		}

		public override void Emit() 
		{
			ILGenerator il = this.Table.IL;

			il.Emit( OpCodes.Ldarg_0 );
			// Picks the shortest load for each argument: five parameters give ldarg.1 to ldarg.3,
			// then ldarg.s 4 and ldarg.s 5.
			for( int offset = 0; offset < this.Table.ParamTypes.Length; offset++ ) {
				int argPos = offset + 1;
				if( 1 == argPos ) {
					il.Emit( OpCodes.Ldarg_1 );
				}
				else if( 2 == argPos ) {
					il.Emit( OpCodes.Ldarg_2 );
				}
				else if( 3 == argPos ) {
					il.Emit( OpCodes.Ldarg_3 );
				}
				else if( 256 > argPos ) {
					il.Emit( OpCodes.Ldarg_S, ( byte )argPos );
				}
				else {
					il.Emit( OpCodes.Ldarg, ( short )argPos );
				}
			}
			// OpCodes.Call dispatches non-virtually, so the base method itself runs, not the
			// override.
			il.EmitCall( OpCodes.Call, this.Table.TargetMethod, null );
		}

	}
}
