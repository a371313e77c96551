/*
 * Packs the intercepted call into a MethodContext and hands it to an interceptor method that takes
 * one. The context holds the target, the called method, the arguments boxed into an object array,
 * the result (in Post mode) and the proxy. Afterwards the interceptor's object result is unboxed,
 * or the saved result is reloaded, so the proxy returns the target's return type.
 */
using System;
using System.Reflection;
using System.Reflection.Emit;

namespace Agilent.SignalStudio.DynamicProxy
{
	/// <summary>
	/// Sample ProxyEmitter
	/// </summary>
	internal class ProxyInterceptorWithContext : ProxyInterceptor
	{
		public ProxyInterceptorWithContext( DataTable table, MethodInfo interceptorMethod, FieldInfo interceptorField, FieldInfo targetField )
			: base( table, interceptorMethod, interceptorField, targetField)
		{
		}

		public override void Emit ()
		{
			// ローカル変数を用意する
			ILGenerator il = Table.IL;
			// In Post mode the target's return value is on the stack. It is stored in Table.Local,
			// reusing that local if it already exists, so it can be boxed into the context and
			// reloaded afterwards.
			if( Table.TargetMethod.ReturnType != typeof(void) && Table.Entry == EntryMode.Post )
			{
				// 戻り値がvoid でない場合には参照できる変数を保持しておく
				if( Table.Local == null )
				{
					// 戻り値をローカル変数として取っていなければメモリに格納する
					Table.Local =  Table.IL.DeclareLocal(Table.TargetMethod.ReturnType);
				}
				Table.IL.Emit(OpCodes.Stloc, Table.Local);
			}

			LocalBuilder refParams = il.DeclareLocal( typeof(object[]) );

			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldfld, interceptorField);
			if( targetField != null )
			{
				il.Emit(OpCodes.Ldarg_0);
				il.Emit(OpCodes.Ldfld, targetField);
			}
			il.Emit(OpCodes.Ldtoken, Table.TargetMethod);
			il.EmitCall(OpCodes.Call, typeof(MethodBase).GetMethod("GetMethodFromHandle", new Type[]{typeof(RuntimeMethodHandle)}), null);
			// The array length is the parameter count. For (int a, ref string b) it has two slots:
			// a is boxed, and b is read through its reference with Ldobj.
			il.Emit(OpCodes.Ldc_I4, Table.ParamInfos.Length);
			il.Emit(OpCodes.Newarr, typeof(object));
			il.Emit( OpCodes.Stloc, refParams );

			for( int i=0; i<Table.ParamInfos.Length; ++i )
			{
				il.Emit( OpCodes.Ldloc,	refParams );
				il.Emit( OpCodes.Ldc_I4, i );
				// i + 1 is used because argument 0 is this.
				EmitParam(il,i + 1 ); //Since 'this' passes as the first arg
				Type paramType = Table.ParamInfos[i].ParameterType;
				if( paramType.IsByRef )
				{
					// Dereference ref/out argument
					paramType = paramType.GetElementType();
					il.Emit( OpCodes.Ldobj, paramType );
				}
				if( paramType.IsValueType )
				{
					// Box value type
					il.Emit( OpCodes.Box, paramType );
				}
				il.Emit(OpCodes.Stelem_Ref );
			}

			il.Emit( OpCodes.Ldloc, refParams );
			// The result argument is the boxed saved return value in Post mode and null otherwise.
			if( Table.TargetMethod.ReturnType != typeof(void) && Table.Entry == EntryMode.Post )
			{
				il.Emit(OpCodes.Ldloc, Table.Local);
				if( Table.Local.LocalType.IsValueType )
				{
					il.Emit(OpCodes.Box,Table.Local.LocalType);
				}
			}
			else
			{
				il.Emit( OpCodes.Ldnull ); // result
			}

			// The stack now holds interceptor, target, method, arguments, result and this,
			// matching the five MethodContext constructor parameters after the interceptor
			// instance.
			il.Emit(OpCodes.Ldarg_0);
			Type[] constructorParams =
				new Type[]{targetField.FieldType,typeof(MethodInfo),typeof(object[]),typeof(object),typeof(object)};

			il.Emit(OpCodes.Newobj, 
				typeof(MethodContext).GetConstructor(
					constructorParams)
					);

			il.EmitCall(OpCodes.Callvirt, interceptorMethod, null);

			// post-processing

			// Return value
			Type targetReturnType = Table.TargetMethod.ReturnType;
			// An object returned by the interceptor for a value-type target result is unboxed, so
			// a boxed int becomes an int.
			if( Table.Entry != EntryMode.Pre &&
				 targetReturnType != typeof(void) &&
				 targetReturnType.IsValueType &&
				 interceptorMethod.ReturnType == typeof(object) )
			{
				// Unbox if Box
				il.Emit(OpCodes.Unbox, Table.TargetMethod.ReturnType );
				il.Emit(OpCodes.Ldobj, Table.TargetMethod.ReturnType );
			}
			// A void interceptor in Post mode leaves nothing on the stack, so the saved target
			// result is reloaded as the proxy's return value.
			if( targetReturnType != typeof(void) &&
				interceptorMethod.ReturnType == typeof(void) &&
				 Table.Entry == EntryMode.Post )
			{
				il.Emit(OpCodes.Ldloc, Table.Local);
			}
		}

		/// <summary>
		/// Arguments 0–3 use the short opcodes, indices below 256 use Ldarg_S, and larger ones use
		/// Ldarg. Index 5 emits Ldarg_S 5, and 300 emits Ldarg 300.
		/// </summary>
		private static void EmitParam( ILGenerator il, int index )
		{
			if( index == 0 )
			{
				il.Emit( OpCodes.Ldarg_0 );
			}
			else if( index == 1 )
			{
				il.Emit( OpCodes.Ldarg_1 );
			}
			else if( index == 2 )
			{
				il.Emit( OpCodes.Ldarg_2 );
			}
			else if( index == 3 )
			{
				il.Emit( OpCodes.Ldarg_3 );
			}
			else if( index < 256 )
			{
				il.Emit( OpCodes.Ldarg_S, (byte)index );
			}
			else
			{
				il.Emit( OpCodes.Ldarg, (short)index );
			}
		}
	}
}
